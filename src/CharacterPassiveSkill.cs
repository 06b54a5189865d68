/*
 * Loads a character's passive skills from the master tables in three layers. Initialize selects
 * the skill rows for the character's passive skill ID, each Skill builds an EffectSet from its set
 * ID, and each EffectSet runs a join that turns every matching effect row into an Effect. All
 * lookups run synchronously through DBTransfer.dbManager, so one Initialize costs one query for
 * the skills plus one per skill row. Data stays empty until Initialize has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// キャラクターのパッシブスキル（m_character_passive_skill → _set → _effect）
/// </summary>
public class CharacterPassiveSkill : MonoBehaviour
{
	public CharacterManager characterManager;
	public CharacterData characterData;

	public List<Skill> Data = new List<Skill>();

	public void Initialize(CharacterManager _character_manager)
	{
		characterManager = _character_manager;
		characterData = characterManager.characterData;

		// Data is replaced before the ID check, so re-initializing with an empty or "0" ID leaves
		// an empty list instead of the previous skills.
		Data = new List<Skill>();
		string id = characterData.CharacterPassiveSkillID;
		// An empty ID or the value "0" stops here with Data empty and no query run.
		if (string.IsNullOrEmpty(id) || "0" == id) {
			return;
		}
		foreach (Hashtable row in DBTransfer.dbManager.Select("SELECT * FROM m_character_passive_skill WHERE character_passive_skill_id = '" + id + "';")) {
			Data.Add(new Skill(row));
		}
	}

	/// <summary>パッシブスキル</summary>
	public class Skill
	{
		public string Id;
		public string Name;
		public string Description;
		public EffectSet EffectSetData;

		public Skill(Hashtable _data)
		{
			Id = _data["character_passive_skill_id"].ToString();
			Name = _data["character_passive_skill_name"].ToString();
			Description = _data["character_passive_skill_description"].ToString();
			EffectSetData = new EffectSet(_data["character_passive_skill_set_id"].ToString());
		}
	}

	/// <summary>パッシブスキルの効果セット</summary>
	public class EffectSet
	{
		public string Id;
		public List<Effect> DataList = new List<Effect>();

		public EffectSet(string _id)
		{
			Id = _id;
			string sql = "SELECT e.* FROM m_character_passive_skill_set s INNER JOIN m_character_passive_skill_effect e"
				+ " ON s.character_passive_skill_effect_id = e.character_passive_skill_effect_id"
				+ " WHERE s.character_passive_skill_set_id = '" + _id + "';";
			foreach (Hashtable row in DBTransfer.dbManager.Select(sql)) {
				DataList.Add(new Effect(row));
			}
		}
	}

	/// <summary>パッシブスキルの効果</summary>
	public class Effect
	{
		public string Id;
		public int Type;
		public int ConditionType;
		public string ConditionAttribute;	// 属性の並び "1010…"
		public int ConditionBadStatus;
		public int ConditionReserve;
		public int TargetType;
		public int TargetStatus;
		public int TargetBadStatus;
		public int Rate;
		public int Val;
		public int Reserve1;
		public int Reserve2;

		public Effect(Hashtable _data)
		{
			Id = _data["character_passive_skill_effect_id"].ToString();
			Type = ToInt(_data["character_passive_skill_effect_type"]);
			ConditionType = ToInt(_data["character_passive_skill_effect_condition_type"]);
			// A null column becomes an empty string rather than null; any other value keeps its
			// text as read.
			ConditionAttribute = null == _data["character_passive_skill_effect_condition_attribute"] ? string.Empty : _data["character_passive_skill_effect_condition_attribute"].ToString();
			ConditionBadStatus = ToInt(_data["character_passive_skill_effect_condition_bad_status"]);
			ConditionReserve = ToInt(_data["character_passive_skill_effect_condition_reserve"]);
			TargetType = ToInt(_data["character_passive_skill_effect_target_type"]);
			TargetStatus = ToInt(_data["character_passive_skill_effect_target_status"]);
			TargetBadStatus = ToInt(_data["character_passive_skill_effect_target_bad_status"]);
			Rate = ToInt(_data["character_passive_skill_effect_rate"]);
			Val = ToInt(_data["character_passive_skill_effect_val"]);
			Reserve1 = ToInt(_data["character_passive_skill_effect_val_reserve1"]);
			Reserve2 = ToInt(_data["character_passive_skill_effect_val_reserve2"]);
		}

		/// <summary>
		/// Null and empty values both read as 0; anything else goes through int.Parse, so a
		/// non-numeric string throws. Example: "15" gives 15.
		/// </summary>
		private static int ToInt(object _value)
		{
			return null == _value || string.Empty == _value.ToString() ? 0 : int.Parse(_value.ToString());
		}
	}
}
