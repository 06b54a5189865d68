/*
 * Holds one world's id, name and description for the world selection screen, filled from a
 * Hashtable record by SetData.
 */
using System.Collections;

//========================================
/*! @brief ワールド選択に表示するワールドのデータ */
//========================================
public class UIWorldData : UIData
{
	public string worldId = "0";            //!< ワールドID
	public string worldName = string.Empty; //!< ワールド名
	public string worldDescription = string.Empty;  //!< ワールド説明

	/// <summary>
	/// ワールド一覧APIのレコードから値をセットする
	/// </summary>
	public void SetData(Hashtable _data)
	{
		// world_id must be present and non-null or ToString throws; a missing name or description
		// key becomes an empty string instead.
		worldId = _data["world_id"].ToString();
		worldName = _data.ContainsKey("name") ? _data["name"].ToString() : string.Empty;
		worldDescription = _data.ContainsKey("description") ? _data["description"].ToString() : string.Empty;
	}
}
