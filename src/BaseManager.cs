/*
 * A quest base that takes hits from characters: Damage looks up the attacker, lowers HP, shows the
 * number and reports the hit, and when HP reaches zero it disables itself and reports the defeat
 * once.
 */
using UnityEngine;

/// <summary>
/// クエストの拠点（プレイヤー拠点／敵拠点）
/// </summary>
public class BaseManager : MonoBehaviour
{
	public BaseData baseData = new BaseData();
	public BaseOptions baseOptions = new BaseOptions();

	void Awake()
	{
		baseOptions.Initialize(this);
	}

	/// <summary>
	/// 攻撃を受ける
	/// </summary>
	/// <param name="_offence_character_data_id">攻撃したキャラクターの内部ID</param>
	public void Damage(string _offence_character_data_id)
	{
		QuestManager questManager = baseData.questManager;
		CharacterManager offence = questManager.characterManagerList.Find(cm => _offence_character_data_id == cm.characterData.Id);
		// An unknown attacker ID, or a base already at zero HP, is ignored, which keeps
		// BaseDefeated from firing twice.
		if (null == offence || baseData.hp0flag) {
			return;
		}

		// For example, basic damage 150 with ActiveSkillAtkUp 110 gives ceil(165.0) = 165.
		int damage = Mathf.CeilToInt(CharacterUtils.GetBasicDamage(offence) * offence.characterData.ActiveSkillAtkUp / 100f);
		baseData.CurrentHp = Mathf.Max(0, baseData.CurrentHp - damage);
		baseOptions.SetDamageNumber(-damage, false, offence.transform.position, transform.position);
		questManager.BaseAttackDamaged(offence, this);

		if (0 >= baseData.CurrentHp) {
			baseData.hp0flag = true;
			baseData.ActiveFlag = false;
			baseData.SubsistenceFlag = false;
			baseOptions.Off();
			questManager.BaseDefeated(this);
		}
	}
}
