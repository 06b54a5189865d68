/*
 * Builds one quest-select entry from a quest_list record. String fields are copied when present,
 * and the clear and event flags are derived from codes. Mission and bonus sub-records are parsed
 * into their own objects and appended to the lists.
 */
using System.Collections;
using System.Collections.Generic;

//========================================
/*! @brief クエスト選択に表示するクエストのデータ（quest_list のレコード） */
//========================================
public class UIQuestData : UIData
{
	public string questId = "0";                //!< クエストID
	public string questName = string.Empty;     //!< クエスト名
	public string stageName = string.Empty;     //!< ステージ名
	public string comsumptionAp = "0";          //!< 消費スタミナ
	public string lastTime = string.Empty;      //!< 終了日時
	public string difficultLevel = "0";         //!< 難易度
	public string winCondition = string.Empty;  //!< 勝利条件
	public string loseCondition = string.Empty; //!< 敗北条件
	public string fieldType = "0";              //!< フィールド（クエスト画像）のID
	public string attribute = "0";              //!< 属性
	public bool isNew;                          //!< 未クリア
	public bool isClear;                        //!< クリア済み
	public bool isEvent;                        //!< イベントクエスト
	public List<MissionBaseData> missions = new List<MissionBaseData>();    //!< ミッション
	public List<CompleteBonus> missionBonus = new List<CompleteBonus>();    //!< ミッション達成報酬

	/// <summary>
	/// クエスト一覧のレコードから値をセットする
	/// </summary>
	public void SetData(Hashtable _data)
	{
		// Each field's current value serves as the default, so keys missing from the record leave
		// earlier values in place.
		questId = SetString(_data, "quest_id", questId);
		questName = SetString(_data, "name", questName);
		stageName = SetString(_data, "stage_name", stageName);
		comsumptionAp = SetString(_data, "stamina", comsumptionAp);
		lastTime = SetString(_data, "end_at", lastTime);
		difficultLevel = SetString(_data, "quest_lv", difficultLevel);
		winCondition = SetString(_data, "win_condition", winCondition);
		loseCondition = SetString(_data, "lose_condition", loseCondition);
		fieldType = SetString(_data, "map_id", fieldType);
		attribute = SetString(_data, "element", attribute);
		// Any value other than "0" counts as cleared; a missing key counts as not cleared and so
		// makes the quest new.
		isClear = SetString(_data, "user_clear_history", "0") != "0";
		isNew = !isClear;
		// Only type "2" is an event; a missing type defaults to "1".
		isEvent = SetString(_data, "type", "1") == "2";

		// Each entry value must itself be a dictionary. The keys are ignored, and the Hashtable's
		// enumeration order decides the mission order. Repeated SetData calls append to the lists
		// again.
		if (_data["mission"] is IDictionary) {
			foreach (DictionaryEntry entry in (IDictionary)_data["mission"]) {
				MissionBaseData mission = new MissionBaseData();
				mission.SetDataByApiResult((IDictionary)entry.Value);
				missions.Add(mission);
			}
		}
		if (_data["mission_comp_bouns"] is IList) {
			// Every list element must be a dictionary, or the foreach cast throws.
			foreach (IDictionary bonus_data in (IList)_data["mission_comp_bouns"]) {
				CompleteBonus bonus = new CompleteBonus();
				bonus.SetData(bonus_data);
				missionBonus.Add(bonus);
			}
		}
	}

	private static string SetString(Hashtable _data, string _key, string _default)
	{
		return _data.ContainsKey(_key) && _data[_key] != null ? _data[_key].ToString() : _default;
	}
}
