/*
 * Holds one active skill effect row, loaded through CharacterModel by effect id and skill level.
 * Initialize skips the lookup when the id is "0". Otherwise it keeps the raw row in src_data and
 * copies its fifteen columns into fields, fourteen of them parsed as integers.
 */
using UnityEngine;
using System.Collections;

public class CharacterActiveSkillEffectData
{
	/// <summary>
	/// アクティブスキル効果
	/// character_active_skill_effect_setからデータを持ってくる
	/// </summary>
	public string Id; //character_active_skill_effect_id
	public int Type; //character_active_skill_effect_type
	public int ConditionType; //character_active_skill_effect_condition_type
	public int ConditionAttribute; //character_active_skill_effect_condition_attribute
	public int ConditionBadStatus; //character_active_skill_effect_condition_bad_status
	public int ConditionReserve; //character_active_skill_effect_condition_reserve
	public int Rate; //character_active_skill_effect_rate
	public int TargetFlag; //character_active_skill_effect_target_flg
	public int TargetStatus; //character_active_skill_effect_target_status
	public int TargetBadStatus; //character_active_skill_effect_target_bad_status
	public int TrunNum; //character_active_skill_effect_trun_num
	public int Val; //character_active_skill_effect_val
	public int Reserve1; //character_active_skill_effect_reserve1
	public int Reserve2; //character_active_skill_effect_reserve2
	public int Lv; //character_active_skill_effect_lv

	/// <summary>
	/// Each instance creates its own CharacterModel.
	/// </summary>
	public	CharacterModel characterModel	= new CharacterModel();
	/// <summary>
	/// Starts as an empty table, and stays empty when the id is "0".
	/// </summary>
	public Hashtable src_data				= new Hashtable();

	public void Initialize( string _id, string _skill_lv )
	{
		// The id is stored before the check, so "0" is kept as the Id.
		Id   = _id;
		// For id "0" no lookup happens, and every int field stays 0.
		if( Id != "0" )
		{
			// SetData reads all fifteen keys, so the returned row must be non-null and hold
			// numeric text in the integer columns, or int.Parse throws.
			src_data = characterModel.GetCharacterAcitiveSkillEffectDataByID( Id, _skill_lv );
			SetData( src_data );
		}

	}

	private void SetData( Hashtable _data )
	{
		// Id is replaced with the row's own id text.
		Id                = _data[ "character_active_skill_effect_id"].ToString();
		Type              = int.Parse( _data[ "character_active_skill_effect_type"].ToString());
		ConditionType     = int.Parse( _data[ "character_active_skill_effect_condition_type"].ToString());
		ConditionAttribute= int.Parse( _data[ "character_active_skill_effect_condition_attribute"].ToString());
		ConditionBadStatus= int.Parse( _data[ "character_active_skill_effect_condition_bad_status"].ToString());
		ConditionReserve  = int.Parse( _data[ "character_active_skill_effect_condition_reserve"].ToString());
		Rate              = int.Parse( _data[ "character_active_skill_effect_rate"].ToString());
		TargetFlag        = int.Parse( _data[ "character_active_skill_effect_target_flg"].ToString());
		TargetStatus      = int.Parse( _data[ "character_active_skill_effect_target_status"].ToString());
		TargetBadStatus   = int.Parse( _data[ "character_active_skill_effect_target_bad_status"].ToString());
		TrunNum           = int.Parse( _data[ "character_active_skill_effect_trun_num"].ToString());
		Val               = int.Parse( _data[ "character_active_skill_effect_val"].ToString());
		Reserve1          = int.Parse( _data[ "character_active_skill_effect_reserve1"].ToString());
		Reserve2          = int.Parse( _data[ "character_active_skill_effect_reserve2"].ToString());
		Lv                = int.Parse( _data[ "character_active_skill_effect_lv"].ToString());
	}
}
