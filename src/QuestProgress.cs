/*
 * Shows the quest's progress ratio as a gauge and a percent label, and the remaining time as
 * minutes and seconds. Init must run first, because RunContinue reads the time limit through the
 * stored QuestManager.
 */
using UnityEngine;

/// <summary>
/// クエストの進行度（封印達成率）と残り時間の表示
/// </summary>
public class QuestProgress : MonoBehaviour
{
	public UISprite progress_gauge;
	public UILabel progress_label;
	public UILabel timer_min;
	public UILabel timer_sec;

	private QuestManager questManager;

	public void Init(QuestManager _quest_manager)
	{
		questManager = _quest_manager;
		UpdateProgress(QuestData.AdvanceRatioValue);
		UpdateTime(questManager.QuestTime, float.Parse(questManager.questData.QuestTimeLimit));
	}

	/// <summary>
	/// 自分側の封印達成率を更新する
	/// </summary>
	public void UpdateProgress(float _advance_ratio)
	{
		QuestData.AdvanceRatioValue = _advance_ratio;
		// The raw ratio is stored, but the display uses a clamped, truncated value: 0.456 shows
		// 45% and 1.2 shows 100%.
		QuestData.AdvanceRatioPercent = (int)(Mathf.Clamp01(_advance_ratio) * 100);
		progress_gauge.fillAmount = Mathf.Clamp01(_advance_ratio);
		progress_label.text = QuestData.AdvanceRatioPercent + "%";
	}

	/// <summary>
	/// 残り時間を表示する
	/// </summary>
	public void UpdateTime(float _current, float _limit)
	{
		// Rounds up so that a partial second still counts: a limit of 300 and a current time of
		// 59.2 give 241, shown as 4 and 01. Overtime shows 0 and 00.
		int rest = Mathf.Max(0, Mathf.CeilToInt(_limit - _current));
		timer_min.text = (rest / 60).ToString();
		timer_sec.text = (rest % 60).ToString("00");
	}

	/// <summary>
	/// コンティニュー後の時間を表示し直す
	/// </summary>
	public void RunContinue(float _quest_time)
	{
		UpdateTime(_quest_time, float.Parse(questManager.questData.QuestTimeLimit));
	}
}
