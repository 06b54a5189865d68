/*
 * Runs the quest stage-selection scene. GetStageApi fetches the areas of the active world and
 * decides whether area "0" stays in the list. It then resolves the current area, moving on to the
 * next area after an area-final quest, and fetches that area's stages. A chain of `ads` completion
 * handlers loads asset bundles one after another and ends in EndDownload, which builds the area
 * and stage data and calls Load(1). The states are 1 for the stage map with the circle list
 * hidden, 2 for the area list and 3 for a stage's quest list. Btn_OK in state 3 runs the entry
 * checks and goes to QuestSupportSelect, and CloseSessionDataScene passes the picked quest on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestStageSelectMain : UIStateScene {
	public GameObject areaPrefab;  // List用Prefab
	public UIAreaStatus areaStatus;    // 画面下部のステータス表示
	public GameObject questPrefab; // 右側List用Prefab
	public GameObject eventquestPrefab; // 右側List用Prefab
	public UIQuestStatus questStatus;  // 右側のステータス表示
	public AssetLoadArea area;  // 背景ロード用

	/// <summary>
	/// Played in EndDownload once the scene data is built, and emptied by setting maxParticles to 0
	/// when the scene closes.
	/// </summary>
	public ParticleSystem[] candle;

	public UICircleList circleList;
	public UIAreaStatus presentArea;

	public GameObject btn_ok;

	/// <summary>
	/// Built by SetStageData from stage_list, one entry per stage, with listId equal to the array
	/// index; WaitLoad picks its initial selection from here.
	/// </summary>
	private UIData[] stage_datas;
	private UIData[] area_datas;
	/// <summary>
	/// Hashtable of the resolved active area; Btn_OK reads its "main_total" and "main_clear" counts
	/// to decide whether the chosen quest ends the area.
	/// </summary>
	private Hashtable this_area;
	private List<Hashtable> area_list;
	private List<Hashtable> stage_list;

	/// <summary>
	/// The snap fields mirror the circle list's selected item as recorded by ChangeSnapItem, and
	/// Btn_OK and CloseSessionDataScene read them.
	/// </summary>
	private string snapAreaId;
	private string snapQuestId;
	private UIQuestData snapQuestData;

	private List<Hashtable> quest_list;

	/// <summary>
	/// listId of the stage last passed to SelectStage; Btn_OK compares it with the last index of
	/// stage_list.
	/// </summary>
	private int stageListId;
	/// <summary>
	/// Created once in AwakeScene and reused for every quest request, so it still holds the last
	/// quest list when CloseSessionDataScene calls InsertDB.
	/// </summary>
	private ApiGetQuestList _api_get_quest_list;

	/// <summary>
	/// Set only when AwakeScene consumes the quest-open status; WaitLoad then opens the area list
	/// if no new stage exists.
	/// </summary>
	bool quest_first_open_flag = false;

	// 初期化設定など
	protected override void SetSessionDataScene() {
	}

	// デバッグ時の初期化設定など
	protected override void SetSessionDataDebugScene() {
	}

	/// <summary>
	/// Runs for any next scene: a fresh room data object carries snapQuestData, which is null if no
	/// quest item was snapped. The candles are emptied, and only a move to QuestSupportSelect
	/// stores the quest list through InsertDB.
	/// </summary>
	protected override void CloseSessionDataScene(string nextSceneName) {
		PhotonUtils.roomData = new QuestRoomData();
		PhotonUtils.roomData.quest_data = snapQuestData;

		foreach(ParticleSystem particle in candle) {
			particle.maxParticles = 0;
		}

		if(nextSceneName == "QuestSupportSelect") {
			_api_get_quest_list.InsertDB();
		}
	}
	
	// 初期化
	protected override void AwakeScene() {
		_api_get_quest_list = gameObject.AddComponent<ApiGetQuestList>();

		//クエスト解禁演出フラグが立っていたら
		if(GameManager.QuestOpenStatus == 1) {
			// Moving the status from 1 to 2 keeps the unlock effect from firing again on the next
			// visit to this scene.
			GameManager.QuestOpenStatus = 2;
			quest_first_open_flag = true;
		}
	}

	// 初期化後の実行関数
	protected override void StartScene() {
		StartCoroutine(GetStageApi());
	}

	// 更新処理
	protected override void UpdateScene() {
	}

	/// <summary>
	/// 状態切替時処理
	/// </summary>
	/// <param name="changedState"></param>
	protected override void StateChange(int changedState) {
	}

	/// <summary>
	/// Three requests run in sequence, and any failed status check ends the coroutine with yield
	/// break, so the asset chain and Load(1) are never reached.
	/// </summary>
	IEnumerator GetStageApi() {
		ApiGetAreaList _api_get_area_list = gameObject.AddComponent<ApiGetAreaList>();
		_api_get_area_list.SetPostData(GameManager.playerStatus.ActiveWorldNo);
		yield return StartCoroutine(_api_get_area_list.Request());

		if (!_api_get_area_list.CheckResponseStatus()) {
			yield break;
		}

		area_list = _api_get_area_list.AreaList;

		ApiGetStageList _api_get_stage_list = gameObject.AddComponent<ApiGetStageList>();

		// Asks for the stages of area "0", the same area id that the block below drops when none
		// of these stages has a positive quest_cnt.
		_api_get_stage_list.SetPostData("0");

		yield return StartCoroutine(_api_get_stage_list.Request());

		if (!_api_get_stage_list.CheckResponseStatus()) {
			yield break;
		}

		bool eventquest = false;

		foreach(Hashtable stage in _api_get_stage_list.StageList) {
			if(int.Parse(stage["quest_cnt"].ToString()) > 0) {
				eventquest = true;
			}
		}

		// With no quests there, the area with id "0" is removed. finalArea ends as the id of the
		// last area in list order, or "1" for an empty list, and replaces an ActiveAreaNo of "0".
		// Example: ids 0,1,2,3 give finalArea "3".
		if(!eventquest) {
			Hashtable eventArea = null;

			string finalArea = "1";

			foreach(Hashtable area in area_list) {
				if(area["area_id"].ToString() == "0") {
					eventArea = area;
				}

				finalArea = area["area_id"].ToString();
			}

			if(eventArea != null) {
				area_list.Remove(eventArea);
			}

			if(GameManager.playerStatus.ActiveAreaNo == "0") {
				GameManager.playerStatus.ActiveAreaNo = finalArea;
			}
		}

		// The last matching area wins; if no id matches, this_area keeps its earlier value.
		for(int i = 0; i < area_list.Count; i++) {
			if(area_list[i]["area_id"].ToString() == GameManager.playerStatus.ActiveAreaNo) {
				this_area = area_list[i];
			}
		}

		// The bound stops one short of the end so that i + 1 stays in range. Clearing
		// areaFinalQuest inside the match means the area advances by at most one step. Example:
		// active "2" with areas 1,2,3 becomes area 3 and ActiveAreaNo "3".
		for(int i = 0; i < area_list.Count - 1; i++) {
			if(area_list[i]["area_id"].ToString() == GameManager.playerStatus.ActiveAreaNo && QuestData.areaFinalQuest) {
				QuestData.areaFinalQuest = false;
				this_area = area_list[i + 1];
				GameManager.playerStatus.ActiveAreaNo = this_area["area_id"].ToString();
			}
		}

		// The same stage-list component is reused, now for the resolved area.
		_api_get_stage_list.SetPostData(GameManager.playerStatus.ActiveAreaNo);

		yield return StartCoroutine(_api_get_stage_list.Request());

		if (!_api_get_stage_list.CheckResponseStatus()) {
			yield break;
		}

		stage_list = _api_get_stage_list.StageList;

		// Starts the download chain; the coroutine goes on to destroy the stage-list component
		// while the chain runs through callbacks.
		GetAreaPrefab();

		Destroy(_api_get_stage_list);
	}

	/// <summary>
	/// Chain order: area bundle for the active area, area textures for all areas, area list
	/// textures, map texture for the active area, stage textures, quest textures, then EndDownload.
	/// Each step subscribes the next handler before it starts its own download.
	/// </summary>
	private void GetAreaPrefab() {
		List<string> area_id_list = new List<string>();
		area_id_list.Add(GameManager.playerStatus.ActiveAreaNo);
		ads.OnFinishDownloadAreaAssetBundles += GetAreaTexture;
		ads.DownloadAreaAssetBundlesFromLocal(area_id_list);
	}

	private void GetAreaTexture() {
		List<string> area_id_list = new List<string>();
		foreach (Hashtable area in area_list) {
			area_id_list.Add(area["area_id"].ToString());
		}
		ads.OnFinishDownloadTextureAreaAssetBundles += GetAreaListTexture;
		ads.DownloadTextureAreaAssetBundlesFromLocal(area_id_list);
	}

	private void GetAreaListTexture() {
		List<string> area_id_list = new List<string>();
		foreach (Hashtable area in area_list) {
			area_id_list.Add(area["area_id"].ToString());
		}
		ads.OnFinishDownloadTextureAreaListAssetBundles += GetAreaMapTexture;
		ads.DownloadTextureAreaListAssetBundlesFromLocal(area_id_list);
	}

	private void GetAreaMapTexture() {
		List<string> area_id_list = new List<string>();
		area_id_list.Add(GameManager.playerStatus.ActiveAreaNo);
		
		ads.OnFinishDownloadTextureAreaMapAssetBundles += GetStageTexture;
		ads.DownloadTextureAreaMapAssetBundlesFromLocal(area_id_list);
	}

	private void GetStageTexture() {
		List<string> stage_id_list = new List<string>();
		foreach (Hashtable stage in stage_list) {
			stage_id_list.Add(stage["stage_id"].ToString());
		}
		ads.OnFinishDownloadTextureStageAssetBundles += GetQuestTexture;
		ads.DownloadTextureStageAssetBundlesFromLocal(stage_id_list);
	}

	private void GetQuestTexture() {
		List<string> quest_id_list = new List<string>();
		// Builds the fixed quest texture ids "1" through "15", since the loop stops before 16.
		for (int i = 1; i < 16; i++) {
			quest_id_list.Add(i.ToString());
		}
		ads.OnFinishDownloadTextureQuestAssetBundles += EndDownload;
		ads.DownloadTextureQuestAssetBundlesFromLocal(quest_id_list);
	}

	/// <summary>
	/// Area data is set before stage data. Load(1) is then called and the candles start.
	/// </summary>
	private void EndDownload() {
		SetAreaData();
		SetStageData();

		Load(1);

		foreach(ParticleSystem particle in candle) {
			particle.Play();
		}
	}

	private void EndAppearAnimation() {
		StartCoroutine(WaitLoad());
	}

	/// <summary>
	/// Polls once per frame end until load turns true, then waits out the loading fade before
	/// making any selection.
	/// </summary>
	IEnumerator WaitLoad() {
		while (!load) {
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForSeconds(staticObject.loadingManager.fade.duration);

		// The event-quest request is cleared as it is used, and the first stage is opened.
		if(GameManager.selectEventQuest) {
			GameManager.selectEventQuest = false;
			SelectStage(stage_datas[0] as UIStageData);
		} else {
			UIStageData before_selected = null;
			UIStageData new_stage = null;

			// If several stages match the active stage id, the last one wins; the same holds for
			// isNew in the loop below.
			foreach(UIData stage in stage_datas) {
				UIStageData stage_data = stage as UIStageData;
				if(stage_data.stageId == GameManager.playerStatus.ActiveStageNo) {
					before_selected = stage_data;
				}
			}

			foreach(UIData stage in stage_datas) {
				UIStageData stage_data = stage as UIStageData;
				if(stage_data.isNew) {
					new_stage = stage_data;
				}
			}

			// Priority runs new stage first, then the first-open effect (show the area list and
			// make the first stage active), then the previously active stage. If none applies,
			// nothing is selected.
			if(new_stage != null) {
				SelectStage(new_stage);
			} else if(quest_first_open_flag) {
				ClickBlueEye();
				GameManager.playerStatus.ActiveStageNo = (stage_datas[0] as UIStageData).stageId;
			} else if (before_selected != null) {
				SelectStage(before_selected);
			}
		}
	}

	/// <summary>
	/// One UIAreaData per area with listId equal to the index. presentArea shows the area matching
	/// ActiveAreaNo, while areaStatus starts on the first area.
	/// </summary>
	private void SetAreaData() {
		area_datas = new UIData[area_list.Count];
		for(int i = 0; i < area_datas.Length; i++) {
			UIAreaData area_data = new UIAreaData();
			area_data.SetData(area_list[i]);
			area_datas[i] = area_data;
			area_datas[i].listId = i;

			if(area_data.areaId == GameManager.playerStatus.ActiveAreaNo) {
				presentArea.SetData(area_data);
			}
		}
		circleList.SetData(areaPrefab, area_datas, 0, false);
		circleList.SetBackButton("Btn_QuestMenu", "s403_s2_btn_worldselect");
		areaStatus.SetData(area_datas[0]);
	}

	private void SetStageData() {
		stage_datas = new UIData[stage_list.Count];
		for(int i = 0; i < stage_datas.Length; i++) {
			UIStageData stage_data = new UIStageData();
			stage_data.SetData(stage_list[i]);
			stage_datas[i] = stage_data;
			stage_datas[i].listId = i;
		}

		// The active area's background object and all stage data are handed to the loader, which
		// lays out the area map.
		GameObject backGround = AssetManager.AssetLoad(4, GameManager.playerStatus.ActiveAreaNo, 1);
		area.LoadAreaMaps(backGround, stage_datas);
	}

	/// <summary>
	/// The selected circle item is either a quest or an area. For a quest, Btn_OK is drawn blue or
	/// gray by comparing its AP cost with MaxStamina; example: cost 30 against max 25 gives gray.
	/// </summary>
	private void ChangeSnapItem() {
		UICircleItem item = circleList.selectedItem;

		UICircleArea area = item as UICircleArea;
		UICircleQuest quest = item as UICircleQuest;

		if (quest != null) {
			snapQuestData = quest.questData;
			snapQuestId = snapQuestData.questId;
			
			questStatus.SetByQuestData(snapQuestData);

			if(int.Parse(snapQuestData.comsumptionAp) > int.Parse(GameManager.playerStatus.MaxStamina)) {
				UIUtils.GrayOutButton(btn_ok, ButtonSize.BIG, ButtonColor.GRAY);
			} else {
				UIUtils.GrayOutButton(btn_ok, ButtonSize.BIG, ButtonColor.BLUE);
			}
		} else if (area != null) {
			snapAreaId = area.areaData.areaId;
			
			areaStatus.SetData(area.areaData);
		}
	}

	// 右側ステージ選択時処理
	private void SelectStage(UIStageData stage_data) {
		// The request starts only with listState 0, no request in flight (onClicked) and scene
		// state 1.
		if(circleList.listState != 0) {
			return;
		}

		if (onClicked) {
			return;
		}

		if (state != 1) {
			return;
		}

		StartCoroutine(GetQuestAPI(stage_data.stageId));
		// Records which stage row was chosen; Btn_OK uses it to tell whether this is the area's
		// last stage.
		stageListId = stage_data.listId;
	}

	// 右側ステージ選択時処理
	IEnumerator GetQuestAPI(string stageId) {
		// onClicked blocks further SelectStage calls until the request finishes; it is cleared
		// only on the success path at the end.
		onClicked = true;

		_api_get_quest_list.SetPostData(stageId);

		yield return StartCoroutine(_api_get_quest_list.Request());

		if (!_api_get_quest_list.CheckResponseStatus()) {
			yield break;
		}

		quest_list = _api_get_quest_list.QuestList;

		// An empty quest list leaves ActiveStageNo unchanged and shows the 12013 error dialog
		// instead of the list.
		if(_api_get_quest_list.QuestList.Count > 0) {
			GameManager.playerStatus.ActiveStageNo = stageId;

			ShowQuest();
		} else {
			OkDialog("expireTime", "ERROR_12013_TITLE", "ERROR_12013", string.Empty);
		}

		onClicked = false;
	}

	/// <summary>
	/// Builds one UIQuestData per quest, uses the event prefab when the active area is "0", points
	/// the back button at stage select and enters state 3.
	/// </summary>
	private void ShowQuest() {
		
		UIData[] datas = new UIData[quest_list.Count];
		for(int i = 0; i < datas.Length; i++) {
			UIQuestData quest_data = new UIQuestData();
			quest_data.SetData(quest_list[i]);
			datas[i] = quest_data;
			datas[i].listId = i;
		}

		if(GameManager.playerStatus.ActiveAreaNo == "0") {
			circleList.SetData(eventquestPrefab, datas, 0, true);
		} else {
			circleList.SetData(questPrefab, datas, 0, true);
		}
		circleList.SetBackButton("Btn_SelectStage", "s403_s3_btn_stageselect");
		questStatus.SetData(datas[0]);

		MoveToState(3);
	}

	/// <summary>
	/// All buttons are ignored unless the circle list is shown.
	/// </summary>
	protected override void ButtonAction(GameObject btn) {
		if(circleList.listState != UICircleListState.SHOW) {
			return;
		}

		switch(btn.name) {
			case "Btn_OK":
				// In state 2, picking another area stores it and reloads this scene so GetStageApi
				// runs for it; the same area just hides the list and returns to state 1.
				if(state == 2) {
					if(GameManager.playerStatus.ActiveAreaNo != snapAreaId) {
						GameManager.playerStatus.ActiveAreaNo = snapAreaId;
						GotoScene("QuestStageSelect", true);
					} else {
						circleList.Hide();
						MoveToState(1);
					}
				} else if(state == 3) {
					// areaFinalQuest is set when all four hold: the chosen stage is the last in
					// stage_list, main_clear is at least main_total minus one (example: total 10,
					// clear 9), the last stage's all_quest_cnt equals the number of quests
					// returned, and the quest has listId 0. GetStageApi reads the flag on the next
					// load.
					GameManager.playerStatus.ActiveQuestNo = snapQuestId;
					QuestData.areaFinalQuest = false;

					if(stageListId == stage_list.Count-1 && int.Parse(this_area["main_total"].ToString()) - 1 <= int.Parse(this_area["main_clear"].ToString())
						 && int.Parse(stage_list[stage_list.Count-1]["all_quest_cnt"].ToString()) == quest_list.Count
						 && snapQuestData.listId == 0) {
						QuestData.areaFinalQuest = true;
					}

					// Checks run in order (stamina, character box, item box), and each failing
					// check opens its popup and stops; example: stamina 20 against cost 25 opens
					// the cure popup.
					if(int.Parse(GameManager.playerStatus.StaminaVal) < int.Parse(snapQuestData.comsumptionAp)) {
						CureStaminaPopup();
						return;
					}

					if(GameManager.playerStatus.CharacterNum >= int.Parse(GameManager.playerStatus.MaxCharacter)) {
						NeedMonsterBoxExpand();
						return;
					}

					if(GameManager.playerStatus.AccessoryNum >= int.Parse(GameManager.playerStatus.MaxItem)) {
						NeedItemBoxExpand();
						return;
					}

					QuestData.isEventQuest = snapQuestData.isEvent;

					GotoScene("QuestSupportSelect", true);
				}
				break;
			case "Btn_QuestMenu":
				GotoScene("QuestMenu", true);
				break;

			case "Btn_SelectWorld":
				GotoScene("QuestWorldSelect", true);
				break;
			case "Btn_SelectStage":
				circleList.Hide();
				circleList.SetBackButton("Btn_QuestMenu", "s403_s2_btn_worldselect");
				MoveToState(1);
				break;
		}
	}

	/// <summary>
	/// Toggles the area list: when hidden it loads the area data and enters state 2, and when shown
	/// it returns to state 1.
	/// </summary>
	public void ClickBlueEye() {
		switch(circleList.listState) {
			// 通常状態なら
			case UICircleListState.HIDE:
				circleList.SetData(areaPrefab, area_datas, 0, true);
				circleList.SetBackButton("Btn_QuestMenu", "s403_s2_btn_worldselect");
				MoveToState(2);
				break;
			// 変更状態なら
			case UICircleListState.SHOW:
				MoveToState(1);
				break;
		}
	}

	/// <summary>
	/// With zero crystals a local error 13003 is raised and no request is sent; otherwise the
	/// charge request runs and a buy sound and confirmation dialog follow on success.
	/// </summary>
	IEnumerator CureStaminaApi() {
		ApiChargeElement api_charge = gameObject.AddComponent<ApiChargeElement>();

		string crystal = GameManager.playerStatus.Crystal;
		int crystal_val = int.Parse(crystal); 

		if(crystal_val == 0) {
			api_charge.ErrorStatus = 13003;
			api_charge.CommonErrorHandler();
			yield break;
		}

		api_charge.SetPostData(0);

		yield return StartCoroutine(api_charge.Request());

		if (!api_charge.CheckResponseStatus()) {
			yield break;
		}

		GameManager.staticManager.audioController.SePlay(SE_TYPE.COMMON_BUY);

		OkDialog(string.Empty, "s403_p95_title_curestamina", "s403_p95_msg_curestamina", string.Empty);
	}

	/// <summary>
	/// ポップアップボタン押下時の処理
	/// </summary>
	/// <param name="flag"></param>
	/// <param name="action"></param>
	protected override void PopupAction(string flag, string action) {
		// Only a "yes" on CureStamina or NoCrystal acts; every other flag or answer closes the
		// popup.
		if(flag == "CureStamina" && action == "yes") {
			StartCoroutine(CureStaminaApi());
		} else if(flag == "NoCrystal" && action == "yes") {
			GotoScene("ShopMenu", true);
		} else {
			ClosePopup();
		}
	}

	private void PopupBack(int popupNum) {
		ClosePopup();
	}
}
