/*
 * Resumes a multiplayer quest after a continue. It builds a QuestContinue and hands the player,
 * enemy, time and exception parts the QuestManager on the same GameObject. It then counts the
 * continue, runs each part, resets this player's quest_continue property to "0" and restarts play.
 */
using UnityEngine;

/// <summary>
/// マルチクエストのコンティニュー：全員の選択が揃ったら、味方を戻してクエストを続ける
/// </summary>
public class QuestMultiContinueManager : MonoBehaviour
{
	public void QuestContinueMulti()
	{
		QuestManager questManager = GetComponent<QuestManager>();
		QuestContinue questContinue = new QuestContinue();
		questContinue.player.questManager = questManager;
		// Every part gets its data before any RunContinue call is made.
		questContinue.player.SetContinueData(questManager);
		questContinue.enemy.SetContinueData(questManager);
		questContinue.questTime.SetContinueData(questManager);
		questContinue.exception.continue_base.SetContinueData(questManager);

		questManager.questContinueManager.questContinueCount++;
		questContinue.player.RunContinue();
		questContinue.enemy.RunContinue();
		questContinue.questTime.RunContinue();
		questContinue.exception.continue_base.RunContinue();

		// 自分のコンティニュー選択を初期状態に戻す
		ExitGames.Client.Photon.Hashtable properties = PhotonNetwork.player.customProperties;
		properties["quest_continue"] = "0";
		PhotonNetwork.player.SetCustomProperties(properties);

		questManager.uiQuestMain.ClosePopup();
		questManager.QuestStart();
		questManager.QuestPlay();
	}
}
