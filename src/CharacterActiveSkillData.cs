/*
 * Holds one active skill row loaded from CharacterModel by id and level, together with the effect
 * set it points to. Initialize fetches the row and copies its fifteen columns into fields through
 * SetData. It then builds EffectSetData from EffectSetId at the same level.
 */
using UnityEngine;
using System.Collections;

public class CharacterActiveSkillData
{
	/// <summary>
	/// 持っているスキルの初期値からスキル効果をセットする
	/// このアプリのスキルはアクティブスキルが一つ
	/// パッシブスキルが3つ
	/// スキルレベルもこの時に設定される
	/// character_active_skill_dataより
	/// </summary>

	public	string Id;					//character_active_skill_id
	public	string Name;					//character_active_skill_name
	public	string Description;			//character_active_skill_description
	public	int LvUpType;			//character_active_skill_lv_up_type
	public	int NeedTension;			//character_active_skill_need_tension
	public	string DispEffectId;		//character_active_skill_disp_effect_id
	public	string SoundEffectId;		//character_active_skill_sound_effect_id
	public	string EffectSetId;		//character_active_skill_effect_set_id
	public	int TargetType;			//character_active_skill_target_type
	public	int AtkType;			//character_active_skill_atk_type
	public	int RangeRadius;			//character_active_skill_range_radius
	public	int RangeRadian;		//character_active_skill_range_radian
	public	int EffectRadius;		//character_active_skill_effect_radius
	public	int EffectValue;			//character_active_skill_effect_value
	public	int MaxLv;					//character_active_skill_max_lv

	/// <summary>
	/// Kept so that the effect set is loaded at the same level as the skill.
	/// </summary>
	private string skill_lv;

	public	CharacterActiveSkillEffectSetData EffectSetData;
	public CharacterModel characterModel	= new CharacterModel();

	public void Initialize( string _id, string _skill_lv )
	{
		Id       = _id;
		skill_lv = _skill_lv;
		// A null row returns at once, leaving every field at its default and EffectSetData null.
		Hashtable data = characterModel.GetCharacterAcitiveSkillDataByID(Id, skill_lv);
		if(data==null)return;
		SetData(data);
		// Must follow SetData, because EffectSetId is only filled there.
		InitializeEffectSetData();
	}

	public void InitializeEffectSetData()
	{
		EffectSetData = new CharacterActiveSkillEffectSetData();
		EffectSetData.Initialize( EffectSetId, skill_lv );
	}

	public void SetData( Hashtable _data )
	{
		// Id is overwritten with the row's own id text.
		Id            = _data[ "character_active_skill_id"].ToString();
		Name          = _data[ "character_active_skill_name"].ToString();
		Description   = _data[ "character_active_skill_description"].ToString();
		// Nine int columns go through int.Parse on the value's text. A missing key throws
		// NullReferenceException on ToString, and non-numeric text throws FormatException.
		LvUpType      = int.Parse( _data[ "character_active_skill_lv_up_type"].ToString());
		NeedTension   = int.Parse( _data[ "character_active_skill_need_tension"].ToString());
		DispEffectId  = _data[ "character_active_skill_disp_effect_id"].ToString();
		SoundEffectId = _data[ "character_active_skill_sound_effect_id"].ToString();
		EffectSetId   = _data[ "character_active_skill_effect_set_id"].ToString();
		TargetType    = int.Parse( _data[ "character_active_skill_target_type"].ToString());
		AtkType       = int.Parse( _data[ "character_active_skill_atk_type"].ToString());
		RangeRadius   = int.Parse( _data[ "character_active_skill_range_radius"].ToString());
		RangeRadian   = int.Parse( _data[ "character_active_skill_range_radian"].ToString());
		EffectRadius  = int.Parse( _data[ "character_active_skill_effect_radius"].ToString());
		EffectValue   = int.Parse( _data[ "character_active_skill_effect_value"].ToString());
		MaxLv         = int.Parse( _data[ "character_active_skill_max_lv"].ToString());
	}
}
