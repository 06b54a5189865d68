/*
 * Fills one skill effect from a flat Hashtable whose keys share a prefix. Each public setter
 * passes its own prefix to Set for the ten common fields, then reads the two reserve values. The
 * reserve keys follow different patterns in passive and active records. Missing or null keys give
 * "0", which overwrites any earlier value.
 */
using System.Collections;

//========================================
/*! @brief スキル効果の情報（アクティブ・パッシブ・付加アイテム共通） */
//========================================
public class UISkillEffectBaseData
{
	public string Id = "0";                 //!< 効果ID
	public string Type = "0";               //!< 効果タイプ
	public string ConditionType = "0";      //!< 発動条件タイプ
	public string ConditionAttribute = "0"; //!< 発動条件属性
	public string ConditionBadStatus = "0"; //!< 発動条件状態異常
	public string ConditionReserve = "0";   //!< 発動条件予備
	public string Rate = "0";               //!< 発動率
	public string TargetStatus = "0";       //!< 対象ステータス
	public string TargetBadStatus = "0";    //!< 対象状態異常
	public string Val = "0";                //!< 効果値
	public string Reserve1 = "0";           //!< 効果値予備1
	public string Reserve2 = "0";           //!< 効果値予備2

	/// <summary> パッシブスキル効果（character_passive_skill_effect_*）をセットする </summary>
	public void SetPassiveSkillEffectData(Hashtable _data)
	{
		// Example: with this prefix, Rate reads character_passive_skill_effect_rate. Set leaves
		// Reserve1 and Reserve2 alone, so they are read separately afterwards.
		Set(_data, "character_passive_skill_effect_");
		Reserve1 = SetString(_data, "character_passive_skill_effect_val_reserve1");
		Reserve2 = SetString(_data, "character_passive_skill_effect_val_reserve2");
	}

	/// <summary> アクティブスキル効果（character_active_skill_effect_*）をセットする </summary>
	public void SetActiveSkillEffectData(Hashtable _data)
	{
		Set(_data, "character_active_skill_effect_");
		// Active records use the key ending _reserve1, without the val_ part that passive records
		// use.
		Reserve1 = SetString(_data, "character_active_skill_effect_reserve1");
		Reserve2 = SetString(_data, "character_active_skill_effect_reserve2");
	}

	private void Set(Hashtable _data, string _prefix)
	{
		Id = SetString(_data, _prefix + "id");
		Type = SetString(_data, _prefix + "type");
		ConditionType = SetString(_data, _prefix + "condition_type");
		ConditionAttribute = SetString(_data, _prefix + "condition_attribute");
		ConditionBadStatus = SetString(_data, _prefix + "condition_bad_status");
		ConditionReserve = SetString(_data, _prefix + "condition_reserve");
		Rate = SetString(_data, _prefix + "rate");
		TargetStatus = SetString(_data, _prefix + "target_status");
		TargetBadStatus = SetString(_data, _prefix + "target_bad_status");
		Val = SetString(_data, _prefix + "val");
	}

	private static string SetString(Hashtable _data, string _key)
	{
		// ToString returns the text form of whatever the Hashtable held.
		return _data.ContainsKey(_key) && _data[_key] != null ? _data[_key].ToString() : "0";
	}
}
