/*
 * Runs the battle screen of a quest: setup, the running HUD, pause and skill-confirm popups,
 * disconnect handling, win and lose effects, continue, and the result screen. Initialize must be
 * called with the QuestManager before the per-frame and button logic can run, because nearly every
 * path reads questManager and playerIds. Screen modes are switched with MoveToState, and several
 * paths check the current state to decide what to cancel. Win, lose and start effects spawn a
 * prefab whose TweenManager callback starts the next step. On the result screen,
 * StartResultBaseAnimation and the Btn_Touch handler share canTouch, skip and result_state to move
 * one panel at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleUIMain : UIStateScene
{
	public GameObject tutorialQuestController;
	public GameObject tutorialController;
	/// <summary>
	/// Found in ShowQuestStartUI only in GamePlayMode 2; TutorialStart does nothing while this is
	/// null.
	/// </summary>
	private TutorialQuestManager tutorial_manager;

	public StartUI startUI;
	public PauseUI pauseUI;
	public ResultUI resultUI;
	public CharacterButton[] characterButtons;

	public GameObject start_prefab;
	public GameObject win_prefab;
	public GameObject lose_prefab;
	public GameObject timeup_prefab;

	/// <summary>
	/// Replaced in Initialize when the quest data names its own BGM; an empty or null QuestBgmName
	/// keeps this default.
	/// </summary>
	public string bgm_name = "1101";	
	
	[HideInInspector]
	public SandboxMain sandbox;
	
	public QuestManager questManager;
	/// <summary>
	/// Filled at quest start in Initialize and again from the end-quest API data in
	/// QuestResultSequence; read by the result coroutines and the Btn_Touch handler.
	/// </summary>
	private QuestResult questResult = new QuestResult();

	public QuestMessage quest_messsage_manager;
	public QuestProgress quest_progress_manager;
	public QuestMinimap quest_minimap_manager;
	public QuestArrow quest_arrow_manager;
	public UISprite tension_gauge;
	public UILabel tension_label;
	
	/// <summary>
	/// Slot 0 is always the local player; slots 1 and 2 hold up to two other team-1 players in
	/// multi play, otherwise string.Empty. SetPlayerMarks matches characters against these slots.
	/// </summary>
	[HideInInspector]
	public string[] playerIds = new string[3];
	[HideInInspector]
	public bool isFriend;
	[HideInInspector]
	public string nextSceneName = string.Empty;
	
	/// <summary>
	/// Accumulates frame time so UpdateScene refreshes buttons and member panels at most every 0.5
	/// seconds.
	/// </summary>
	private float updateTime;
	/// <summary>
	/// Set after the first host-disconnect dialog, so repeated host disconnect reports show the
	/// dialog only once.
	/// </summary>
	private bool masterDisconnet;
	/// <summary>
	/// True only when the result screen accepts a tap to advance; while false, Btn_Touch sets skip
	/// instead.
	/// </summary>
	private bool canTouch;
	/// <summary>
	/// Set by a tap during a result animation; each timed wait checks it to end early and clears it
	/// at its phase boundary, so one tap shortens only the current phase.
	/// </summary>
	private bool skip;
	/// <summary>
	/// Result screen step: 0 base panel, 1 monster panel, 2 item panel, 3 final; advanced only by
	/// Btn_Touch.
	/// </summary>
	private int result_state;
	/// <summary>
	/// Refreshed by GetDropNumber each time the pause UI opens; the retire popup reads the six
	/// slots it then holds.
	/// </summary>
	private int[] presentDrops = new int[5];
	/// <summary>
	/// While true (multi play with pause open), UpdateScene redraws the teammate panels every
	/// refresh.
	/// </summary>
	private bool showMultiInfo;
	
	/// <summary>
	/// Teammates found by SetPlayerIds in multi play; player1 fills slot 1 and player2 slot 2, and
	/// both stay null in single play.
	/// </summary>
	private PlayerManager player1;
	private PlayerManager player2;
	
	/// <summary>
	/// Deck slot index of the sub character button; 5 after ResetSub and in single setup, 4 in
	/// multi setup, and changed by AppearSubCharacter.
	/// </summary>
	public int subDeckOrder = 5;
	
	public LabelSet skillLabelSet;
	public GameObject skillYesBtn;
	public GameObject skillNoBtn;
	public CharacterManager skillEventTarget;
	/// <summary>
	/// Cached look of the skill Yes button, so SkillBtnEnable repaints it only when the requested
	/// state differs.
	/// </summary>
	private bool skillYes = true;

	/// <summary>
	/// Set by Retire and by the first ShowWinEffect, so the win effect and the end-quest API run at
	/// most once.
	/// </summary>
	private bool questend;
	
	/// <summary>
	/// Keeps the WaitContinue polling loop alive until ContinueCountDownEnd clears it.
	/// </summary>
	private bool waitStart;
	
	/// <summary>
	/// Prepares the scene from session data before the quest loads: pause stays hidden, every
	/// character button starts with its friend flag on, and the support button in slot 4 is
	/// adjusted for single or multi play.
	/// </summary>
	protected override void SetSessionDataScene()
	{
		/*----------------------------
       	Set Session Data
       	----------------------------*/
		SessionData.QuestEnterSceneParam enterParam = SessionManager.GetQuestEnterSceneParam (); 
		
		// disable pouse
		pauseUI.pause_button.SetActive (false);
		
		for (int i = 0; i < characterButtons.Length; ++i) {
			characterButtons [i].isFriendsObjects.b_flag = true;
		}
		
		// In single play only the support slot shows friend status; in multi play slot 4 gets
		// i_flag 2, quest tips are set from the quest's tips_id, and Load(8) starts loading, which
		// StateChange answers with the start fade.
		if (QuestData.QuestPlayMode == 1) 
		{
			// single
			this.isFriend = FriendUtils.isFriend(enterParam.session_support_player_id);
			
			// サポートの桜マークを変更
			characterButtons[4].isFriendsObjects.b_flag = this.isFriend;
		}
		else 
		{
			// multi
			characterButtons[4].isFriendsObjects.i_flag = 2;
			
			// int.Parse throws if the quest row's tips_id is not an integer string.
			gameObject.GetComponent<TipsManager>().SetTips(
				TipsManager.TYPE.QUEST,
				int.Parse((new QuestModel()).GetQuestInformationByQuestID(GameManager.playerStatus.ActiveQuestNo)["tips_id"].ToString())
			);

			Load(8);
		}
	}

	protected override void SetSessionDataDebugScene()
	{
	}
	
	/// <summary>
	/// Runs on leaving the scene: leaves the Photon room if still in one, then shows the shared
	/// menu, title and background objects that Initialize hid, and refreshes user info.
	/// </summary>
	protected override void CloseSessionDataScene(string nextSceneName)
	{
		/*----------------------------
       	Close Session Data
       	----------------------------*/		

		if (PhotonNetwork.connected && PhotonNetwork.inRoom) {
			// Leave
			PhotonNetwork.LeaveRoom();
		}

		PhotonUtils.hideMenuHome = false;
		
		// user info
		SwitchStaticObject(true);
		
		staticObject.UpdateUserInfo();
	}

	/// <summary>
	/// Only state 8 is acted on here, by fading in the start UI's fade object.
	/// </summary>
	protected override void StateChange( int changedState ) {
		if( changedState == 8 ) {
			startUI.fade.GetComponent<TweenAlpha>().PlayForward();
		}
	}
	/*===========================================================================*/
	protected override void AwakeScene() {
	}

	/*===========================================================================*/
	protected override void StartScene() {
	}

	/*===========================================================================*/
	protected override void UpdateScene() {
		// Subtracting 0.5 rather than resetting keeps the remainder, so with 0.3 s frames the
		// total goes 0.3, 0.6 (refresh, leaves 0.1), 0.4, 0.7 (refresh) and the 0.5 s rhythm
		// holds.
		updateTime += Time.deltaTime;
		if (updateTime > 0.5f) {
			updateTime -= 0.5f;
			if (questManager != null) {
				foreach (PlayerManager pm in questManager.playerManagerList) {
					pm.UpdateCharacterButtons();
				}
			}
			
			// The five slots of each member panel are cleared first, then refilled by each
			// character's DeckOrder minus 1, so DeckOrder must be 1 to 5 and slots with no
			// character stay empty.
			if (showMultiInfo) {
				for (int i = 0; i < 5; ++i) {
					pauseUI.member1.characters[i].Clear();
					pauseUI.member2.characters[i].Clear();
				}
				
				foreach (CharacterManager characterManager in player1.characterManagerList) {
					pauseUI.member1.characters[characterManager.characterData.DeckOrder - 1].SetData(characterManager);
				}
				
				if (player2 != null) {
					foreach (CharacterManager characterManager in player2.characterManagerList) {
						pauseUI.member2.characters[characterManager.characterData.DeckOrder - 1].SetData(characterManager);
					}
				}
			}
		}
		
		// An open skill confirm closes itself, as if No were pressed, once its character is
		// inactive, no longer alive, or time has run out.
		if (skillEventTarget != null) {
			// check active
			if (!skillEventTarget.characterData.ActiveFlag || !skillEventTarget.characterData.SubsistenceFlag || questManager.timeOverFlag) {
				skillEventTarget.playerManager.skillManager.SkillButtonNo();
				HideSkillConfirmPopup();
			}
		}
	}

	/*===========================================================================*/
	public void Disconnect(string player_id = "") {
		// Disconnects are ignored in GamePlayMode 2 and once the result state 12 is reached.
		if (GameManager.GamePlayMode == 2) {
			return;
		}
		
		if (state == 12) {
			return;
		}		
		// After loading and before the end, an empty player_id means the host dropped, the local
		// ID means this client dropped, and any other ID marks the matching teammate offline;
		// before loading, any disconnect shows the error dialog.
		if (load && !end) {
			if (player_id == string.Empty) {
				// master client
				if (!masterDisconnet) {
					UIPopupManager.showBackbutton = false;
					OkDialog("Disconnect", "NETWORK_ERROR_TITLE", "NETWORK_ERROR_QUEST_HOST");
					masterDisconnet = true;
				}
			} else if (GameManager.playerStatus.ID == player_id) {
				// me
				UIPopupManager.showBackbutton = false;
				pauseUI.pause_button.SetActive(false);
				OkDialog("Disconnect", "NETWORK_ERROR_TITLE", "NETWORK_ERROR_QUEST");
			} else {
				// With no teammate recorded, an unknown player_id is treated like a local
				// disconnect.
				if (player1 == null) {
					UIPopupManager.showBackbutton = false;
					pauseUI.pause_button.SetActive(false);
					OkDialog("Disconnect", "NETWORK_ERROR_TITLE", "NETWORK_ERROR_QUEST");
				} else if (player1.characterManagerList[0].characterData.PlayerID == player_id) {
					pauseUI.member1.isOnline.i_flag = 1;
					player1.isConnect = false;
				} else if (player2 != null && player2.characterManagerList[0].characterData.PlayerID == player_id) {
					pauseUI.member2.isOnline.i_flag = 1;
					player2.isConnect = false;
				}
			}
		} else if (!end) {
			// load phase, player disconnect
			UIPopupManager.showBackbutton = false;
			pauseUI.pause_button.SetActive(false);
			OkDialog("Disconnect", "NETWORK_ERROR_TITLE", "NETWORK_ERROR_QUEST");
		}
	}

	/*===========================================================================*/
	public void Initialize(QuestManager _quest_manager) {
		// user info
		SwitchStaticObject(false);
		
		questManager = _quest_manager;
		SetPlayerIds();

		SetPlayerMarks();
		
		switch (QuestData.QuestPlayMode) {
		case 1:
			InitializeSingleQuestUI();
			break;
		case 2:
			InitializeMultiQuestUI();
			break;
		}
		
		quest_minimap_manager.Initialize(questManager, playerIds);
		quest_arrow_manager.Initialize(questManager, playerIds);
		
		if (QuestData.QuestPlayMode == 1) {
			Load(1);
		} else {
			MoveToState(1);
		}
		
		staticObject.loadingManager.loadingTween.PlayReverse();
		staticObject.loadingManager.particles.gameObject.SetActive(false);
		ShowUIs();
		
		this.startUI.quest_info.SetByQuestData(PhotonUtils.roomData.quest_data);
		this.startUI.quest_info.SetByQuestData(questManager.questData);
		this.pauseUI.quest_info.SetByQuestData(PhotonUtils.roomData.quest_data);
		this.pauseUI.quest_info.SetByQuestData(questManager.questData);
		
		if (!string.IsNullOrEmpty(questManager.questData.QuestBgmName)) {
			bgm_name = questManager.questData.QuestBgmName;
		}
		
		// GamePlayMode 2 creates the tutorial controller and starts both the tutorial and the
		// quest immediately.
		if (GameManager.GamePlayMode == 2) {
			InitializeController();
			tutorialController.GetComponent<TutorialQuestMain>().StartTutorial();
			questManager.QuestStart();
		}
		
		// The mission button is greyed out when the quest has no missions.
		if (QuestData.missionManager.DataList.Count == 0) {
			UIUtils.GrayOutButton(pauseUI.mission_button, ButtonSize.MIDDLE, ButtonColor.GRAY);
		}
		
		questResult.SetDataStartQuest();
	}
	
	/// <summary>
	/// Shows every first-UI panel except the first, which stays hidden with alpha 0.
	/// </summary>
	private void ShowUIs() {
		foreach (UIPanel ui in startUI.first_uis) {
			ui.alpha = 1;
		}
		startUI.first_uis[0].alpha = 0;
	}
	
	/*===========================================================================*/
	private void InitializeSingleQuestUI() {
		// Single play starts with the sub slot at 5 and pause layout 0; multi uses 4 and layout 1,
		// and otherwise does the same.
		subDeckOrder = 5;
		
		/*--------
		Quest Message
		--------*/
		foreach (Transform child in quest_messsage_manager.transform) {
			child.gameObject.SetActive(false);
		}
		
		/*--------
		Pause UI
		--------*/
		pauseUI.pause_ui_type.i_flag = 0;
	}
	
	/*===========================================================================*/
	private void InitializeMultiQuestUI() {
		subDeckOrder = 4;
		
		/*--------
		Quest Message
		--------*/
		foreach (Transform child in quest_messsage_manager.transform) {
			child.gameObject.SetActive(false);
		}
		
		/*--------
		Pause UI
		--------*/
		pauseUI.pause_ui_type.i_flag = 1;
	}

	/*===========================================================================*/
	private void SetPlayerIds() {
		// In single play this returns with only slot 0 set, leaving player1 and player2 null.
		playerIds = new string[3];
		playerIds[0] = GameManager.playerStatus.ID;
		playerIds[1] = string.Empty;
		playerIds[2] = string.Empty;
		
		if (QuestData.QuestPlayMode == 1) {
			return;
		}
		
		// Teammates are taken in list order from team "1", skipping the local player and a repeat
		// of slot 1, and at most two are kept.
		foreach (PlayerManager pm in questManager.playerManagerList) {
			if (pm.playerData.TeamID == 1.ToString() && pm.playerData.PlayerID != playerIds[0]) { 
				if (playerIds[1] == string.Empty) {
					playerIds[1] = pm.playerData.PlayerID;
					player1 = pm;
				} else if (pm.playerData.PlayerID != playerIds[1] && playerIds[2] == string.Empty) {
					playerIds[2] = pm.playerData.PlayerID;
					player2 = pm;
				}
			}
		}
		
		pauseUI.member1.isOnline.i_flag = 0;
		// This reads player1, so multi play needs at least one other team-1 player found above;
		// the second panel is hidden when there is no second teammate.
		pauseUI.member1.userName.text = FriendUtils.GetPlayerName(player1.playerData.PlayerID);
		pauseUI.member2.isOnline.i_flag = 0;
		
		if (player2 == null) {
			pauseUI.member2.background.SetActive(false);
		} else {
			pauseUI.member2.userName.text = FriendUtils.GetPlayerName(player2.playerData.PlayerID);
		}
	}
	
	/*===========================================================================*/
	private void SetPlayerMarks() {
		// Gives each character a mark from its owner's playerIds slot i: the DeckOrder-1 character
		// gets i*2, others (i+1)*2-1, and characters of unlisted players get 6. For example slot 1
		// gives the leader 2 and others 3, and the HP colour is mark/2, so 1; unlisted gives
		// colour 3.
		List<string> icon_id = new List<string>();
		
		foreach (CharacterManager character in questManager.characterManagerList) {
			int mark = 6;
			for (int i = 0; i < 3; ++i) {
				if (character.playerManager.playerData.PlayerID == playerIds[i]) {
					if (character.characterData.DeckOrder != 1) {
						mark = (i + 1) * 2 - 1;
					} else {
						mark = i * 2;
					}
				}
			}
			character.characterOptions.CharacterMarkOn(mark);
			character.characterOptions.go_character_hp.GetComponent<CharacterHp>().SetColor(mark/2);

			// Circle icons are requested once per distinct character ID of listed players'
			// characters.
			if (mark != 6 && icon_id.Contains(character.characterData.CharacterID) == false)
				icon_id.Add(character.characterData.CharacterID);
		}
		
		// Adds the AssetBundleManager component that the single-character overload below later
		// fetches with GetComponent.
		this.gameObject.AddComponent<AssetBundleManager>().DownloadIconCharacterCircleAssetBundlesFromLocal(icon_id);
	}
	
	/// <summary>
	/// Same marking rule for one character added later; it relies on the AssetBundleManager that
	/// the list overload already attached.
	/// </summary>
	public void SetPlayerMarks (CharacterManager cm)
	{
		int mark = 6;
		
		for (int i = 0; i < 3; ++i) {
			if (cm.playerManager.playerData.PlayerID == playerIds [i]) {
				if (cm.characterData.DeckOrder != 1) {
					mark = (i + 1) * 2 - 1;
				} else {
					mark = i * 2;
				}
			}
		}
		
		cm.characterOptions.CharacterMarkOn (mark);
		cm.characterOptions.go_character_hp.GetComponent<CharacterHp>().SetColor(mark/2);
		
		if (mark != 6) {
			List<string> icon_id = new List<string> ();
			icon_id.Add (cm.characterData.CharacterID);
			this.gameObject.GetComponent<AssetBundleManager> ().DownloadIconCharacterCircleAssetBundlesFromLocal (icon_id);
		}
	}
	
	/// <summary>
	/// Resets the evolution rest time only on buttons that have a countDown object.
	/// </summary>
	public void ResetPlayerMarks ()
	{
		for (int i = 0; i < this.characterButtons.Length; ++i) {
			if (this.characterButtons != null && null != this.characterButtons [i].countDown) {
				this.characterButtons [i].ResetChangeEvolutionRestTime ();
			}
		}
	}

	/*===========================================================================*/
	public void Retire(bool retire, string _nextSceneName = "") {
		questend = true;
		if (_nextSceneName == string.Empty) {
			nextSceneName = "QuestStageSelect";
		} else {
			nextSceneName = _nextSceneName;
		}
		if (retire && !end) {
			if (PhotonNetwork.isMasterClient) {
				questManager.SendApiQuestRetire();
			} else {
				// leave
				PhotonNetwork.LeaveRoom();
				GotoScene(nextSceneName, true);
			}
		} else {
			ClosePopup();
		}
	}
	
	/*===========================================================================*/
	public void QuestResultSequence(ApiEndQuestResult data) {
		ClosePopup();
		UIPopupManager.showBackbutton = false;
		canTouch = false;

		result_state = 0;
		
		questResult.playerResult.SetData(QuestData.missionManager);
		questResult.SetDataEndQuest(questManager, data);
		questResult.playerResult.SetGoldData(questManager);
		
		resultUI.resultTweenPositions = new List<TweenPosition>();
		foreach (GameObject go in resultUI.resultTweens) {
			foreach (TweenPosition pos in go.GetComponents<TweenPosition>()) {
				resultUI.resultTweenPositions.Add(pos);
			}
		}
		
		resultUI.exp_num.text = "0";
		resultUI.gold_num.text = "0";
		
		// The bar shows the progress within the current level: with lv_exp 200 and next_lv_exp 50
		// the value is (200-50)/200 = 0.75.
		float val = ((float.Parse(questResult.playerResult.before.lv_exp)-float.Parse(questResult.playerResult.before.next_lv_exp))
			/float.Parse(questResult.playerResult.before.lv_exp));

		resultUI.exp_slider.value = val;
		resultUI.exp_next_num.text = questResult.playerResult.before.next_lv_exp;
		
		// Mission rows beyond the mission count are hidden; stars are lit at once only for
		// missions already cleared earlier, and the animation adds newly cleared ones later.
		for (int i=0; i < resultUI.missions.Length; i++) {
			if( i < questResult.playerResult.mission.Count ) {
				resultUI.missions[i].background.SetActive(true);
				resultUI.missions[i].mission.text = questResult.playerResult.mission[i].title;
			} else {
				resultUI.missions[i].background.SetActive(false);
			}
		}
		
		for (int i=0; i < questResult.playerResult.mission.Count; i++) {
			if( questResult.playerResult.mission[i].player_history ) {
				resultUI.missions[i].star_clear.SetActive(true);
			} 
		}
		
		StartCoroutine (StartResultBaseAnimation ());
	}
	
	/// <summary>
	/// Plays the base result panel after any open popup closes: enters state 12, counts up EXP and
	/// gold, shows the level-up and first-clear popups when they apply, animates newly cleared
	/// mission stars, totals gacha points, and finally sets canTouch so Btn_Touch can advance.
	/// </summary>
	private IEnumerator StartResultBaseAnimation ()
	{
		while (staticObject.popupManager.showingPopup != null) {
			yield return new WaitForSeconds (0.1f);
		}
		
		MoveToState (12);
		
		resultUI.resultTweenPositions [0].PlayForward ();
		
		yield return new WaitForSeconds (0.2f);

		// Icons past the result counts are made fully transparent; the others get a fixed id or
		// texture, which StartResultMonsterAnimation and StartResultItemAnimation then overwrite
		// for monsters and items.
		for (int i =0; i < this.resultUI.monsterIcon.Length; ++i) {
			if (i >= questResult.getMonsterResult.character.Count) {
				((UIWidget)this.resultUI.monsterIcon [i].image_character.texture.GetComponent<UIWidget> ()).alpha = 0.0f;
			} else {
				this.resultUI.monsterIcon [i].image_character.id = "000000001";
			}
		}
		for (int i =0; i < this.resultUI.itemIcon.Length; ++i) {
			if (i >= questResult.getItemResult.item.Count) {
				((UIWidget)this.resultUI.itemIcon [i].item_image.texture.GetComponent<UIWidget> ()).alpha = 0.0f;
			} else {
				this.resultUI.itemIcon [i].item_image.texture.mainTexture = AssetBundleManager.GetDownloadedTexture2dAssetBundle (18, (1).ToString ());
			}
		}
		
		// In GamePlayMode 1 a single friend entry shows the support panel; otherwise both member
		// panels are filled from entries 0 and 1, so that branch needs at least two entries.
		if (GameManager.GamePlayMode == 1) {
			if (questResult.friendRequestResult.friend_status.Count == 1) {
				resultUI.member1.gameObject.SetActive(false);
				resultUI.member2.gameObject.SetActive(false);
				resultUI.support.SetByUserId(questResult.friendRequestResult.friend_status[0].user_id);
			} else {
				resultUI.support.gameObject.SetActive(false);
				resultUI.member1.SetByUserId(questResult.friendRequestResult.friend_status[0].user_id);
				resultUI.member2.SetByUserId(questResult.friendRequestResult.friend_status[1].user_id);
			}
		}

		float expTime = 0;
		
		while (expTime < 0.5f) {
			if (skip) {
				expTime = 0.5f;
			}
			
			expTime += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		
		expTime = 0;
		
		float exp = (float)questResult.playerResult.get_exp;
		float gold = (float) questResult.playerResult.get_goald;
		
		// Bar positions before and after the quest use the same formula as QuestResultSequence,
		// e.g. after values 300 and 120 give (300-120)/300 = 0.6.
		float firstValue = ((float.Parse(questResult.playerResult.before.lv_exp)-float.Parse(questResult.playerResult.before.next_lv_exp))
			/float.Parse(questResult.playerResult.before.lv_exp));
		float afterValue = ((float.Parse(questResult.playerResult.after.lv_exp)-float.Parse(questResult.playerResult.after.next_lv_exp))
			/float.Parse(questResult.playerResult.after.lv_exp));
		
		int before_nextexp = int.Parse(questResult.playerResult.before.next_lv_exp);
		int after_nextexp = int.Parse(questResult.playerResult.after.next_lv_exp);
		// On level-up the count runs in two halves: 0 to 0.5 s fills the bar from firstValue to 1
		// and counts next EXP down to 0, the level-up popup waits for closing, and 0.5 to 1 s
		// refills from 0 to afterValue. EXP and gold reach half at the popup and their full value
		// at the end.
		if (questResult.playerResult.is_level_up_flag) {
			if (questResult.playerResult.get_exp != 0) {
				GameManager.staticManager.audioController.SePlay (SE_TYPE.UI_METER);
				while (expTime < 0.5f) {
					if (skip) {
						expTime = 0.5f;
					}
					
					resultUI.exp_num.text = UIUtils.IntString(exp * expTime);
					// At expTime 0.5 this gives firstValue + (1-firstValue)*1 = 1, a full bar just
					// before the popup.
					resultUI.exp_slider.value = firstValue + (1 - firstValue) * expTime * 2;
					resultUI.gold_num.text = UIUtils.IntString(gold * expTime);
					resultUI.exp_next_num.text = ((int)(before_nextexp + (0 - before_nextexp) * expTime * 2)).ToString();
					
					expTime += Time.deltaTime;
					yield return new WaitForEndOfFrame();
				}
			}
			
			UIPopupManager.showBackbutton = false;
			ShowPopup(143, " ");
			staticObject.popupManager.showingPopup.labelSet.SetLabels(new string[]{
				questResult.playerResult.before.lv,
				questResult.playerResult.after.lv,
				questResult.playerResult.before.max_stamina,
				questResult.playerResult.after.max_stamina,
				questResult.playerResult.before.cost,
				questResult.playerResult.after.cost,
				questResult.playerResult.before.max_friend,
				questResult.playerResult.after.max_friend
			});
			
			while (staticObject.popupManager.showingPopup != null) {
				yield return new WaitForSeconds (0.2f);
			}
			
			// expTime continues from about 0.5, so (expTime - 0.5) * 2 runs from 0 to 1 over this
			// half.
			if (questResult.playerResult.get_exp != 0) {
				int lv_exp = (int.Parse(questResult.playerResult.after.lv_exp));
				
				GameManager.staticManager.audioController.SePlay (SE_TYPE.UI_METER);
				while (expTime < 1.0f) {
					if (skip) {
						expTime = 1;
					}
					
					resultUI.exp_num.text = UIUtils.IntString(exp * expTime);
					resultUI.exp_slider.value = (expTime - 0.5f) * afterValue * 2;
					resultUI.gold_num.text = UIUtils.IntString(gold * expTime);
					resultUI.exp_next_num.text = ((int)(lv_exp + (after_nextexp - lv_exp) * (expTime - 0.5f) * 2)).ToString();
					expTime += Time.deltaTime;
					yield return new WaitForEndOfFrame();
				}
			}
		} else {
			// Without level-up the count is one linear run over one second from the before values
			// to the after values.
			if (questResult.playerResult.get_exp != 0) {
				GameManager.staticManager.audioController.SePlay (SE_TYPE.UI_METER);
				while (expTime < 1) {
					if (skip) {
						expTime = 1;
					}
					resultUI.exp_num.text = UIUtils.IntString (exp * expTime);
					resultUI.exp_slider.value = firstValue + (afterValue - firstValue) * expTime;
					resultUI.gold_num.text = UIUtils.IntString (gold * expTime);
					resultUI.exp_next_num.text = ((int)(before_nextexp + (after_nextexp - before_nextexp) * expTime)).ToString();
					expTime += Time.deltaTime;
					yield return new WaitForEndOfFrame ();
				}
			}
		}
		
		// Exact totals are written after the loops, because the frame-based count can stop short
		// of or past the final value.
		resultUI.exp_num.text = UIUtils.IntString((float)questResult.playerResult.get_exp);
		resultUI.gold_num.text = questResult.playerResult.get_goald+"";
		resultUI.gold_effect.Play();
		GameManager.staticManager.audioController.SePlay (SE_TYPE.QUEST_GET_GOLD);

		skip = false;
		
		float skipTime = 0;
		while (skipTime < 1f) {
			if (skip) {
				skipTime = 1;
			}
			
			skipTime += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		
		
		// A first clear with complete rewards shows the full reward popup with its recipe; with no
		// complete rewards, the popup shows only the recipe, and only when the recipe is not "0".
		if (QuestData.firstClear) {
			if (QuestData.firstComlete.Count != 0) {
				UIPopupManager.showBackbutton = false;
				ShowPopup(144, "s408_p141_title_firstclear");
				(staticObject.popupManager.showingPopup as MissionRewardPopup).ShowData(MissionRewardPopup.CompleteBonusType.FIRST_COMPLETE);
				(staticObject.popupManager.showingPopup as MissionRewardPopup).SetRecipeData(QuestData.firstComleteRecipe);
			} else {
				if (QuestData.firstComleteRecipe != "0") {
					UIPopupManager.showBackbutton = false;
					ShowPopup(144, "s408_p141_title_firstclear");
					(staticObject.popupManager.showingPopup as MissionRewardPopup).SetRecipeData(QuestData.firstComleteRecipe);
					(staticObject.popupManager.showingPopup as MissionRewardPopup).ShowOnlyRecipeAnimation();
				}
			}
		}
		
		while (staticObject.popupManager.showingPopup != null) {
			yield return new WaitForEndOfFrame();
		}

		skip = false;

		// Only missions cleared now and not cleared earlier get the effect, a wait of up to one
		// second, the star and the sound.
		for (int i=0; i < questResult.playerResult.mission.Count; i++) {
			if( questResult.playerResult.mission[i].clear_flag && !questResult.playerResult.mission[i].player_history) {
				resultUI.missions[i].effect.Play();
				float skipTime2 = 0;
				while (skipTime2 < 1f) {
					if (skip) {
						skipTime2 = 1;
					}
					
					skipTime2 += Time.deltaTime;
					yield return new WaitForEndOfFrame();
				}
				resultUI.missions[i].star_clear.SetActive(true);
				GameManager.staticManager.audioController.SePlay (SE_TYPE.QUEST_RESULT_MISSION);
				resultUI.missions[i].star_effect.Play();
			}
		} 
		
		skipTime = 0;
		while (skipTime < 1f) {
			if (skip) {
				skipTime = 1;
			}
			
			skipTime += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}

		// Gacha points are summed from the support character data of each friend-status user;
		// users with no such data add nothing, and a non-integer value makes int.Parse throw.
		int get_gacha_point = 0;
		CharacterModel characterModel = new CharacterModel();
		foreach (ApiEndQuestResult.FriendStatus info in questResult.friendRequestResult.friend_status)
		{
			System.Collections.Hashtable support_character_data = characterModel.GetSupportCharacterInformationByPlayerID(info.user_id);
			if (support_character_data != null)
			{
				get_gacha_point += int.Parse(support_character_data["character_get_gacha_point"].ToString());
			}
		}

		resultUI.get_gacha_point.text = Localize.Get("s408_s12_msg_getgachapoint", new string[]{get_gacha_point.ToString()});
		resultUI.gacha_point.text = GameManager.playerStatus.GachaPoint;

		if (QuestData.missionManager.firstMissionClearFlag) {
			UIPopupManager.showBackbutton = false;
			ShowPopup(144, "s408_p144_title_missionreward");
			(staticObject.popupManager.showingPopup as MissionRewardPopup).ShowData(MissionRewardPopup.CompleteBonusType.MISSION_COMPLETE);
			
			while (staticObject.popupManager.showingPopup != null) {
				yield return new WaitForEndOfFrame();
			}
		}
		
		canTouch = true;
		skip = false;
	}
	
	/// <summary>
	/// Reveals each obtained monster in turn with an effect and sound, marking ones absent from the
	/// book as new; a skip tap removes the remaining waits but still reveals every icon.
	/// </summary>
	private IEnumerator StartResultMonsterAnimation ()
	{
		yield return new WaitForSeconds (0.5f);
		
		for (int i=0; i < questResult.getMonsterResult.character.Count; i++ ) {
			UIUtils.MakeChildCell (resultUI.new_effect, this.resultUI.monsterIcon[i].image_character.texture.transform);
			GameManager.staticManager.audioController.SePlay (SE_TYPE.COMMON_BONUS_GET);
			if (!skip) {
				yield return new WaitForSeconds(0.1f);
			}
			this.resultUI.monsterIcon[i].SetByCharId(questResult.getMonsterResult.character[i].id);
			
			if (!QuestData.book_character_id.Contains(questResult.getMonsterResult.character[i].id)) {
				this.resultUI.monsterIcon[i].image_character.texture.transform.FindChild ("new").gameObject.SetActive(true);
			}
			
			if (!skip) {
				yield return new WaitForSeconds(0.5f);
			}
		}
		
		canTouch = true;
		
		skip = false;
	}
	
	/// <summary>
	/// Same reveal sequence for obtained items, with shorter waits and no new mark.
	/// </summary>
	private IEnumerator StartResultItemAnimation ()
	{
		yield return new WaitForSeconds (0.2f);
		
		for (int i=0; i < questResult.getItemResult.item.Count; i++ ) {
			UIUtils.MakeChildCell (resultUI.new_effect, this.resultUI.itemIcon[i].item_image.texture.transform);
			GameManager.staticManager.audioController.SePlay (SE_TYPE.COMMON_BONUS_GET);
			if (!skip) {
				yield return new WaitForSeconds(0.1f);
			}
			this.resultUI.itemIcon[i].SetByItemData(questResult.getItemResult.item[i]);
			
			if (!skip) {
				yield return new WaitForSeconds(0.2f);
			}
		}
		
		canTouch = true;
		skip = false;
	}
	
	/*===========================================================================*/
	public void ApplyFriend (UIProfileData data)
	{
		ApiSearchByIdResult search_data = (ApiSearchByIdResult)data;
		if (search_data.is_friend == "1") {
			//すでに友達
			OkDialog(
				"SearchByFriendId",
				"s408_p95_title_friendalready",
				"s408_p95_msg_friendalready"
			);
		} else if (search_data.is_request == "1") {
			//すでにリクエスト中
			OkDialog(
				"SearchByRequestId",
				"s408_p95_title_requestid",
				"s408_p95_msg_requestid"
			);
		} else if (search_data.is_requested == "1") {
			//すでにリクエストされています。
			OkDialog(
				"SearchByRequestedId",
				"s408_p95_title_requestedid",
				"s408_p95_msg_requestedid"
			);
		} else if (search_data.friend_max == search_data.friend_num) {
			//あなたの友達がいっぱいです
			OkDialog(
				"SearchByFriendMax",
				"s408_p95_title_maxfriend",
				"s408_p95_msg_maxfriend"
			);
		} else {
			//申請
			StartCoroutine(Apply(data));
		}
	}
	
	/// <summary>
	/// Adds a request component, sends the request and waits for it; the success dialog appears
	/// only when the response status checks out.
	/// </summary>
	private IEnumerator Apply(UIProfileData data)
	{
		ApiSendRequest api_request = gameObject.AddComponent<ApiSendRequest>();
		api_request.SetPostData(data.user_id);
		yield return StartCoroutine(api_request.Request());
		if (!api_request.CheckResponseStatus()) {
			yield break;
		}
		OkDialog("apply_success", "s408_p95_title_friendapply", "s408_p95_msg_friendapply");
	}

	/*===========================================================================*/
	public int[] GetDropNumber() {
		int [] drop_array = new int[6];
		for (int i=0; i < drop_array.Length; i++) {
			drop_array[i]=0;
		}
		
		foreach (CharacterDropData cdd in questManager.characterDropData) {
			if (cdd.object_category == 5) {
				int rarity = cdd.rarity;
				if (rarity == 1 || rarity == 2) {
					drop_array[0]++;
				} else if (rarity == 3) {
					drop_array[1]++;
				} else if (rarity == 4) {
					drop_array[2]++;
				} else if (rarity == 5) {
					drop_array[3]++;
				}
			} else if (cdd.object_category == 2 || cdd.object_category == 4) {
				drop_array[4] += cdd.sum;
			} else if (cdd.object_category == 0) {
				drop_array[5] += cdd.sum;
			}
		}
		
		return drop_array;
	}

	/*===========================================================================*/
	protected override void ButtonAction(GameObject btn) {
		switch( btn.name ) {
		// Starting moves to state 1; in GamePlayMode 2 it also removes any TutorialFocus object
		// and plays the start effect itself.
		case "Btn_Start" :
			OnStartclick();
			MoveToState( 1 );
			if (GameManager.GamePlayMode == 2) {
				//start effect
				TutorialFocus tutorial = GameObject.FindObjectOfType<TutorialFocus> ();
				if (tutorial != null) {
					GameObject.Destroy (tutorial.gameObject);
				}
				ShowStartEffect ();
			}
			break;
		case "Btn_Retire" :
			ShowPopup(140, "s408_p140_title_retire", 
			          new string[]{"x"+presentDrops[0], "x"+presentDrops[1], "x"+presentDrops[2], "x"+presentDrops[3], "x"+presentDrops[4], "x"+UIUtils.IntString(presentDrops[5])+"G"});
			break;
		case "Btn_Mission" :
			ShowPopup(141, "s408_p141_title_mission");
			break;
		case "Btn_Setting" :
			ShowPopup(142, "s408_p142_title_volume");
			break;

		// Each tap while canTouch is true advances result_state: 0 goes to 1, 2 or 3 depending on
		// whether monsters or items exist, 1 goes to 2 or 3, 2 goes to 3. The second block then
		// plays the matching panel tween and reveal; state 3 calls SetEncountOnly on a repeat tap
		// and then ends or leaves the result.
		case "Btn_Touch" :
			if (canTouch) {
				canTouch = false;
				if (result_state == 0) {
					resultUI.resultTweenPositions[1].PlayForward();
					if (questResult.getMonsterResult.character.Count == 0) {
						if (questResult.getItemResult.item.Count == 0) {
							result_state = 3;
						} else {
							result_state = 2;
						}
					} else {
						result_state = 1;
					}
				} else if (result_state == 1) {
					resultUI.resultTweenPositions[3].PlayForward();
					if (questResult.getItemResult.item.Count == 0) {
						result_state = 3;
					} else {
						result_state = 2;
					}
				} else if (result_state == 2) {
					resultUI.resultTweenPositions[5].PlayForward();
					result_state = 3;
				}else if (result_state == 3) {
					questManager.SetEncountOnly();
				}

				// Runs for the state just entered, and again for state 3 on each repeat tap, so
				// tweens 2, 4 and 6 play as their panels arrive.
				if (result_state == 1) {
					resultUI.resultTweenPositions[2].PlayForward();
					StartCoroutine(StartResultMonsterAnimation());
				} else if (result_state == 2) {
					resultUI.resultTweenPositions[4].PlayForward();
					StartCoroutine(StartResultItemAnimation());
				} else if (result_state == 3) {
					if (GameManager.GamePlayMode == 2) {
						questManager.QuestEnd ();
					} else {
						nextSceneName = "QuestStageSelect";
						resultUI.resultTweenPositions [6].PlayForward ();
					}
					canTouch = true;
				}
			} else {
				skip = true;
			}
			break;

		case "Btn_SkillYes" :
			skillEventTarget.playerManager.skillManager.StartSkillCutIn();
			HideSkillConfirmPopup();
			break;
		case "Btn_SkillNo" :
			skillEventTarget.playerManager.skillManager.SkillButtonNo();
			HideSkillConfirmPopup();
			break;

		// Pause opens only with no popup showing and no character gather in progress.
		case "Btn_Pause" :
			if (staticObject.popupManager.showingPopup == null && !CameraController.character_gather_flag) {
				ShowQuestPauseUI();
			}
			break;
		case "Btn_Resume" :
			HideQuestPauseUI();
			break;
		case "Btn_ContinueYes" :
			onClicked = true;
			questManager.QuestContinue();
			break;
		case "Btn_ContinueNo" :
			UIPopupManager.showBackbutton = false;
			ShowPopup(147);
			break;
		case "Btn_RetireYes" :
			Retire(true);
			break;
		case "Btn_RetireNo" :
			ClosePopup();
			break;
		case "Btn_PopupOk" :
			ClosePopup();
			break;
		}
		
	}

	/*===========================================================================*/
	public void CutInAnimation() {
		if (state == 9) {
			// skill
			skillEventTarget.playerManager.skillManager.SkillButtonNo();
			HideSkillConfirmPopup();
		}
		
		if (state == 11) {
			HideQuestPauseUI();
		}
		
		pauseUI.pause_button.SetActive(false);
	}
	
	/*===========================================================================*/
	public void OnStartclick() {
		sandbox.StartQuest();
		Utils.UnLockButtons (startUI.start_button, false);
	}
	
	/*===========================================================================*/
	protected override void PopupAction(string flag, string action) {
		if (flag == "Disconnect") {
			if (questManager != null) {
				questManager.QuestEnd();
			} else { // quest main load end前のエラー
				if (PhotonNetwork.inRoom) {
					PhotonNetwork.LeaveRoom();	
					PhotonUtils.hideMenuHome = false;
				}
				// Removing these keys and writing the properties back tells the other room members
				// this player is no longer in the quest.
				ExitGames.Client.Photon.Hashtable playerProperty = PhotonNetwork.player.customProperties;
				
				// move to start
				playerProperty.Remove("in_quest_main");
				playerProperty.Remove("in_quest_main_api");
				playerProperty.Remove("quest_continue");
				PhotonNetwork.player.SetCustomProperties(playerProperty);
				
				GotoScene("QuestMenu", true);
			}
		} else if (flag == "endQuest_retry" || flag == "endMultiQuest_retry") {
			if (QuestData.QuestPlayMode == 1 || PhotonNetwork.isMasterClient) {
				questManager.SendApiEndQuestRetry();
			}
		} else if (flag == "retireQuest_retry") {
			if (PhotonNetwork.isMasterClient) {
				questManager.SendApiQuestRetire();
			}
		} else if (flag == "continueQuest_retry") {
			questManager.QuestContinue();
		} else if (flag == "decreaseElement_retry") {
			sandbox.StartQuest();
		} else if (flag == "setEncountOnly_retry") {
			questManager.SetEncountOnly();
		} else {
			ClosePopup();
		}
	}
	
	/*===========================================================================*/
	private void PopupBack() {
		
		//報酬受け取り後はバックキー無効
		if(staticObject.popupManager.showingNum==145 || staticObject.popupManager.showingNum==155) 
			return;
		
		ClosePopup();
	}

	/*===========================================================================*/
	public void ShowQuestStartUI() {
		MoveToState(10);
		ChangeButton();
		
		if (!PhotonNetwork.isMasterClient) {
			startUI.start_button.SetActive(false);
		}
		
		if (GameManager.GamePlayMode == 2) {
			//チュートリアル進捗管理
			startUI.start_button.SetActive (false);

			this.tutorial_manager = GameObject.FindObjectOfType<TutorialQuestManager>();
			tutorial_manager.tutorialStopFlag = false;
			tutorial_manager.PhaseProgress();
		}
	}

	/*===========================================================================*/
	public void ShowQuestPauseUI() {
		// Only a single-play quest in status 4 is actually paused; in multi play the pause UI
		// opens without stopping the quest.
		if (QuestData.QuestPlayMode == 1 && questManager.questData.QuestStatus == 4) {
            questManager.QuestPause();
        }

		MoveToState(11);

		pauseUI.pause_button.SetActive(false);
		// The drop counts are recalculated on each open, so they reflect drops up to this moment.
		presentDrops = GetDropNumber();
		pauseUI.quest_drop.SetLabels(new string[]{"x"+presentDrops[0], "x"+presentDrops[1], "x"+presentDrops[2], "x"+presentDrops[3], "x"+presentDrops[4], "x"+UIUtils.IntString(presentDrops[5]) + "G"});

		if (QuestData.QuestPlayMode == 2) {
			showMultiInfo = true;
		}
	}
	
	/*===========================================================================*/
	public void HideQuestPauseUI() {
		MoveToState(1);
		
		if (questManager.questData.QuestStatus == 5) {
            questManager.QuestPlay();
			if (GameManager.GamePlayMode == 1) {
				pauseUI.pause_button.SetActive(true);
			}
        }
		
		showMultiInfo = false;
	}
	
	/*===========================================================================*/
	public void AppearSubCharacter(int effectTargetOrder, string characterId) {
		 
		// Only single play reacts. An effectTargetOrder of 5 is moved to slot 4, and the sub
		// button plays the clip for slot+1, so slot 2 plays "MoveSubTo3" from time 0.
		if (QuestData.QuestPlayMode == 1) {
			//ターゲット番号設定
			if (effectTargetOrder != 5) {
				subDeckOrder = effectTargetOrder;
			} else {
				subDeckOrder = 4;
			}
			
			//カットイン用デッキアニメ
			Animation subAnimation = characterButtons[5].GetComponent<Animation>();
			subAnimation["MoveSubTo"+(subDeckOrder+1)].time = 0;
			subAnimation.Play("MoveSubTo"+(subDeckOrder+1));

			// The target button stops updating until ChangeButton turns updates back on.
			characterButtons [subDeckOrder].updateFlag = false;
			
			//message
			quest_messsage_manager.GetMessages(QuestMessage.DYNAMIC_MESSAGE_TYPE.SUB_APPEAR, characterId);
			
			//set isFriendsObjects
			if (subDeckOrder == 4) {
				characterButtons[4].isFriendsObjects.i_flag = 2;
				characterButtons[4].tensionEffect.transform.parent = characterButtons[4].tensionNeedIconLabel.transform.parent;
			}
			
			if (subDeckOrder == 0) {
				characterButtons[0].ribbon.SetActive(false);
			}
		}
	}

	/*===========================================================================*/
	public void ResetSub() {
		subDeckOrder = 5;
		characterButtons[5].character.texture.transform.parent.localPosition = new Vector3(330, 74, 0);
		characterButtons[5].character.texture.transform.localScale = Vector3.one;
	}
	
	public void ChangeButton() {
		for (int i = 0; i < characterButtons.Length; ++i) {
			characterButtons[i].updateFlag = true;
		}
	}
	
	/*===========================================================================*/
	public void ShowSkillConfirmPopup(PlayerManager playerManager, CharacterManager character) {
		pauseUI.pause_button.SetActive(false);
		skillEventTarget = character;
		skillLabelSet.SetLabels(
			new string[]{character.characterActiveSkill.Data.Name, character.characterActiveSkill.Data.Description, "Lv"+character.characterActiveSkill.characterData.CharacterSkillLv, character.characterActiveSkill.Data.NeedTension.ToString()}
		);

		MoveToState(9);
		if( GameManager.GamePlayMode == 2 ){
			UIUtils.GrayOutButton(skillYesBtn, ButtonSize.MIDDLE, ButtonColor.GRAY);
			UIUtils.GrayOutButton(skillNoBtn, ButtonSize.MIDDLE, ButtonColor.GRAY);
		}
	}
	
	/*===========================================================================*/
	public void HideSkillConfirmPopup() {
		foreach(CharacterManager character in questManager.characterManagerList) {
			character.characterOptions.SkillTargetPointerOff();
		}

		MoveToState(1);
		skillEventTarget = null;
	}
	
	/*===========================================================================*/
	public void SkillBtnEnable(bool btnActive) {
		if (btnActive != skillYes) {
			if (!btnActive) {
				UIUtils.GrayOutButton(skillYesBtn, ButtonSize.MIDDLE, ButtonColor.GRAY);
			} else {
				UIUtils.GrayOutButton(skillYesBtn, ButtonSize.MIDDLE, ButtonColor.BLUE);
			}
			
			skillYes = btnActive;
		}
	}

	/*===========================================================================*/
	public void ShowStartEffect() {
		staticObject.audioController.SePlay (SE_TYPE.QUEST_START);
		this.MoveToState(1);
		TweenManager obj = UIUtils.MakeChildCell(start_prefab,this.transform).AddComponent<TweenManager> ();
		obj.AllTweenFinished = null;
		if (GameManager.GamePlayMode == 1) {
			obj.AllTweenFinished += new TweenManager.OnAllTweenFinished (sandbox.OnStartDirectionFinished);
		} else{
			obj.AllTweenFinished += new TweenManager.OnAllTweenFinished (TutorialStart);
		}
		this.ClosePopup();
	}
	/*===========================================================================*/
	private void TutorialStart(){
		if(tutorial_manager != null)
		{
			questManager.QuestPlay();
			tutorial_manager.tutorialQuestBeforeFlag = true;
			tutorial_manager.tutorialStopFlag = false;
			tutorial_manager.PhaseProgress();
			
		}
	}
	
	/*===========================================================================*/
	public void ShowWinEffect() {
		if (!questend) {
			questend = true;
			pauseUI.pause_button.SetActive(false);
			staticObject.audioController.SePlay (SE_TYPE.QUEST_WIN);
			TweenManager obj = UIUtils.MakeChildCell (win_prefab, this.transform).AddComponent<TweenManager> ();
			obj.AllTweenFinished = new TweenManager.OnAllTweenFinished (this.Win);
		}
	}
	
	/*===========================================================================*/
	private void Win() {
		staticObject.audioController.BgmPlay (BGM_TYPE.QUEST_RESULT);
		if (QuestData.QuestPlayMode == 1) {
			// single
			questManager.SendApiEndQuest();
			
			if (QuestData.scenarioData != null) {
				foreach (System.Collections.Hashtable row in QuestData.scenarioData) {
					if (row["scenario_order"].ToString() == 2.ToString()) {
						QuestScenario.scenarioData = row;
					}
				}
			}
		} else {
			if (PhotonNetwork.isMasterClient) {
				questManager.SendApiEndQuest();
			}
		}
	}
	
	/*===========================================================================*/
	public void ShowLoseEffect() {
		if (staticObject.popupManager.showingPopup == null) {
			pauseUI.pause_button.SetActive(false);
			
			if (questManager.timeOverFlag) {
				staticObject.audioController.SePlay (SE_TYPE.QUEST_TIME_UP);
				TweenManager obj = UIUtils.MakeChildCell(timeup_prefab,this.transform).AddComponent<TweenManager> ();
				obj.AllTweenFinished = new TweenManager.OnAllTweenFinished (this.LoseEffect);
			} else {
				LoseEffect();
			}
		} else {
			LoseEffect();
		}
	}
	
	/*===========================================================================*/
	private void LoseEffect () {
		if (staticObject.popupManager.showingPopup == null) {
			pauseUI.pause_button.SetActive(false);
			staticObject.audioController.SePlay (SE_TYPE.QUEST_LOSE);
			TweenManager obj = UIUtils.MakeChildCell(lose_prefab,this.transform).AddComponent<TweenManager> ();
			obj.AllTweenFinished = new TweenManager.OnAllTweenFinished (this.Lose);	
		} else {			
			Lose();
		}
	}

	/*===========================================================================*/
	public void Lose() {
        if (GameManager.GamePlayMode == 2){
			questManager.TutorialException();
		}
		else if(QuestData.QuestPlayMode == 1) {
			//コンティニューできる。
			UIPopupManager.showBackbutton = false;
			ShowPopup(145, "s408_p145_title_continue");
			questManager.QuestPause();
			UIPopup popup = staticObject.popupManager.showingPopup; 
			popup.labelSet.SetLabels(new string[]{GameManager.playerStatus.Crystal, (int.Parse(GameManager.playerStatus.Crystal)-1).ToString()});
		} else {
			GotoScene("QuestMenu", true);
		}
	}

	/*===========================================================================*/
	public void ContinueSelected() {
		// Starts polling whether every room member has answered the continue prompt.
		waitStart = true;
		StartCoroutine(WaitContinue());
	}
	
	/*===========================================================================*/
	IEnumerator WaitContinue() {
		// Every 0.5 s, any player whose quest_continue property is "0" keeps the wait going; once
		// none is, ContinueCountDownEnd clears waitStart and the loop exits.
		while(waitStart) {
			yield return new WaitForSeconds(0.5f);
			
			bool waiting = false;
			
			foreach(PhotonPlayer player in PhotonNetwork.playerList) {
				if( player.customProperties["quest_continue"].ToString() == "0" ) {
					waiting = true;
				}
			}
			
			if( !waiting ) {
				ContinueCountDownEnd();
			}
		}
	}

	/*===========================================================================*/
	public void ContinueCountDownEnd() {
		// Clearing waitStart first also stops WaitContinue at its next check if this is called
		// from elsewhere.
		waitStart = false;
		questManager.questMultiContinueManager.QuestContinueMulti();
	}
	
	/*===========================================================================*/
	private void SwitchStaticObject(bool _switch) {
		staticObject.menuManager.gameObject.SetActive(_switch);
		staticObject.titleManager.gameObject.SetActive(_switch);
		staticObject.backgroundManager.gameObject.SetActive(_switch);
	}

	//tutorialQuestControllerを呼んで初期化
	public void InitializeController(){
		// When the tutorial stop flag is set, no controller is created and tutorialController
		// keeps its current object.
		if (!GameManager.tutorialStopFlag) {
			tutorialController = (GameObject)Instantiate (tutorialQuestController);
		}
	}
}
