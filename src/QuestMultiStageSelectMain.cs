/*
 * Drives a multiplayer stage and quest picker. On start it requests the world, area, stage and
 * quest lists in sequence, keeping only the first entry of each. It then loads quest textures and
 * then area textures before filling the circle list with stages. Selecting a stage swaps the list
 * to that stage's quests, fetching them only when the stage changed. Creating a room first checks
 * stamina and box capacity, then opens a Photon room whose name encodes its settings. Once the
 * room is joined, it stores room properties built from the snap fields that ChangeSnapItem sets,
 * and moves to the room scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class QuestMultiStageSelectMain : UIStateScene
{
	public UICircleList circleList;
	public GameObject stagePrefab;
	public GameObject questPrefab;
	
	private PhotonManager photonManager;
	
	/// <summary>
	/// Rebuilt each time SetStageData runs; each entry's listId equals its index.
	/// </summary>
	private UIData[] stage_datas;
	private List<Hashtable> stage_list = new List<Hashtable>();
	/// <summary>
	/// Replaced by every successful quest request and stays null until the first one completes.
	/// </summary>
	private List<Hashtable> quest_list;
	
	private string roomName = string.Empty;
	private bool isLock;
	
	private bool listOpen;
	
	/// <summary>
	/// Set by ChangeSnapItem from the selected circle item, then read by GetQuestData, CreateRoom
	/// and SetRoomCustomProperties.
	/// </summary>
	private string snapQuestId;
	private string snapStageId;
	private string snapStageName;
  public GameObject btn_ok;
  private AssetBundleManager assetbundlemanager;
	
	#region 스테이지,퀘스트를 선택할때 보이는 우측하단 상태창
  public UIStageStatus stageStatus;
  public UIQuestStatus queststatus;
	/// <summary>
	/// Parsed from the selected quest's consumption value and compared against current stamina when
	/// a room is created.
	/// </summary>
	public int needAp;
	#endregion
	
	#region Scene Event Method

	protected override void SetSessionDataScene()
	{
		// GetStageQuestApi and GetAreaTexture subscribe to this manager's download-finished
		// events.
		assetbundlemanager = gameObject.AddComponent<AssetBundleManager>();
	}

	protected override void SetSessionDataDebugScene()
	{
	}
	
	protected override void CloseSessionDataScene(string nextSceneName)
	{
	}

	protected override void AwakeScene()
	{
	}

	protected override void StartScene()
	{
	// Created here, but Initialize is called only after all four list requests succeed.
	photonManager = gameObject.AddComponent<PhotonManager>();
	
	StartCoroutine(GetStageQuestApi());
	}

	protected override void UpdateScene()
	{
	}
	
	protected override void StateChange (int changedState)
	{
	}
	
	/// <summary>
	/// Each step reads element 0 of the previous list, so every list must be non-empty. A failed
	/// status ends the coroutine, so textures, the stage list and Photon initialisation never
	/// start.
	/// </summary>
	IEnumerator GetStageQuestApi()
	{
	ApiGetWorldList _api_get_world_list = gameObject.AddComponent<ApiGetWorldList>();
	_api_get_world_list.SetPostData("2");
	yield return StartCoroutine(_api_get_world_list.Request());
	
	if (!_api_get_world_list.CheckResponseStatus())
	yield break;
	
	List<Hashtable> world_list = _api_get_world_list.WorldList;
	
	GameManager.playerStatus.ActiveWorldNo = world_list[0]["world_id"].ToString();
	
	ApiGetAreaList _api_get_area_list = gameObject.AddComponent<ApiGetAreaList>();
	_api_get_area_list.SetPostData(GameManager.playerStatus.ActiveWorldNo);
	yield return StartCoroutine(_api_get_area_list.Request());
	
	if (!_api_get_area_list.CheckResponseStatus())
	yield break;
	
	List<Hashtable> area_list = _api_get_area_list.AreaList;
	
	GameManager.playerStatus.ActiveAreaNo = area_list[0]["area_id"].ToString();
	
	ApiGetStageList _api_get_stage_list = gameObject.AddComponent<ApiGetStageList>();
	_api_get_stage_list.SetPostData(GameManager.playerStatus.ActiveAreaNo);
	yield return StartCoroutine(_api_get_stage_list.Request());
	
	if (!_api_get_stage_list.CheckResponseStatus())
	yield break;
	
	stage_list = _api_get_stage_list.StageList;
	GameManager.playerStatus.ActiveStageNo = stage_list[0]["stage_id"].ToString();
	
	ApiGetQuestList _api_get_quest_list = gameObject.AddComponent<ApiGetQuestList>();
	_api_get_quest_list.SetPostData(GameManager.playerStatus.ActiveStageNo);
	yield return StartCoroutine(_api_get_quest_list.Request());
	
	if (!_api_get_quest_list.CheckResponseStatus())
	yield break;
	
	quest_list = _api_get_quest_list.QuestList;
	
	List<string> questIds = new List<string>();
	
	// Loads quest texture bundles for IDs "1" through "15".
	for (int i = 1; i < 16; i++)
	questIds.Add(i.ToString());
	
	// The handler is subscribed before the download starts, so completion continues the chain into
	// GetAreaTexture.
	assetbundlemanager.OnFinishDownloadTextureQuestAssetBundles += GetAreaTexture;
	assetbundlemanager.DownloadTextureQuestAssetBundlesFromLocal(questIds);
	
	photonManager.Initialize();
}

	void GetAreaTexture()
	{
		List<string> areaIds = new List<string>();
		areaIds.Add(GameManager.playerStatus.ActiveAreaNo);
		// Second link in the texture chain; completion of the area bundle download leads to
		// SetStageData.
		assetbundlemanager.OnFinishDownloadTextureAreaAssetBundles += SetStageData;
		assetbundlemanager.DownloadTextureAreaAssetBundlesFromLocal(areaIds);
	}
	
	/// <summary>
	/// Called at startup and again by the back button from the quest list. The list always opens at
	/// position 0, and its back button leaves for QuestMenu. The first call, while load is unset,
	/// goes through Load(1); later calls switch state directly.
	/// </summary>
	void SetStageData()
	{
		stage_datas = new UIData[stage_list.Count];
		for (int i = 0; i < stage_datas.Length; i++)
		{
			UIStageData data = new UIStageData();
			data.SetData(stage_list[i]);
			
			stage_datas[i] = data;
			stage_datas[i].listId = i;
		}
		
		circleList.SetData(stagePrefab, stage_datas, 0, true);
		circleList.SetBackButton("Btn_QuestMenu", "BACK");
		
		if (load)
			MoveToState(1);
		else
			Load(1);
	}
	
	/// <summary>
	/// Startup already fetched quests for stage_list[0], so reselecting that stage reuses the
	/// cached quest_list instead of sending another request.
	/// </summary>
	void GetQuestData()
	{
		if (snapStageId != GameManager.playerStatus.ActiveStageNo)
			StartCoroutine(GetQuestAPI(snapStageId));
		else
			SetQuestData();
	}

	/// <summary>
	/// ActiveStageNo changes only after a successful response, which keeps the cache check in
	/// GetQuestData consistent with quest_list.
	/// </summary>
	IEnumerator GetQuestAPI(string stageId)
	{
	onClicked = true;
	
	ApiGetQuestList _api_get_quest_list = gameObject.AddComponent<ApiGetQuestList>();
	_api_get_quest_list.SetPostData(stageId);
	yield return StartCoroutine(_api_get_quest_list.Request());
	
	if (!_api_get_quest_list.CheckResponseStatus())
	yield break;
	
	quest_list = _api_get_quest_list.QuestList;
	
	GameManager.playerStatus.ActiveStageNo = stageId;
	SetQuestData();
	
	Destroy(_api_get_quest_list);
	
	onClicked = false;
}
	
	/// <summary>
	/// Mirrors SetStageData for quests. The back button here returns to the stage list through
	/// Btn_MultiStage.
	/// </summary>
	void SetQuestData()
	{
		UIData[] quest_datas = new UIData[quest_list.Count];
		for (int i = 0; i < quest_datas.Length; i++)
		{
			UIQuestData data = new UIQuestData();
			data.SetData(quest_list[i]);
			
			quest_datas[i] = data;
			quest_datas[i].listId = i;
		}
		
		circleList.SetData(questPrefab, quest_datas, 0, true);
		circleList.SetBackButton("Btn_MultiStage", "BACK");
		
		// 데이터 초기화후에 뉴스테이트로 이동함
		MoveToState(2);
	}
	
	/// <summary>
	/// Presses are dropped unless the list is in its SHOW state, so buttons do nothing while the
	/// list is changing.
	/// </summary>
	protected override void ButtonAction(GameObject btn)
	{
		if (circleList.listState != UICircleListState.SHOW)
		return;
		
		switch (btn.name)
		{
		case "Btn_QuestMenu":
			GotoScene("QuestMenu", true);
			break;
		case "Btn_MultiStage":
			SetStageData();
			break;
		
		case "Btn_SelectQuest":
			GetQuestData();
			break;
		case "Btn_CreateRoom":
			// Checks run in order and the first failure wins: stamina, then character count, then
			// accessory count. For example, stamina "5" against a needAp of 8 opens the stamina
			// cure prompt. Only if all three checks pass does popup 146 appear.
			if (int.Parse(GameManager.playerStatus.StaminaVal) < needAp)
				CureStaminaPopup();
			else if (GameManager.playerStatus.CharacterNum >= int.Parse(GameManager.playerStatus.MaxCharacter))
				NeedMonsterBoxExpand();
			else if (GameManager.playerStatus.AccessoryNum >= int.Parse(GameManager.playerStatus.MaxItem))
				NeedItemBoxExpand();
			else
			{
				UIPopupManager.showBackbutton = false;
				ShowPopup(146, string.Empty, string.Empty);
			}
		break;
		}
	}

	/// <summary>
	/// When already in a room, it leaves and retries through CreateRoomAfterLeave. The room name
	/// prefix is redrawn until it is non-empty and unused by any listed room's text before its
	/// first underscore. The full name is prefix_hostID_questId_leaderCharacterID_flag, where the
	/// flag is "0" for locked and "1" for open.
	/// </summary>
	public void CreateRoom(bool _isLock)
	{
			PhotonUtils.roomData = null;
			
			isLock = _isLock;
			
			if (PhotonNetwork.inRoom)
			{
				PhotonNetwork.LeaveRoom();
				StartCoroutine(CreateRoomAfterLeave(_isLock));
				return;
			}
			
			List<string> roomNameList = new List<string>();
			
			foreach(RoomInfo room in PhotonNetwork.GetRoomList())
				roomNameList.Add(room.name.Split('_')[0]);
			
			roomName = string.Empty;
			
			while (roomNameList.Contains(roomName)|| roomName == string.Empty)
				roomName = PhotonUtils.MakeRandomRoomName();
			
			// Handlers are attached before CreateRoom so that both the join and the failure
			// callbacks are caught.
			photonManager.onJoinedRoom += SetRoomCustomProperties;
			photonManager.onPhotonCreateRoomFailed += RoomCreateFail;
			
			  UICharacterManager cm = new UICharacterManager();
			RoomOptions	options	= new RoomOptions();
		 	 options.maxPlayers		= 3;	// 最大プレイヤー数：３
		 	 
		 	 PhotonNetwork.CreateRoom(
		 		 roomName + "_" + //room_id
		 		 GameManager.playerStatus.ID + "_" +    //「＿」区切りで情報保持名前はホストのIＤ
		 		 snapQuestId + "_" +   //「＿」区切りで情報保持
		 		 cm.SetPlayerCharacterData(CharacterManager.CharacterSetState.CHARACTER_MANAGE_SET_ROADER,GameManager.playerStatus.LeaderCharacterID).Character.CharacterID + "_" + //「＿」区切りで情報保持
		 		 (isLock ? "0": "1"),
				options,
				null
				);
	}
	
	/// <summary>
	/// Polls once per frame until out of the room and connected-and-ready. The retried CreateRoom
	/// then skips the leave branch.
	/// </summary>
	private IEnumerator CreateRoomAfterLeave(bool _isLock)
	{
		while (PhotonNetwork.inRoom || !PhotonNetwork.connectedAndReady)
			yield return null;
		CreateRoom(_isLock);
	}
	
	/// <summary>
	/// Runs on the joined-room event. The host fills the first slot and both member slots start
	/// empty. The data is converted to a Photon hashtable and applied, and the room is made visible
	/// before the scene changes.
	/// </summary>
	void SetRoomCustomProperties()
	{
		PhotonUtils.roomData = new QuestRoomData()
		{
			room_id = roomName,
			stage_id = snapStageId,
			stage_name = snapStageName,
			room_lock = isLock,
			start_flag = "0",
			quest_id = snapQuestId,
			roomHost = new UIRoomMemberData(GameManager.playerStatus.ID),
			roomMember1 = new UIRoomMemberData(string.Empty),
			roomMember2 = new UIRoomMemberData(string.Empty),
			icon_id = new UICharacterManager().SetPlayerCharacterData(CharacterManager.CharacterSetState.CHARACTER_MANAGE_SET_ROADER,GameManager.playerStatus.LeaderCharacterID).Character.CharacterID
		};
		
		ExitGames.Client.Photon.Hashtable playerProperties = PhotonUtils.ConvertRoomdataToPhotonHashtable();
		PhotonNetwork.room.SetCustomProperties(playerProperties);
		PhotonNetwork.room.visible = true;
		PhotonUtils.hideMenuHome = true;
		
		GotoScene("QuestRoomInside", true);
	}
	
	/// <summary>
	/// The "Disconnect" flag makes PopupAction return to QuestMenu whichever button is pressed.
	/// </summary>
	void RoomCreateFail()
	{
		PhotonUtils.roomData = null;
		OkDialog("Disconnect", Localize.Get("Error"), Localize.Get("Connect_Error"), string.Empty);
	}
	
	/// <summary>
	/// The selected item is either a stage or a quest. For a quest, the OK button is greyed when
	/// the cost exceeds maximum stamina: a cost of 30 against a maximum of 25 can never be paid, so
	/// it shows gray.
	/// </summary>
	void ChangeSnapItem()
	{
		UICircleItem item = circleList.selectedItem;
		UICircleStage stage = item as UICircleStage;
		UICircleQuest quest = item as UICircleQuest;
		
		if (stage != null)
		{
			snapStageId = stage.stageData.stageId;
			snapStageName = stage.stageData.stageName;
			stageStatus.SetByStageData(stage.stageData);
			
		}
		else if (quest != null)
		{
			snapQuestId = quest.questData.questId;
			queststatus.SetByQuestData(quest.questData);
			needAp = int.Parse(quest.questData.comsumptionAp);
	
			if (needAp > int.Parse(GameManager.playerStatus.MaxStamina))
				UIUtils.GrayOutButton(btn_ok, ButtonSize.BIG, ButtonColor.GRAY);
			else
				UIUtils.GrayOutButton(btn_ok, ButtonSize.BIG, ButtonColor.BLUE);
		}
	}
	
	/// <summary>
	/// With zero crystals no request is sent; error status 13003 is raised through the common
	/// handler instead.
	/// </summary>
	IEnumerator CureStaminaApi()
	{
		ApiChargeElement api_charge = gameObject.AddComponent<ApiChargeElement>();
		
		if (int.Parse(GameManager.playerStatus.Crystal) == 0)
		{
			api_charge.ErrorStatus = 13003;
			api_charge.CommonErrorHandler();
			
			yield break;
		}
		
		api_charge.SetPostData(0);
		yield return StartCoroutine(api_charge.Request());
		
		if (!api_charge.CheckResponseStatus())
			yield break;
		
		OkDialog(string.Empty, Localize.Get("RecoveryStamina"), Localize.Get("CureStaminaMsg"), string.Empty);
		
		Destroy(api_charge);
	}
	
	/// <summary>
	/// "Disconnect" navigates regardless of action, while unmatched flags and "no" answers simply
	/// close the popup.
	/// </summary>
	protected override void PopupAction(string flag, string action)
	{
		if (flag == "CureStamina" && action == "yes")
			StartCoroutine(CureStaminaApi());
		else if (flag == "NoCrystal" && action == "yes")
			GotoScene("ShopMenu", true);

		else if (flag == "Disconnect")
			GotoScene("QuestMenu", true);
		
		else
			ClosePopup();
	}

	void PopupBack(int popupNum)
	{
		ClosePopup();
	}
	#endregion

}
