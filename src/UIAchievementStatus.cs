/*
 * Fills one achievement row from either a daily or a total entry through the shared SetData.
 */
using UnityEngine;

/// <summary>
/// 課題 (デイリー・累計) 1件の表示
/// </summary>
public class UIAchievementStatus : MonoBehaviour
{
	//! 課題があるか (0:なし 1:あり)
	public SwitchObjects haveAchievement;

	public UILabel title;
	public UILabel detail;
	public UILabel progress;
	public UILabel reward;
	public GameObject btnReceive;

	//! 達成したばかりでチェックの演出を待っている印 (演出が済んだら null)
	public UISprite readyCheck;
	public UITweener[] readyCheck2;

	public void SetAchievementData(ApiGetAchievementListResult.Daily daily)
	{
		SetData(daily.task, daily.goal, daily.state, string.Empty);
	}

	public void SetAchievementData(ApiGetAchievementListResult.Total total)
	{
		// A total entry shows its progress as, for example, "3 / 10"; a daily entry shows no
		// progress text.
		SetData(total.task, total.goal, total.state, total.progress.val + " / " + total.goal.val);
	}

	// state 1:未達成 2:達成(報酬未受取) 3:受取済み
	void SetData(ApiGetAchievementListResult.Task task, ApiGetAchievementListResult.Goal goal, string state, string progress_text)
	{
		title.text = task.title;
		detail.text = goal.detail;
		progress.text = progress_text;
		reward.text = string.Empty;
		foreach (ApiGetAchievementListResult.DropDetail drop in goal.drop_detail)
		{
			// Each drop appends "name xsum " to the reward text, so two drops give "A x1 B x2 "
			// with a trailing space.
			reward.text += drop.name + " x" + drop.sum + " ";
		}
		btnReceive.SetActive(state == "2");

		// The check mark is visible only in state 3.
		readyCheck.alpha = state == "3" ? 1f : 0f;
		// Outside state 2 the pending-check references are cleared, so they stay set only on a row
		// whose reward can still be received.
		if (state != "2")
		{
			readyCheck = null;
			readyCheck2 = null;
		}
	}
}
