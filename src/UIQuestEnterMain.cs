/*
 * Starts the quest asset-bundle download when the scene starts. In tutorial mode it first fills
 * the quest, party and start state offline from TutorialModel's stored answers, before the
 * download component is added. EndAssetBundleDownLoad then moves to QuestScenario or QuestMain
 * depending on the session flag, which the tutorial path clears.
 */
using UnityEngine;

public class UIQuestEnterMain : UIStateScene
{
	protected override void SetSessionDataScene()
	{
	}

	protected override void SetSessionDataDebugScene()
    {
	}

	protected override void AwakeScene()
	{
	}

	protected override void StartScene()
	{
		// The tutorial setup runs to completion before the download component is added, so the
		// state it sets already exists when the download starts.
		if (GameManager.GamePlayMode == GAME_PLAY_MODE.TUTORIAL)
			PrepareTutorialQuest();
		gameObject.AddComponent<DownloadQuestAssetBundles>().StartDownloadAssetBundles(gameObject);
	}

	// The tutorial's quest: the room, player, party and start that QuestPartySelect asks the server for, from the tutorial's own answers.
	void PrepareTutorialQuest()
	{
		TutorialModel tutorial = new TutorialModel();
		GameManager.playerStatus.ActiveQuestNo = tutorial.GetQuestId();
		// Offline mode is switched on before CreateRoom, so Photon creates the room locally
		// instead of going through a server.
		PhotonNetwork.offlineMode = true;
		PhotonNetwork.CreateRoom(Constants.PHOTON_SINGLE_MODE_ROOM_NAME);
		ApiGetQuestList quests = gameObject.AddComponent<ApiGetQuestList>();
		// Each API component receives a stored response through ResponseHandler and then
		// SetResult, the same steps a server reply goes through.
		quests.ResponseHandler(tutorial.GetApiData(TutorialModel.API_TYPE.GET_QUEST_LIST), true);
		quests.SetResult();
		quests.InsertDB();
		PhotonUtils.roomData = new QuestRoomData();
		PhotonUtils.roomData.quest_data = new UIQuestData();
		// Only the first quest in the list becomes the room's quest data.
		PhotonUtils.roomData.quest_data.SetData(quests.QuestList[0]);
		// The table is cleared first, so rows from an earlier quest don't stay next to the single
		// player inserted below.
		DBTransfer.dbManager.ClearTable("quest_player");
		new QuestModel().InsertQuestPlayer(new System.Collections.Hashtable { { "team_id", ((int)QuestModel.QUEST_TEAM.ALLY).ToString() }, { "player_id", GameManager.playerStatus.ID },
			{ "player_type", "1" }, { "player_name", GameManager.playerStatus.Name }, { "photon_id", "0" }, { "player_no", "0" } });
		ApiGetUserParty party = gameObject.AddComponent<ApiGetUserParty>();
		party.SetCase(2);
		party.ResponseHandler(tutorial.GetApiData(TutorialModel.API_TYPE.GET_PARTY_LIST), true);
		party.SetResult();
		ApiStartQuest start = gameObject.AddComponent<ApiStartQuest>();
		start.ResponseHandler(tutorial.GetApiData(TutorialModel.API_TYPE.START_QUEST), true);
		start.SetResult();
		// With this flag cleared, EndAssetBundleDownLoad picks QuestMain for the tutorial.
		SessionManager.GetQuestEnterSceneParam().session_is_start_scenario = false;
	}

	void EndAssetBundleDownLoad()
	{
		// For example, a true flag leads to QuestScenario and false leads to QuestMain.
		GotoScene(SessionManager.GetQuestEnterSceneParam().session_is_start_scenario ? "QuestScenario" : "QuestMain", true);
	}

	protected override void UpdateScene()
	{
	}

	protected override void StateChange(int changedState)
	{
	}

	protected override void ButtonAction(GameObject btn)
    {
	}

	protected override void PopupAction(string flag, string action)
    {
	}

	protected override void CloseSessionDataScene(string nextSceneName)
    {
	}
}
