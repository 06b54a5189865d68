/*
 * ContinueQuestData takes a snapshot of the player, enemy, timer, achievement and special-case
 * state from a QuestManager. Continue later restores it. ContinueQuestData must run first, or
 * questContinue is still null when Continue runs.
 */
using UnityEngine;

/// <summary>
/// シングルクエストのコンティニュー：味方・敵・時間・実績を戻してクエストを続ける
/// </summary>
public class QuestContinueManager : MonoBehaviour
{
	/// <summary>コンティニューした回数（途中の演出・攻撃はこの値が変わったら打ち切る）</summary>
	public int questContinueCount = 0;

	private QuestContinue questContinue;

	/// <summary>
	/// コンティニューで戻す内容を集める
	/// </summary>
	public void ContinueQuestData(QuestManager _quest_manager)
	{
		questContinue = new QuestContinue();
		// The quest manager is set on the player part before its snapshot is taken.
		questContinue.player.questManager = _quest_manager;
		questContinue.player.SetContinueData(_quest_manager);
		questContinue.enemy.SetContinueData(_quest_manager);
		questContinue.questTime.SetContinueData(_quest_manager);
		questContinue.achievement.SetContinueData(_quest_manager);
		questContinue.exception.continue_base.SetContinueData(_quest_manager);
		questContinue.exception.escort_target.SetContinueData(_quest_manager);
	}

	/// <summary>
	/// コンティニューする
	/// </summary>
	public void Continue()
	{
		// Incremented before restoring, so work already running sees the new count while the state
		// is rolled back.
		questContinueCount++;
		questContinue.player.RunContinue();
		questContinue.enemy.RunContinue();
		questContinue.questTime.RunContinue();
		questContinue.achievement.RunContinue();
		questContinue.exception.continue_base.RunContinue();
		questContinue.exception.escort_target.RunContinue();
	}
}
