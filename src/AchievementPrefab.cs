/*
 * Fills one achievement row from a Total record. When Btn_Receive is pressed, it hides that button
 * and passes the same record to AchievementMenuMain.ClickReceive.
 */
using UnityEngine;

/// <summary>
/// 累計課題の一覧の1件。報酬受け取りボタンで画面の ClickReceive を呼ぶ
/// </summary>
public class AchievementPrefab : MonoBehaviour
{
	//! 行ごとに交互に出す背景
	public GameObject[] backgrounds;
	public UIAchievementStatus status;

	private ApiGetAchievementListResult.Total total;

	public void SetData(ApiGetAchievementListResult.Total _total)
	{
		total = _total;
		status.SetAchievementData(total);
	}

	void OnButtonL(GameObject btn)
	{
		if (btn.name == "Btn_Receive")
		{
			btn.SetActive(false);
			FindObjectOfType<AchievementMenuMain>().ClickReceive(total);
		}
	}
}
