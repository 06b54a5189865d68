/*
 * Displays one stage on the area map and plays its reveal. LoadStage sets the label and records a
 * newly seen stage in quest_stage. SetStageAnimation uses listId to decide whether the stage shows
 * now, animates in or stays hidden, and a tap sends the loaded data to the current UI scene.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// エリアマップ上のステージ（AssetLoadArea が Stage_* の位置に置く）
/// </summary>
public class QuestStage : MonoBehaviour
{
	public string stageId;      //!< ステージID
	public GameObject stage;    //!< ステージの表示オブジェクト
	public GameObject dot;      //!< 前のステージからの点線
	public int listId;          //!< マップ上の順番
	UIStageData data;           //!< 表示しているステージのデータ

	//! 出現演出の時間
	const float APPEAR_TIME = 0.5f;

	/// <summary>
	/// ステージのデータを表示し、表示したことを quest_stage に記録する
	/// </summary>
	public void LoadStage(UIStageData _data)
	{
		data = _data;
		UILabel label = stage.GetComponentInChildren<UILabel>();
		if (label != null) {
			label.text = _data.stageName;
		}
		// Only a stage flagged as new gets a row, with status "1".
		if (_data.isNew) {
			Hashtable record = new Hashtable();
			record["stage_id"] = _data.stageId;
			record["status"] = "1";
			DBTransfer.dbManager.Insert("quest_stage", record);
		}
	}

	/// <summary>
	/// すぐに表示する
	/// </summary>
	public void ShowStage()
	{
		stage.SetActive(true);
		if (dot != null) {
			dot.SetActive(true);
		}
	}

	/// <summary>
	/// 新しいステージより前は表示、新しいステージは出現演出、それより後は非表示
	/// </summary>
	public void SetStageAnimation(int _max_new_stage_id)
	{
		// With a newest listId of 3, stages 0 to 2 show, stage 3 animates in, and later stages
		// stay hidden.
		if (listId < _max_new_stage_id) {
			ShowStage();
		} else if (listId == _max_new_stage_id) {
			stage.SetActive(false);
			if (dot != null) {
				dot.SetActive(false);
			}
			GameManager.CurrentUiStateScene.StartCoroutine(Appear());
		} else {
			stage.SetActive(false);
			if (dot != null) {
				dot.SetActive(false);
			}
		}
	}

	/// <summary>
	/// タップしたステージのクエストを出す
	/// </summary>
	void OnButtonL(GameObject btn)
	{
		// data is null until LoadStage has run.
		GameManager.CurrentUiStateScene.SendMessage("SelectStage", data);
	}

	IEnumerator Appear()
	{
		// Without a dot, the stage turns on straight away and only the second wait remains.
		if (dot != null) {
			dot.SetActive(true);
			yield return new WaitForSeconds(APPEAR_TIME);
		}
		stage.SetActive(true);
		yield return new WaitForSeconds(APPEAR_TIME);
		// Tells the UI scene that the reveal has finished, 0.5 or 1 second after it began.
		GameManager.CurrentUiStateScene.SendMessage("EndAppearAnimation");
	}
}
