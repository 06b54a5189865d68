/*
 * Drives the multiplayer setup and in-quest sync of a quest scene through Photon RPCs. On Start
 * the master client fills the local quest tables, collects the unique character ids and sends them
 * buffered to every client. Each client then runs a chained download (character bundles, circle
 * icons, active skill effects if any, then the field) and reports to the master. The master counts
 * those reports, builds the QuestManager and characters on all clients, and runs a second count
 * round before the UI comes up and the initial animation starts. After setup, most public methods
 * forward a change as an AllBuffered RPC so every client applies it, and the disconnect handlers
 * pause the quest or hand a leaving player's characters to AI.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

/// <summary>
/// Photon.MonoBehaviour supplies the photonView used by every RPC here. RPC names are passed as
/// strings, so renaming an [RPC] method without updating its string calls breaks the call at
/// runtime, not at compile time.
/// </summary>
public class SandboxMain : Photon.MonoBehaviour
{
	/*
	* ----------------------------------------------
	* ローカル変数
	* ----------------------------------------------
	*/
	public QuestMain questMain;                                                     //QuestSceneにあるQuestMainClass
	public BattleUIMain uiQuestMain;                                                //ui_main_battleにあるQuestMainClass
	public CameraController camera_controller;                                      //ui_main_battleにあるCameraController
	public AssetBundleManager assetBundleManager;                                   //AssetBundleManager
    /// <summary>
    /// Assigned in Awake by adding a PhotonManager component, so its events can be hooked at once
    /// in InitializePhotonManager.
    /// </summary>
    public PhotonManager photonManager;                                             //ネットワークManager
    public QuestManager questManager;                                               //QuestManager
    /// <summary>
    /// Read by InitializeField and InitializeCamera, so it must be assigned before the download
    /// chain reaches WaitDownloadFieldAssetBundles.
    /// </summary>
    public FieldManager fieldManager;                                               //FieldManager
    public FieldPartsManager fieldPartsManager;                                     //FieldPartsManager
    /// <summary>
    /// Supplies invoke positions, rotations and per-slot invoke data;
    /// SetPlayerCharacterInvokeInformation fills it on the master only.
    /// </summary>
    public QuestModel questModel = new QuestModel();                                //QuestModel
    /// <summary>
    /// Filled in SetSessionData from GameManager.playerStatus.ActiveQuestNo, not from the quest
    /// scene param.
    /// </summary>
    public string session_quest_id;                                                 //sessionから取得してきたquest_id
	public string session_support_player_id;                                        //Quest開始時選択したサポーターのプレイヤーID
    public string session_support_character_passive_skill_id;                       //Quest開始時選択したサポーターのパッシブスキルの一覧
    public List<string> session_support_character_accessory_id_list;                //Quest開始時選択したサポーターの装備品アイテムの一覧
    public GameObject go_camera;                                                    //ui_main_battle/Camera(Clone)、main_1、1fieldのみ
    public GameObject go_field_base;                                                //フィールドのフィールド基本設定が入ったゲームオブジェクト
    public GameObject go_field;                                                     //フィールドが入ったゲームオブジェクト
    public GameObject go_field_parts;                                               //フィールドのオブジェクトが入ったゲームオブジェクト
    public GameObject go_base;                                                      //出撃場所が入ったゲームオブジェクト
    public GameObject go_teams_prefab;                                              //チームのプレハブデータ
    public GameObject go_team_prefab;                                               //プレイヤーのチームのプレハブデータ
    public GameObject go_players_prefab;                                            //プレイヤーのプレハブデータ
    public GameObject go_player_prefab;                                             //プレイヤーデータのプレハブデータ
    public GameObject go_characters_prefab;                                         //キャラクターのプレハブデータ
    /// <summary>
    /// Together with the next five fields, this is overwritten on every row in InitializeCharacter,
    /// so afterwards it holds only the objects of the last row processed.
    /// </summary>
    private GameObject go_teams;                                                    //チームが入ったゲームオブジェクト
    private GameObject go_team;                                                     //プレイヤーのチームが入ったゲームオブジェクト
    private GameObject go_players;                                                  //プレイヤーが入ったゲームオブジェクト
    private GameObject go_player;                                                   //プレイヤーデータが入ったゲームオブジェクト
    private GameObject go_characters;                                               //キャラクターが入ったゲームオブジェクト
    private GameObject go_character;                                                //キャラクターが入ったゲームオブジェクト
    public static GameObject go_effect_base;                                        //effectを入れる土台
    public GameObject go_quest_start;                                               //クエストスタート時のダイレクションが入るゲームオブジェクト
    /// <summary>
    /// Set once in Awake from the room's player count, and used as the target for the
    /// SetDownloadedAssetsCount and PhotonInitializeUI counters.
    /// </summary>
    public int PlayerCount = 0;                                                     //プレイヤー人数
    /// <summary>
    /// Master-side counter used for two rounds in turn: download reports in CheckIsDownload, then
    /// floor-list reports in SetDownloadedAssetsCount. It is reset to 0 between the two rounds.
    /// </summary>
    public int DownloadedAssetsPlayerCount = 0;                                     //ダウンロードが終わったプレイヤー人数
    /// <summary>
    /// Never reset in this class; each new character's parking position uses it as an x offset of
    /// 100 units.
    /// </summary>
    private int characterCount = 0;                                                 //召喚されたキャラクターの人数
    /// <summary>
    /// Scratch slot for SetGameObject; it keeps the last object created there.
    /// </summary>
    private GameObject go_prefab;
    public AudioController audioController; //各シーン移動の際に音を鳴らす
    /// <summary>
    /// Built on every client by the buffered PhotonSetCharacterIdList RPCs and then read by each
    /// step of the download chain.
    /// </summary>
    private List<string> character_id_list = new List<string>();                   //キャラクターのアセットバンドルをダウンロードする際のIDリスト
    /// <summary>
    /// Values TEAMS to CHARACTERS run 1 to 5 and pick the prefab to instantiate in SetGameObject.
    /// </summary>
    private enum PREFAB_TYPE
    {
        NONE = 0,
        TEAMS, TEAM, PLAYERS, PLAYER, CHARACTERS
    }

    /// <summary>
    /// Counts the PhotonInitializeUI RPCs this client has received; the initial character animation
    /// starts when the count reaches PlayerCount.
    /// </summary>
    private int uireadyPlayer = 0;
	/*
	 * ----------------------------------------------
	 * DefaultFunction
	 * ----------------------------------------------
	 */
	void Awake() {
        assetBundleManager = GameManager.staticManager.assetBundleManager;
        photonManager = gameObject.AddComponent<PhotonManager>();
        // Reads PhotonNetwork.room, so this object must be created while the client is already in
        // a room.
        PlayerCount = PhotonNetwork.room.playerCount;
        // Handlers are attached here rather than in Start so a disconnect during setup is still
        // handled.
        InitializePhotonManager();
	    // Needs an object tagged MainCamera in the scene; InitializeCamera later reads the
	    // CameraController from it.
	    go_camera = GameObject.FindGameObjectWithTag("MainCamera").gameObject;
      audioController = GameManager.staticManager.audioController;
	}

	// Use this for initialization
	void Start()
	{
		// Must run before RegisterQuestMaster, which reads session_support_player_id.
		SetSessionData();
		// Only the master writes character data and starts the download chain. Other clients set
		// up teams and then wait for the buffered RPCs.
		if (PhotonNetwork.isMasterClient)
		{
            RegisterQuestMaster();
		}
		else {
			RegisterQuestClient();
		}
        FindObjectOfType<CameraController>().SetCameraPosition(Vector3.zero);
	}
    public void InitializePhotonManager() {
        // The subscription is decided once, here. A client that becomes master later does not get
        // this handler from this code.
        if (PhotonNetwork.isMasterClient) {
            photonManager.onPhotonPlayerDisconnected += OnPhotonPlayerDisconnectedInMultiQuest;
        }
        photonManager.onMasterClientSwitched += OnMasterDisconnect;
        photonManager.onDisconnectedFromPhoton += OnDisconnect;
    }
    public void OnPhotonPlayerDisconnectedInMultiQuest(PhotonPlayer _photon_player) {
        // Reads the leaving player's "player_id" custom property. The master skips its own id,
        // then tells every client, buffered, to hand that player's characters to AI.
        string disconnect_player_id = _photon_player.customProperties["player_id"].ToString();
        if (GameManager.playerStatus.ID != disconnect_player_id) {
            photonView.RPC("PhotonChangePlayerCharacterToNPC", PhotonTargets.AllBuffered, disconnect_player_id);
        }
    }
    private void OnDisconnect() {
        // Before the QuestManager exists there is nothing to pause, but the UI is still told,
        // using the local player's own id.
        if (questManager != null) {
            questManager.QuestPause();
        }
        uiQuestMain.Disconnect(GameManager.playerStatus.ID);
    }
    private void OnMasterDisconnect() {
        // Once the quest is built, losing the master pauses it and the UI gets an empty id. During
        // setup, room_status -2 is stored in the room scene param instead and the scene returns to
        // QuestRoomSelect.
        if (questManager != null) {
            questManager.QuestPause();
            uiQuestMain.Disconnect(string.Empty);
        } else {
            SessionData.QuestRoomSceneParam _param = SessionManager.GetQuestRoomSceneParam();
            _param.room_status = -2;
            SessionManager.SetQuestRoomSceneParam(_param);
            FindObjectOfType<BattleUIMain>().GotoScene("QuestRoomSelect", true);
        }
    }
    [RPC]
    private void PhotonChangePlayerCharacterToNPC(string player_id) {
        uiQuestMain.Disconnect(player_id);
        if (questManager == null) { return; }
        List<CharacterManager> current_player_list = questManager.characterManagerList.Where(cm => (player_id == cm.characterData.PlayerID)).ToList();
        foreach (CharacterManager _manager in current_player_list) {
            _manager.characterData.CharacterControlType = 2;
            _manager.characterData.CharacterChangeAiID = "999999";
            _manager.SetCharacterAiManager();
            _manager.characterAIManager.SetAI();
        }
    }
	/*
	 * ----------------------------------------------
	 * Initialize
	 * ----------------------------------------------
	 */

	public void InitializeSandbox(QuestMain _quest_main,BattleUIMain _ui_quest_main) {
		questMain = _quest_main;
        uiQuestMain = _ui_quest_main;
        uiQuestMain.sandbox = this;
	}

    /// <summary>
    /// Called once, from InitializeCharacter, at the local player's first row. It needs
    /// fieldManager.fieldData to be ready from InitializeField and questManager to exist from
    /// PhotonInitializeQuest.
    /// </summary>
    private void InitializeCamera(Vector3 deck_position) {
        camera_controller = go_camera.GetComponent<CameraController>();
        camera_controller.Initialize(fieldManager.fieldData);
        camera_controller.SetCameraPosition(deck_position);
        questManager.cameraController = camera_controller;
        camera_controller.cp_ui_camera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
    }

	//questで使用するデータの取得
	private void SetSessionData()
	{
        SessionData.QuestSceneParam session_quest_scene_param = SessionManager.GetQuestSceneParam();
		session_quest_id = GameManager.playerStatus.ActiveQuestNo;
		session_support_player_id = session_quest_scene_param.session_support_player_id;
        session_support_character_accessory_id_list = session_quest_scene_param.session_support_character_accessory_id_list;
        session_support_character_passive_skill_id = session_quest_scene_param.session_support_character_passive_skill_id;
	}

    /// <summary>
    /// Master-only setup. It clears and refills the local quest tables, builds a list of unique
    /// character ids, sends that list to all clients, then starts the download on every client.
    /// </summary>
    private void RegisterQuestMaster() {
        //前回のquestで残っていたデータを削除する
        DBTransfer.dbManager.ClearTable("quest_team");
        TeamModel teamModel = new TeamModel();
        teamModel.SetTeamData("1", (int)QuestModel.TEAM_ATTRIBUTE.PLAYER, "Players");
        teamModel.SetTeamData("2", (int)QuestModel.TEAM_ATTRIBUTE.NPC, "NPCs");

        PlayerModel playerModel = new PlayerModel();
        CharacterModel characterModel = new CharacterModel();

        //quest_character_dataテーブルのClear
        DBTransfer.dbManager.ClearTable("quest_character_data");
        List<string> download_character_id_list = new List<string>();

        // Players are added only when the list is not empty. The support character is added only
        // for the local player's row in QuestPlayMode 1, before that player's own characters.
        List<Hashtable> player_list = playerModel.GetQuestPlayer();
        if (0 < player_list.Count)
        {
            foreach (Hashtable pl_ht in player_list)
            {
                if (QuestData.QuestPlayMode == 1 && GameManager.playerStatus.ID == pl_ht["player_id"].ToString()) {
                    characterModel.SetQuestSupportCharacterData(pl_ht, session_support_player_id);
                }
                characterModel.SetQuestCharacterData(pl_ht["player_id"].ToString());
            }

            List<Hashtable> character_list = characterModel.GetQuestCharacterByTeamID(((int)QuestModel.TEAM_ATTRIBUTE.PLAYER).ToString());
            foreach (Hashtable _ht in character_list) {
                // Removes duplicates so each id is sent once. For example, if two players both
                // field character "A", only one "A" is sent.
                if (!download_character_id_list.Contains(_ht["character_id"].ToString())) {
                    download_character_id_list.Add(_ht["character_id"].ToString());
                }
            }
        }

        // NPC players are registered whether or not any human players were found; their team's
        // characters are merged into the same unique list.
        List<Hashtable> npc_list = playerModel.GetQuestNPCPlayer();
        foreach (Hashtable npc_ht in npc_list)
        {
            characterModel.SetQuestCharacterNPCPlayer(npc_ht["player_id"].ToString());
        }

        List<Hashtable> _player_character_list = characterModel.GetQuestCharacterByTeamID(((int)QuestModel.TEAM_ATTRIBUTE.NPC).ToString());
        foreach (Hashtable _ht in _player_character_list) {
            if (!download_character_id_list.Contains((string)_ht["character_id"])) {
                download_character_id_list.Add((string)_ht["character_id"]);
            }
        }
        //quest_character_dataテーブルのIDと配置番号が対応付くデータを作る
        questModel.SetPlayerCharacterInvokeInformation();

        //ダウンロードするデータidのリスト動機
        foreach (string character_id in download_character_id_list) {
            // One buffered RPC per id. All of them are sent before PhotonDownloadAssetBundles,
            // which reads the list they build.
            photonView.RPC("PhotonSetCharacterIdList", PhotonTargets.AllBuffered, character_id);
        }

        photonView.RPC("PhotonDownloadAssetBundles", PhotonTargets.AllBuffered);
    }

    /// <summary>
    /// Clients only create the two team rows. Character rows reach clients later as data in
    /// PhotonInitializeCharacter.
    /// </summary>
    private void RegisterQuestClient() {
        //前回のquestで残っていたデータを削除する
        DBTransfer.dbManager.ClearTable("quest_team");

        TeamModel teamModel = new TeamModel();
        teamModel.SetTeamData("1", (int)QuestModel.TEAM_ATTRIBUTE.PLAYER, "Players");
        teamModel.SetTeamData("2", (int)QuestModel.TEAM_ATTRIBUTE.NPC, "NPCs");
    }

    [RPC]
    public void PhotonSetCharacterIdList(string _character_id) {
        character_id_list.Add(_character_id);
    }

    [RPC]
    public void PhotonDownloadAssetBundles() {
        assetBundleManager.OnFinishDownloadCharacterAssetBundles += WaitDownloadAssetBundles;
        assetBundleManager.DownloadCharacterAssetBundlesFromLocal(character_id_list);
    }
    /// <summary>
    /// Second step: circle icons for the same ids, then the active skill effect step.
    /// </summary>
    private void WaitDownloadAssetBundles() {
        assetBundleManager.OnFinishDownloadIconCharacterCircleAssetBundles += WaitDownloadFileActiveSkillEffectAssetBundles;
        assetBundleManager.DownloadIconCharacterCircleAssetBundlesFromLocal(character_id_list);
    }
    /// <summary>
    /// Third step. Effects are downloaded only when the ids map to at least one display id;
    /// otherwise the chain goes straight to the field step.
    /// </summary>
    private void WaitDownloadFileActiveSkillEffectAssetBundles() {
        CharacterModel characterModel = new CharacterModel();
        List<string> _character_activeskill_disp_id_list = characterModel.GetCharacterActiveskillDispIdByCharacterIdList(character_id_list);
        if (_character_activeskill_disp_id_list != null && 0 < _character_activeskill_disp_id_list.Count) {
            assetBundleManager.OnFinishDownloadActiveSkillEffectAssetBundles += WaitDownloadFieldAssetBundles;
            assetBundleManager.DownloadActiveSkillEffectAssetBundlesFromLocal(_character_activeskill_disp_id_list);
        } else {
            WaitDownloadFieldAssetBundles();
        }
    }
    /// <summary>
    /// Last step. The field is built locally, then this client reports once to the master.
    /// </summary>
    private void WaitDownloadFieldAssetBundles() {
        InitializeField();
        photonView.RPC("CheckIsDownload", PhotonTargets.MasterClient);
    }

    [RPC]
    public void CheckIsDownload() {
        DownloadedAssetsPlayerCount++;
        //マスターだけがここ通るけど、全員のチェック(するとバグる)
        if (PhotonNetwork.playerList.Length != DownloadedAssetsPlayerCount) { return; }
        if (PhotonNetwork.isMasterClient) {
            // Reset because the same counter is reused for the floor-list round. The master counts
            // its own floor list by calling SetDownloadedAssetsCount directly on the next line,
            // since PhotonSetQuestFloorList goes only to the other clients.
            DownloadedAssetsPlayerCount = 0;
             InitializeQuest();
             SetDownloadedAssetsCount();
        }
    }

	//Field
    private void InitializeField()
    {
        // The result is stored in a static field on QuestManager, so it is shared by all
        // instances.
        QuestManager.fieldManager = fieldManager.Initialize(session_quest_id);
    }
	/*
	 * ----------------------------------------------
	 * Quest
	 * ----------------------------------------------
	 */

    private void InitializeQuest()
    {
		// An RPC sent to All runs at once on the sender, so the master's QuestManager exists
		// before InitializeCharacter below uses it.
		InitializeQuestManager();
        InitializeCharacter();
        // The master initializes its quest directly; other clients build their floor lists through
        // the RPC that follows.
        questManager.InitializeQuest();
        photonView.RPC("PhotonSetQuestFloorList", PhotonTargets.OthersBuffered);
    }

    [RPC]
    public void PhotonSetQuestFloorList() {
        questManager.SetQuestFloorList();
        photonView.RPC("SetDownloadedAssetsCount", PhotonTargets.MasterClient);
    }

    [RPC]
    public void SetDownloadedAssetsCount() {
		DownloadedAssetsPlayerCount++;
		if (DownloadedAssetsPlayerCount == PlayerCount) {
			photonView.RPC("SetInitializeQuest", PhotonTargets.AllBuffered);
		}
	}

    [RPC]
	public void SetInitializeQuest() {
        InitializeQuestUI();
	}

    /// <summary>
    /// Every client calls both methods, and each one sends an AllBuffered RPC, so each client
    /// receives PlayerCount copies of each RPC.
    /// </summary>
    private void InitializeQuestUI()
    {
        InitializeUI();
		SetMainCameraToUI();
    }
	private void InitializeUI() {
		photonView.RPC("PhotonInitializeUI", PhotonTargets.AllBuffered);
	}
	[RPC]
	private void PhotonInitializeUI() {
		uireadyPlayer++;
		if (uireadyPlayer == PlayerCount) {
			StartCoroutine(questManager.InitialCharacterAnimation());
		}
	}
    /////////////////////////////////////////////////////////////////////////////////


    private void InitializeQuestManager() {
        photonView.RPC("PhotonInitializeQuest", PhotonTargets.AllBuffered);
    }
    [RPC]
    private void PhotonInitializeQuest() {
        // Adds the QuestManager as a component on this object on every client, passing 1 for the
        // master and 0 otherwise.
        questManager = gameObject.AddComponent<QuestManager>();
        questManager.SetIsMasterClient(PhotonNetwork.isMasterClient ? 1 : 0);
        questManager.InitializeQuestManager(questMain, uiQuestMain, session_quest_id);
        questMain.questManager = questManager;
    }

    /// <summary>
    /// Master-only. It reads every quest character row from the local table (only the master filled
    /// it) and copies each one into a Photon Hashtable so it can go through an RPC. It adds a view
    /// id allocated here, so every client gives each character the same PhotonView id.
    /// </summary>
    private void InitializeCharacter(){
        List<Hashtable> _quest_character_list = new CharacterModel().GetQuestCharacterDataAll ();
        ExitGames.Client.Photon.Hashtable[] _photon_quest_characters = new ExitGames.Client.Photon.Hashtable[_quest_character_list.Count];
        for (int i = 0; i < _quest_character_list.Count; i++) {
            ExitGames.Client.Photon.Hashtable _photon_data = new ExitGames.Client.Photon.Hashtable();
            foreach (string key in _quest_character_list[i].Keys) {
                _photon_data.Add(key, _quest_character_list[i][key]);
            }
            int _temp_id = PhotonNetwork.AllocateViewID ();
            _photon_data.Add ("photon_view_id", _temp_id);
            _photon_quest_characters.SetValue (_photon_data, i);
        }
        photonView.RPC("PhotonInitializeCharacter", PhotonTargets.AllBuffered, _photon_quest_characters, true);
    }
    [RPC]
    public void PhotonInitializeCharacter(ExitGames.Client.Photon.Hashtable[] _photon_quest_characters, bool _invoke_immediately_flag) {
        List<Hashtable> _quest_character_list = new List<Hashtable>();
        for (int i = 0;  i < _photon_quest_characters.Length; i++) {
            Hashtable _quest_character = new Hashtable();
            foreach (string key in _photon_quest_characters[i].Keys) {
                _quest_character.Add(key, _photon_quest_characters[i][key]);
            }
            _quest_character_list.Add(_quest_character);
        }
        InitializeCharacter(_quest_character_list, _invoke_immediately_flag);
    }
    /// <summary>
    /// For each row, it finds or creates the chain Teams/Team{id}/Players/Players{id}/Characters
    /// under this object. A player's rows share one Characters object, whose position and rotation
    /// are set again from each row's invoke number. Team and player managers are initialized on
    /// every row, including rows that reuse existing objects.
    /// </summary>
    private void InitializeCharacter(List<Hashtable> _quest_character_list, bool _invoke_immediately_flag = true) {
        foreach(Hashtable _ht in _quest_character_list){
            string str_team_id = _ht["team_id"].ToString();
            string str_team_type = _ht["team_type"].ToString();
            string str_player_id = _ht["player_id"].ToString();
            string str_player_type = _ht["player_type"].ToString();
            // invoke_no must be an integer string; int.Parse throws on anything else.
            int int_player_no = int.Parse(_ht["invoke_no"].ToString());

            Hashtable _player_data = new Hashtable();
            _player_data.Add("team_id", str_team_id);
            _player_data.Add("team_type", str_team_type);
            _player_data.Add("player_id", str_player_id);
            _player_data.Add("player_type", str_player_type);
            _player_data.Add("player_no", int_player_no);

            go_teams = SetGameObject((int)PREFAB_TYPE.TEAMS, this.gameObject, "Teams");
			go_team = SetGameObject((int)PREFAB_TYPE.TEAM, go_teams, "Team" + str_team_id);
			go_players = SetGameObject((int)PREFAB_TYPE.PLAYERS, go_team, "Players");
			go_player = SetGameObject((int)PREFAB_TYPE.PLAYER, go_players, "Player" + str_player_id);
			go_characters = SetGameObject((int)PREFAB_TYPE.CHARACTERS, go_player, "Characters");
			go_characters.gameObject.transform.position = questModel.GetInvokePositionByInvokeNO(int_player_no);
            go_characters.transform.rotation = Quaternion.Euler(0f, questModel.GetInvokeRotationByInvokeNO(int_player_no), 0f);

            // camera_controller starts null, so only the local player's first row initializes the
            // camera.
            if (null == camera_controller && GameManager.playerStatus.ID == str_player_id) {
                InitializeCamera(go_characters.transform.position);
            }
            TeamManager teamManager = go_team.GetComponent<TeamManager>();
            teamManager.Initialize(questManager, str_team_id);

            PlayerManager playerManager = go_player.GetComponent<PlayerManager>();
            playerManager.Initialize(questManager, teamManager, _player_data);

            //キャラクター
            go_character = CharacterModel.GetQuestCharacterModel(_ht);
            go_character.transform.parent = go_characters.transform;
            go_character.name = "Character";
            go_character.tag = "Character";
            CharacterManager characterManager = go_character.GetComponent<CharacterManager>();
            CharacterData character_data = characterManager.characterData;
            characterManager.Initialize(questManager, teamManager, playerManager);
            // Added to a static list, so the entry stays after this object is destroyed.
            QuestData.QuestCharacterDataList.Add(character_data);
            //召喚されるまで非アクティブ
            go_character.SetActive(_invoke_immediately_flag);

            //キャラクターのPhotonView
            go_character.AddComponent<PhotonView>();
            // The id comes from the row, so it is the one the master allocated.
            go_character.GetComponent<PhotonView>().viewID = character_data.IntParse(_ht["photon_view_id"]);

            //配置
            character_data.CharacterFirstPosition = questModel.GetCharacterLocalPosition(character_data.PositionTemplateID, character_data.DeckOrder);
            go_character.transform.localPosition = new Vector3(1000f + 100f * characterCount, 1000f, 1000f);
            go_character.transform.localRotation = Quaternion.Euler(Vector3.zero);
            characterCount++;
            //図鑑の一覧に登録
            if (!QuestData.book_character_id.Contains(character_data.CharacterID) && !QuestData.new_character_id.Contains(character_data.CharacterID))
            {
                QuestData.new_character_id.Add(character_data.CharacterID);
            }
        }
    }
    /// <summary>
    /// Allocates a view id on the caller and turns every floor value into a string, then every
    /// client builds the base with the same id.
    /// </summary>
    public void InvokeBase(QuestData.QuestFloor _quest_floor){
        int _photon_id = PhotonNetwork.AllocateViewID();
        Hashtable _quest_floor_base_ht = _quest_floor.GetHashtable();
        ExitGames.Client.Photon.Hashtable _photon_data = new ExitGames.Client.Photon.Hashtable();
        foreach (string key in _quest_floor_base_ht.Keys) {
            _photon_data.Add(key, _quest_floor_base_ht[key].ToString());
        }
        photonView.RPC("PhotonInitializeBase", PhotonTargets.AllBuffered, _photon_data, _photon_id);
    }
    [RPC]
    private void PhotonInitializeBase(ExitGames.Client.Photon.Hashtable _photon_data, int _photon_id) {
        Hashtable _quest_floor_base_ht = new Hashtable();
        foreach (string key in _photon_data.Keys) {
            _quest_floor_base_ht.Add(key, _photon_data[key].ToString());
        }
        string _target_id = _quest_floor_base_ht["target_id"].ToString();
        GameObject _base = null;
        // This local variable hides the inherited photonView for the rest of the method;
        // this.photonView is still the one that sends RPCs.
        PhotonView photonView;
        BaseManager baseManager;
        switch (int.Parse(_photon_data["floor_type"].ToString())) {
        case (int)QuestData.QuestFloor.FLOOR_TYPE.PLAYER_BASE:
                _base = (GameObject)GameObject.Instantiate(Resources.Load("Contents/Models/Base/Player/" + _target_id + "/Prefabs/" + _target_id));
                break;
        case (int)QuestData.QuestFloor.FLOOR_TYPE.ENEMY_BASE:
                _base = (GameObject)GameObject.Instantiate(Resources.Load("Contents/Models/Base/Enemy/Prefabs/Enemy"));
                break;
        }
        photonView = _base.AddComponent<PhotonView>();
        photonView.viewID = _photon_id;
        baseManager = _base.AddComponent<BaseManager>();
        baseManager.baseData.SetPhotonID(_photon_id);
        baseManager.baseData.SetData(questManager, _quest_floor_base_ht);
        // Id is the list index the base will have, because it is read before the Add at the end.
        // The first base gets "0".
        baseManager.baseData.Id = questManager.baseManagerList.Count.ToString();
        // target_id is parsed as an integer for every floor type, including enemy bases.
        baseManager.baseData.PlayerNo = int.Parse(_target_id.ToString());
        baseManager.baseOptions.BaseMarkOn(6);
        _base.name = "Base";
        // Parented under go_base of the SandboxMain attached to questMain.go_sandbox.
        _base.transform.parent = questMain.go_sandbox.GetComponent<SandboxMain>().go_base.transform;
        _base.transform.position = baseManager.baseData.BaseFirstPosition;
        _base.transform.rotation = Quaternion.Euler(0f, float.Parse(_quest_floor_base_ht["direction"].ToString()), 0f);
        _base.transform.localScale = Vector3.one * float.Parse(_quest_floor_base_ht["scale"].ToString());
        // The layer is set on the base and its direct children only; foreach over a Transform does
        // not go deeper.
        _base.layer = LayerMask.NameToLayer("Base");
        foreach (Transform _child in _base.transform) {
            _child.gameObject.layer = LayerMask.NameToLayer("Base");
        }
        questManager.baseManagerList.Add(baseManager);
    }
    /// <summary>
    /// Same as InvokeBase, but every client builds an enemy base through PhotonInitializeEnemyBase.
    /// </summary>
    public void InvokeEnemyBase(QuestData.QuestFloor _quest_floor) {
        int _photon_id = PhotonNetwork.AllocateViewID();
        Hashtable _quest_floor_base_ht = _quest_floor.GetHashtable();
        ExitGames.Client.Photon.Hashtable _photon_data = new ExitGames.Client.Photon.Hashtable();
        foreach (string key in _quest_floor_base_ht.Keys) {
            _photon_data.Add(key, _quest_floor_base_ht[key].ToString());
        }
        photonView.RPC("PhotonInitializeEnemyBase", PhotonTargets.AllBuffered, _photon_data, _photon_id);
    }
    [RPC]
    private void PhotonInitializePlayerBase(ExitGames.Client.Photon.Hashtable _photon_data, int _photon_id) {
        Hashtable _quest_floor_base_ht = new Hashtable();
        foreach (string key in _photon_data.Keys) {
            _quest_floor_base_ht.Add(key, _photon_data[key].ToString());
        }
        string _target_id = _quest_floor_base_ht["target_id"].ToString();
        GameObject _base = (GameObject)GameObject.Instantiate(Resources.Load("Contents/Models/Base/Player/" + _target_id + "/Prefabs/" + _target_id));
        PhotonView photonView = _base.AddComponent<PhotonView>();
        photonView.viewID = _photon_id;
        BaseManager baseManager = _base.AddComponent<BaseManager>();
        baseManager.baseData.SetPhotonID(_photon_id);
        baseManager.baseData.SetData(questManager, _quest_floor_base_ht);
        baseManager.baseData.Id = questManager.baseManagerList.Count.ToString();
        _base.name = "Base";
        _base.transform.parent = questMain.go_sandbox.GetComponent<SandboxMain>().go_base.transform;
        _base.transform.position = baseManager.baseData.BaseFirstPosition;
        _base.transform.rotation = Quaternion.Euler(0f, float.Parse(_quest_floor_base_ht["direction"].ToString()), 0f);
        _base.transform.localScale = Vector3.one * float.Parse(_quest_floor_base_ht["scale"].ToString());

        questManager.baseManagerList.Add(baseManager);
    }
    [RPC]
    private void PhotonInitializeEnemyBase(ExitGames.Client.Photon.Hashtable _photon_data, int _photon_id) {
        Hashtable _quest_floor_base_ht = new Hashtable();
        foreach (string key in _photon_data.Keys) {
            _quest_floor_base_ht.Add(key, _photon_data[key].ToString());
        }
        GameObject _base = (GameObject)GameObject.Instantiate(Resources.Load("Contents/Models/Base/Enemy/Prefabs/Enemy"));
        PhotonView photonView = _base.AddComponent<PhotonView>();
        photonView.viewID = _photon_id;
        BaseManager baseManager = _base.AddComponent<BaseManager>();
        baseManager.baseData.SetPhotonID(_photon_id);
        baseManager.baseData.SetData(questManager, _quest_floor_base_ht);
        baseManager.baseData.Id = questManager.baseManagerList.Count.ToString();
        _base.name = "Base";
        _base.transform.parent = questMain.go_sandbox.GetComponent<SandboxMain>().go_base.transform;
        _base.transform.position = baseManager.baseData.BaseFirstPosition;
        _base.transform.rotation = Quaternion.Euler(0f, float.Parse(_quest_floor_base_ht["direction"].ToString()), 0f);
        _base.transform.localScale = Vector3.one * float.Parse(_quest_floor_base_ht["scale"].ToString());

        questManager.baseManagerList.Add(baseManager);
    }
    /// <summary>
    /// Returns the first direct child whose name matches. Only when none matches does it
    /// instantiate the prefab chosen by _type, then parents and names it.
    /// </summary>
    private GameObject SetGameObject(int _type, GameObject _go_parent, string _name) {
        if (0 < _go_parent.transform.childCount) {
            foreach (Transform child in _go_parent.transform) {
                if (_name == child.gameObject.name) {
                    return child.gameObject;
                }
            }
        }
        switch (_type) {
            case (int)PREFAB_TYPE.TEAMS:
                go_prefab = (GameObject)Instantiate(go_teams_prefab);
                break;
            case (int)PREFAB_TYPE.TEAM:
			    go_prefab = (GameObject)Instantiate(go_team_prefab);
                break;
			case (int)PREFAB_TYPE.PLAYERS:
				go_prefab = (GameObject)Instantiate(go_players_prefab);
                break;
            case (int)PREFAB_TYPE.PLAYER:
                go_prefab = (GameObject)Instantiate(go_player_prefab);
                break;
            case (int)PREFAB_TYPE.CHARACTERS:
			    go_prefab = (GameObject)Instantiate(go_characters_prefab);
                break;
        }
        go_prefab.transform.parent = _go_parent.transform;
        go_prefab.name = _name;
        return go_prefab;
    }
	/*
	 * ----------------------------------------------
	 * Character
	 * ----------------------------------------------
	 */

    //自分以外のプレイヤーを召喚
    public void InvokeCharacter (string _player_character_id) {
        if (PhotonNetwork.isMasterClient) {
            photonView.RPC("PhotonInvokeCharacter", PhotonTargets.AllBuffered, _player_character_id, false);
            photonView.RPC("PhotonSetEvolutionEnableCharacter", PhotonTargets.AllBuffered);
        }
    }

	//自分が担当するプレイヤーを召喚
	public void InvokeCharacter(QuestData.QuestFloor _quest_floor) {
		// Only the master decides which characters appear; each client applies the result through
		// the buffered RPCs.
		if (PhotonNetwork.isMasterClient) {
			//召喚するキャラクター
			List<CharacterData> current_quest_floor_character_manager_list = questManager.characterManagerList
				.Where(cm => (_quest_floor.floorOrder == cm.characterData.InvokeNo))
				.Select(cm => cm.characterData).ToList();
            PlayerManager _player_manager = questManager.characterManagerList
                .Where(cm => (_quest_floor.floorOrder == cm.characterData.InvokeNo))
                .Select(cm => cm.playerManager).FirstOrDefault();
            // The characters chosen are those whose InvokeNo equals the floor order. Indexing [0]
            // throws if there are none.
            CharacterData _first_character = current_quest_floor_character_manager_list[0];
            // In QuestPlayMode 1 the appear message is shown only for non-player managers once the
            // quest status is at least STORY_END. In mode 2 it is shown only when the manager is
            // on the player team.
            if (QuestData.QuestPlayMode == 1 && ! _player_manager.isPlayer && questManager.questData.QuestStatus >= (int)QuestModel.QUEST_STATUS.STORY_END) {
                _player_manager.questManager.uiQuestMain.quest_messsage_manager.GetMessages(QuestMessage.DYNAMIC_MESSAGE_TYPE.ENEMY_APPEAR, _first_character.CharacterID, string.Empty);
            } else if (QuestData.QuestPlayMode == 2) {
                if (_player_manager.TeamId == ((int)QuestModel.TEAM_ATTRIBUTE.PLAYER).ToString()) {
                    _player_manager.questManager.uiQuestMain.quest_messsage_manager.GetMessages(QuestMessage.DYNAMIC_MESSAGE_TYPE.ENEMY_APPEAR, _first_character.CharacterID, string.Empty);
                }
            }

            bool _is_boss;
            QuestModel _questModel = new QuestModel();
			//召喚するキャラクターのIDを送る
			foreach (CharacterData _chara in current_quest_floor_character_manager_list) {
		        _is_boss = false;
		        //configからBossかどうかを判定する
                Hashtable current_invoke_information_ht = _questModel.GetInvokeDataByInvokeNO(_chara.InvokeNo);
		        string _boss_on_off = current_invoke_information_ht["boss_warning_type"].ToString();
		        // A character counts as a boss when boss_warning_type is neither "0" nor empty.
		        if ("0" != _boss_on_off && string.Empty != _boss_on_off) {
		            _is_boss = true;
		        }
				photonView.RPC("PhotonInvokeCharacter", PhotonTargets.AllBuffered, _chara.PlayerCharacterID, _is_boss);
			}
			// Sent after all invoke RPCs, so the evolution check includes every character just
			// invoked.
			photonView.RPC("PhotonSetEvolutionEnableCharacter", PhotonTargets.AllBuffered);
		}
	}

    [RPC]
    public void PhotonSetEvolutionEnableCharacter() {
        questManager.SetEvolutionEnableCharacter();
    }

	//召喚されてるキャラクターに起きる変化
	[RPC]
	public void PhotonInvokeCharacter(string _player_character_id, bool _is_boss) {
		//QuestManagerのCharacterの一覧から召喚対象のキャラクターを出す
		CharacterManager _character_manager = questManager.characterManagerList.Where(cm => (_player_character_id == cm.characterData.PlayerCharacterID)).First();
        _character_manager.characterData.isBoss = _is_boss;
        // Marks the owning player active, then starts the character's INVOKING status.
        _character_manager.playerManager.playerData.ActiveFlag = true;
        _character_manager.SetCharacterStatus((int)QuestModel.CHARA_STATUS.INVOKING);
	}

	//決まった位置を返す
	public Vector3 GetPlayerPosition() {
		// Always returns (0, 0, 0).
		return new Vector3();
	}
	/*
	 * ----------------------------------------------
	 * Others
	 * ----------------------------------------------
	 */

    public void StartQuest() {
        // Only the master starts the quest. In modes other than GamePlayMode 1, PhotonStartQuest
        // is not sent from here.
        if (!PhotonNetwork.isMasterClient) { return; }
        if (GameManager.GamePlayMode == 1) {
            StartCoroutine(ConsumeStamina());
        }
	}
    /// <summary>
    /// ApiDecreaseElementで、スタミナを消費する。
    /// </summary>
    private IEnumerator ConsumeStamina() {
        //クエスト開始の　スタミナ減少 のapi
        if (gameObject.GetComponent<ApiDecreaseElement>() == null) {
            ApiDecreaseElement api_decrease_element = gameObject.AddComponent<ApiDecreaseElement>();
            api_decrease_element.SetPostData(0, 0, int.Parse(questManager.questData.QuestStamina), questManager.questData.QuestID, QuestManager.ManageID);
            yield return StartCoroutine(api_decrease_element.Request((int)ProtocolManager.API_TYPE.API_TYPE_DUMMY));

            if (!api_decrease_element.CheckResponseStatus()) { yield break; }
        } else {
            //リトライボタンによるスタートはこちらに

            ApiDecreaseElement api_decrease_element = gameObject.GetComponent<ApiDecreaseElement>();
            yield return StartCoroutine(api_decrease_element.ApiRetryRequest());
            if (!api_decrease_element.CheckResponseStatus()) { yield break; }
        }
        photonView.RPC("PhotonStartQuest", PhotonTargets.AllBuffered);
    }

    [RPC]
    public void PhotonStartQuest() {
        // Each client plays the start effect; OnStartDirectionFinished continues the start
        // afterwards.
        uiQuestMain.ShowStartEffect();
    }

    public void OnStartDirectionFinished() {
        // QuestStart runs before QuestPlay.
        questManager.QuestStart();
        questManager.QuestPlay();
        Utils.UnLockButtons(this.gameObject, false);
        if (GameManager.GamePlayMode == 1) {
        // The pause button is shown only in GamePlayMode 1.
        uiQuestMain.pauseUI.pause_button.SetActive(true);
        }
    }

    public void EvolutionCharacter(string _player_id, string _a_character_data_id, string _b_character_data_id) {
        photonView.RPC("PhotonEvolutionCharacter", PhotonTargets.AllBuffered, _player_id, _a_character_data_id, _b_character_data_id);
    }

    [RPC]
    public void PhotonEvolutionCharacter(string _player_id, string _a_character_data_id, string _b_character_data_id) {
        // Both characters are looked up by id, and the evolution action is started on the player
        // manager whose PlayerID matches.
        CharacterManager _a_character_manager = CharacterModel.GetCharacterManagerById(questManager, _a_character_data_id);
        CharacterManager _b_character_manager = CharacterModel.GetCharacterManagerById(questManager, _b_character_data_id);
        PlayerManager _player_manager = questManager.playerManagerList.Where(pm => (_player_id == pm.playerData.PlayerID)).FirstOrDefault();
        _player_manager.EvolutionActionStart(_a_character_manager, _b_character_manager);
    }

    /// <summary>
    /// Master-only. One view id is always allocated; a second is allocated only when the two
    /// characters belong to different players. Otherwise 0 is sent to mean "no second id".
    /// </summary>
    public void EvolutionExecute(string _player_id, EvolutionInformation _evolution_information) {
        if (!PhotonNetwork.isMasterClient) { return; }
        int _evolution_information_id = _evolution_information.id;
        int _photon_view_id_1 = PhotonNetwork.AllocateViewID();
        int _photon_view_id_2 = 0;
        if (_evolution_information.aCharacter.characterData.PlayerID != _evolution_information.bCharacter.characterData.PlayerID) {
            _photon_view_id_2 = PhotonNetwork.AllocateViewID();
        }
        photonView.RPC("PhotonEvolutionExecute", PhotonTargets.AllBuffered, _player_id, _evolution_information_id, _photon_view_id_1, _photon_view_id_2);
    }

    [RPC]
    public void PhotonEvolutionExecute(string _player_id, int _evolution_information_id, int _photon_view_id_1, int _photon_view_id_2) {
        // Rebuilds the list of one or two view ids; 0 is never added.
        List<int> _photon_view_ids = new List<int>();
        _photon_view_ids.Add(_photon_view_id_1);
        if (_photon_view_id_2 != 0) {
            _photon_view_ids.Add(_photon_view_id_2);
        }
        PlayerManager _player_manager = questManager.playerManagerList.Where(pm => (_player_id == pm.playerData.PlayerID)).FirstOrDefault();
        _player_manager.EvolutionExecute(_evolution_information_id, _photon_view_ids);
    }

    public void SetEvolutionEnd(string _player_id, int _evolution_information_id) {
        if (!PhotonNetwork.isMasterClient) { return; }
        photonView.RPC("PhotonEvolutionEnd", PhotonTargets.AllBuffered, _player_id, _evolution_information_id);
    }

    [RPC]
    public void PhotonEvolutionEnd(string _player_id, int _evolution_information_id) {
        // Calls EvolutionEnd on every player manager whose PlayerID matches, not only the first
        // one.
        foreach (PlayerManager _player_manager in questManager.playerManagerList) {
            if (_player_manager.playerData.PlayerID == _player_id) {
                _player_manager.EvolutionEnd(_evolution_information_id);
            }
        }
    }

	public void SetMainCameraToUI() {
		photonView.RPC("PhotonSetMainCameraToUI", PhotonTargets.AllBuffered);
	}
	[RPC]
	private void PhotonSetMainCameraToUI() {
		// Gives the scene camera to every CharacterButton present when the RPC runs.
		CharacterButton[] _cbtns = FindObjectsOfType<CharacterButton>();
		foreach (CharacterButton _cbtn in _cbtns) {
			_cbtn.SetMainCamera(go_camera);
		}
	}

    public void SetQuestAdvanceRatio(float _advance_ratio, int _advance_ratio_type) {
        photonView.RPC("PhotonSetQuestAdvanceRatio", PhotonTargets.AllBuffered, _advance_ratio, _advance_ratio_type);
    }

    [RPC]
    public void PhotonSetQuestAdvanceRatio(float _advance_ratio, int _advance_ratio_type) {
        // PLAYER ratios only update the progress UI; ENEMY ratios are stored in
        // QuestData.EnemyAdvanceRatioValue. Any other type changes nothing, but the end checks
        // below still run.
        switch (_advance_ratio_type) {
            case (int)QuestModel.QUEST_ADVANCE_RATIO_TYPE.PLAYER:
                UpdatePlayerAdvanceRatio(_advance_ratio);
                break;
            case (int)QuestModel.QUEST_ADVANCE_RATIO_TYPE.ENEMY:
                UpdateEnemyAdvanceRatio(_advance_ratio);
                break;
        }
        // Success is checked first, so if both ratios are at 1 or above, the result is SUCCESS.
        // For example, a player ratio of 1.0 ends the quest as SUCCESS.
        if (1f <= QuestData.AdvanceRatioValue) {
            questManager.questData.SetQuestResultStatus((int)QuestModel.QUEST_RESULT_STATUS.SUCCESS);
            questManager.QuestResult();
            return;
        }
        if (1f <= QuestData.EnemyAdvanceRatioValue) {
            questManager.questData.SetQuestResultStatus((int)QuestModel.QUEST_RESULT_STATUS.FAILURE);
            questManager.QuestResult();
            return;
        }
    }

    private void UpdatePlayerAdvanceRatio(float _advance_ratio_value) {
        uiQuestMain.quest_progress_manager.UpdateProgress(_advance_ratio_value);
    }

    private void UpdateEnemyAdvanceRatio(float _advance_ratio_value) {
        QuestData.EnemyAdvanceRatioValue = _advance_ratio_value;
    }

    public void UpdateQuestTime() {
        // Sends the caller's current timer value and its time limit, parsed as a float, so every
        // client shows the same time.
        photonView.RPC("PhotonUpdateQuestTime", PhotonTargets.AllBuffered, questManager.questTimerManager.QuestTime, float.Parse(questManager.questData.QuestTimeLimit));
    }

    [RPC]
    public void PhotonUpdateQuestTime(float current, float limit) {
        questManager.questTimerManager.QuestTime = current;
        // The limit is stored back as a string, so float.Parse in UpdateQuestTime reads it again
        // later.
        questManager.questData.QuestTimeLimit = limit.ToString();
        uiQuestMain.quest_progress_manager.UpdateTime(current, limit);
    }

    public void MakeActiveSkillPool(Vector3 center, float scale, float time, string effectId) {
        // OthersBuffered leaves out the sender, so PhotonMakeActiveSkillPool does not run on the
        // caller's own instance.
        photonView.RPC("PhotonMakeActiveSkillPool", PhotonTargets.OthersBuffered, center, scale, time, effectId);
    }
    [RPC]
    public void PhotonMakeActiveSkillPool(Vector3 center, float scale, float time, string effectId) {
        questManager.MakeActiveSkillPool(center, scale, time, effectId);
    }
}
