/*
 * Shows the lobby list of open quest rooms and lets the player join one by room id. On entry it
 * leaves any current room, then fetches the quest list by chaining world → area → stage → quest
 * API calls. It takes the first world and first area, and queries each stage in turn. The quests
 * are cached in quest_list and two local DB tables. Photon lobby rooms are listed only when their
 * quest matches a cached quest. After a join, the player claims a free member slot and moves to
 * the room scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestRoomSelectMain : UIStateScene {

    public UIThumList roomList;
    public GameObject roomPrefab;
    
    private PhotonManager photonManager;
    private List<Hashtable> quest_list;
    /// <summary>
    /// Copied from the session on entry. -2 means the player was forced out of a room; SetRoomList
    /// shows an error for it once, then resets it to 0.
    /// </summary>
    private int room_status;

	#region override methods

	protected override void SetSessionDataScene()
	{
        room_status = SessionManager.GetQuestRoomSceneParam().room_status;
	
        if(PhotonNetwork.inRoom)
        {
            PhotonNetwork.LeaveRoom();
            PhotonUtils.hideMenuHome = false;                   
        }

        photonManager = this.gameObject.AddComponent<PhotonManager>();
        photonManager.Initialize();
        // Join failures from Photon reopen the UI through JoinFail.
        photonManager.onPhotonJoinRoomFailed += JoinFail;

        roomList.SetArrow(UIAnchor.Side.Left, UIAnchor.Side.Right, new Vector3(50, 30, 0), new Vector3(-50, 30, 0));
        roomList.SetPageNumPosition(new Vector3(0, -1000, 0));
        roomList.thumGrid.transform.localPosition = new Vector3(0, 19, 0);

        StartCoroutine(GetStageQuestApi());
	}

    private IEnumerator GetStageQuestApi()
    {
        ApiGetWorldList _api_get_world_list = this.gameObject.AddComponent<ApiGetWorldList>();
        _api_get_world_list.SetPostData("2");
        yield return StartCoroutine(_api_get_world_list.Request());
        if (!_api_get_world_list.CheckResponseStatus()) { yield break; }
        List<Hashtable> world_list = _api_get_world_list.WorldList;
        // Only the first world in the response is used; the same holds for the first area below.
        GameManager.playerStatus.ActiveWorldNo = world_list[0]["world_id"].ToString();

        ApiGetAreaList _api_get_area_list = this.gameObject.AddComponent<ApiGetAreaList>();
        _api_get_area_list.SetPostData(GameManager.playerStatus.ActiveWorldNo);
        yield return StartCoroutine(_api_get_area_list.Request());
        if (!_api_get_area_list.CheckResponseStatus()) { yield break; }
        List<Hashtable> area_list = _api_get_area_list.AreaList;
        GameManager.playerStatus.ActiveAreaNo = area_list[0]["area_id"].ToString();

        ApiGetStageList _api_get_stage_list = this.gameObject.AddComponent<ApiGetStageList>();
        _api_get_stage_list.SetPostData(GameManager.playerStatus.ActiveAreaNo);
        yield return StartCoroutine(_api_get_stage_list.Request());
        if (!_api_get_stage_list.CheckResponseStatus()) { yield break; }
        List<Hashtable> stage_list = _api_get_stage_list.StageList;

        quest_list = new List<Hashtable>();
                   
        // Quests are requested stage by stage, one request at a time, and appended to quest_list.
        foreach (Hashtable stage in stage_list)
        {
            ApiGetQuestList _api_get_quest_list = this.gameObject.AddComponent<ApiGetQuestList>();
            _api_get_quest_list.SetPostData(stage["stage_id"].ToString());
            yield return StartCoroutine(_api_get_quest_list.Request());
            if (!_api_get_quest_list.CheckResponseStatus()) { yield break; }

            foreach(Hashtable result in _api_get_quest_list.QuestList)
                quest_list.Add(result);
            
            Destroy(_api_get_quest_list);
        }   

        // The list is built only after the DB holds every quest, so GetRoomList can match rooms
        // against quest_list.
        InsertDB();
        SetRoomList();

        Destroy(_api_get_world_list);
        Destroy(_api_get_area_list);
        Destroy(_api_get_stage_list);        
    }

    /// <summary>
    /// Replaces quest_list and m_quest with the fresh data. m_quest rows keep only the keys that
    /// DBMap maps to a non-empty column name, renamed to that column and stored as strings.
    /// </summary>
    private void InsertDB()
    {
        DBTransfer.dbManager.ClearTable("quest_list");
        DBTransfer.dbManager.Insert("quest_list", quest_list);

        DBTransfer.dbManager.ClearTable("m_quest");
        List<Hashtable> m_quest_data_list = new List<Hashtable>();
        foreach (Hashtable data in quest_list)
        {
            Hashtable temp_m_quest_data = new Hashtable();
            foreach (string key in data.Keys)
            {
                if (string.Empty != DBMap.MapKeyMasterQuestData(key))
                {
                    temp_m_quest_data.Add(DBMap.MapKeyMasterQuestData(key), data[key].ToString());
                }
            }
            m_quest_data_list.Add(temp_m_quest_data);
        }
        DBTransfer.dbManager.Insert("m_quest", m_quest_data_list);
    }

	protected override void SetSessionDataDebugScene()
	{}

	protected override void CloseSessionDataScene(string nextSceneName)
	{}

    protected override void AwakeScene()
    {}

	protected override void StartScene()
    {}

	protected override void UpdateScene()
    {}


    /// <summary>
    /// Makes two passes over the lobby rooms. The first counts visible rooms whose name segment 4
    /// is "1", to size the array. The second keeps only those whose quest_id matches a cached
    /// quest. The array is then trimmed to the kept count, and listId follows the kept order.
    /// </summary>
    private UIData[] GetRoomList()
    {
        RoomInfo[] rooms = PhotonNetwork.GetRoomList();
        int room_num = 0;
        
        for(int i = 0; i < rooms.Length; i++)
        {
            if(rooms[i].visible && rooms[i].name.Split('_')[4] == "1")
                room_num++;
        }

        UIData[] data = new UIData[room_num];
        int dataCount = 0;

        for(int i = 0; i < rooms.Length; i++)
        {    
            if(rooms[i].visible && rooms[i].name.Split('_')[4] == "1")
            {
                QuestRoomData quest_room = PhotonUtils.ConvertRoomNameToRoomData(rooms[i].name);

                foreach (Hashtable quest in quest_list)
                {
                    if (quest["quest_id"].ToString() == quest_room.quest_id)
                    {
                        quest_room.quest_data = new UIQuestData();
                        quest_room.quest_data.SetData(quest);
                    }
                }

                if(quest_room.quest_data != null)
                {
                    data[dataCount] = quest_room;
                    data[dataCount].listId = dataCount;  
                    dataCount++;
                }
            }
        }

        System.Array.Resize(ref data, dataCount);

        // More than six rooms are cut to a random window of six consecutive entries. For example,
        // with 10 rooms the start index is drawn from 0 to 3 and entries start..start+5 are shown.
        if(data.Length > 6)
        {
            UIData[] data6 = new UIData[6];
            int index = Random.Range(0, data.Length-6);

            for(int i = 0; i < 6; i++)
                data6[i] = data[index + i];

            return data6;
        }
        else
            return data; 
    }

    private void SetRoomList()
    {
        // The first call builds the grid, marks the scene loaded and shows the forced-leave notice
        // if no popup is already up. Later calls, from refresh and popups, only replace the data.
        if(!load)
        {
            UIData[] data = GetRoomList();
            roomList.SetGridData(roomPrefab, data, this.gameObject, 2, 3, 470, -140);
            roomList.SetListNumber(4, 0, 0, string.Empty);
            roomList.ShowList();
            Load(1);

            if(room_status == -2 && staticObject.popupManager.showingPopup == null)
                OkDialog(string.Empty, Localize.Get("Error"), Localize.Get("Dismiss_Confirm_OtherUser"), string.Empty);

            SessionData.QuestRoomSceneParam session = SessionManager.GetQuestRoomSceneParam();
            session.room_status = 0;
            SessionManager.SetQuestRoomSceneParam(session);
        }
        else
        {
            roomList.SetNewGridData(GetRoomList());
        }           
    }

    private void SelectRoom(QuestRoomData data)
    {
        FindRoom(data.room_id);
    }

    private void EmptyDataList()
    {
        roomList.message.text = Localize.Get("NoRoomMsg");
    }

	protected override void StateChange(int changedState)
	{}

    protected override void ButtonAction(GameObject btn)
    {
        switch (btn.name)
        {
            case "Btn_Refresh":
                SetRoomList();
                break;

            case "Btn_FindRoom":
                ShowPopup(139, " ", string.Empty);                
                break;
        }               
    }

    /// <summary>
    /// Segment 0 of each room name is the room id. Matching room names are then checked for open.
    /// Each failure path clears onClicked and shows a dialog; the join path leaves it set until the
    /// join ends.
    /// </summary>
    public void FindRoom(string roomId)
    {
        onClicked = true;
        RoomInfo[] rooms = PhotonNetwork.GetRoomList();
        List<string> idList = new List<string>();

        foreach (RoomInfo room in rooms)
            idList.Add(room.name.Split('_')[0]);

        if (idList.Contains(roomId))
        {
            foreach (RoomInfo room in rooms)
            {
                if (room.name.Contains(roomId))
                {
                    if(room.open)
                    {
                        JoinRoom(room.name);
                    }
                    else
                    {
                        OkDialog(string.Empty, Localize.Get("Confirm"), Localize.Get("Popup_Full_Room"), string.Empty);
                        onClicked = false;
                    }
                }
            }
        }
        else
        {        
            OkDialog(string.Empty, Localize.Get("Confirm"), Localize.Get("Popup_No_Room"), string.Empty);
            onClicked = false;
        }           
    }

    public void JoinRoom(string roomId)
    {
        // Removing before adding keeps one OnjoinedRoom subscription, however many times a join is
        // tried.
        photonManager.onJoinedRoom -= OnjoinedRoom;
        photonManager.onJoinedRoom += OnjoinedRoom;
        PhotonNetwork.JoinRoom(roomId);        
    }

    private void JoinFail()
    {
        OkDialog(string.Empty, Localize.Get("Error"), Localize.Get("Popup_No_Room"), string.Empty);
        onClicked = false;
    }

    /// <summary>
    /// Attaches the cached quest to the room data. The player takes roomMember1 if it is empty,
    /// otherwise roomMember2. The result is published before switching to the room scene.
    /// </summary>
    public void OnjoinedRoom()
    {
        PhotonUtils.ConvertPhotonHashtableToRoomdata(PhotonNetwork.room.customProperties);

        foreach (Hashtable quest in quest_list)
        {
            if (quest["quest_id"].ToString() == PhotonUtils.roomData.quest_id)
            {
                UIQuestData question = new UIQuestData();
                question.SetData(quest);
                PhotonUtils.roomData.quest_data = question;
            }
        }

        if (PhotonUtils.roomData.roomMember1.userId == string.Empty)
            PhotonUtils.roomData.roomMember1.userId = GameManager.playerStatus.ID;
        else if (PhotonUtils.roomData.roomMember2.userId == string.Empty)
            PhotonUtils.roomData.roomMember2.userId = GameManager.playerStatus.ID;

        ExitGames.Client.Photon.Hashtable customRoomProperties = PhotonUtils.ConvertRoomdataToPhotonHashtable();
        PhotonNetwork.room.SetCustomProperties(customRoomProperties);

        PhotonUtils.hideMenuHome = true;
        GotoScene("QuestRoomInside", true);
    }

	/// <summary>
	/// Any popup answer refreshes the room list, since a find-room attempt may have failed or the
	/// lobby may have changed.
	/// </summary>
	protected override void PopupAction(string flag, string action)
	{
        SetRoomList();
		ClosePopup();
	}

	private void PopupBack(int popupNum)
	{
        SetRoomList();
		ClosePopup();
	}

	#endregion
}
