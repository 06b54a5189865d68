/*
 * Shared combat helpers for characters: checks for attacking and evolving, move speed, and the
 * parts of a normal attack's damage. GetDamageInfomation combines them. It takes base damage from
 * GetBasicDamage, multiplies in the SkillManager buff and ability factors and the attribute
 * coefficient from GetCompatible, and applies the rear bonus from GetDirection. It then packs the
 * rounded damage with the tension state into a Hashtable.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

/// <summary>
/// キャラクターの距離・向き・ダメージ計算の共通処理
/// </summary>
public static class CharacterUtils
{
	/// <summary>背後攻撃のダメージ倍率</summary>
	private const float BEHIND_ATTACK_COEFFICIENT = 1.5f;

	/// <summary>
	/// 攻撃できる状態か
	/// </summary>
	public static bool CanAttack(CharacterManager _character_manager)
	{
		CharacterData data = _character_manager.characterData;
		// Every flag must hold and HP must be above zero; a character that is evolving or flagged
		// at zero HP cannot attack even while CurrentHP is still positive.
		return data.ActiveFlag && data.InvokeFlag && data.SubsistenceFlag && !data.Hp0Flag && !data.OnEvolutionFlag && 0 < data.CurrentHP;
	}

	/// <summary>
	/// 進化できる組み合わせか（base が material と進化できる）
	/// </summary>
	public static bool CanEvolveWith(CharacterManager _base, CharacterManager _material)
	{
		if (_base == _material || !_base.characterData.ActiveFlag || !_material.characterData.ActiveFlag) {
			return false;
		}
		// The pair is matched in order, so an entry for (A, B) does not allow (B, A).
		return _base.questManager.enableList.Any(ee => ee.base_character_manager == _base && ee.material_character_manager == _material);
	}

	/// <summary>
	/// 現在の移動速度を設定する（スキルによる速度変化を反映）
	/// </summary>
	public static void GetCharacterMoveSpeed(CharacterManager _character_manager)
	{
		CharacterData data = _character_manager.characterData;
		// ActiveSkillSpeedUp acts as a percentage; example: speed 200 at 150 gives 300, and the
		// int cast drops any fraction.
		data.CurrentSpeed = (int)(data.CharacterSpeed * data.ActiveSkillSpeedUp / 100f);
	}

	/// <summary>
	/// 攻撃間隔（秒）。マスター（m_character）にも CharacterData にも攻撃間隔・攻撃速度はなく（character_speed は移動速度）、
	/// quest_character_data の character_attack_time_span も書く所・読む所がないので、AI の既定の攻撃間隔
	/// </summary>
	public static float CharacterAttackTimeSpan(CharacterManager _character_manager)
	{
		return Constants.CHARACTER_DEFAULT_ATTACK_TIME_SPAN;
	}

	/// <summary>
	/// 基礎ダメージ（MaxATK/10 × アクセサリ係数）
	/// </summary>
	public static float GetBasicDamage(CharacterManager _character_manager)
	{
		// Basic damage below 1 is raised to 1 before the accessory coefficient applies.
		return Mathf.Max(1f, _character_manager.characterData.CharacterBasicDamage) * _character_manager.characterData.AccessoryCoefficient;
	}

	/// <summary>
	/// 属性相性（1:火 2:水 3:地 4:風 5:… の順に次の属性に強い）
	/// </summary>
	public static int GetCompatible(CharacterManager _offence, CharacterManager _defence)
	{
		int offence = _offence.characterData.CharacterAttribute;
		int defence = _defence.characterData.CharacterAttribute;
		// The offset of 4 wraps the cycle: offence 5 against defence 1 is a hit, offence 1 against
		// defence 5 is bad, and any pair that is not adjacent is normal.
		if (defence == offence + 1 || defence == offence - 4) {
			return (int)NetworkDefine.DAMAGE_INFO.COMPATIBLE_HIT;
		}
		if (offence == defence + 1 || offence == defence - 4) {
			return (int)NetworkDefine.DAMAGE_INFO.COMPATIBLE_BAD;
		}
		return (int)NetworkDefine.DAMAGE_INFO.COMPATIBLE_NORMAL;
	}

	/// <summary>
	/// 属性相性によるダメージ係数
	/// </summary>
	public static float GetAttributeCoefficient(CharacterManager _offence, CharacterManager _defence)
	{
		switch (GetCompatible(_offence, _defence)) {
		case (int)NetworkDefine.DAMAGE_INFO.COMPATIBLE_HIT:
			return Constants.COEFFICIENT_BASE + Constants.COEFFICIENT_ATTACK_ATTRIBUTE_COMPATIBLE;
		case (int)NetworkDefine.DAMAGE_INFO.COMPATIBLE_BAD:
			return Constants.COEFFICIENT_BASE + Constants.COEFFICIENT_ATTACK_ATTRIBUTE_INCOMPATIBLE;
		}
		return Constants.COEFFICIENT_BASE + Constants.COEFFICIENT_ATTACK_ATTRIBUTE_NORMAL;
	}

	/// <summary>
	/// 攻撃してきた方向（防御側の正面から見て）
	/// </summary>
	public static int GetDirection(CharacterManager _offence, CharacterManager _defence)
	{
		Vector3 to_offence = _offence.transform.position - _defence.transform.position;
		to_offence.y = 0f;
		// Only the attacker offset is flattened; the angle runs 0 to 180, so above 135 is behind,
		// above 45 up to 135 is side, and 45 or less is front. Example: an attacker straight
		// behind gives 180.
		float angle = Vector3.Angle(_defence.transform.forward, to_offence);
		if (135f < angle) {
			return (int)NetworkDefine.Direction.DIRECTION_BEHIND;
		}
		if (45f < angle) {
			return (int)NetworkDefine.Direction.DIRECTION_SIDE;
		}
		return (int)NetworkDefine.Direction.DIRECTION_FRONT;
	}

	/// <summary>
	/// 指定した属性（"1010…" の並び）を持つ、場に出ている味方の数
	/// </summary>
	public static int GetCharacterNum(CharacterManager _character_manager, string _attribute)
	{
		// Attribute n is matched by the character at index n-1 of the pattern; example: "0010"
		// counts only attribute 3, and attributes outside 1 to the pattern length are never
		// counted.
		return _character_manager.playerManager.GetActiveTeamCharacters().Count(cm =>
			0 < cm.characterData.CharacterAttribute && _attribute.Length >= cm.characterData.CharacterAttribute &&
			'1' == _attribute[cm.characterData.CharacterAttribute - 1]);
	}

	/// <summary>
	/// 通常攻撃のダメージ情報
	/// damage, compatible, direction, tension, attack_hit_effect_id, attack_hit_attribute_effect_id
	/// </summary>
	public static Hashtable GetDamageInfomation(CharacterManager _offence, CharacterManager _defence)
	{
		int compatible = GetCompatible(_offence, _defence);
		int direction = GetDirection(_offence, _defence);

		float damage = GetBasicDamage(_offence)
			* SkillManager.GetBuffDebuffCoefficient(_offence, _defence)
			* SkillManager.AbilityAboutAttack(_offence, _defence, ATTACK_TYPE.NORMAL_ATTACK)
			* GetAttributeCoefficient(_offence, _defence);
		// The rear bonus applies before AbilityAboutResetDamage, so that step sees the multiplied
		// value; example: base 10 with every other factor 1 becomes 15 from behind.
		if ((int)NetworkDefine.Direction.DIRECTION_BEHIND == direction) {
			damage *= BEHIND_ATTACK_COEFFICIENT;
		}
		damage = SkillManager.AbilityAboutResetDamage(_defence, damage);

		int tension = (int)TENSION_STATE.NORMAL_ATTACK;
		// A rear attack's tension wins over an attribute hit when both happen.
		if ((int)NetworkDefine.Direction.DIRECTION_BEHIND == direction) {
			tension = (int)TENSION_STATE.BEHIND_ATTACK;
		} else if ((int)NetworkDefine.DAMAGE_INFO.COMPATIBLE_HIT == compatible) {
			tension = (int)TENSION_STATE.COMPATIBLE_ATTACK;
		}

		Hashtable info = new Hashtable();
		// Rounded up and kept at least 1, so 0.2 damage still reports 1.
		info.Add("damage", Mathf.Max(1, Mathf.CeilToInt(damage)));
		info.Add("compatible", compatible);
		info.Add("direction", direction);
		info.Add("tension", tension);
		info.Add("attack_hit_effect_id", _offence.characterData.CharacterAttackHitEffectID);
		info.Add("attack_hit_attribute_effect_id", _offence.characterData.CharacterAttackHitEffectID);
		return info;
	}
}
