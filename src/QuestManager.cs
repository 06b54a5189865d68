/*
 * Runs one quest's battle: it steps the quest through its statuses and pushes each status to
 * player managers, character managers, the camera and the effects in the sandbox. It puts floors
 * (groups of characters, enemy characters or bases) into play at quest start, on a once-per-second
 * timer, and after damage or defeat events, by checking HP-ratio, kill-count and time conditions
 * against the static QuestData.QuestFloorList. Win and lose conditions from
 * questResultConditionList are bound to the defeat and time delegates, and each handler sends a
 * progress ratio to SandboxMain. Continue, retire and end each go through an API component added
 * to this GameObject; a retry reuses the component an earlier attempt left behind.
 * InitializeQuestManager must run before InitializeQuest, because the per-second floor check reads
 * the timer component that InitializeQuestManager creates. The class also keeps the list of
 * character pairs that can evolve and refreshes it after each defeat and at quest start.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/* Manager Classes */
public class QuestManager : MonoBehaviour
{
	/// <summary>
	/// Reassigned with FindObjectOfType each time InvokeQuestFloor runs. UpdateAdvanceRatio and the
	/// Make*Pool methods call it, so it must be set before any of them runs.
	/// </summary>
	public SandboxMain sandBoxMain;
	public QuestMain questMain;
    public BattleUIMain uiQuestMain;
	public QuestAnimationManager animationManager;
    public QuestTimerManager questTimerManager;
    /// <summary>
    /// Static, so every QuestManager shares it. QuestFloorGimmickAnimation reads its
    /// fieldPartsManager to find the field parts that belong to a gimmick floor.
    /// </summary>
    public static FieldManager fieldManager;
	public CameraController cameraController;

	/// <summary>
	/// Static id sent with the continue, retire and end requests, together with questData.QuestID.
	/// </summary>
	public static string ManageID;
	public QuestContinueManager questContinueManager;
    public QuestMultiContinueManager questMultiContinueManager;
	
	/// <summary>
	/// Filled by ApplyTeamManager; InitializeEvolutionEnableList builds its evolution pairs from
	/// each team's characterManagerList.
	/// </summary>
	public List<TeamManager> teamManagerList = new List<TeamManager>();
	/// <summary>
	/// Filled by ApplyPlayerManager. Every status change is pushed to each entry through
	/// UpdatePlayerStatus.
	/// </summary>
	public List<PlayerManager> playerManagerList = new List<PlayerManager>();
	/// <summary>
	/// Filled by ApplyCharacterManager. The condition handlers and the floor checks count and sum
	/// HP over this list, and the list keeps defeated characters, whose SubsistenceFlag is false.
	/// </summary>
	public List<CharacterManager> characterManagerList = new List<CharacterManager>();
	/// <summary>
	/// Every SetEffectAnimationStatus call forwards its status to each entry, whatever that status
	/// is.
	/// </summary>
	public List<EffectAnimationManager> effectAnimationManagerList = new List<EffectAnimationManager>();
	/// <summary>
	/// The base conditions and the floor HP sums read this list. Bases are matched to floors by
	/// InvokeNo.
	/// </summary>
	public List<BaseManager> baseManagerList = new List<BaseManager>();
    /// <summary>
    /// Static, so it is shared by every instance and not reset when this component is destroyed.
    /// </summary>
    public static List<QuestModel.TransactionCharacterAi> characterAiList = new List<QuestModel.TransactionCharacterAi>();
	/// <summary>
	/// Static list of win and lose conditions. SetQuestResultCondition reads it once, in
	/// InitializeQuest, and the count and floor handlers query it again each time they fire.
	/// </summary>
	public static List<ApiStartQuest.QuestResultCondition> questResultConditionList = new List<ApiStartQuest.QuestResultCondition>();

	/* Data */
	public QuestData questData = new QuestData();
	/// <summary>
	/// Source of the floor rows; SetQuestFloorList turns each row into a QuestData.QuestFloor.
	/// </summary>
	public QuestModel questModel = new QuestModel();
	/// <summary>
	/// Aggregated by AchievementResult before a retire or end request; its achievement_data is
	/// posted with those requests.
	/// </summary>
	public AchievementManager achievementManager = new AchievementManager();
	
	/* Delegate */
	public delegate void DelegateOnBaseDefeated();
	/// <summary>
	/// OnCharacterDefeated is raised at the end of CharacterDefeated, after floors are checked, and
	/// the character win and lose handlers are subscribed to it by SetQuestWinCondition and
	/// SetQuestLoseCondition.
	/// </summary>
	public delegate void DelegateOnCharacterDefeated();
	public delegate void DelegateOnUpdateAdvanceRatio();
    /// <summary>
    /// OnTimeChanged is raised once per second by TimeChange, so the time-limit handlers run on
    /// that tick.
    /// </summary>
    public delegate void DelegateOnTimeChanged();

	/// <summary>
	/// Raised by BaseDefeated after targets are reset, so the base condition handlers count the
	/// base that was just destroyed.
	/// </summary>
	public DelegateOnBaseDefeated OnBaseDefeated;
	public DelegateOnCharacterDefeated OnCharacterDefeated;
	/// <summary>
	/// Raised after each ratio is sent to the sandbox, so listeners can read the updated progress.
	/// </summary>
	public DelegateOnUpdateAdvanceRatio OnUpdateAdvanceRatio;
    public DelegateOnTimeChanged OnTimeChanged;
	/// <summary>
	/// Collected once in Start; UpdateCharacterButtonList looks up the buttons of the defeated
	/// character and of the reserve character here.
	/// </summary>
	public CharacterButton[] characterButtons;
    /// <summary>
    /// Set by QuestTimeOver. The lose time-limit handler runs every second once the limit is
    /// passed, and this flag lets only the first of those runs send the timeover ratio.
    /// </summary>
    public bool timeOverFlag = false;

    //===================
    public event OnContinueHandler OnContinue;
    public delegate void OnContinueHandler();

	public event OnQuestResultHandler OnQuestResult;
	public delegate void OnQuestResultHandler();

    /// <summary>
    /// Set after a successful end request. Both end coroutines do nothing once it is true, so a
    /// retry after a success sends nothing.
    /// </summary>
    public bool sendEndQuest = false;

    /// <summary>
    /// Makes InitialCharacterAnimation play the camera intro only once; a later call only shows the
    /// start UI.
    /// </summary>
    private bool questAppear;
    public int inSkillSequencePlayer;
    private bool canEvolution;

    // アクセサ
    public float QuestTime
    {
        get
        {
            // Forwards to the timer, which stops counting while paused or stopped, so this reads
            // quest time and not wall time.
            return questTimerManager.QuestTime;
        }
    }

    //===============================
    public int PlayerTeamID = 1;

	/// <summary>
	/// The character drop lists are not read or written in the methods shown here.
	/// </summary>
	public List<string> characterDropIdList = new List<string>();
	public List<CharacterDropData> characterDropData = new List<CharacterDropData>();
    /// <summary>
    /// Filled by SendApiEndQuest with the PlayerCharacterIDs of enemy characters that are no longer
    /// alive. It is posted by both end requests.
    /// </summary>
    private List<string> enemys = new List<string>();
    /// <summary>
    /// Online only: the player_id of every other player in the room, gathered just before the multi
    /// end request.
    /// </summary>
    private List<string> support_player_id_list = new List<string>();
    /// <summary>
    /// Online only: players in the room whose PlayerManager has no active characters left.
    /// </summary>
    private List<string> defeated_player_id_list = new List<string>();
	
	/// <summary>
	/// Starts the request below. QuestEnd runs after it when the request succeeds or when there is
	/// nothing to send.
	/// </summary>
	public void SetEncountOnly()
	{
		StartCoroutine(ApiSetEncountOnlyCharacter());
	}
	
	/// <summary>
	/// The first attempt adds ApiSetEncountOnly and calls Request with the retry count. If the
	/// component already exists, an earlier attempt left it here, so ApiRetryRequest is used. A
	/// failed response ends the coroutine before QuestEnd, which leaves the quest where it is.
	/// </summary>
	private IEnumerator ApiSetEncountOnlyCharacter()
	{
		// With no new character ids there is nothing to post, and the coroutine goes straight to
		// QuestEnd.
		if (0 < QuestData.new_character_id.Count)
		{
			if (gameObject.GetComponent<ApiSetEncountOnly>() == null) {
				var _api_set_encount_only = gameObject.AddComponent<ApiSetEncountOnly>();
				_api_set_encount_only.SetPostData(QuestData.new_character_id);

				yield return StartCoroutine
					(_api_set_encount_only.Request(QuestMessage.CONNECT_RETRY));

				if (!_api_set_encount_only.CheckResponseStatus()) { yield break; }
			} else {
				var _api_set_encount_only = gameObject.GetComponent<ApiSetEncountOnly>();

				yield return StartCoroutine
					(_api_set_encount_only.ApiRetryRequest());

				if (!_api_set_encount_only.CheckResponseStatus()) { yield break; }
			}
		}
		// Reached only after a successful post, or when there were no ids.
		QuestEnd();
	}
	
	/// <summary>
	/// Links the camera controller back to this manager and collects the character buttons before
	/// any defeat can need them.
	/// </summary>
	void Start () {
		cameraController = FindObjectOfType<CameraController>();
		characterButtons = FindObjectsOfType<CharacterButton>();
		cameraController.SetQuestManager(this);

		// Hands the scene's MainCamera to the audio controller.
		GameManager.staticManager.audioController.SetCamera(GameObject.FindWithTag("MainCamera"));
        
		// Play mode 1 gets only a QuestContinueManager. Any other mode also gets a
		// QuestMultiContinueManager.
		if (QuestData.QuestPlayMode == 1) {
			questContinueManager = gameObject.AddComponent<QuestContinueManager>();
		} else {
			questContinueManager = gameObject.AddComponent<QuestContinueManager>();
			questMultiContinueManager = gameObject.AddComponent<QuestMultiContinueManager>();
		}
	}

    /// <summary>
    /// Shows the pause UI only when the app is going into the background (pause is true), both play
    /// modes are 1, and the quest is in PLAY. Resuming the app does nothing here.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if(GameManager.GamePlayMode == 1 && QuestData.QuestPlayMode == 1
            && pause && questData.QuestStatus == QuestMessage.QuestStatus.PLAY){
            uiQuestMain.ShowQuestPauseUI();
        }
    }

	/// <summary>
	/// Stored in a static field of QuestData, so it outlives this component.
	/// </summary>
	public void SetIsMasterClient(int _is_master_client) {
		QuestData.IsMasterClient = _is_master_client;
	}
	
	public int IsMasterClient() {
        return QuestData.IsMasterClient;
	}

    // クエストステータスの取得
    //-----------
	public int GetQuestStatus()
	{
		return questData.QuestStatus;
	}

    //###################
    /* クエストステータス */
    //###################
 
    //------------
    public void QuestNone()
    {
    	// Each status method returns at once when the quest already has that status, so repeated
    	// calls send nothing to the players, characters or camera.
    	if (questData.QuestStatus == QuestMessage.QuestStatus.NONE) { return; }
        questData.QuestStatus = QuestMessage.QuestStatus.NONE;

        // Order of updates in each status change: players, then characters, then the camera.
        UpdatePlayerStatus(QuestMessage.QuestStatus.NONE);
        UpdateCharacterStatus(QuestMessage.QuestStatus.CHARACTER.NONE);
		cameraController.SetCameraStatus(questData.QuestStatus);
    }

    //------------
    public void QuestStandby()
    {
    	// The standby state lasts only inside this call: it ends by calling QuestReady, so after
    	// it returns the status is READY.
    	if (questData.QuestStatus == QuestMessage.QuestStatus.STANDBY) { return; }
        questData.QuestStatus = QuestMessage.QuestStatus.STANDBY;

        UpdatePlayerStatus(QuestMessage.QuestStatus.STANDBY);
        UpdateCharacterStatus(QuestMessage.QuestStatus.CHARACTER.WAIT);      // キャラを歩かせず待機
		cameraController.SetCameraStatus(questData.QuestStatus);
		
		QuestReady();
    }

    //-----------
    public void QuestReady()
    {
    	if (questData.QuestStatus == QuestMessage.QuestStatus.READY) { return; }
        questData.QuestStatus = QuestMessage.QuestStatus.READY;

        UpdatePlayerStatus(QuestMessage.QuestStatus.READY);
        UpdateCharacterStatus(QuestMessage.QuestStatus.CHARACTER.READY);
		cameraController.SetCameraStatus(questData.QuestStatus);
    }

    //-----------
    public void QuestStart()
    {
    	// Besides the status change, it resets the progress manager, closes popups, and
    	// recalculates speeds and evolution pairs. CoroutineQuestContinue calls it again after a
    	// continue.
    	if (questData.QuestStatus == QuestMessage.QuestStatus.START) { return; }
        questData.QuestStatus = QuestMessage.QuestStatus.START;

        UpdatePlayerStatus(QuestMessage.QuestStatus.START);
        UpdateCharacterStatus(QuestMessage.QuestStatus.CHARACTER.START);
		cameraController.SetCameraStatus(questData.QuestStatus);
		
		uiQuestMain.quest_progress_manager.Init(this);
		uiQuestMain.ClosePopup();
		
		SetCharacterSpeed();
		SetEvolutionEnableCharacter();
	}

    //--------
    public void QuestPlay()
    {
    	// Also returns during RESULT, so a late call after the result cannot restart the timer or
    	// set the status back to PLAY.
    	if (questData.QuestStatus == QuestMessage.QuestStatus.PLAY || QuestMessage.QuestStatus.RESULT == questData.QuestStatus) { return; }
        
        // The timer starts before the status changes, so listeners that react to PLAY see a
        // running timer.
        questTimerManager.StartTimer();
        
        questData.QuestStatus = QuestMessage.QuestStatus.PLAY;

        UpdatePlayerStatus(QuestMessage.QuestStatus.PLAY);
        UpdateCharacterStatus(QuestMessage.QuestStatus.CHARACTER.PLAY);

		cameraController.SetCameraStatus(questData.QuestStatus);

        // Resumes particles and animations in the sandbox that pausing stopped.
        SetEffectAnimationStatus(QuestMessage.QuestStatus.EFFECT_ANIMX.PLAY);
    }

    //-------------
    public void QuestPause()
	{
		if (questData.QuestStatus == QuestMessage.QuestStatus.PAUSE) { return; }
        // Pause and stop both halt the timer, which freezes QuestTime. Effects and the time-limit
        // checks use QuestTime.
        questTimerManager.PauseTimer();

        questData.QuestStatus = QuestMessage.QuestStatus.PAUSE;

        UpdatePlayerStatus(QuestMessage.QuestStatus.PAUSE);
        UpdateCharacterStatus(QuestMessage.QuestStatus.CHARACTER.PAUSE);

		cameraController.SetCameraStatus(questData.QuestStatus);
		
        // PUSE is the constant name QuestMessage uses for the pause effect status.
        SetEffectAnimationStatus(QuestMessage.QuestStatus.EFFECT_ANIMX.PUSE);
    }

    //----------------
    public void QuestStop()
	{
		if (questData.QuestStatus == QuestMessage.QuestStatus.STOP) { return; }
        questTimerManager.PauseTimer();
        
        questData.QuestStatus = QuestMessage.QuestStatus.STOP;

        UpdatePlayerStatus(QuestMessage.QuestStatus.STOP);
        UpdateCharacterStatus(QuestMessage.QuestStatus.CHARACTER.STOP);

        cameraController.SetCameraStatus(questData.QuestStatus);
		
        // For STOP, SetEffectAnimationStatus only forwards the status to the effect animation
        // managers; no particle or animation in the sandbox is touched.
        SetEffectAnimationStatus(QuestMessage.QuestStatus.EFFECT_ANIMX.STOP);
    }

    //--------
    public void QuestEnd()
    {
        // No guard here: every call repeats the whole teardown and scene change.
        questData.QuestStatus = QuestMessage.QuestStatus.END;

        UpdatePlayerStatus(QuestMessage.QuestStatus.END);
        UpdateCharacterStatus(QuestMessage.QuestStatus.CHARACTER.END);

		cameraController.SetCameraStatus(questData.QuestStatus);
		SetEffectAnimationStatus(QuestMessage.QuestStatus.EFFECT_ANIMX.END);

		// クエスト終了でデータクリア
		questData.ClearQuestData();

		// クエストからRoomを出る
		if (PhotonNetwork.inRoom) {
			// Leaves the Photon room only if the client is in one.
			PhotonNetwork.LeaveRoom();
			
			PhotonUtils.hideMenuHome = false;
		}
		Debug.Log("QuestEnd");
		// Removes the quest keys from the local player's custom properties and sets the table
		// back, so the change reaches the other clients.
		ExitGames.Client.Photon.Hashtable customProperties = PhotonNetwork.player.customProperties;
		customProperties.Remove(QuestData.PLAYER_CUSTOM_PROPERTY_KEY_QUEST_MAIN);
		customProperties.Remove(QuestData.PLAYER_CUSTOM_PROPERTY_KEY_QUEST_MAIN_API);
		customProperties.Remove(QuestData.PLAYER_CUSTOM_PROPERTY_KEY_QUEST_CONTINUE);
		PhotonNetwork.player.SetCustomProperties(customProperties);

		// In game play mode 2, the scenario XML is loaded into QuestScenario.scenarioData,
		// TutorialState is set to 7, and the scenario scene opens instead of the usual
		// destinations.
		if (GameManager.GamePlayMode == 2) {
			//ポータル説明シナリオを読んでScene遷移を行う。
			System.Collections.Hashtable scenarioData = new System.Collections.Hashtable();
	        scenarioData.Add("scenario_list_id","0");
	        scenarioData.Add("scenario_order","0");
	        scenarioData.Add("name","0");
	        scenarioData.Add("content",(Resources.Load ("XmlFiles/7_Scenario") as TextAsset).text);
			QuestScenario.scenarioData = scenarioData;
			
			GameManager.TutorialState = 7;
			GameManager.staticManager.UpdateTutorialState();
			
			uiQuestMain.GotoScene("QuestScenario");
		} else {
	        // In other modes the destination depends on scenarioData. When it is null, play mode 1
	        // goes to uiQuestMain.nextSceneName and other modes go to QuestMenu. When it is set,
	        // the scenario scene opens.
	        if (QuestScenario.scenarioData == null)
	        {
	        	if (QuestData.QuestPlayMode == 1) {
	                uiQuestMain.GotoScene(uiQuestMain.nextSceneName);
	        	} else {
	                uiQuestMain.GotoScene("QuestMenu");
	        	}
	        }
	        else
	        {
	            // シナリオ状態で終わっているかもしれないからシナリオを読ませる。
	            uiQuestMain.GotoScene("QuestScenario");
	        }
		}
    }

    //-------------
    // Continue実行
    public void QuestContinue()
    {
        // Starts the continue request and restart sequence below.
        StartCoroutine(CoroutineQuestContinue());
    }

    /// <summary>
    /// After the continue API succeeds, QuestContinueManager gets this manager's state and
    /// continues. Then the continue count is recorded, the popup closes and OnContinue is raised.
    /// After half a second the quest goes back through QuestStart and QuestPlay. A failed response
    /// ends the coroutine, and nothing after it runs.
    /// </summary>
    private IEnumerator CoroutineQuestContinue()
    {
        // The first attempt adds the component and sets its post data; a later attempt finds it
        // and calls ApiRetryRequest with the data already set.
        if (gameObject.GetComponent<ApiContinueQuest>() == null) {
            ApiContinueQuest _api_continue_quest = gameObject.AddComponent<ApiContinueQuest>();
            
            _api_continue_quest.SetPostData(questData.QuestID, ManageID);

            yield return StartCoroutine
                (_api_continue_quest.Request(QuestMessage.CONNECT_RETRY));

            if (!_api_continue_quest.CheckResponseStatus()) { yield break; }

        } else {
            ApiContinueQuest _api_continue_quest = gameObject.GetComponent<ApiContinueQuest>();

            yield return StartCoroutine
                (_api_continue_quest.ApiRetryRequest());

            if (!_api_continue_quest.CheckResponseStatus()) { yield break; }
        }

        //------------
        // ContinueManagerにマネージャーの情報を渡す
        questContinueManager.ContinueQuestData(this);
        // ContinueQuestData must come before Continue so the continue manager works on this
        // quest's managers.
        questContinueManager.Continue();
        achievementManager.SetContinueCount();
        uiQuestMain.ClosePopup();
        // Checked for null because nothing may have subscribed to the event.
        if (OnContinue != null)
        {
            OnContinue();
        }

        // QuestPlay returns early if the status is still PLAY or RESULT. This half-second wait
        // comes before QuestStart sets START, which lets QuestPlay go through.
        yield return new WaitForSeconds(0.5f);
        QuestStart();
        QuestPlay();
		// The pause button comes back and the UI-state click lock is cleared, so the player can
		// interact again after the continue.
		uiQuestMain.pauseUI.pause_button.SetActive(true);
		
		// 選択不可を解除する
		GameManager.CurrentUiStateScene.onClicked = false;
    }

    /// <summary>
    /// Achievement data is aggregated first so the retire request carries current totals. The retry
    /// entry point below skips this step and resends the achievement_data that is already held.
    /// </summary>
    public void SendApiQuestRetire()
    {
        achievementManager.AchievementResult(this);
	    StartCoroutine(ApiRetire());
    }
    
	public void SendApiQuestRetireRetry()
	{
		StartCoroutine(ApiRetire());
	}
	
	/// <summary>
	/// Same add-or-reuse pattern as the other API coroutines. questMain.QuestRetire runs only after
	/// a successful response.
	/// </summary>
	public IEnumerator ApiRetire()
	{
        if (gameObject.GetComponent<ApiRetireQuest>() == null) {
			
			ApiRetireQuest api_retire_quest = gameObject.AddComponent<ApiRetireQuest>();
			
            api_retire_quest.SetPostData(questData.QuestID, ManageID, achievementManager.achievement_data);
            
            yield return StartCoroutine(api_retire_quest.Request(QuestMessage.CONNECT_RETRY));
            
            if (!api_retire_quest.CheckResponseStatus()) { yield break; }

        } else {
            ApiRetireQuest api_retire_quest = gameObject.GetComponent<ApiRetireQuest>();

            yield return StartCoroutine(api_retire_quest.ApiRetryRequest());

            if (!api_retire_quest.CheckResponseStatus()) { yield break; }
        }

        questMain.QuestRetire();
	}

    //------------
    // 結果画面
    public void QuestResult()
    {
		// Guarded like the other status methods, so OnResult starts only once per result even if
		// QuestResult is called again.
		if (questData.QuestStatus == QuestMessage.QuestStatus.RESULT) { return; }
        questData.QuestStatus = QuestMessage.QuestStatus.RESULT;

        UpdatePlayerStatus(QuestMessage.QuestStatus.RESULT);
        UpdateCharacterStatus(QuestMessage.QuestStatus.CHARACTER.RESULT);

		cameraController.SetCameraStatus(questData.QuestStatus);
        // QuestResultStatus is static on QuestData and decides in OnResult whether the win or the
        // lose effect plays.
        StartCoroutine(OnResult(QuestData.QuestResultStatus));
    }

    //---------
    public void SendApiEndQuest()
    {
        // Enemy characters that are no longer alive: SubsistenceFlag is false and TeamID is not
        // PlayerTeamID as a string. With PlayerTeamID 1, a defeated character on team "2" is
        // included; a defeated character on team "1" is not.
        enemys = characterManagerList.Where(cm => !cm.characterData.SubsistenceFlag &&
                PlayerTeamID.ToString() != cm.characterData.TeamID).Select(cm => cm.characterData.PlayerCharacterID).ToList();

		// Builds the mission list first, so clear_ranks is filled before it is posted.
		QuestData.missionManager.MissionList(this);
		
        //アチーブメント用データの集計
        achievementManager.AchievementResult(this);

        // Offline sends the single-player end request. Online first gathers the support and
        // defeated player lists. Any other play mode sends nothing.
        switch (QuestData.QuestPlayMode)
        {
            case QuestData.QUEST_MODE_OFFLINE:
                  StartCoroutine(ApiEndQuest());
                  break;
            case QuestData.QUEST_MODE_ONLINE:

                // Every room player whose player_id is not the local player's ID counts as a
                // support player.
                for (int i = 0; i < PhotonNetwork.playerList.Length; i++) {
                    if (GameManager.playerStatus.ID != PhotonNetwork.playerList[i].customProperties["player_id"].ToString()) {
                        support_player_id_list.Add(PhotonNetwork.playerList[i].customProperties["player_id"].ToString());
                    }
                }
                
                // A PlayerManager with no active characters counts as defeated only if its
                // PlayerID matches a player still in the room.
                foreach (PlayerManager playerManager in playerManagerList) {
                    if (0 == playerManager.GetActiveMyCharacters().Count) {
                        for (int i = 0; i < PhotonNetwork.playerList.Length; i++) {
                            if (playerManager.playerData.PlayerID == PhotonNetwork.playerList[i].customProperties["player_id"].ToString()) {
                                defeated_player_id_list.Add(playerManager.playerData.PlayerID);
                            }
                        }
                    }
                }
                
                StartCoroutine(ApiEndMultiQuest());
                break;
        }
    }
	
	/// <summary>
	/// Resends without rebuilding enemys, missions, achievements or the player lists, so a retry
	/// posts the values gathered by the first call.
	/// </summary>
	public void SendApiEndQuestRetry()
	{
		switch (QuestData.QuestPlayMode)
		{
			case QuestData.QUEST_MODE_OFFLINE:
				StartCoroutine(ApiEndQuest());
				break;
			case QuestData.QUEST_MODE_ONLINE:
				StartCoroutine(ApiEndMultiQuest());
				break;
		}
	}

    //----------
    public IEnumerator ApiEndQuest()
    {
        // Does nothing once sendEndQuest is true. In game play mode 1 the request goes out with
        // the add-or-reuse pattern. In mode 2 a canned TutorialModel response goes to
        // ResponseHandler and SetResult builds apiResult without a network call.
        if (!sendEndQuest) {
            ApiEndQuest api_end_quest = null;
            if (GameManager.GamePlayMode == 1) {
                if (gameObject.GetComponent<ApiEndQuest>() == null) {	
                    api_end_quest = gameObject.AddComponent<ApiEndQuest>();
    
                    api_end_quest.SetPostData
                        (questData.QuestID, ManageID, enemys, QuestData.missionManager.clear_ranks, achievementManager.achievement_data);
                
                    yield return StartCoroutine
                        (api_end_quest.Request(QuestMessage.CONNECT_RETRY));
    
                    // A failed response ends the coroutine before sendEndQuest is set, so
                    // SendApiEndQuestRetry can try again through the reuse branch.
                    if (!api_end_quest.CheckResponseStatus()) { yield break; }
    
                } else {
                    api_end_quest = gameObject.GetComponent<ApiEndQuest>();
    
                    yield return StartCoroutine
                        (api_end_quest.ApiRetryRequest());
    
                    if (!api_end_quest.CheckResponseStatus()) { yield break; }
                }
                sendEndQuest = true;
            } else if (GameManager.GamePlayMode == 2) {
                api_end_quest = gameObject.AddComponent<ApiEndQuest>();
                var response = new TutorialModel().GetApiData(TutorialModel.API_TYPE.END_QUEST);
                api_end_quest.ResponseHandler(response, true);
                api_end_quest.SetResult();
            }
            // The result sequence gets the apiResult built by either branch.
            uiQuestMain.QuestResultSequence(api_end_quest.apiResult);
        }
    }
	
    /// <summary>
    /// Unlike ApiEndQuest, this adds a new ApiEndMultiQuest on every call and has no reuse branch,
    /// so each retry builds and posts a fresh request.
    /// </summary>
    public IEnumerator ApiEndMultiQuest()
    {
        if (!sendEndQuest){
            var apiEndMultiQuest = gameObject.AddComponent<ApiEndMultiQuest>();
            
            apiEndMultiQuest.SetPostData(
                questData.QuestID,
                ManageID,
                enemys,
                QuestData.missionManager.clear_ranks,
                achievementManager.achievement_data,
                support_player_id_list,
                defeated_player_id_list
            );
    
            yield return StartCoroutine(apiEndMultiQuest.Request(QuestMessage.CONNECT_RETRY));
    
            if (!apiEndMultiQuest.CheckResponseStatus()) { yield break; }
            
            // The flag is set before the response is handed on, so a retry started meanwhile would
            // do nothing.
            sendEndQuest = true;
            
            // questMain gets the response data before the result sequence starts, so the result
            // screens can read it.
            questMain.SetApiEndQuestResponseData(apiEndMultiQuest.response_data);
            
            uiQuestMain.QuestResultSequence(apiEndMultiQuest.apiResult);
        }
    }
    
    /// <summary>
    /// Same teardown as QuestEnd (status, players, characters, camera, effects, data clear),
    /// without the room and property cleanup, and it always goes to QuestEnter.
    /// </summary>
    public void TutorialException()
    {
        questData.QuestStatus = questData.QuestStatus = QuestMessage.QuestStatus.END;

        UpdatePlayerStatus(QuestMessage.QuestStatus.END);
        UpdateCharacterStatus(QuestMessage.QuestStatus.CHARACTER.END);

        cameraController.SetCameraStatus(questData.QuestStatus);
        SetEffectAnimationStatus(QuestMessage.QuestStatus.EFFECT_ANIMX.END);

        questData.ClearQuestData();
        
        uiQuestMain.GotoScene("QuestEnter");
    }

    //--------------
    public IEnumerator InitialCharacterAnimation()
    {
        // The intro runs only once. It resets the camera, initialises the UI, waits a second, then
        // walks the floors in list order. The camera pans to a floor and pauses only when that
        // floor has something to show. Characters on each floor play their appear animation
        // whether or not the camera pans.
        if (!questAppear)
        {
            questAppear = true;

            // Falls back to the CameraController on Camera.main when Start has not run or found
            // none.
            if (null == cameraController)
            {
                cameraController = (Camera.main).GetComponent<CameraController>();
            }

            cameraController.SetCameraPosition(Vector3.zero);

            // Every pan target is this pivot plus the floor's offset. With a pivot of (0,0,0) and
            // a floor at "10","0","-5", the target is (10,0,-5).
            Vector3 pivot = cameraController.transform.position;

            uiQuestMain.Initialize(this);
			yield return new WaitForSeconds(1f);
			
            SpringPosition sp = null;
            
            // If several managers have isPlayer set, the last one in the list sets my_number.
            // PlayerNo must be an integer string or int.Parse throws.
            int my_number = 0;
            
            //------------------------------
            // デフォルトの走者
            foreach (PlayerManager playerManager in playerManagerList) {
                if (playerManager.isPlayer) {
                    my_number = int.Parse(playerManager.playerData.PlayerNo);
                }
            }

            foreach(QuestData.QuestFloor floor in QuestData.QuestFloorList)
            {
                //-------
                // プレイヤーだけ画面移動により多いdelay
                bool animation = false;

                // A floor gets a pan when it is the player's own number, or when its order is at
                // least START_FLOOR_NO and it has no enemy-count condition. It also needs a
                // character on it with CharacterStatus 3, or any base on it.
                if (floor.floorOrder == my_number
                    || (floor.floorOrder >= QuestData.START_FLOOR_NO && floor.entryEnemyCount == 0)) {
                	
                    foreach(var cm in characterManagerList) {
                        if (cm.characterData.InvokeNo == floor.floorOrder) {
                            if (3 == cm.characterData.CharacterStatus) {
                                animation = true;
                            }
                        }
                    }

                    foreach(var bm in baseManagerList) {
                        if (bm.baseData.InvokeNo == floor.floorOrder) {
                            animation = true;
                        }
                    }
                }

                if(animation) {
	                // 画面移動
	                if (null != sp) {
	                    Destroy(sp);
	                }
                    sp = cameraController.gameObject.AddComponent<SpringPosition>();
                    sp.target = pivot +
                        new Vector3(float.Parse(floor.positionX),
                                    float.Parse(floor.positionY),
                                    float.Parse(floor.positionZ));
                    // Half a second for the pan before the characters on that floor appear.
                    yield return new WaitForSeconds(0.5f);
                }
				
                //--------------
                // Character, Enemy 共通
                {
                    foreach (CharacterManager cm in characterManagerList)
                    {
                        if (cm.characterData.InvokeNo == floor.floorOrder)
                        {
                            cm.AppearAnimation();
                        }
                    }
                }
				// An extra second per panned floor lets its appear animations play before the next
				// floor.
				if (animation) {
                	yield return new WaitForSeconds(1f);
				}
            }

            //自分の周りを見渡す演出
			foreach(QuestData.QuestFloor floor in QuestData.QuestFloorList) {
				// After the walk, the camera settles on the floor whose order equals
				// PhotonUtils.GetNumber(string.Empty).
				if (floor.floorOrder == PhotonUtils.GetNumber(string.Empty)) {
	                if (null != sp) {
	                    Destroy(sp);
	                }
	                sp = cameraController.gameObject.AddComponent<SpringPosition>();
	                sp.target = pivot +
	                    new Vector3(float.Parse(floor.positionX),
	                                float.Parse(floor.positionY),
	                                float.Parse(floor.positionZ));
				}
			}
        }
        // Runs on every call, including calls after the intro has already played.
        uiQuestMain.ShowQuestStartUI();
    }

    //--------------
    public void InitializeQuestManager(QuestMain _quest_main, BattleUIMain _ui_quest_main, string _quest_id)
    {
        // Stores the scene's main and UI objects and loads the quest data for the given id.
        questMain = _quest_main;
        uiQuestMain = _ui_quest_main;

        questData.SetQuestData(_quest_id);

		// The timer is created here. QuestTime, InvokeQuestFloorEntryTime and the time conditions
		// all need it, so this method must run before InitializeQuest.
		questTimerManager = gameObject.AddComponent<QuestTimerManager>();
		questTimerManager.Initialize(this);
		uiQuestMain.quest_progress_manager.Init(this);
		animationManager = FindObjectOfType<QuestAnimationManager>();
    }

    //--------------------
    // クエスト開始で行う内容はQuestStartで記載する
    //--------------------

    public void InitializeQuest()
    {
        // Starts the BGM, builds the floor list, puts unconditioned floors into play, binds the
        // win and lose handlers, then starts two one-second repeating calls.
        GameManager.staticManager.audioController.BgmPlay(questData.QuestBgmName);
        SetQuestFloorList();
        InitializeQuestFloor();
        SetQuestResultCondition();

        // InvokeRepeating finds the method by its string name, so renaming
        // InvokeQuestFloorEntryTime or TimeChange breaks these calls without a compile error. Both
        // first run at time 0 and then every second.
        InvokeRepeating("InvokeQuestFloorEntryTime", 0.0f, 1.0f);
        InvokeRepeating("TimeChange", 0.0f, 1.0f);
    }

    public void SetQuestFloorList()
    {
        // Appends each row to the static QuestFloorList without clearing it first.
        List<Hashtable> QuestFloorListDataList = questModel.GetQuestFloorList();

        foreach(Hashtable questFloorListData in QuestFloorListDataList)
        {
            QuestData.QuestFloor floor = new QuestData.QuestFloor();
            floor.SetData(questFloorListData);

            QuestData.QuestFloorList.Add(floor);
        }
    }

    /// <summary>
    /// Puts each floor in the list into play; the situation defaults to 2 and is passed on
    /// unchanged.
    /// </summary>
    private void InvokeQuestFloor(List<QuestData.QuestFloor> _quest_floor_list, int _situation = 2)
    {
        foreach (QuestData.QuestFloor quest_floor in _quest_floor_list)
        {
            InvokeQuestFloor(quest_floor, _situation);
        }
    }
    
    /// <summary>
    /// A floor whose doneFlag is TRUE is skipped, so each of the four handled floor types comes
    /// into play at most once. A floor of any other type is not marked done and is tried again on
    /// later checks.
    /// </summary>
    private void InvokeQuestFloor(QuestData.QuestFloor quest_floor, int _situation = 2)
    {
        if (QuestData.TRUE == quest_floor.doneFlag) { return; }

		sandBoxMain = FindObjectOfType<SandboxMain>();
        switch(quest_floor.floorType)
        {
            case QuestMessage.ActivationCondition.FLOOR_TEAM:
                // Team floor: every character whose InvokeNo equals the floor order is invoked.
                List<CharacterData> characterDataList =
                    characterManagerList.Where(cm => quest_floor.floorOrder == cm.characterData.InvokeNo)
                        .Select(cm => cm.characterData).ToList();

                foreach (CharacterData characterData in characterDataList)
                {
                    // At quest start, reserve characters (DeckOrder NEW_CHARACTER offline,
                    // NEW_CHARACTER_MULTI online) are held back. CharacterDefeated sends a
                    // NEW_CHARACTER reserve in when a character falls.
                    if (_situation == QuestData.QU_SITUATION_QUEST_START) {
                        switch (QuestData.QuestPlayMode) {
                            case QuestData.QUEST_MODE_OFFLINE:
                                if (QuestData.NEW_CHARACTER == characterData.DeckOrder) {
                                    continue;
                                }
                                break;
                            case QuestData.QUEST_MODE_ONLINE:
                                if (QuestData.NEW_CHARACTER_MULTI == characterData.DeckOrder) {
                                    continue;
                                }
                                break;
                        }
                    }
                    sandBoxMain.InvokeCharacter(characterData.PlayerCharacterID);
                }

                // Marked done after the loop, even if every character was held back as a reserve.
                quest_floor.doneFlag = QuestData.TRUE;

            break;

            case QuestMessage.ActivationCondition.FLOOR_ENEMY:
                // Enemy floors hand the whole floor to the sandbox; tower and base floors both go
                // to InvokeBase.
                sandBoxMain.InvokeCharacter(quest_floor);
                quest_floor.doneFlag = QuestData.TRUE;
            break;

            case QuestMessage.ActivationCondition.FLOOR_ENEMY_TOWER:
                sandBoxMain.InvokeBase(quest_floor);
                quest_floor.doneFlag = QuestData.TRUE;
            break;

            case QuestMessage.ActivationCondition.FLOOR_ENEMY_BASE:
                sandBoxMain.InvokeBase(quest_floor);
                quest_floor.doneFlag = QuestData.TRUE;
            break;
        }
    }

	// 時間・撃破数の条件がないフロアはクエスト開始時に出す
    private void InitializeQuestFloor() {
        // Floors that are not done, whose entry time and enemy count are at or below the default
        // value, and whose entry type is at or below the no-condition type. These come into play
        // at quest start, with reserves held back.
        List<QuestData.QuestFloor> quest_floor_list = QuestData.QuestFloorList.Where(qf =>
            (QuestData.FALSE == qf.doneFlag) &&
            (QuestData.QU_DEFAULT_ADDITIONAL_VALUE >= qf.entryTime) &&
            (QuestData.QU_DEFAULT_ADDITIONAL_VALUE >= qf.entryEnemyCount) &&
            (QuestData.QU_ENTRY_NON_CONDITION >= qf.entryType)).ToList();

        if(0 < quest_floor_list.Count) { InvokeQuestFloor(quest_floor_list, QuestData.QU_SITUATION_QUEST_START); }
    }

    private void InvokeQuestFloorEntryTime()
    {
        // Quest time is floored to whole seconds before comparing. At 29.8 s the value is 29, so a
        // floor with entryTime 30 waits for the next tick.
        float quest_time = int.Parse(Mathf.Floor(questTimerManager.QuestTime).ToString());

        // Time floors are floors not yet done whose entryTime is above the default value and has
        // been reached. Since this runs once per second, a floor appears up to about a second
        // after its time.
        List<QuestData.QuestFloor> quest_floor_list = QuestData.QuestFloorList.Where(qf =>
            (QuestData.FALSE == qf.doneFlag) &&
            (QuestData.QU_DEFAULT_ADDITIONAL_VALUE < qf.entryTime) &&
            (quest_time >= qf.entryTime)).ToList();

        if (0 < quest_floor_list.Count) { InvokeQuestFloor(quest_floor_list, QuestData.QU_SITUATION_ACTIVATION); }
    }
    
    /// <summary>
    /// Raises OnTimeChanged once per second; the time-limit win and lose handlers hang off it.
    /// </summary>
    private void TimeChange()
    {
    	if (OnTimeChanged != null) {
    		OnTimeChanged();
    	}
    }

    //----------------------
    // 場に出てくるエフェクトのstatus操作
    //----------------------
    public void SetEffectAnimationStatus(int _effect_animation_status)
    {
        // PLAY starts every particle system and clip-bearing animation under the sandbox. PUSE
        // stops them, except animations whose GameObject name contains "_NotPause". Every status,
        // including STOP and END, is then forwarded to each EffectAnimationManager.
        switch (_effect_animation_status)
        {
            case QuestMessage.QuestStatus.EFFECT_ANIMX.PLAY:
                {
                    // GetComponentsInChildren without includeInactive skips inactive objects, so
                    // effects on disabled objects are not restarted.
                    ParticleSystem[] particle_list = questMain.go_sandbox.GetComponentsInChildren<ParticleSystem>() as ParticleSystem[];
                    foreach (ParticleSystem particle in particle_list)
                    {
                        particle.Play();
                    }
                }

                {
                    Animation[] animationList = questMain.go_sandbox.GetComponentsInChildren<Animation>();
                    foreach (Animation animation in animationList)
                    {
                        if (null == animation) { continue; }
                        // These checks skip components that have no clip to play.
                        if (0 == animation.GetClipCount()) { continue; }
                        if (null == animation.clip) { continue; }

                        animation.Play();
                    }
                }

                break;

            case QuestMessage.QuestStatus.EFFECT_ANIMX.PUSE:
                {
                    ParticleSystem[] particle_list = questMain.go_sandbox.GetComponentsInChildren<ParticleSystem>() as ParticleSystem[];
                    foreach (ParticleSystem particle in particle_list)
                    {
                        particle.Stop();
                    }
                }

                {
                    Animation[] animationList = questMain.go_sandbox.GetComponentsInChildren<Animation>();
                    foreach (Animation animation in animationList)
                    {
                        if (null == animation) { continue; }
                        // Objects named with "_NotPause" keep animating while the quest is paused.
                        if (animation.name.Contains("_NotPause")) { continue; }
                        if (0 == animation.GetClipCount()) { continue; }
                        if (null == animation.clip) { continue; }

                        animation.Stop();
                    }
                }

                break;
        }

        foreach (EffectAnimationManager eam in effectAnimationManagerList)
        {
            eam.SetStatus(_effect_animation_status);
        }
	}

	//--------
	// クエストクリア条件とクエスト失敗条件から、Questの進行度を何%という指標を出す
	//--------
	private void SetQuestResultCondition() {
		// Each condition goes to the win or lose binding by its status. A condition with any other
		// status is ignored.
		if(0 == questResultConditionList.Count) { return; }
		foreach (ApiStartQuest.QuestResultCondition questResultCondition in questResultConditionList) {
			switch (questResultCondition.status) {
				case QuestData.QQRSW_WIN_CONDITION:
					SetQuestWinCondition(questResultCondition);
				break;
				case QuestData.QQRSL_LOSE_CONDITION:
					SetQuestLoseCondition(questResultCondition);
				break;
			}
		}
	}

	#region SetQuestWinCondition
	/// <summary>
	/// Subscribes one handler per win condition type to a delegate. Each handler sends a ratio
	/// tagged as a win ratio. Unknown types bind nothing.
	/// </summary>
	private void SetQuestWinCondition(ApiStartQuest.QuestResultCondition _questResultCondition) {
		switch(_questResultCondition.type) {
			case QuestData.QQRSW_CHARACTER_ALL_RATIO:
				OnCharacterDefeated += CheckQuestWinResultDefeateCharacterAll;
			break;
			case QuestData.QQRSW_CHARACTER_COUNT:
				OnCharacterDefeated += CheckQuestWinResultDefeatedCharacterCount;
			break;
			case QuestData.QQRSW_CHARACTER_FLOORORDER:
				OnCharacterDefeated += CheckQuestWinResultDefeatedCharacterFloorOrder;
			break;

			case QuestData.QQRSW_BASE_ALL_RATIO:
				OnBaseDefeated += CheckQuestWinResultDefeatedBaseAll;
			break;
			case QuestData.QQRSW_BASE_COUNT:
				OnBaseDefeated += CheckQuestWinResultDefeatedBaseCount;
			break;
			case QuestData.QQRSW_BASE_FLOORORDER:
				OnBaseDefeated += CheckQuestWinResultDefeatedBaseFloorOrder;
			break;

			case QuestData.QQSRW_PLAYER_TIMELIMIT:
				OnTimeChanged += CheckQuestWinResultPlayerTimeLimit;
			break;

			case QuestData.QQRSW_CHARACTER_MY_ALL_RATIO:
				OnCharacterDefeated += CheckQuestWinResultDefeateCharacterOwnAll;
			break;
		}
	}

	/// <summary>
	/// Share of enemy characters no longer alive. With 10 enemies and 4 defeated, 4/10 = 0.4 is
	/// sent. With no enemies it returns before dividing.
	/// </summary>
	private void CheckQuestWinResultDefeateCharacterAll() {
		int quest_character_all_count = characterManagerList.Where(cm => PlayerTeamID != int.Parse(cm.characterData.TeamID)).Select(cm => cm).ToList().Count();
		int all_character_defeat_count = characterManagerList.Where(cm => PlayerTeamID != int.Parse(cm.characterData.TeamID) && false == cm.characterData.SubsistenceFlag).Select(cm => cm).ToList().Count();
		if (0 >= quest_character_all_count) { return; }
		UpdateAdvanceRatio((float)all_character_defeat_count / (float)quest_character_all_count, QuestData.QU_ADVANCE_RATIO_TYPE_WIN);
	}

	private void CheckQuestWinResultDefeatedCharacterCount() {
		// The target count is value_1 of the first win condition of this type. With value_1 "5"
		// and 3 enemies defeated the ratio is 0.6, and it goes past 1 if more than 5 fall (7/5 =
		// 1.4).
		string quest_character_defeat_count = questResultConditionList.Where(qrc => QuestData.QQRSW_WIN_CONDITION == qrc.status && QuestData.QQRSW_CHARACTER_COUNT == qrc.type).Select(qrc => qrc.value_1).FirstOrDefault();
		int all_character_defeat_count = characterManagerList.Where(cm => PlayerTeamID != int.Parse(cm.characterData.TeamID) && false == cm.characterData.SubsistenceFlag).Select(cm => cm).ToList().Count();
        if (0 >= int.Parse(quest_character_defeat_count)) { return; }
		UpdateAdvanceRatio((float)all_character_defeat_count / (float)(int.Parse(quest_character_defeat_count)), QuestData.QU_ADVANCE_RATIO_TYPE_WIN);
	}

	private void CheckQuestWinResultDefeatedCharacterFloorOrder() {
		// target_id of the first matching win condition is the floor order. The ratio is defeated
		// over all enemy characters on that floor, and a floor with none returns early.
		string _character_floor_order = questResultConditionList.Where(qrc => QuestData.QQRSW_WIN_CONDITION == qrc.status && QuestData.QQRSW_CHARACTER_FLOORORDER == qrc.type).Select(qrc => qrc.target_id).FirstOrDefault();
		int quest_character_defeat_count = characterManagerList.Where(cm => PlayerTeamID != int.Parse(cm.characterData.TeamID) && int.Parse(_character_floor_order) == cm.characterData.InvokeNo).Select(cm => cm).ToList().Count();
		int all_character_defeat_count = characterManagerList.Where(cm => PlayerTeamID != int.Parse(cm.characterData.TeamID) && int.Parse(_character_floor_order) == cm.characterData.InvokeNo && false == cm.characterData.SubsistenceFlag).Select(cm => cm).ToList().Count();
        if(0 >= quest_character_defeat_count) { return; }
		UpdateAdvanceRatio((float)all_character_defeat_count/ (float)quest_character_defeat_count, QuestData.QU_ADVANCE_RATIO_TYPE_WIN);
	}

    private void CheckQuestWinResultDefeatedBaseAll() {
		// Same calculation as the character ratio, using enemy bases and their SubsistenceFlag.
		int quest_base_all_count = baseManagerList.Where(bm => PlayerTeamID != int.Parse(bm.baseData.TeamID)).Select(bm => bm).ToList().Count();
		int all_base_defeat_count = baseManagerList.Where(bm => PlayerTeamID != int.Parse(bm.baseData.TeamID) && false == bm.baseData.SubsistenceFlag).Select(bm => bm).ToList().Count();
        if (0 >= quest_base_all_count) { return; }
		UpdateAdvanceRatio((float)all_base_defeat_count / (float)quest_base_all_count, QuestData.QU_ADVANCE_RATIO_TYPE_WIN);
	}
    
	private void CheckQuestWinResultDefeatedBaseCount() {
		// Target base count from value_1, as in the character count handler. A target of 0 or less
		// returns before dividing.
		string quest_base_defeat_count = questResultConditionList.Where(qrc => QuestData.QQRSW_WIN_CONDITION == qrc.status && QuestData.QQRSW_BASE_COUNT == qrc.type).Select(qrc => qrc.value_1).FirstOrDefault();
		int all_base_defeat_count = baseManagerList.Where(bm => PlayerTeamID != int.Parse(bm.baseData.TeamID) && false == bm.baseData.SubsistenceFlag).Select(bm => bm).ToList().Count();
        if (0 >= int.Parse(quest_base_defeat_count)) { return; }
		UpdateAdvanceRatio((float)all_base_defeat_count / (float)(int.Parse(quest_base_defeat_count)), QuestData.QU_ADVANCE_RATIO_TYPE_WIN);
	}

	private void CheckQuestWinResultDefeatedBaseFloorOrder() {
		// Floor-limited base ratio. Bases are matched by InvokeNo against the first matching
		// condition's target_id.
		string _base_floor_order = questResultConditionList.Where(qrc => QuestData.QQRSW_WIN_CONDITION == qrc.status && QuestData.QQRSW_BASE_FLOORORDER == qrc.type).Select(qrc => qrc.target_id).FirstOrDefault();
		int quest_base_defeat_count = baseManagerList.Where(bm => PlayerTeamID != int.Parse(bm.baseData.TeamID) && int.Parse(_base_floor_order) == bm.baseData.InvokeNo).Select(cm => cm).ToList().Count();
		int all_base_defeat_count = baseManagerList.Where(bm => PlayerTeamID != int.Parse(bm.baseData.TeamID) && int.Parse(_base_floor_order) == bm.baseData.InvokeNo && false == bm.baseData.SubsistenceFlag).Select(bm => bm).ToList().Count();
        if (0 >= quest_base_defeat_count) { return; }
		UpdateAdvanceRatio((float)all_base_defeat_count / (float)quest_base_defeat_count, QuestData.QU_ADVANCE_RATIO_TYPE_WIN);
	}

	private void CheckQuestWinResultDefeateCharacterOwnAll() {
		// Counts the player's own team, unlike the other win handlers: own characters no longer
		// alive over all own characters.
		int quest_character_all_count = characterManagerList.Where(cm => PlayerTeamID == int.Parse(cm.characterData.TeamID)).Select(cm => cm).ToList().Count();
		int all_character_defeat_count = characterManagerList.Where(cm => PlayerTeamID == int.Parse(cm.characterData.TeamID) && false == cm.characterData.SubsistenceFlag).Select(cm => cm).ToList().Count();
        if (0 >= quest_character_all_count) { return; }
		UpdateAdvanceRatio((float)all_character_defeat_count / (float)quest_character_all_count, QuestData.QU_ADVANCE_RATIO_TYPE_WIN);
	}

	private void CheckQuestWinResultPlayerTimeLimit() {
        // Quest time, truncated to whole seconds, over the quest's time limit. At 45 s with a
        // limit of "120" the ratio is 0.375.
        int time = (int)questTimerManager.QuestTime;
		UpdateAdvanceRatio((float)time / (float)int.Parse(questData.QuestTimeLimit), QuestData.QU_ADVANCE_RATIO_TYPE_WIN);
	}
	#endregion

	/* Lose */
	/* ProgressBar用 */
	#region SetQuestLoseCondition
	private void SetQuestLoseCondition(ApiStartQuest.QuestResultCondition _questResultCondition) {
		// Mirrors the win binding with the lose constants; every handler sends its ratio tagged as
		// a lose ratio.
		switch(_questResultCondition.type){
			case QuestData.QQRSL_CHARACTER_ALL_RATIO:
				OnCharacterDefeated += CheckQuestLoseResultDefeateCharacterAll;
			break;
			case QuestData.QQRSL_CHARACTER_COUNT:
				OnCharacterDefeated += CheckQuestLoseResultDefeatedCharacterCount;
			break;
			case QuestData.QQRSL_CHARACTER_FLOORORDER:
				OnCharacterDefeated += CheckQuestLoseResultDefeatedCharacterFloorOrder;
			break;

			case QuestData.QQRSL_BASE_ALL_RATIO:
				OnBaseDefeated += CheckQuestLoseResultDefeatedBaseAll;
			break;
			case QuestData.QQRSL_BASE_COUNT:
				OnBaseDefeated += CheckQuestLoseResultDefeatedBaseCount;
			break;
			case QuestData.QQRSL_BASE_FLOORORDER:
				OnBaseDefeated += CheckQuestLoseResultDefeatedBaseFloorOrder;
			break;

			case QuestData.QQRSL_PLAYER_TIMELIMIT:
				OnTimeChanged += CheckQuestLoseResultPlayerTimeLimit;
			break;

			case QuestData.QQRSL_CHARACTER_MY_ALL:
				OnCharacterDefeated += CheckQuestLoseResultDefeateCharacterOwnAll;
			break;
		}
	}
	/* 全滅 */
	private void CheckQuestLoseResultDefeateCharacterAll() {
		// Share of own-team characters no longer alive. With 4 own characters and 3 defeated, 0.75
		// is sent.
		int quest_character_all_count = characterManagerList.Where(cm => PlayerTeamID == int.Parse(cm.characterData.TeamID)).Select(cm => cm).ToList().Count();
		int all_character_defeat_count = characterManagerList.Where(cm => PlayerTeamID == int.Parse(cm.characterData.TeamID) && false == cm.characterData.SubsistenceFlag).Select(cm => cm).ToList().Count();
		if (0 >= quest_character_all_count) { return; }
		UpdateAdvanceRatio((float)all_character_defeat_count / (float)quest_character_all_count, QuestData.QU_ADVANCE_RATIO_TYPE_LOSE);
	}
	
	/* 数 */
	private void CheckQuestLoseResultDefeatedCharacterCount() {
		// Own defeated characters over the value_1 target of the first matching lose condition.
		string quest_character_defeat_count = questResultConditionList.Where(qrc => QuestData.QQRSL_LOSE_CONDITION == qrc.status && QuestData.QQRSL_CHARACTER_COUNT == qrc.type).Select(qrc => qrc.value_1).FirstOrDefault();
		int all_character_defeat_count = characterManagerList.Where(cm => PlayerTeamID == int.Parse(cm.characterData.TeamID) && false == cm.characterData.SubsistenceFlag).Select(cm => cm).ToList().Count();
        if (0 >= int.Parse(quest_character_defeat_count)) { return; }
		UpdateAdvanceRatio((float)all_character_defeat_count / (float)(int.Parse(quest_character_defeat_count)), QuestData.QU_ADVANCE_RATIO_TYPE_LOSE);
	}
	
	/* フロア */
	private void CheckQuestLoseResultDefeatedCharacterFloorOrder() {
		// Own characters on the floor given by target_id. The ratio is defeated over all of them,
		// and a floor with none returns early.
		string _base_floor_order = questResultConditionList.Where(qrc => QuestData.QQRSL_LOSE_CONDITION == qrc.status && QuestData.QQRSL_CHARACTER_FLOORORDER == qrc.type).Select(qrc => qrc.target_id).FirstOrDefault();
						
		int quest_character_defeat_count = characterManagerList.Where(cm => PlayerTeamID == int.Parse(cm.characterData.TeamID) && int.Parse(_base_floor_order) == cm.characterData.InvokeNo).Select(cm => cm).ToList().Count();
		int all_character_defeat_count = characterManagerList.Where(cm => PlayerTeamID == int.Parse(cm.characterData.TeamID) && int.Parse(_base_floor_order) == cm.characterData.InvokeNo && false == cm.characterData.SubsistenceFlag).Select(cm => cm).ToList().Count();
        if (0 >= quest_character_defeat_count) { return; }
		UpdateAdvanceRatio((float)all_character_defeat_count/ (float)quest_character_defeat_count, QuestData.QU_ADVANCE_RATIO_TYPE_LOSE);
	}

	/* ベース・全滅 */
	private void CheckQuestLoseResultDefeatedBaseAll() {
		// Share of own-team bases no longer alive.
		int quest_base_all_count = baseManagerList.Where(bm => PlayerTeamID == int.Parse(bm.baseData.TeamID)).Select(bm => bm).ToList().Count();
		int all_base_defeat_count = baseManagerList.Where(bm => PlayerTeamID == int.Parse(bm.baseData.TeamID) && false == bm.baseData.SubsistenceFlag).Select(bm => bm).ToList().Count();
        if (0 >= quest_base_all_count) { return; }
		UpdateAdvanceRatio((float)all_base_defeat_count / (float)quest_base_all_count, QuestData.QU_ADVANCE_RATIO_TYPE_LOSE);
	}

	/* ベース・数 */
	private void CheckQuestLoseResultDefeatedBaseCount() {
		// Own defeated bases over the value_1 target; a target of 0 or less returns before
		// dividing.
		string quest_base_defeat_count = questResultConditionList.Where(qrc => QuestData.QQRSL_LOSE_CONDITION == qrc.status && QuestData.QQRSL_BASE_COUNT == qrc.type).Select(qrc => qrc.value_1).FirstOrDefault();
		int all_base_defeat_count = baseManagerList.Where(bm => PlayerTeamID == int.Parse(bm.baseData.TeamID) && false == bm.baseData.SubsistenceFlag).Select(bm => bm).ToList().Count();
        if (0 >= int.Parse(quest_base_defeat_count)) { return; }
		UpdateAdvanceRatio((float)all_base_defeat_count / (float)(int.Parse(quest_base_defeat_count)), QuestData.QU_ADVANCE_RATIO_TYPE_LOSE);
	}

	/* ベース・フロア */
	private void CheckQuestLoseResultDefeatedBaseFloorOrder() {
		// Own bases on the floor given by target_id; a floor with none returns early.
		string _base_floor_order = questResultConditionList.Where(qrc => QuestData.QQRSL_LOSE_CONDITION == qrc.status && QuestData.QQRSL_BASE_FLOORORDER == qrc.type).Select(qrc => qrc.target_id).FirstOrDefault();
		int quest_base_defeat_count = baseManagerList.Where(bm => PlayerTeamID == int.Parse(bm.baseData.TeamID) && int.Parse(_base_floor_order) == bm.baseData.InvokeNo).Select(cm => cm).ToList().Count();
		int all_base_defeat_count = baseManagerList.Where(bm => PlayerTeamID == int.Parse(bm.baseData.TeamID) && int.Parse(_base_floor_order) == bm.baseData.InvokeNo && false == bm.baseData.SubsistenceFlag).Select(bm => bm).ToList().Count();
        if (0 >= quest_base_defeat_count) { return; }
		UpdateAdvanceRatio((float)all_base_defeat_count / (float)quest_base_defeat_count, QuestData.QU_ADVANCE_RATIO_TYPE_LOSE);
	}

	/* 味方の残り数 */
	private void CheckQuestLoseResultDefeateCharacterOwnAll() {
		// Same ratio as the all-characters lose handler, bound to a separate condition type.
		int player_character_all = characterManagerList.Where(cm => PlayerTeamID == int.Parse(cm.characterData.TeamID)).Select(cm => cm).ToList().Count();
		int player_character_defeat_count = characterManagerList.Where(cm => PlayerTeamID == int.Parse(cm.characterData.TeamID) && false == cm.characterData.SubsistenceFlag).Select(cm => cm).ToList().Count();
		if (0 >= player_character_all) { return; }
		UpdateAdvanceRatio((float)player_character_defeat_count / (float)player_character_all, QuestData.QU_ADVANCE_RATIO_TYPE_LOSE);
	}

	/* 時間 */
	private void CheckQuestLoseResultPlayerTimeLimit() {
        // Below the limit the ratio is sent as progress. At or past it the timeover coroutine
        // starts. With a limit of "60", 59 s sends about 0.983 and 60 s starts QuestTimeOver.
        float time = (int)questTimerManager.QuestTime;
        float per = time / int.Parse(questData.QuestTimeLimit);

		if (1 > per) {
			UpdateAdvanceRatio(per, QuestData.QU_ADVANCE_RATIO_TYPE_LOSE);
		} else {
			// This branch runs on every tick past the limit; timeOverFlag lets only the first
			// coroutine send anything.
			StartCoroutine(QuestTimeOver());
		}
	}

	private IEnumerator QuestTimeOver() {
		// The flag is set before the wait, so coroutines started on later ticks during the half
		// second exit at once.
		if(false == this.timeOverFlag) {
			this.timeOverFlag = true;
			yield return new WaitForSeconds(0.5f);

			// Sends the QU_ADVANCE_RATIO_TIMEOVER value instead of a computed time ratio.
			UpdateAdvanceRatio(QuestData.QU_ADVANCE_RATIO_TIMEOVER, QuestData.QU_ADVANCE_RATIO_TYPE_LOSE);
		}
	}
	#endregion
	
	private void UpdateAdvanceRatio(float _advance_ratio, int _advance_ratio_type)
	{
		// The sandbox gets the ratio first, and then listeners are told so they can read the new
		// progress.
		sandBoxMain.SetQuestAdvanceRatio(_advance_ratio, _advance_ratio_type);
		if (null != OnUpdateAdvanceRatio) {
			OnUpdateAdvanceRatio();
		}
	}
	
	/// <summary>
	/// Pushes a status to each player manager, in list order.
	/// </summary>
	private void UpdatePlayerStatus(int _player_status) {
		foreach (var playerManager in playerManagerList) {
			playerManager.SetPlayerStatus(_player_status);
		}
	}
	//-----
    // 全キャラが等しい状態になったかチェック 
    private bool CheckCharacterStatus(int _character_status)
    {
        // Returns true only if every character has the given status. An empty list returns true.
        foreach (CharacterManager characterManager in characterManagerList)
        {
            if (_character_status != characterManager.characterData.CharacterStatus)
            {
                return false;
            }
        }

        return true;
    }

	/// <summary>
	/// Pushes a status to each character manager, including defeated ones still in the list.
	/// </summary>
	private void UpdateCharacterStatus(int _character_status)
	{
		foreach(CharacterManager  characterManager in characterManagerList)
		{
			characterManager.SetCharacterStatus(_character_status);
		}
	}

	public BaseManager GetBaseManagerById(string _id)
	{
		// First base whose Id matches, or null when none does.
		BaseManager baseManager =
			baseManagerList.Where(bm => _id == bm.baseData.Id).Select(bm => bm).FirstOrDefault();

		return baseManager;
	}

	#region ApplyManager
    // 出撃したPlayerTeamを保存
	public void ApplyTeamManager(TeamManager _team_manager)
	{
		// The Apply methods append without checking for duplicates, so applying the same manager
		// twice puts it in the list twice.
		teamManagerList.Add(_team_manager);
	}

    // 出撃したPlayer（Keeper）を保存
	public void ApplyPlayerManager(PlayerManager _player_manager)
	{
		playerManagerList.Add(_player_manager);
	}

    // 出撃したキャラ
	public void ApplyCharacterManager(CharacterManager _character_manager)
	{
		characterManagerList.Add(_character_manager);
	}
	#endregion
	
	/* 攻撃・アクティブスキルのあとの共通にやりたいこと */
	public void CharacterActiveSkillDamaged(CharacterManager _offence_character_manager, CharacterManager _defence_character_manager)
	{
		// After any hit, gimmick floors are checked before spawn floors, so a field gimmick can
		// end in the same hit that brings in a floor.
		CheckQuestFloorListGimmick();
        CheckQuestFloorList();
	}
	
	public void CharacterAttackDamaged(CharacterManager _offence_character_manager, CharacterManager _defence_character_manager)
	{
		CheckQuestFloorListGimmick();
        CheckQuestFloorList();
	}
	
	public void BaseActiveSkillDamaged(CharacterManager _offence_character_manager, BaseManager _defence_base_manager)
	{
		CheckQuestFloorListGimmick();
        CheckQuestFloorList();
	}
	
	public void BaseAttackDamaged(CharacterManager _offence_character_manager, BaseManager _defence_base_manager)
	{
		CheckQuestFloorListGimmick();
        CheckQuestFloorList();
	}
	
	public void CharacterEvolution() {
		// Evolution start and end both refresh the evolution markers and recalculate movement
		// speeds.
		SetEvolutionLine();
		SetCharacterSpeed();
	}
	public void CharacterEvolutionEnd() {
		SetEvolutionLine();
		SetCharacterSpeed();
	}
	
	public void CharacterDamaged()
	{
	}

	//--------
	public void CharacterDefeated(CharacterManager _defeated_character_manager)
	{
		// In play mode 2, a defeat posts a message: a team "1" defeat posts an ally message, and
		// also a leave message when that player has no active characters left. Any other team
		// posts an enemy message.
		if(QuestData.QuestPlayMode == 2) {
			if(_defeated_character_manager.characterData.TeamID == 1.ToString()) {
				//味方が倒された場合
				uiQuestMain.quest_messsage_manager.GetMessages(QuestMessage.DYNAMIC_MESSAGE_TYPE.DEFEAT_TEAM, _defeated_character_manager.characterData.CharacterID, string.Empty);
				List<CharacterManager> _actived_player_characters = _defeated_character_manager.playerManager.GetActiveMyCharacters();
				if (0 == _actived_player_characters.Count) {
					//自分の味方キャラが全員倒されたら離脱
					uiQuestMain.quest_messsage_manager.GetMessages(QuestMessage.DYNAMIC_MESSAGE_TYPE.PLAYER_LEAVE, string.Empty, _defeated_character_manager.playerManager.playerData.PlayerID);
				}
			}else{
				//敵が倒された場合
				uiQuestMain.quest_messsage_manager.GetMessages(QuestMessage.DYNAMIC_MESSAGE_TYPE.DEFEAT_ENEMY, _defeated_character_manager.characterData.CharacterID, string.Empty);
			}
		}
		
		// Contacts, lock-ons and move targets that point at the defeated character are cleared
		// first, so nothing keeps acting on it.
		UpdateCharacterContactList();
		UpdatePlayerLockOnTarget(_defeated_character_manager);
		UpdateAILockOnTarget(_defeated_character_manager);
		
		// 進化に関わるキャラだったら進化中のキャラフラグを書き換え
		if (_defeated_character_manager.characterData.EvolutedCharacterFlag) {
			_defeated_character_manager.playerManager.EvolutionEnd(_defeated_character_manager.characterData.EvolutionInformationID);
			return;
		} else {
	        // The first NEW_CHARACTER reserve of the same player that has not been invoked yet
	        // comes in, and takes the defeated character's button slot.
	        CharacterManager sendInCharacterManager =
	            _defeated_character_manager.playerManager.characterManagerList.Where(cm => QuestData.NEW_CHARACTER == cm.characterData.DeckOrder && false == cm.characterData.InvokeFlag).Select(cm => cm).FirstOrDefault();
	        if(null != sendInCharacterManager)
	        {
	            sandBoxMain.InvokeCharacter(sendInCharacterManager.characterData.PlayerCharacterID);
	            UpdateCharacterButtonList(_defeated_character_manager, sendInCharacterManager);
	        }
	        
	    	// Floors are checked after the reserve comes in, so floor HP sums and enemy counts
	    	// include it.
	    	CheckQuestFloorListGimmick();
	        CheckQuestFloorList();
	       
	        // Every character drops the defeated one as a target.
	        for(int i = 0; i < characterManagerList.Count; i++)
	        {
	            characterManagerList[i].ResetCharacterTarget(_defeated_character_manager);
	        }
	    }
	
        // The defeat handlers run after floors have updated, then evolution pairs and speeds are
        // recalculated for the new roster.
        if (null != OnCharacterDefeated) {
			OnCharacterDefeated();
		}
        SetEvolutionEnableCharacter();
		SetCharacterSpeed();
	}
	
	// 進化表示を付ける、進化できるものを付ける
	private void SetEvolutionLine() {
		// Each player manager rechecks its evolution state.
		foreach(PlayerManager playerManager in playerManagerList) {
			playerManager.CheckEvolutionState();
		}
	}
	
    //--------
    // フロアの出現条件をチェック
    //--------
    private void CheckQuestFloorList()
    {
        //--------------------
        // 撃破した敵の数が〜体になったとき
        CheckQuestFloorListTypeEnemyCount();
        //--------------------
        // 指定フロアのHPがすべて〜%以下になったとき
        CheckQuestFloorListTypeFloorOrderHpAnd();
        //--------------------
        // 指定フロアのHPがどれかが〜%以下になったとき
        CheckQuestFloorListTypeFloorOrderHpOr();
        //--------------------
        // 指定フロアのHPがすべて〜%以下で、指定時間を過ぎたとき
        CheckQuestFloorListTypeFloorOrderHpAndInTime();
        //--------------------
        // 指定フロアのHPがどれかが〜%以下で、指定時間を過ぎたとき
        CheckQuestFloorListTypeFloorOrderHpOrInTime();
    }

    // --------------------
    // 撃破した敵の数が〜体になったとき
    //--------
    private void CheckQuestFloorListTypeEnemyCount()
    {
        // Counts enemy characters no longer alive. A floor with entryEnemyCount 5 comes into play
        // once 5 or more have fallen; the negated greater-than means at least.
        int defeatedEnemyCount =
            // 撃破済み && キャラのチームIDは違う
            characterManagerList.Where(cm => false == cm.characterData.SubsistenceFlag && PlayerTeamID != int.Parse(cm.characterData.TeamID)).ToList().Count;

        List<QuestData.QuestFloor> quest_floor_list = QuestData.QuestFloorList.Where(qf =>
            // まだ出現していないフロアで、
            (QuestData.FALSE == qf.doneFlag) &&
            // 倒されたキャラの数指定のフロアで、
            (0 < qf.entryEnemyCount) &&
            // 撃破したキャラの数が、指定数に達した場合
            !(qf.entryEnemyCount > defeatedEnemyCount)).ToList();

        // フロア進行条件がひっかかってたら出す
        if(0 < quest_floor_list.Count) { InvokeQuestFloor(quest_floor_list); }
    }

    // --------------------
    // 特定のフロアのキャラがどちらも指定値以下になったとき
    //--------
    private void CheckQuestFloorListTypeFloorOrderHpAnd()
    {
        // Spawn floors whose condition is that all three groups, named by InvokeNo in entryValue1
        // to entryValue3, are at or below the entryValue4 percent of HP. Characters and bases on a
        // group are pooled: current HP over maximum HP, times 100.
        List<QuestData.QuestFloor> quest_floor_list = QuestData.QuestFloorList.Where(qf =>
             QuestData.QuestFloor_Type.FLOOR == qf.floorType &&
             QuestData.FALSE == qf.doneFlag &&
             QuestData.FLOOR_DEAL_ANDNOFOR == qf.entryType
                    ).ToList();
		if (0 == quest_floor_list.Count) { return; }
        
        if(0 < quest_floor_list.Count)
        {
            foreach (QuestData.QuestFloor quest_floor in quest_floor_list)
            {
                
                // The sums include defeated characters and bases still in the lists, with whatever
                // current HP they hold.
                int _floor1hp1 =
                        characterManagerList.Where(cm => quest_floor.entryValue1 == cm.characterData.InvokeNo.ToString()).Sum(cm => cm.characterData.CurrentHP);
                int _floor1hp2 =
                    characterManagerList.Where(cm => quest_floor.entryValue1 == cm.characterData.InvokeNo.ToString()).Sum(cm => cm.characterData.CharacterHP);

                _floor1hp1 +=
                    baseManagerList.Where(bm => quest_floor.entryValue1 == bm.baseData.InvokeNo.ToString()).Sum(bm => bm.baseData.CurrentHp);
                _floor1hp2 +=
                    baseManagerList.Where(bm => quest_floor.entryValue1 == bm.baseData.InvokeNo.ToString()).Sum(bm => bm.baseData.BaseHp);

                // A group with zero maximum HP, such as a floor with nothing on it, is not tested,
                // so it counts as met.
                if (0 != _floor1hp2)
                {
                    // With entryValue4 "30", a group at 200 of 1000 HP (20%) passes; a group at
                    // 400 of 1000 (40%) skips the floor until a later check.
                    if (float.Parse(quest_floor.entryValue4) < (((float)_floor1hp1 / (float)_floor1hp2) * 100))
                    {
                        continue;
                    }
                }

                int _floor2hp1 =
                        characterManagerList.Where(cm => quest_floor.entryValue2 == cm.characterData.InvokeNo.ToString()).Sum(cm => cm.characterData.CurrentHP);
                int _floor2hp2 =
                    characterManagerList.Where(cm => quest_floor.entryValue2 == cm.characterData.InvokeNo.ToString()).Sum(cm => cm.characterData.CharacterHP);

                _floor2hp1 +=
                    baseManagerList.Where(bm => quest_floor.entryValue2 == bm.baseData.InvokeNo.ToString()).Sum(bm => bm.baseData.CurrentHp);
                _floor2hp2 +=
                    baseManagerList.Where(bm => quest_floor.entryValue2 == bm.baseData.InvokeNo.ToString()).Sum(bm => bm.baseData.BaseHp);

                if (0 != _floor2hp2)
                {
                    if (float.Parse(quest_floor.entryValue4) < (((float)_floor2hp1 / (float)_floor2hp2) * 100))
                    {
                        continue;
                    }
                }

                int _floor3hp1 =
                        characterManagerList.Where(cm => quest_floor.entryValue3 == cm.characterData.InvokeNo.ToString()).Sum(cm => cm.characterData.CurrentHP);
                int _floor3hp2 =
                    characterManagerList.Where(cm => quest_floor.entryValue3 == cm.characterData.InvokeNo.ToString()).Sum(cm => cm.characterData.CharacterHP);

                _floor3hp1 +=
                    baseManagerList.Where(bm => quest_floor.entryValue3 == bm.baseData.InvokeNo.ToString()).Sum(bm => bm.baseData.CurrentHp);
                _floor3hp2 +=
                    baseManagerList.Where(bm => quest_floor.entryValue3 == bm.baseData.InvokeNo.ToString()).Sum(bm => bm.baseData.BaseHp);

                if (0 != _floor3hp2)
                {
                    if (float.Parse(quest_floor.entryValue4) < (((float)_floor3hp1 / (float)_floor3hp2) * 100))
                    {
                        continue;
                    }
                }

                // Reached only when no group was above the threshold.
                InvokeQuestFloor(quest_floor);
            }
        }

    }

    //--------------------
    // 特定のフロアのキャラがどれかが指定値を下回ったとき
    #region CheckQuestFloorListTypeFloorOrderHpOr
    private void CheckQuestFloorListTypeFloorOrderHpOr()
    {
        // Spawn floors whose condition is that any one group is strictly below the entryValue4
        // percentage. Groups are tested in order, and the first one below the threshold brings the
        // floor into play. With threshold "50", groups at 60% and then 49% bring the floor in on
        // the second group.
        List<QuestData.QuestFloor> quest_floor_list = QuestData.QuestFloorList.Where(qf =>
            (QuestData.QuestFloor_Type.FLOOR == qf.floorType) &&
            (QuestData.FALSE == qf.doneFlag) &&
            (QuestData.FLOOR_DEAL_ORNOFOR == qf.entryType)).ToList();

		if (0 == quest_floor_list.Count) { return; }
		
		if (0 < quest_floor_list.Count)
		{
			foreach (QuestData.QuestFloor quest_floor in quest_floor_list)
			{
			    
			    int _floor1hp1 =
	                    characterManagerList.Where(cm => quest_floor.entryValue1 == cm.characterData.InvokeNo.ToString()).Sum(cm => cm.characterData.CurrentHP);
	            int _floor1hp2 =
					characterManagerList.Where(cm => quest_floor.entryValue1 == cm.characterData.InvokeNo.ToString()).Sum(cm => cm.characterData.CharacterHP);
	
	            _floor1hp1 +=
					baseManagerList.Where(bm => quest_floor.entryValue1 == bm.baseData.InvokeNo.ToString()).Sum(bm => bm.baseData.CurrentHp);
	            _floor1hp2 +=
					baseManagerList.Where(bm => quest_floor.entryValue1 == bm.baseData.InvokeNo.ToString()).Sum(bm => bm.baseData.BaseHp);
	
	            // A zero maximum HP makes the group fail this test, so an empty group never brings
	            // the floor in.
	            if (0!=_floor1hp2 && float.Parse(quest_floor.entryValue4) > (((float)_floor1hp1 / (float)_floor1hp2) * 100))
				{
					InvokeQuestFloor(quest_floor);
				}else{                	
	
	                int _floor2hp1 =
	                        characterManagerList.Where(cm => quest_floor.entryValue2 == cm.characterData.InvokeNo.ToString()).Sum(cm => cm.characterData.CurrentHP);
	                int _floor2hp2 =
						characterManagerList.Where(cm => quest_floor.entryValue2 == cm.characterData.InvokeNo.ToString()).Sum(cm => cm.characterData.CharacterHP);
	
	                _floor2hp1 +=
						baseManagerList.Where(bm => quest_floor.entryValue2 == bm.baseData.InvokeNo.ToString()).Sum(bm => bm.baseData.CurrentHp);
	                _floor2hp2 +=
						baseManagerList.Where(bm => quest_floor.entryValue2 == bm.baseData.InvokeNo.ToString()).Sum(bm => bm.baseData.BaseHp);
	
	                if (0!=_floor2hp2 && float.Parse(quest_floor.entryValue4) > (((float)_floor2hp1 / (float)_floor2hp2) * 100))
					{
						InvokeQuestFloor(quest_floor);
					}else{

		                int _floor3hp1 =
		                        characterManagerList.Where(cm => quest_floor.entryValue3 == cm.characterData.InvokeNo.ToString()).Sum(cm => cm.characterData.CurrentHP);
		                int _floor3hp2 =
							characterManagerList.Where(cm => quest_floor.entryValue3 == cm.characterData.InvokeNo.ToString()).Sum(cm => cm.characterData.CharacterHP);
		
		                _floor3hp1 +=
							baseManagerList.Where(bm => quest_floor.entryValue3 == bm.baseData.InvokeNo.ToString()).Sum(bm => bm.baseData.CurrentHp);
		                _floor3hp2 +=
							baseManagerList.Where(bm => quest_floor.entryValue3 == bm.baseData.InvokeNo.ToString()).Sum(bm => bm.baseData.BaseHp);
		
		                if (0 != _floor3hp2 && float.Parse(quest_floor.entryValue4) > (((float)_floor3hp1 / (float)_floor3hp2) * 100))
						{
							InvokeQuestFloor(quest_floor);
						}
					}
	            }
			}
		}
    }
    #endregion

    //--------------------
    // 特定のフロアのキャラがどちらも指定値以下で、指定時間を過ぎたとき
    //--------
    private void CheckQuestFloorListTypeFloorOrderHpAndInTime()
    {
        // Groups 1 and 2 must both be at or below the entryValue4 percentage, and quest time must
        // have reached entryValue3 seconds. Only two groups are checked here because entryValue3
        // holds the time.
        List<QuestData.QuestFloor> quest_floor_list = QuestData.QuestFloorList.Where(qf =>
            (QuestData.QuestFloor_Type.FLOOR == qf.floorType) &&
            (QuestData.FALSE == qf.doneFlag) &&
            (QuestData.FLOOR_TIME_ANDNOFOR == qf.entryType)).ToList();

		if (0 == quest_floor_list.Count) { return; }
		
		if (0 < quest_floor_list.Count)
		{
			foreach (QuestData.QuestFloor quest_floor in quest_floor_list)
			{
			    
			    int _floor1hp1 =
	                    characterManagerList.Where(cm => quest_floor.entryValue1 == cm.characterData.InvokeNo.ToString()).Sum(cm => cm.characterData.CurrentHP);
	            int _floor1hp2 =
					characterManagerList.Where(cm => quest_floor.entryValue1 == cm.characterData.InvokeNo.ToString()).Sum(cm => cm.characterData.CharacterHP);
	
	            _floor1hp1 +=
					baseManagerList.Where(bm => quest_floor.entryValue1 == bm.baseData.InvokeNo.ToString()).Sum(bm => bm.baseData.CurrentHp);
	            _floor1hp2 +=
					baseManagerList.Where(bm => quest_floor.entryValue1 == bm.baseData.InvokeNo.ToString()).Sum(bm => bm.baseData.BaseHp);
	
	            if (0 != _floor1hp2 && float.Parse(quest_floor.entryValue4) < (((float)_floor1hp1 / (float)_floor1hp2) * 100))
				{
					continue;
				}

                int _floor2hp1 =
                        characterManagerList.Where(cm => quest_floor.entryValue2 == cm.characterData.InvokeNo.ToString()).Sum(cm => cm.characterData.CurrentHP);
                int _floor2hp2 =
					characterManagerList.Where(cm => quest_floor.entryValue2 == cm.characterData.InvokeNo.ToString()).Sum(cm => cm.characterData.CharacterHP);

                _floor2hp1 +=
					baseManagerList.Where(bm => quest_floor.entryValue2 == bm.baseData.InvokeNo.ToString()).Sum(bm => bm.baseData.CurrentHp);
                _floor2hp2 +=
					baseManagerList.Where(bm => quest_floor.entryValue2 == bm.baseData.InvokeNo.ToString()).Sum(bm => bm.baseData.BaseHp);

                if (0 != _floor2hp2 && float.Parse(quest_floor.entryValue4) < (((float)_floor2hp1 / (float)_floor2hp2) * 100))
				{
					continue;
				}

                // With entryValue3 "90", at 89.9 s the floored time is 89, so the floor waits even
                // when both HP conditions hold.
                int quest_time = int.Parse(Mathf.Floor(questTimerManager.QuestTime).ToString());
                if (quest_time < int.Parse(quest_floor.entryValue3 ))
                {
                    continue;
                }
                
                InvokeQuestFloor(quest_floor);
			}
		}

    }

    //--------------------
    // 特定のフロアのキャラがどちらかが指定値以下で、指定時間を過ぎたとき
    //--------
    private void CheckQuestFloorListTypeFloorOrderHpOrInTime()
    {
        // Group 1 or group 2 at or below the entryValue4 percentage (inclusive here), and quest
        // time at or past entryValue3 seconds. Only two groups, as entryValue3 is the time.
        List<QuestData.QuestFloor> quest_floor_list = QuestData.QuestFloorList.Where(qf =>
            (QuestData.QuestFloor_Type.FLOOR == qf.floorType) &&
            (QuestData.FALSE == qf.doneFlag) &&
            (QuestData.FLOOR_TIME_ORNOFOR == qf.entryType)).ToList();
            
		if (0 == quest_floor_list.Count) { return; }

		if (0 < quest_floor_list.Count)
		{
			foreach (QuestData.QuestFloor quest_floor in quest_floor_list)
			{
			    
			    int _floor1hp1 =
	                    characterManagerList.Where(cm => quest_floor.entryValue1 == cm.characterData.InvokeNo.ToString()).Sum(cm => cm.characterData.CurrentHP);
	            int _floor1hp2 =
					characterManagerList.Where(cm => quest_floor.entryValue1 == cm.characterData.InvokeNo.ToString()).Sum(cm => cm.characterData.CharacterHP);
	
	            _floor1hp1 +=
					baseManagerList.Where(bm => quest_floor.entryValue1 == bm.baseData.InvokeNo.ToString()).Sum(bm => bm.baseData.CurrentHp);
	            _floor1hp2 +=
					baseManagerList.Where(bm => quest_floor.entryValue1 == bm.baseData.InvokeNo.ToString()).Sum(bm => bm.baseData.BaseHp);
	
	            if (0 != _floor1hp2 && float.Parse(quest_floor.entryValue4) >= (((float)_floor1hp1 / (float)_floor1hp2) * 100))
				{
                    int quest_time = int.Parse(Mathf.Floor(questTimerManager.QuestTime).ToString());
                    // If group 1 meets the HP condition but the time has not come, the floor is
                    // skipped without testing group 2; the time test would give the same answer
                    // there.
                    if (quest_time < int.Parse(quest_floor.entryValue3 ))
                    {
                        continue;
                    }
                    InvokeQuestFloor(quest_floor);
				}else{                	
	
	                int _floor2hp1 =
	                        characterManagerList.Where(cm => quest_floor.entryValue2 == cm.characterData.InvokeNo.ToString()).Sum(cm => cm.characterData.CurrentHP);
	                int _floor2hp2 =
						characterManagerList.Where(cm => quest_floor.entryValue2 == cm.characterData.InvokeNo.ToString()).Sum(cm => cm.characterData.CharacterHP);
	
	                _floor2hp1 +=
						baseManagerList.Where(bm => quest_floor.entryValue2 == bm.baseData.InvokeNo.ToString()).Sum(bm => bm.baseData.CurrentHp);
	                _floor2hp2 +=
						baseManagerList.Where(bm => quest_floor.entryValue2 == bm.baseData.InvokeNo.ToString()).Sum(bm => bm.baseData.BaseHp);
	
	                if (0!=_floor2hp2 && float.Parse(quest_floor.entryValue4) >= (((float)_floor2hp1 / (float)_floor2hp2) * 100))
					{
                        int quest_time = int.Parse(Mathf.Floor(questTimerManager.QuestTime).ToString());
                        if (quest_time < int.Parse(quest_floor.entryValue3))
                        {
                            continue;
                        }
                        InvokeQuestFloor(quest_floor);
					}
				}
			}
		}
    }

    //--------
    // 演出の処理
    private void QuestFloorGimmickAnimation(QuestData.QuestFloor _quest_floor)
    {
        // For each field part on this gimmick's floor, each direct child's Animator gets "End" set
        // to true and the part is destroyed after one second. The floor is marked done only if a
        // field part matched, so a floor with no parts is checked again on later events.
        for (int fpm = 0; fpm < fieldManager.fieldPartsManager.fieldPartsList.Count; fpm++)
        {
            if (_quest_floor.floorOrder == fieldManager.fieldPartsManager.fieldPartsList[fpm].floor_order)
            {
                // Iterating a Transform visits only its direct children; deeper objects are not
                // told to end.
                foreach (Transform child in fieldManager.fieldPartsManager.fieldPartsList[fpm].substance.transform)
                {
                    child.GetComponent<Animator>().SetBool("End", true);
                }
                fieldManager.fieldPartsManager.fieldPartsList[fpm].substance.AddComponent<AutoDestroy>().SetAutoDestory(1.0f);
                _quest_floor.doneFlag = QuestData.TRUE;
            }
        }
   }

    /// <summary>
    /// Gimmick floors use the same HP tests as spawn floors, but meeting them plays the field
    /// animation instead of invoking anything.
    /// </summary>
    private void CheckQuestFloorListGimmick()
    {
        CheckQuestFloorListGimmickTypeFloorOrderHpAnd();
        CheckQuestFloorListGimmickTypeFloorOrderHpOr();
    }
    //--------------------
    // 特定のフロアのキャラがどちらも指定値以下になったとき
    //--------
    private void CheckQuestFloorListGimmickTypeFloorOrderHpAnd()
    {
        // All three groups must be at or below the entryValue4 percentage; a group with zero
        // maximum HP is skipped and counts as met.
        List<QuestData.QuestFloor> quest_floor_list = QuestData.QuestFloorList.Where(qf =>
             QuestData.QuestFloor_Type.GIMMICK == qf.floorType &&
             QuestData.FALSE == qf.doneFlag &&
             QuestData.FLOOR_DEAL_ANDNOFOR == qf.entryType
                    ).ToList();

		if (0 == quest_floor_list.Count) { return; }

        if (0 < quest_floor_list.Count)
        {
            foreach (QuestData.QuestFloor quest_floor in quest_floor_list)
            {

                int _floor1hp1 =
                        characterManagerList.Where(cm => quest_floor.entryValue1 == cm.characterData.InvokeNo.ToString()).Sum(cm => cm.characterData.CurrentHP);
                int _floor1hp2 =
                    characterManagerList.Where(cm => quest_floor.entryValue1 == cm.characterData.InvokeNo.ToString()).Sum(cm => cm.characterData.CharacterHP);

                _floor1hp1 +=
                    baseManagerList.Where(bm => quest_floor.entryValue1 == bm.baseData.InvokeNo.ToString()).Sum(bm => bm.baseData.CurrentHp);
                _floor1hp2 +=
                    baseManagerList.Where(bm => quest_floor.entryValue1 == bm.baseData.InvokeNo.ToString()).Sum(bm => bm.baseData.BaseHp);

                if (0 != _floor1hp2)
                {
                    if (float.Parse(quest_floor.entryValue4) < (((float)_floor1hp1 / (float)_floor1hp2) * 100))
                    {
                        continue;
                    }
                }

                int _floor2hp1 =
                        characterManagerList.Where(cm => quest_floor.entryValue2 == cm.characterData.InvokeNo.ToString()).Sum(cm => cm.characterData.CurrentHP);
                int _floor2hp2 =
                    characterManagerList.Where(cm => quest_floor.entryValue2 == cm.characterData.InvokeNo.ToString()).Sum(cm => cm.characterData.CharacterHP);

                _floor2hp1 +=
                    baseManagerList.Where(bm => quest_floor.entryValue2 == bm.baseData.InvokeNo.ToString()).Sum(bm => bm.baseData.CurrentHp);
                _floor2hp2 +=
                    baseManagerList.Where(bm => quest_floor.entryValue2 == bm.baseData.InvokeNo.ToString()).Sum(bm => bm.baseData.BaseHp);

                if (0 != _floor2hp2)
                {
                    if (float.Parse(quest_floor.entryValue4) < (((float)_floor2hp1 / (float)_floor2hp2) * 100))
                    {
                        continue;
                    }
                }

                int _floor3hp1 =
                        characterManagerList.Where(cm => quest_floor.entryValue3 == cm.characterData.InvokeNo.ToString()).Sum(cm => cm.characterData.CurrentHP);
                int _floor3hp2 =
                    characterManagerList.Where(cm => quest_floor.entryValue3 == cm.characterData.InvokeNo.ToString()).Sum(cm => cm.characterData.CharacterHP);

                _floor3hp1 +=
                    baseManagerList.Where(bm => quest_floor.entryValue3 == bm.baseData.InvokeNo.ToString()).Sum(bm => bm.baseData.CurrentHp);
                _floor3hp2 +=
                    baseManagerList.Where(bm => quest_floor.entryValue3 == bm.baseData.InvokeNo.ToString()).Sum(bm => bm.baseData.BaseHp);

                if (0 != _floor3hp2)
                {
                    if (float.Parse(quest_floor.entryValue4) < (((float)_floor3hp1 / (float)_floor3hp2) * 100))
                    {
                        continue;
                    }
                }

                QuestFloorGimmickAnimation(quest_floor);
            }
        }
    }
    //--------------------
    // 特定のフロアのキャラがどちらかが指定値以下になったとき
    //--------
    private void CheckQuestFloorListGimmickTypeFloorOrderHpOr()
    {
        // Any group at or below the entryValue4 percentage triggers the gimmick; this test is
        // inclusive, where the spawn-floor OR test is strict.
        List<QuestData.QuestFloor> quest_floor_list = QuestData.QuestFloorList.Where(qf =>
            (QuestData.QuestFloor_Type.GIMMICK == qf.floorType) &&
            (QuestData.FALSE == qf.doneFlag) &&
            (QuestData.FLOOR_DEAL_ORNOFOR == qf.entryType)).ToList();

		if (0 == quest_floor_list.Count) { return; }

		if (0 < quest_floor_list.Count)
		{
			foreach (QuestData.QuestFloor quest_floor in quest_floor_list)
			{
			    
			    int _floor1hp1 =
	                    characterManagerList.Where(cm => quest_floor.entryValue1 == cm.characterData.InvokeNo.ToString()).Sum(cm => cm.characterData.CurrentHP);
	            int _floor1hp2 =
					characterManagerList.Where(cm => quest_floor.entryValue1 == cm.characterData.InvokeNo.ToString()).Sum(cm => cm.characterData.CharacterHP);
	
	            _floor1hp1 +=
					baseManagerList.Where(bm => quest_floor.entryValue1 == bm.baseData.InvokeNo.ToString()).Sum(bm => bm.baseData.CurrentHp);
	            _floor1hp2 +=
					baseManagerList.Where(bm => quest_floor.entryValue1 == bm.baseData.InvokeNo.ToString()).Sum(bm => bm.baseData.BaseHp);
	
	            // Groups are tested in order, and the first one that qualifies triggers the
	            // animation; the rest are not evaluated.
	            if (0!=_floor1hp2 && float.Parse(quest_floor.entryValue4) >= (((float)_floor1hp1 / (float)_floor1hp2) * 100))
				{
					QuestFloorGimmickAnimation(quest_floor);
				}else{                	
	
	                int _floor2hp1 =
	                        characterManagerList.Where(cm => quest_floor.entryValue2 == cm.characterData.InvokeNo.ToString()).Sum(cm => cm.characterData.CurrentHP);
	                int _floor2hp2 =
						characterManagerList.Where(cm => quest_floor.entryValue2 == cm.characterData.InvokeNo.ToString()).Sum(cm => cm.characterData.CharacterHP);
	
	                _floor2hp1 +=
						baseManagerList.Where(bm => quest_floor.entryValue2 == bm.baseData.InvokeNo.ToString()).Sum(bm => bm.baseData.CurrentHp);
	                _floor2hp2 +=
						baseManagerList.Where(bm => quest_floor.entryValue2 == bm.baseData.InvokeNo.ToString()).Sum(bm => bm.baseData.BaseHp);
	
	                if (0!=_floor2hp2 && float.Parse(quest_floor.entryValue4) >= (((float)_floor2hp1 / (float)_floor2hp2) * 100))
					{
						QuestFloorGimmickAnimation(quest_floor);
					}else{

		                int _floor3hp1 =
		                        characterManagerList.Where(cm => quest_floor.entryValue3 == cm.characterData.InvokeNo.ToString()).Sum(cm => cm.characterData.CurrentHP);
		                int _floor3hp2 =
							characterManagerList.Where(cm => quest_floor.entryValue3 == cm.characterData.InvokeNo.ToString()).Sum(cm => cm.characterData.CharacterHP);
		
		                _floor3hp1 +=
							baseManagerList.Where(bm => quest_floor.entryValue3 == bm.baseData.InvokeNo.ToString()).Sum(bm => bm.baseData.CurrentHp);
		                _floor3hp2 +=
							baseManagerList.Where(bm => quest_floor.entryValue3 == bm.baseData.InvokeNo.ToString()).Sum(bm => bm.baseData.BaseHp);
		
		                if (0!=_floor3hp2 && float.Parse(quest_floor.entryValue4) >= (((float)_floor3hp1 / (float)_floor3hp2) * 100))
						{
							QuestFloorGimmickAnimation(quest_floor);
						}
					}
	            }
			}
		}
    }

	#region UpdateListDelegate
	/// <summary>
	/// Every character's contact trigger list is emptied, so contacts are rebuilt without the
	/// defeated character.
	/// </summary>
	public void UpdateCharacterContactList() {
		foreach(CharacterManager characterManager in characterManagerList) {
			characterManager.characterOptions.go_contact_trigger.GetComponent<ContactTrigger>().CleanContactList();
		}
	}
	
	public void UpdatePlayerLockOnTarget(CharacterManager _character_manager) {
		// Any character whose lock-on id, move-target id or move-target object is the given
		// character loses its lock-on, has its navigator reset, and stops moving toward it.
		for(int i = 0; i < characterManagerList.Count; i++) {
			if(_character_manager.characterData.Id == characterManagerList[i].characterData.CharacterLockOnTargetID ||
				_character_manager.characterData.Id == characterManagerList[i].characterData.CharacterMoveTargetID ||
				_character_manager.gameObject == characterManagerList[i].characterData.CharacterMoveTarget) {
				characterManagerList[i].characterData.CharacterLockOnTargetID = string.Empty;
				characterManagerList[i].characterOptions.go_character_navigator.GetComponent<CharacterNavigator>().ReSet();
                
                //---------
                // 目的地をリセット
                characterManagerList[i].characterData.CharacterMoveTargetID = string.Empty;
                characterManagerList[i].characterData.CharacterMoveTarget = null;
                characterManagerList[i].characterData.CharacterMoveStatus = CharacterData.MOVE_NON;
			}
		}
	}

    /* ロックオン */
	public void UpdatePlayerLockOnTargetEffect() {

		// ロックオンを消す
		foreach(CharacterManager characterManager in characterManagerList) {
			// Every lock-on mark on characters and bases is hidden first; only current targets are
			// shown again below.
			if (null == characterManager) { continue; }
			characterManager.characterOptions.go_character_lock_on_mark.SetActive(false);
		}

		// ベースの○を消す
		foreach(BaseManager baseManager in baseManagerList) {
			if (null == baseManager) { continue; }
			baseManager.baseOptions.go_base_lock_on_mark.SetActive(false);
		}

		// 新しくロックオン
		List<string> LockOnTargetIdList = new List<string>();
		// Distinct lock-on ids across all characters. Targets on team 1 get no mark, so only
		// opponents are marked.
		LockOnTargetIdList = characterManagerList.Select(cm => cm.characterData.CharacterLockOnTargetID).Distinct().ToList();
		foreach(string _target_id in LockOnTargetIdList) {
			List<CharacterManager> chars =
				characterManagerList.Where(cm => _target_id == cm.characterData.Id).Select(cm => cm).ToList();
			foreach(CharacterManager cm in chars) {
				if(int.Parse(cm.characterData.TeamID) == 1) { continue; }
				cm.characterOptions.go_character_lock_on_mark.SetActive(true);
			}
		}
	}

	public void UpdateAILockOnTarget(CharacterManager _character_manager) {
		foreach(CharacterManager _characterManager in characterManagerList) {
			// The null check comes first so characters without an AI target are skipped before the
			// Id comparison.
			if(null != _characterManager.characterData.AiAttackTarget &&
				_character_manager.characterData.Id == _characterManager.characterData.AiAttackTarget.characterData.Id) {
				_character_manager.characterData.AiAttackTarget = null;
			}
			
            if (_character_manager.characterData.Id == _characterManager.characterData.CharacterMoveTargetID ||
                _character_manager.gameObject == _characterManager.characterData.CharacterMoveTarget)
            {
				
				_character_manager.characterData.CharacterMoveTargetID = string.Empty;
                _character_manager.characterData.CharacterMoveTarget = null;
                _character_manager.characterData.CharacterMoveStatus = CharacterData.MOVE_NON;
			}
		}
	}
	#endregion
	
	// 基地の破壊演出
	public void BaseDefeated(BaseManager _defeated_base_manager)
	{
		// Unlike the damage handlers, base defeat checks spawn floors before gimmick floors.
		CheckQuestFloorList();
		CheckQuestFloorListGimmick();
		
		for(int i = 0; i < characterManagerList.Count; i++)
        {
            // Every character drops the destroyed base as a target before OnBaseDefeated runs the
            // base conditions.
            characterManagerList[i].ResetBaseTarget(_defeated_base_manager);
        }
		if (null != OnBaseDefeated) {
			OnBaseDefeated();
		}
	}

	public IEnumerator OnResult(int _quest_result_status) {
		// Time stops first, so time-limit checks and quest-timed effects freeze while the result
		// plays.
		questTimerManager.PauseTimer();

        uiQuestMain.HideQuestPauseUI();

		if (animationManager.onEvolutionConfirm) {
			animationManager.EndEvolutionConfirm();
		}

		//アプライ時にはタッチ判定をOFFにしておく（これをしないとアプライ関数が呼ばれた2フレーム目以降に判定が拾われない）
		if (animationManager.onApplyConfirm) {
			animationManager.EndEvolutionApply();
		}

		// Waits frame by frame until skill and evolution cut-ins finish, so the win or lose effect
		// does not overlap them.
		while (animationManager.onSkillCutin) {
			yield return new WaitForEndOfFrame();
		}
		while (animationManager.onEvolutionCutin) {
			yield return new WaitForEndOfFrame();
		}
		
		// Win shows the win effect. Lose resets the continue countdown when online, writes the
		// continue property's initial value and pushes it, then shows the lose effect. Any other
		// status shows nothing, and OnQuestResult still fires.
		switch (_quest_result_status)
		{
			case QuestData.QUEST_RESULT_STATUS_WIN:
				
				uiQuestMain.ShowWinEffect();
				break;
			case QuestData.QUEST_RESULT_STATUS_LOSE:

				if(QuestData.QuestPlayMode == QuestData.QUEST_MODE_ONLINE){
					QuestData.QuestContinueCountDown = QuestData.ONLINE_CONTINUE_LIMIT;
				}
				// The property change is sent through SetCustomProperties so other clients see
				// this player's continue state.
				ExitGames.Client.Photon.Hashtable player_custom_property = PhotonNetwork.player.customProperties;
				player_custom_property[QuestData.PLAYER_CUSTOM_PROPERTY_KEY_QUEST_CONTINUE] = QuestData.PLAYER_CUSTOM_PROPERTY_VALUE_QUEST_CONTINUE_INIT;
				PhotonNetwork.player.SetCustomProperties(player_custom_property);

				uiQuestMain.ShowLoseEffect();

            break;
		}
        if (null != OnQuestResult)
        {
            OnQuestResult();
        }
	}

	/// <summary>
	/// Speed is recalculated only for characters that are active, invoked and alive.
	/// </summary>
	public void SetCharacterSpeed() {
		foreach(CharacterManager characterManager in characterManagerList) {
			if(characterManager.characterData.ActiveFlag && characterManager.characterData.InvokeFlag && characterManager.characterData.SubsistenceFlag) {
				CharacterUtils.GetCharacterMoveSpeed(characterManager);
			}
		}
	}

	public void MakePoisonPool(DamageResult.PoisonArea poisonInfo)
	{
		// The new GameObject's ActiveSkillPool carries the poison area's effect logic, and the
		// sandbox shows the matching visual with the same center, radius and time.
		var go = new GameObject();
        go.AddComponent<ActiveSkillPool>().SetPoisonPool(poisonInfo, this);
        sandBoxMain.MakeActiveSkillPool(poisonInfo.area.Center, poisonInfo.area.RangeRadius, poisonInfo.time, "6202");		//猛毒ゾーン	
	}
	
	public void MakeSlowPool(DamageResult.SlowArea slowInfo)
	{
		var go = new GameObject();
        go.AddComponent<ActiveSkillPool>().SetSlowPool(slowInfo, this);
        sandBoxMain.MakeActiveSkillPool(slowInfo.area.Center, slowInfo.area.RangeRadius, slowInfo.time, "6205");		//スローゾーン
	}
	
	public void MakeBomb(DamageResult.BombArea bombInfo)
	{
		var go = new GameObject();
        go.AddComponent<ActiveSkillPool>().SetBomb(bombInfo, this);
        sandBoxMain.MakeActiveSkillPool(bombInfo.area.Center, bombInfo.area.RangeRadius, bombInfo.time, "6201");		//投げ爆弾	
	}
	
	/// <summary>
	/// Creates only the effect pool object; unlike the three methods above, it does not ask the
	/// sandbox for a visual.
	/// </summary>
	public void MakeActiveSkillPool(Vector3 center, float scale, float time, string effectId)
	{
		GameObject pool = new GameObject();
		pool.AddComponent<ActiveSkillPool>().SetEffect(center, scale, time, effectId, this);
	}

	/* エフェクトをPausingする有無の選択機能　true:有　false:無  */
	public IEnumerator EffectAnimationCoroutine(GameObject _effect_animation, bool _is_pausing = false) {
		// Start time and continue count are captured so the wait loop below can tell when the
		// effect's life has passed in quest time or a continue has happened.
		float start_time = questTimerManager.QuestTime;
		float duration = 0;
		int countinueCount = questContinueManager.questContinueCount;

		// パーティクル
		ParticleSystem[] particle_systems = _effect_animation.GetComponentsInChildren<ParticleSystem>();
		// The effect's life is its longest piece: the largest particle startDelay plus duration,
		// or the longest default clip. A particle of 0.5 + 2 s with a 3 s clip gives 3 s.
		foreach(ParticleSystem _particle_system in particle_systems) {
			if(duration < _particle_system.startDelay + _particle_system.duration) {
				duration = _particle_system.startDelay + _particle_system.duration;
			}
		}

		// アニメーション
		Animation[] animations = _effect_animation.GetComponentsInChildren<Animation>();
		foreach(Animation _animation in animations) {
			if (null == _animation) { continue; }
	        if (0 == _animation.GetClipCount()) { continue; }
	        if (null == _animation.clip) { continue; }
			if(duration < _animation.clip.length) {
				duration = _animation.clip.length;
			}
		}
		
        // Pausing effects, and every effect in game play mode 2, wait in real seconds. Other
        // effects wait in quest time, which stops with the timer, so a pause lengthens them.
        if (_is_pausing || GameManager.GamePlayMode == 2) {
            // Pauseスルーのエフェクト
            yield return new WaitForSeconds(duration);
        }else{
		while(true) {
			// エフェクトの破棄
			if(questTimerManager.QuestTime >= start_time+duration) {
				break;
			}
			
			// A continue during the effect ends it at once, whatever time is left.
			if(countinueCount != questContinueManager.questContinueCount) {
				break;
			}
	        
			// Yields so the loop re-checks quest time on a later frame.
			yield return new WaitForSeconds(0f);
		}
        }

		Destroy(_effect_animation);
	}

	#region CharacterButton
	private void UpdateCharacterButtonList(CharacterManager defeatedCharacter, CharacterManager supportCharacter)
	{
		// SingleOrDefault throws if two buttons point at the same manager; no match gives null.
		CharacterButton defeatedCharacterButton =
			characterButtons.Where(cb => defeatedCharacter == cb.characterManager).SingleOrDefault();
		CharacterButton supportCharacterButton =
			characterButtons.Where(cb => supportCharacter == cb.characterManager).SingleOrDefault();

        // The reserve's button takes the defeated character's button position and is shown there.
        if (null != defeatedCharacterButton && null != supportCharacterButton)
        {
                supportCharacterButton.transform.position = defeatedCharacterButton.transform.position;
                supportCharacterButton.Show();
        }

        // The slot index is DeckOrder minus one, so a defeated character with DeckOrder 3 fills
        // sub-character slot 2. This runs even when no button was found.
        uiQuestMain.AppearSubCharacter(defeatedCharacter.characterData.DeckOrder - 1, supportCharacter.characterData.CharacterID);
	}
	#endregion

	#region EvolutionEnable
	/* 進化可能キャラの組み合わせを保持しておくリスト */	
	[HideInInspector]
	public List<EvolutionEnable> enableList = new List<EvolutionEnable>();
	/// <summary>
	/// Every candidate evolution pair. enableList holds the pairs CheckEvolutionEnable returns from
	/// it, and ResetEvolutionEnableLine destroys their lines.
	/// </summary>
	public List<EvolutionEnable> evolution_enable_list = new List<EvolutionEnable>();
	
	/* 格納されているLineを削除する */
	private void ResetEvolutionEnableLine() {
		foreach (EvolutionEnable ee in enableList) {
			if (ee.line != null) { Destroy(ee.line.gameObject); }
		}
	}

	/// <summary>
	/// Lets the pair list be built only once per manager; later calls only refresh it.
	/// </summary>
	bool initialized_evolution_enable_list = false;
	/* 進化可能キャラリストの作成
	 * （※進化可能性はキャラデータの組み合わせで確定されるので、
	 *   クエストによっての変化はない前提です。）
	 **/
	
	public void InitializeEvolutionEnableList()
	{
		// For each team, every ordered pair of alive, non-evolved characters is tried, including a
		// character paired with itself, which CheckIfEvolution rejects. Four characters give 16
		// tries, and (A,B) and (B,A) are kept as separate entries.
		if (initialized_evolution_enable_list) { return; }
		initialized_evolution_enable_list = true;
	
		ResetEvolutionEnableLine();
		evolution_enable_list = new List<EvolutionEnable>();
		
		// 全ての操作キャラの中から条件分けを行うEvolutionEnableを生成
		foreach(TeamManager teamManager in teamManagerList) {
			List<CharacterManager> all_characters = new List<CharacterManager>();
			List<CharacterManager> all_materials = new List<CharacterManager>();
			
			all_characters =
				teamManager.characterManagerList.Where(cm => cm.characterData.SubsistenceFlag && !cm.characterData.EvolutedCharacterFlag).ToList();
			
			// Both loops read the same list; it is not changed during the loops.
			all_materials = all_characters;
			
			foreach (CharacterManager base_character in all_characters) {
				foreach (CharacterManager material_character in all_materials) {
					var evolution_enable = new EvolutionEnable();
					
					evolution_enable.base_character_manager = base_character;
					evolution_enable.material_character_manager = material_character;

					if(CheckIfEvolution(base_character, material_character)) {
						
						// The evolution result comes from CharacterModel; needTension and the NONE
						// state are set only when a result is found.
						evolution_enable.result = new CharacterModel().GetEvolutionCharacter(base_character.characterData.CharacterID, material_character.characterData.CharacterID);
						
						if (evolution_enable.result != null)
						{
							evolution_enable.needTension = int.Parse(evolution_enable.result[QuestMessage.DATABASE_KEY_CHARACTER_EVOLUTE_TENSION].ToString());
							evolution_enable.SetState(EvolutionEnable.EvolutionState.NONE);
						}
						
						// Pairs where both characters are already invoked start as POSSIBLE; the
						// rest wait until SetEvolutionEnableCharacter sees both invoked.
						if(base_character.characterData.InvokeFlag && material_character.characterData.InvokeFlag) {
							evolution_enable.enable_list_status = EVOLUTION_ENABLE_LIST_STATE.POSSIBLE;
						} else {
							evolution_enable.enable_list_status = EVOLUTION_ENABLE_LIST_STATE.WAIT;
						}
						
						evolution_enable.teamId = teamManager.teamData.teamID;
						
						evolution_enable_list.Add(evolution_enable);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The list is built on first use, then each pair is judged by the first check it fails. A dead
	/// character removes the pair. Not invoked, not active, evolving or reserved turns the line off
	/// and sets WAIT. A pair that passes all checks becomes POSSIBLE.
	/// </summary>
	public void SetEvolutionEnableCharacter()
	{
    	InitializeEvolutionEnableList();
    	
		List<EvolutionEnable> delete_evolution_enable_list = new List<EvolutionEnable>();

		/* enableList更新 */
		for (int i = 0; i < evolution_enable_list.Count; i++) {

			EvolutionEnable evolution_enable = evolution_enable_list[i];

			// SubsistenceFlag(生存) → InvokeFlag(召喚) → ActiveFlag → OnEvolutionFlag → EvolutionReservedFlag

			if (!evolution_enable.base_character_manager.characterData.SubsistenceFlag
				|| !evolution_enable.material_character_manager.characterData.SubsistenceFlag) {
				// Removal is collected and done after the loop, because removing entries while
				// walking the list by index would skip the entry after each one removed.
				delete_evolution_enable_list.Add(evolution_enable);
			} else if (!evolution_enable.base_character_manager.characterData.InvokeFlag
			           || !evolution_enable.material_character_manager.characterData.InvokeFlag) {
			    evolution_enable.LinOff();
			    evolution_enable.enable_list_status = EVOLUTION_ENABLE_LIST_STATE.WAIT;
			}
			else if (!evolution_enable.base_character_manager.characterData.ActiveFlag
			         || !evolution_enable.material_character_manager.characterData.ActiveFlag) {
				evolution_enable.LinOff();
				evolution_enable.enable_list_status = EVOLUTION_ENABLE_LIST_STATE.WAIT;
			}
			else if(evolution_enable.base_character_manager.characterData.OnEvolutionFlag
			        || evolution_enable.material_character_manager.characterData.OnEvolutionFlag)
			{
				evolution_enable.LinOff();
				evolution_enable.enable_list_status = EVOLUTION_ENABLE_LIST_STATE.WAIT;
			}
			else if (evolution_enable.base_character_manager.characterData.EvolutionReservedFlag
			         || evolution_enable.material_character_manager.characterData.EvolutionReservedFlag) {
				evolution_enable.LinOff();
				evolution_enable.enable_list_status = EVOLUTION_ENABLE_LIST_STATE.WAIT;
			}
			else {
				evolution_enable.enable_list_status = EVOLUTION_ENABLE_LIST_STATE.POSSIBLE;
			}
		}

		foreach (EvolutionEnable ee in delete_evolution_enable_list) {

			// A removed pair is set to NONE before it leaves the list.
			ee.SetState(EvolutionEnable.EvolutionState.NONE);

			evolution_enable_list.Remove(ee);
		}

		// enableList is rebuilt from the surviving pairs, then each player rechecks its evolution
		// state.
		enableList = EvolutionEnable.CheckEvolutionEnable(evolution_enable_list);

		foreach(PlayerManager playerManager in playerManagerList) {
			playerManager.CheckEvolutionState();
		}
	}
	#endregion

	//----------
	#region EvolutionCheck
	/* 進化可能性の判定（専用進化、属性進化のいずれか。） */
	private bool CheckIfEvolution(CharacterManager _base_character_manager, CharacterManager _material_character_manager) 
	{
		// 注意:ユニークチェックが先
		if (_base_character_manager != _material_character_manager && _base_character_manager.characterData.TeamID == _material_character_manager.characterData.TeamID) {

			// Only distinct characters on the same team qualify. A unique evolution is checked
			// first and wins whatever the rarity. Otherwise the pair needs equal rarity and an
			// attribute combination for which GetEvolutedAttribute does not return -1.
			if (new CharacterModel().CheckIfUniqueEvolution(_base_character_manager.characterData.CharacterID, _material_character_manager.characterData.CharacterID)) {

				return true;

			} else if(_base_character_manager.characterData.CharacterRarity == _material_character_manager.characterData.CharacterRarity) {

				if (-1 != Attribute.GetEvolutedAttribute(_base_character_manager.characterData.CharacterAttribute, _material_character_manager.characterData.CharacterAttribute)) {

					return true;
				}
			}
		}
		
		return false;
	}
	
	/* 予約されていないキャラ同士の属性進化の判定 */
	private bool CheckIfEvolutionCurrently(CharacterManager _base_character_manager, CharacterManager _material_character_manager)
	{
		// An attribute-only test: distinct, same rarity and team, neither character reserved, and
		// an attribute combination that does not give -1. Unique evolutions are not considered
		// here.
		if(_base_character_manager != _material_character_manager &&
		   _base_character_manager.characterData.CharacterRarity == _material_character_manager.characterData.CharacterRarity &&
		   _base_character_manager.characterData.TeamID == _material_character_manager.characterData.TeamID &&
		   !_base_character_manager.characterData.EvolutionReservedFlag && !_material_character_manager.characterData.EvolutionReservedFlag)
		{
			if(-1 != Attribute.GetEvolutedAttribute(_base_character_manager.characterData.CharacterAttribute, _material_character_manager.characterData.CharacterAttribute))
			{
				return true;
			}
		}
		return false;
	}
	#endregion
}
