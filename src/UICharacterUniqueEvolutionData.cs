/*
 * Holds one unique-evolution master row as strings; SetData overwrites every field and uses "0"
 * for any column that is missing or null.
 */
using System.Collections;

//========================================
/*! @brief ユニーク進化の情報（m_character_unique_evolution） */
//========================================
public class UICharacterUniqueEvolutionData
{
	public string Id = "0";                     //!< ユニーク進化管理番号
	public string ResultCharacterId = "0";      //!< 進化結果キャラクターID
	public string SourceCharacterId1 = "0";     //!< 進化に必要なキャラクターID 1
	public string SourceCharacterId2 = "0";     //!< 進化に必要なキャラクターID 2
	public string NeedGold = "0";               //!< 必要ゴールド

	public void SetData(Hashtable _data)
	{
		Id = SetString(_data, "unique_evolution_id");
		ResultCharacterId = SetString(_data, "unique_evolution_result_character_id");
		SourceCharacterId1 = SetString(_data, "unique_evolution_source_character_id_1");
		SourceCharacterId2 = SetString(_data, "unique_evolution_source_character_id_2");
		NeedGold = SetString(_data, "unique_evolution_need_gold");
	}

	/// <summary>
	/// Unlike UICharacterBaseData.SetData, a missing key resets the field to "0" instead of keeping
	/// its old value, so a call with an empty table sets all five fields to "0".
	/// </summary>
	private static string SetString(Hashtable _data, string _key)
	{
		return _data.ContainsKey(_key) && _data[_key] != null ? _data[_key].ToString() : "0";
	}
}
