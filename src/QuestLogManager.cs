/*
 * Stores the quest manager and its quest data, and copies that data into the quest log when
 * results are set.
 */
using UnityEngine;

public class QuestLogManager : MonoBehaviour 
{
	public QuestManager questManager; 
	
	public  QuestData questData;
	public	QuestLogData questLogData = new QuestLogData();

	void Start()
	{}

	void Update()
	{}

    public void SetQuestResultData(QuestManager _quest_manager)
	{
		questManager = _quest_manager;
		questData = questManager.questData;
		questLogData.SetData(questData);
	}
}
