/*
 * Holds one monster active skill as strings taken from a Hashtable. SetData fills every field
 * through SetString, which returns "0" for a missing key. CopyThisData makes a field-by-field copy
 * that shares the source table.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// モンスターアクティブスキルステータスクラス
/// </summary>
public class UIActiveSkillData
{
	private Hashtable src_data = new Hashtable();

	/// <summary>
	/// These defaults last only when SetData is never called or is given null. After SetData, a
	/// missing key gives "0", so a skill without a max_lv column ends with MaxLv "0", not "10", and
	/// a missing name gives Name "0", not "-".
	/// </summary>
	public string Id = "0";
	public string Name = "-";
	public string Description = "-";
	public string LvUpType = "0";
	public string NeedTension = "0";
	public string DispEffectId = "0";
	public string ActiveSetId = "0";
	public string TargetType = "0";
	public string AtkType = "0";
	public string RangeRadius = "0";
	public string RangeRadian = "0";
	public string EffectRadius = "0";
	public string EffectValue = "0";
	public string MaxLv = "10";

	 // コンストラクタ
    public UIActiveSkillData()
	{
	}

    public void SetData(Hashtable _data)
    {
		// A null table leaves every field, including src_data, at its previous value.
		if (_data == null)
		{
			return;
		}

		src_data = _data;
		Id = SetString("character_active_skill_id");
		Name = SetString("character_active_skill_name");
		Description = SetString("character_active_skill_description");
		LvUpType = SetString("character_active_skill_lv_up_type");
		NeedTension = SetString("character_active_skill_need_tension");
		DispEffectId = SetString("character_active_skill_disp_effect_id");
		ActiveSetId = SetString("character_active_skill_effect_set_id");
		TargetType = SetString("character_active_skill_target_type");
		AtkType = SetString("character_active_skill_atk_type");
		RangeRadius = SetString("character_active_skill_range_radius");
		RangeRadian = SetString("character_active_skill_range_radian");
		EffectRadius = SetString("character_active_skill_effect_radius");
		EffectValue = SetString("character_active_skill_effect_value");
		MaxLv = SetString("character_active_skill_max_lv");
	}

    /// <summary>
    /// 中身をコピーして返す
    /// </summary>
    /// <returns></returns>
    public UIActiveSkillData CopyThisData()
    {
        var newOne = new UIActiveSkillData();

        // The Hashtable reference is shared, not cloned, so both objects see any change made to
        // it; the string fields need no cloning because strings are immutable.
        newOne.src_data                = this.src_data;
       
        newOne.Id               = this.Id;
        newOne.Name             = this.Name;
        newOne.Description      = this.Description;
        newOne.LvUpType         = this.LvUpType;
        newOne.NeedTension      = this.NeedTension;
        newOne.DispEffectId     = this.DispEffectId;
        newOne.ActiveSetId      = this.ActiveSetId;
        newOne.TargetType       = this.TargetType;
        newOne.AtkType          = this.AtkType;
        newOne.RangeRadius      = this.RangeRadius;
        newOne.RangeRadian      = this.RangeRadian;
        newOne.EffectRadius     = this.EffectRadius;
        newOne.EffectValue      = this.EffectValue;
        newOne.MaxLv            = this.MaxLv;

        return newOne;
    }

	private string SetString(string _key)
	{
		// Only the key is checked, so a key present with a null value makes ToString throw
		// NullReferenceException.
		if( src_data.ContainsKey( _key ) == true )
		{
			return src_data[_key].ToString();
		}

		return "0";
	}
}
