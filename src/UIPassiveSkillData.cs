/*
 * Reads one passive skill record from a Hashtable into four strings, using "0" for missing or null
 * keys, and can hand out a field-by-field copy.
 */
using System.Collections;

/// <summary>
/// モンスターパッシブスキルステータスクラス
/// </summary>
public class UIPassiveSkillData
{
	public string Id = "0";
	public string Name = "0";
	public string Description = "0";
	public string SetId = "0";

	public void SetData(Hashtable _data)
	{
		Id = SetString(_data, "character_passive_skill_id");
		Name = SetString(_data, "character_passive_skill_name");
		Description = SetString(_data, "character_passive_skill_description");
		SetId = SetString(_data, "character_passive_skill_set_id");
	}

	/// <summary>
	/// 中身をコピーして返す
	/// </summary>
	public UIPassiveSkillData CopyThisData()
	{
		// MemberwiseClone copies the four string references; strings are immutable, so changing
		// the copy does not change the original.
		return (UIPassiveSkillData)MemberwiseClone();
	}

	private static string SetString(Hashtable _data, string _key)
	{
		return _data.ContainsKey(_key) && _data[_key] != null ? _data[_key].ToString() : "0";
	}
}
