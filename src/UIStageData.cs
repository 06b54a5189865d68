/*
 * Loads one stage-select entry from an API record and marks it as new when the local quest_stage
 * table has no row for its ID.
 */
using System.Collections;
using System.Collections.Generic;

//========================================
/*! @brief ステージ選択に表示するステージのデータ */
//========================================
public class UIStageData : UIData
{
	public string stageId = "0";            //!< ステージID
	public string areaId = "0";             //!< エリアID
	public string stageName = string.Empty; //!< ステージ名
	public bool isNew;                      //!< 初めて表示するステージ（quest_stage に記録が無い）

	/// <summary>
	/// ステージ一覧APIのレコードから値をセットする
	/// </summary>
	public void SetData(Hashtable _data)
	{
		// stage_id must be present and non-null; a missing area_id becomes "0" and a missing name
		// becomes empty.
		stageId = _data["stage_id"].ToString();
		areaId = _data.ContainsKey("area_id") ? _data["area_id"].ToString() : "0";
		stageName = _data.ContainsKey("name") ? _data["name"].ToString() : string.Empty;

		ArrayList argvs = new ArrayList();
		argvs.Add(stageId);
		// The ID is passed as a bound parameter, and any returned row clears isNew.
		isNew = DBTransfer.dbManager.Select("SELECT stage_id FROM quest_stage WHERE stage_id = ?;", argvs).Count == 0;
	}
}
