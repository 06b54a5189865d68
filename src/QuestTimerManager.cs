/*
 * Counts quest time in seconds while started, adding frame time times timerSpeed, and each frame
 * shows it against the quest's parsed time limit. Initialize must run first, because Update reads
 * questManager. SetTimerSpeed gives half speed only if, when called, some character has both
 * EvolutedCharacterFlag and SubsistenceFlag set.
 */
using UnityEngine;
using System.Linq;

/// <summary>
/// クエストの経過時間を数える
/// </summary>
public class QuestTimerManager : MonoBehaviour
{
	private QuestManager questManager;
	private bool running;
	private float timerSpeed = 1.0f;
	private float syncTime;

	/// <summary>クエスト経過時間（秒）</summary>
	public float QuestTime { get; set; }

	public void Initialize(QuestManager _quest_manager)
	{
		questManager = _quest_manager;
		QuestTime = 0f;
		running = false;
	}

	public void StartTimer()
	{
		running = true;
	}

	public void PauseTimer()
	{
		running = false;
	}

	/// <summary>
	/// 進化キャラクターがフィールドにいる間は時間の進みを半分にする
	/// </summary>
	public void SetTimerSpeed()
	{
		bool evoluted = questManager.characterManagerList.Any(cm => cm.characterData.EvolutedCharacterFlag && cm.characterData.SubsistenceFlag);
		timerSpeed = evoluted ? 0.5f : 1.0f;
	}

	void Update()
	{
		if (!running) {
			return;
		}
		QuestTime += Time.deltaTime * timerSpeed;
		questManager.uiQuestMain.quest_progress_manager.UpdateTime(QuestTime, float.Parse(questManager.questData.QuestTimeLimit));

		// マスタークライアントが1秒ごとに時間を同期する
		syncTime += Time.deltaTime;
		// At 60 frames a second, syncTime passes 1 after about 60 frames and then restarts at 0,
		// dropping the leftover fraction, so an online master client syncs roughly once a second.
		if (QuestData.QuestPlayMode == QuestData.QUEST_MODE_ONLINE && 1f <= syncTime && 1 == questManager.IsMasterClient()) {
			syncTime = 0f;
			GetComponent<SandboxMain>().UpdateQuestTime();
		}
	}
}
