/*
 * Places the active skill's aiming marker and lets a drag on the field move it within the
 * attacker's reach. Init reads the skill's radii, puts the marker at its starting spot and scales
 * it for a circle, and Update follows the first touch. GetSkillRange and GetInRangeCharacters turn
 * the marker's position into the affected area and the characters inside it, and OnDrag fires
 * after each placement.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アクティブスキルの範囲選択（フィールド上をドラッグして狙う位置を決める）
/// </summary>
public class SkillRangeSelector : MonoBehaviour
{
	public delegate void OnDragHandler(CharacterManager attacker, SkillRangeSelector selector);
	public event OnDragHandler OnDrag;

	/// <summary>ドラッグを受け付けない（チュートリアル用）</summary>
	public static bool selectorBlock = false;

	/// <summary>スキル演出が始まった（以降は動かさない）</summary>
	public bool isSkillEffect = false;

	[System.NonSerialized] public CharacterManager attacker;

	private float range_radius;		// 狙える距離 / 扇形の半径
	private float range_radian;		// 扇形の角度（0 なら円形）
	private float effect_radius;	// 円形の効果半径
	private int target_type;

	public void Init(CharacterManager _attacker, float _default_degree = 0.0f)
	{
		attacker = _attacker;
		CharacterActiveSkillData data = attacker.characterActiveSkill.Data;
		// The skill data radii are divided by 10, so a stored 50 becomes 5 world units.
		range_radius = data.RangeRadius / 10f;
		range_radian = data.RangeRadian;
		effect_radius = data.EffectRadius / 10f;
		target_type = data.TargetType;

		// A fan starts at full reach. A circle starts at the smaller of reach and effect radius,
		// so a reach of 5 and an effect radius of 3 put it 3 units ahead.
		float distance = 0f < range_radian ? range_radius : Mathf.Min(range_radius, effect_radius);
		// Rotates the attacker's facing by the default angle about Y and drops the height so that
		// the marker stays level.
		Vector3 direction = Quaternion.Euler(0f, _default_degree, 0f) * attacker.transform.forward;
		direction.y = 0f;
		transform.position = attacker.transform.position + direction.normalized * distance;
		if (0f >= range_radian) {
			// Scales X and Z to the effect diameter; fan markers keep their scale.
			transform.localScale = new Vector3(effect_radius * 2f, 1f, effect_radius * 2f);
		}

		if (null != OnDrag) {
			OnDrag(attacker, this);
		}
	}

	void Update()
	{
		// Ignores input while blocked, during the skill effect, before Init has run, or when there
		// is no touch.
		if (selectorBlock || isSkillEffect || null == attacker || 0 == Input.touchCount) {
			return;
		}
		Touch touch = Input.touches[0];
		if (TouchPhase.Moved != touch.phase) {
			return;
		}
		Ray ray = Camera.main.ScreenPointToRay(touch.position);
		RaycastHit hit;
		// Only hits on the FieldBase layer move the marker.
		if (!Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("FieldBase"))) {
			return;
		}
		Vector3 offset = hit.point - attacker.transform.position;
		offset.y = 0f;
		// Clamps the marker to reach along the same direction: a hit 8 units away with a reach of
		// 5 moves the marker 5 units toward it.
		if (range_radius < offset.magnitude) {
			offset = offset.normalized * range_radius;
		}
		transform.position = attacker.transform.position + offset;

		if (null != OnDrag) {
			OnDrag(attacker, this);
		}
	}

	/// <summary>
	/// 現在の効果範囲
	/// </summary>
	public SkillRange GetSkillRange()
	{
		if (0f < range_radian) {
			return new SkillRange(attacker.transform.position, transform.position, range_radius, range_radian);
		}
		return new SkillRange(attacker.transform.position, transform.position, effect_radius, 0f);
	}

	/// <summary>
	/// スキル対象（敵／味方／自分）のうち範囲に入っているキャラクター
	/// </summary>
	public List<CharacterManager> GetInRangeCharacters()
	{
		switch (target_type) {
		case (int)SkillDescriptions.SKILL_OBJECT.ENEMY:
			return GetInRangeCharacters(attacker.playerManager.GetActiveEnemyCharacters());
		case (int)SkillDescriptions.SKILL_OBJECT.ALLY:
			return GetInRangeCharacters(attacker.playerManager.GetActiveTeamCharacters());
		case (int)SkillDescriptions.SKILL_OBJECT.ME:
			// Self-targeting returns the attacker wherever the marker is; an unknown target type
			// gives an empty list.
			return new List<CharacterManager>() { attacker };
		}
		return new List<CharacterManager>();
	}

	/// <summary>
	/// 指定したキャラクターのうち範囲に入っているもの
	/// </summary>
	public List<CharacterManager> GetInRangeCharacters(List<CharacterManager> _characters)
	{
		return GetSkillRange().GetInRangeCharacters(_characters);
	}
}
