/*
 * Runs the quest lobby room once a player is inside it, keeping every client in step through the
 * Photon room's custom properties. Local edits go into PhotonUtils.roomData and are pushed with
 * UpdateRoomProperties. The properties-changed event calls RoomUpdate, which reloads roomData and
 * reacts to start_flag. The flag moves from "0" (waiting) to "1" (starting), then "2" (load
 * players and call the start APIs), then "3" (enter QuestMain); "-1" and "-2" send players out.
 * memberNum, read on every update, picks the role: 0 for the host, 1 or 2 for a member slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestRoomInsideMain : UIStateScene {

	public UIRoomStatus room_status;
	public GameObject[] buttonPattern;
	public GameObject btn_start;
	public GameObject btn_ready;

	/// <summary>
	/// Added in StartScene; its events drive RoomUpdate, MasterChanged and PlayerChanged.
	/// </summary>
	private PhotonManager photonManager;
	/// <summary>
	/// Slot of the local player, refreshed by RoomUpdate: 0 host, 1 roomMember1, 2 roomMember2.
	/// </summary>
	private int memberNum;
	/// <summary>
	/// Set by EndAssetBundleDownLoad; until then RoomUpdate leaves the host's start button alone.
	/// </summary>
	private bool endDownload;
	/// <summary>
	/// Counts how many "3" updates have arrived; the scene changes when it reaches
	/// PhotonUtils.memberCount.
	/// </summary>
	private int readyCount;
	/// <summary>
	/// Guards StartQuestApi so its body runs once per scene, even if "2" arrives more than once.
	/// </summary>
	private bool start;



	#region override methods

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
		photonManager = this.gameObject.AddComponent<PhotonManager>();
		// Handlers are attached before the first RoomUpdate, so no property change is missed once
		// the room is shown.
		photonManager.onPhotonCustomRoomPropertiesChanged += RoomUpdate;
		photonManager.onMasterClientSwitched += MasterChanged;
		photonManager.onPhotonPlayerDisconnected += PlayerChanged;
		GameManager.playerStatus.ActiveQuestNo = PhotonUtils.roomData.quest_id;

		// The host sees buttonPattern[0] and the other players see buttonPattern[1].
		if(PhotonUtils.roomData.roomHost.userId == GameManager.playerStatus.ID)
		{
			buttonPattern[0].SetActive(true);
			buttonPattern[1].SetActive(false);
		}
		else
		{
			buttonPattern[0].SetActive(false);
			buttonPattern[1].SetActive(true);
		}

		// If the quest details are missing (for example after joining from the room list without a
		// match), they are fetched first and RoomUpdate runs when the fetch ends.
		if(PhotonUtils.roomData.quest_data == null)
		{
			StartCoroutine(GetQuestDataApi());
		}
		else
		{
			RoomUpdate();
		}   
	}

	protected override void UpdateScene()
	{}

	protected override void StateChange(int changedState)
	{}

	#endregion

	#region private methods


	/// <summary>
	/// Downloads the quest list for the room's stage, caches it in the local DB and attaches the
	/// entry whose quest_id matches the room. If the response check fails, it stops without calling
	/// RoomUpdate.
	/// </summary>
	private IEnumerator GetQuestDataApi()
	{
		ApiGetQuestList _api_get_quest_list = this.gameObject.AddComponent<ApiGetQuestList>();
		_api_get_quest_list.SetPostData(PhotonUtils.roomData.stage_id);
		yield return StartCoroutine(_api_get_quest_list.Request());
		if (!_api_get_quest_list.CheckResponseStatus()) { yield break; }

		_api_get_quest_list.InsertDB();
		List<Hashtable> quest_list = _api_get_quest_list.QuestList;

		foreach (Hashtable quest in quest_list)
		{
			if(quest["quest_id"].ToString() == PhotonUtils.roomData.quest_id)
			{
				PhotonUtils.roomData.quest_data = new UIQuestData();
				PhotonUtils.roomData.quest_data.SetData(quest);
			}
		}
		   
		Destroy(_api_get_quest_list);

		RoomUpdate();
	}

	private void Disconnect()
	{
		LeaveRoom(-1);
	}

	/// <summary>
	/// Routes taps by the GameObject's name. The ready button renames itself between Btn_Ready and
	/// Btn_NotReady, so the same button toggles.
	/// </summary>
	protected override void ButtonAction(GameObject btn)
	{
		switch (btn.name)
		{
			case "Btn_QuestDetail":                 
				break;
		
			case "Btn_StartQuest":
				// Only occupied slots (non-empty userId) count. If one member has joined but is
				// not ready, the host is asked to confirm, because starting makes unready members
				// leave (see case "1" in RoomUpdate).
				if((PhotonUtils.roomData.roomMember1.userId != string.Empty && !PhotonUtils.roomData.roomMember1.userReady) || 
				   (PhotonUtils.roomData.roomMember2.userId != string.Empty && !PhotonUtils.roomData.roomMember2.userReady))
				{
					UIPopupManager.showBackbutton = false;
					YesNoDialog("StartConfirm", Localize.Get("StartConfirmPopup_Title"), Localize.Get("StartConfirmPopup"));
				}
				else
				{
					StartQuest();
				}  
				break;

			case "Btn_CloseRoom":
				// The host (memberNum 0) dismisses the whole room; a member only leaves.
				if(memberNum == 0)
					YesNoDialog("DismissRoom", Localize.Get("DismissConfirmPopup_Title"), Localize.Get("DismissConfirmPopup"));
				else
					YesNoDialog("LeaveRoom", Localize.Get("LeaveConfirmPopup_Title"), Localize.Get("LeaveConfirmPopup"));
				break;

			case "Btn_Ready":
			   
				// Sets the ready flag in the local player's own slot, then publishes the whole
				// roomData so the others see it.
				if(memberNum == 0)              
					PhotonUtils.roomData.roomHost.userReady = true;
				else if(memberNum == 1)
					PhotonUtils.roomData.roomMember1.userReady = true;
				else if(memberNum == 2)
					PhotonUtils.roomData.roomMember2.userReady = true;

				btn.name = "Btn_NotReady";
				btn.transform.FindChild("LL_").GetComponent<UILabel>().text = Localize.Get("BtnQuestNotReady");
				UpdateRoomProperties();
				
				break;

			case "Btn_NotReady":

				if(memberNum == 0)              
					PhotonUtils.roomData.roomHost.userReady = false;
				else if(memberNum == 1)
					PhotonUtils.roomData.roomMember1.userReady = false;
				else if(memberNum == 2)
					PhotonUtils.roomData.roomMember2.userReady = false;

				btn.name = "Btn_Ready";
				btn.transform.FindChild("LL_").GetComponent<UILabel>().text = Localize.Get("BtnQuestReady");
				UpdateRoomProperties();
				
				break;

			case "Btn_MakingParty":
				GotoScene("MonsterDeckMaking", true);
				break;

			case "Btn_PartyInfo":
				break;
		}
	}

	/// <summary>
	/// Marks the downloads as done. Members get their ready button restyled and labelled. The host
	/// gets the start label and an immediate RoomUpdate so the start button colour reflects who is
	/// ready.
	/// </summary>
	void EndAssetBundleDownLoad()
	{
		endDownload = true;

		if(memberNum != 0)
		{
			UIUtils.GrayOutButton(btn_ready, ButtonSize.BIG, ButtonColor.BLUE);
			btn_ready.transform.FindChild("LL_").GetComponent<UILabel>().text = Localize.Get("BtnQuestReady");
		}
		else
		{
			btn_start.transform.FindChild("LL_").GetComponent<UILabel>().text = Localize.Get("BtnQuestReadyStart");                   
			RoomUpdate();
		}   
	}

	/// <summary>
	/// The host marks itself ready and sets start_flag "1". The change handler then runs case "1"
	/// on every client.
	/// </summary>
	private void StartQuest()
	{
		PhotonUtils.roomData.roomHost.userReady = true;
		PhotonUtils.roomData.start_flag = "1";
		UpdateRoomProperties();
	}

	private void DismissRoom()
	{
		// "-2" makes each client that receives it run LeaveRoom(-2).
		PhotonUtils.roomData.start_flag = "-2";
		UpdateRoomProperties();
	}

	/// <summary>
	/// status is 0 for a voluntary leave, -1 when the host ends the room, and -2 when the player is
	/// forced out. The value is stored in the session for QuestRoomSelect, which shows an error
	/// popup for -2. The host records only -1 or 0.
	/// </summary>
	private void LeaveRoom(int status)
	{
		if (end) { return; }

		PhotonNetwork.LeaveRoom();

		if(memberNum == 0)
		{
			SessionData.QuestRoomSceneParam session = SessionManager.GetQuestRoomSceneParam();
			session.room_status = status == -1 ? -1 : 0;
			PhotonUtils.hideMenuHome = false;
			SessionManager.SetQuestRoomSceneParam(session);
			GotoScene("QuestMenu", true);
		}
		else if(memberNum == 1)
		{
			// A member clears its own slot. Only on a voluntary leave (status 0) does it publish
			// that change; in forced cases the room is being torn down anyway.
			PhotonUtils.roomData.roomMember1.userId = string.Empty;
			PhotonUtils.roomData.roomMember1.userReady = false;

			SessionData.QuestRoomSceneParam session = SessionManager.GetQuestRoomSceneParam();
			session.room_status = status;
			SessionManager.SetQuestRoomSceneParam(session);

			if(status == 0)
				UpdateRoomProperties();

			PhotonUtils.hideMenuHome = false;
			GotoScene("QuestRoomSelect", true);
		}
		else if(memberNum == 2)
		{
			PhotonUtils.roomData.roomMember2.userId = string.Empty;
			PhotonUtils.roomData.roomMember2.userReady = false;

			SessionData.QuestRoomSceneParam session = SessionManager.GetQuestRoomSceneParam();
			session.room_status = status;
			SessionManager.SetQuestRoomSceneParam(session);

			if(status == 0) 
				UpdateRoomProperties();
		
			PhotonUtils.hideMenuHome = false;
			GotoScene("QuestRoomSelect", true);
		}       
	}

	private void UpdateRoomProperties()
	{
		ExitGames.Client.Photon.Hashtable customRoomProperties = PhotonUtils.ConvertRoomdataToPhotonHashtable();
		PhotonNetwork.room.SetCustomProperties(customRoomProperties);
	}

	/// <summary>
	/// Runs on each property change and after setup. It reloads roomData from Photon, starts the
	/// asset download once, updates the host's start button, and (on the master client) clears
	/// slots of players who are gone. It then acts on start_flag.
	/// </summary>
	private void RoomUpdate()
	{
		PhotonUtils.roomData = PhotonUtils.ConvertPhotonHashtableToRoomdata(PhotonNetwork.room.customProperties);      
		memberNum = PhotonUtils.GetNumber(string.Empty);

		// The first call marks the scene loaded and starts the asset bundle download.
		if(!load)
		{
			Load(1);
			this.gameObject.AddComponent<DownloadQuestAssetBundles>().StartDownloadAssetBundles(this.gameObject);
		}

		if(memberNum == 0 && endDownload)
		{
			// Blue when at least one member is ready, gray otherwise.
			if(PhotonUtils.roomData.roomMember1.userReady || PhotonUtils.roomData.roomMember2.userReady)
				UIUtils.GrayOutButton(btn_start, ButtonSize.BIG, ButtonColor.BLUE);
			else
				UIUtils.GrayOutButton(btn_start, ButtonSize.BIG, ButtonColor.GRAY);
		}

		// The master reconciles slots with actual connections. Example: slots hold A, B and C but
		// only A and B are connected. The lists differ (3 vs 2), A and B are removed, C is left,
		// and C's slot is cleared and published. Only the first leftover id is handled per call.
		if(PhotonNetwork.isMasterClient)
		{
			List<string> memberList = new List<string>();

			if(PhotonUtils.roomData.roomHost.userId != string.Empty)
				memberList.Add(PhotonUtils.roomData.roomHost.userId);
			if(PhotonUtils.roomData.roomMember1.userId != string.Empty)
				memberList.Add(PhotonUtils.roomData.roomMember1.userId);
			if(PhotonUtils.roomData.roomMember2.userId != string.Empty)
				memberList.Add(PhotonUtils.roomData.roomMember2.userId);

			if(memberList.Count != PhotonNetwork.playerList.Length)
			{
				foreach (PhotonPlayer player in PhotonNetwork.playerList)
					memberList.Remove(player.customProperties["player_id"].ToString());

				if (memberList.Count > 0 && memberList[0] != string.Empty)
				{
					if(memberList[0] == PhotonUtils.roomData.roomMember1.userId)
					{
						PhotonUtils.roomData.roomMember1.userId = string.Empty;
						PhotonUtils.roomData.roomMember1.userReady = false;
					}
					if (memberList[0] == PhotonUtils.roomData.roomMember2.userId)
					{
						PhotonUtils.roomData.roomMember2.userId = string.Empty;
						PhotonUtils.roomData.roomMember2.userReady = false;
					}

					UpdateRoomProperties();
				}
			}

			// Three connected players fill the room, so it is closed to new joins; otherwise it is
			// kept open.
			if(PhotonNetwork.playerList.Length == 3)
				PhotonNetwork.room.open = false;
			else
				PhotonNetwork.room.open = true;	
		}
	  
		switch(PhotonUtils.roomData.start_flag)
		{
			case "0":
				room_status.SetRoomData(PhotonUtils.roomData);
				break;

			case "1":
				room_status.SetRoomData(PhotonUtils.roomData);

				// A member who was not ready when the host started leaves with -2.
				if((memberNum == 1 && !PhotonUtils.roomData.roomMember1.userReady) || 
				   (memberNum == 2 && !PhotonUtils.roomData.roomMember2.userReady) )
				{
					LeaveRoom(-2);
				}

				// All colliders under the UI root are disabled so no more buttons work while the
				// quest starts. The room is also hidden and closed.
				BoxCollider[] colliders = uiRoot.GetComponentsInChildren<BoxCollider>(true);

				foreach(BoxCollider collider in colliders)
					collider.enabled = false;

				PhotonNetwork.room.removedFromList = true;
				PhotonNetwork.room.open = false;
				PhotonNetwork.room.visible = false;

				// Only the host advances to "2", so the flag is published once.
				if(memberNum == 0)
				{
					PhotonUtils.roomData.start_flag = "2";
					UpdateRoomProperties();
				}

				break;

			case "2":			
				// Counts occupied slots; the "3" case compares readyCount against this number.
				PhotonUtils.memberCount = 0;

				if(PhotonUtils.roomData.roomHost.userId != string.Empty)
					PhotonUtils.memberCount++;
				if(PhotonUtils.roomData.roomMember1.userId != string.Empty)
					PhotonUtils.memberCount++;
				if(PhotonUtils.roomData.roomMember2.userId != string.Empty)
					PhotonUtils.memberCount++;

				StartCoroutine(StartQuestApi());
				break;

			case "3":
				// Each client that finishes StartQuestApi publishes "3", and each arrival counts
				// once. Example: with three members, the third "3" makes readyCount 3 and every
				// client enters QuestMain online.
				readyCount++;

				if(readyCount == PhotonUtils.memberCount)
				{
					PhotonNetwork.offlineMode = false;
					QuestData.QuestPlayMode = QuestData.QUEST_MODE_ONLINE;
					GotoScene("QuestMain", true);
				}
				break;

			case "-1":
				LeaveRoom(-1);
				break;

			case "-2":
				LeaveRoom(-2);
				break;
		}
	}

	/// <summary>
	/// Fills the local quest_player table from the ready players, fetches their parties, and
	/// (master only) calls the multi-quest start API. On API error code 0 the response is stored
	/// for the quest scene; any other code sets "-1" for everyone. On success it publishes "3".
	/// </summary>
	private IEnumerator StartQuestApi()
	{
		if (!start)
		{
			start = true;
			DBTransfer.dbManager.ClearTable("quest_player");

			List<PhotonPlayer> _photon_players = PhotonUtils.GetReadyPlayerList();
			QuestModel _quest_model = new QuestModel();
			foreach (PhotonPlayer _photon_player in _photon_players)
			{
				string _team_id = (1).ToString();
				string _player_id = _photon_player.customProperties["player_id"].ToString();
				string _player_type = (_photon_player.isMasterClient ? 1 : 3).ToString();
				string _player_name = _photon_player.name.ToString();
				string _photon_id = _photon_player.ID.ToString();
				Hashtable _data = new Hashtable();
				_data.Add("team_id", _team_id);
				_data.Add("player_id", _player_id);
				_data.Add("player_type", _player_type);
				_data.Add("player_name", _player_name);
				_data.Add("photon_id", _photon_id);
				// player_no is the Photon player ID minus one, so Photon ID 1 becomes player 0.
				_data.Add("player_no", (int.Parse(_photon_id) - 1).ToString());
				_quest_model.InsertQuestPlayer(_data);
			}

			List<string> _photon_player_ids = PhotonUtils.GetReadyPlayerIdList();
			ApiGetUserParty _api_get_user_party = this.gameObject.AddComponent<ApiGetUserParty>();
			_api_get_user_party.SetCase(2);
			_api_get_user_party.SetPostData(_photon_player_ids, 1);
			yield return StartCoroutine(_api_get_user_party.Request(0));
			// A failed party request stops here, leaving start_flag at "2".
			if (!_api_get_user_party.CheckResponseStatus()) { yield break; }

			SessionData.QuestSceneParam quest_scene_param = SessionManager.GetQuestSceneParam();
			quest_scene_param.session_quest_id = PhotonUtils.roomData.quest_id;

			if (PhotonNetwork.isMasterClient)
			{
				ApiStartMultiQuest _api_start_multi_quest = this.gameObject.AddComponent<ApiStartMultiQuest>();

				List<string> other_player_id_list = new List<string>();
				// Lists every connected player's id except the local one as the other
				// participants.
				for (int i = 0; i < PhotonNetwork.playerList.Length; i++)
				{
					if (GameManager.playerStatus.ID != PhotonNetwork.playerList[i].customProperties["player_id"].ToString())
					{
						other_player_id_list.Add(PhotonNetwork.playerList[i].customProperties["player_id"].ToString());
					}
				}

				_api_start_multi_quest.SetPostData(PhotonUtils.roomData.quest_id, other_player_id_list);
				yield return StartCoroutine(_api_start_multi_quest.Request());

				// Connection status 4 ends the coroutine without changing start_flag.
				if (_api_start_multi_quest.ConnectionStatus == 4) { yield break; }

				switch (_api_start_multi_quest.ErrorStatus)
				{
					case 0:
						quest_scene_param.session_api_response_text = _api_start_multi_quest.response_data;
						break;

					case 12012:
					case 12013:
					case 12014:
					case 14001:
					case 14002:
					case 14003:
					case 12001:
					case 13001:
					default:
						PhotonUtils.roomData.start_flag = "-1";
						UpdateRoomProperties();
						yield break;

				}
			}
			SessionManager.SetQuestSceneParam(quest_scene_param);

			PhotonUtils.roomData.start_flag = "3";
			UpdateRoomProperties();
		}
	}

	protected override void PopupAction(string flag, string action)
	{
		if(flag == "DismissRoom" && action == "yes")
			DismissRoom();
		else if(flag == "StartConfirm" && action == "yes")
			StartQuest();
		else if(flag == "LeaveRoom" && action == "yes")
			LeaveRoom(0);

		// Closes the popup whatever the answer; only "yes" on the three known flags triggers an
		// action.
		ClosePopup();
	}

	protected override void CloseSessionDataScene(string nextSceneName)
	{
	}

	void OnApplicationQuit()
	{
		LeaveRoom(0);
	}

	/// <summary>
	/// On pause or resume, a ready member presses its own ready button again. The button is then
	/// named Btn_NotReady, so this withdraws readiness.
	/// </summary>
	void OnApplicationPause(bool action)
	{
		if(memberNum == 1 && PhotonUtils.roomData.roomMember1.userReady)
			ButtonAction(btn_ready);
		else if(memberNum == 2 && PhotonUtils.roomData.roomMember2.userReady)
			ButtonAction(btn_ready);
	}


	/// <summary>
	/// When the master changes, members leave as forced (-2) and the host as a room end (-1).
	/// </summary>
	private void MasterChanged()
	{
		if(memberNum != 0)
			LeaveRoom(-2);
		else
			LeaveRoom(-1);
	}

	/// <summary>
	/// The host frees the slot of a player who disconnected and publishes it; members ignore this
	/// event.
	/// </summary>
	private void PlayerChanged(PhotonPlayer player)
	{
		if (memberNum == 0)
		{
			string playerId = player.customProperties["player_id"].ToString();

			if(playerId == PhotonUtils.roomData.roomMember1.userId)
			{
				PhotonUtils.roomData.roomMember1.userId = string.Empty;
				PhotonUtils.roomData.roomMember1.userReady = false;
				UpdateRoomProperties();
			}
			else if (playerId == PhotonUtils.roomData.roomMember2.userId)
			{
				PhotonUtils.roomData.roomMember2.userId = string.Empty;
				PhotonUtils.roomData.roomMember2.userReady = false;
				UpdateRoomProperties();
			}
		}
	}

	#endregion
}
