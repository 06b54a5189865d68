/*
 * Loads the support-user list, shows it as a thumbnail grid and passes the chosen support on to
 * the party-selection scene. After the list is laid out, square icons for each distinct character
 * id are downloaded, and EndIconLoad then shows the list and calls Load(1). SelectSupport stores
 * the choice, and CloseSessionDataScene writes it into the QuestPartySelect scene parameter. In
 * GamePlayMode 2 the first result is chosen at once and no list is built.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuestSupportSelectMain : UIStateScene {
	public UIThumList supportList;
	public GameObject supportPrefab;

	private ApiGetUserList.ApiGetUserListResult selectedSupport;

	protected override void SetSessionDataScene() {
		// Places the page arrows on the left and right anchors, moves the page number off screen
		// and nudges the grid up.
		supportList.SetArrow(UIAnchor.Side.Left, UIAnchor.Side.Right, new Vector3(50f, 30f, 0f), new Vector3(-50f, 30f, 0f));
		supportList.SetPageNumPosition(new Vector3(0f, -1000f, 0f));
		supportList.thumGrid.transform.localPosition = new Vector3(0f, 19f, 0f);
	}

	// デバッグ時の初期化設定など
	protected override void SetSessionDataDebugScene() {
	}

	protected override void CloseSessionDataScene(string nextSceneName) {
		SessionData.QuestPartySelectSceneParam param = SessionManager.GetQuestPartySelectSceneParam();
		// selectedSupport is null here if the scene closes before SelectSupport ran.
		param.data = selectedSupport;
		SessionManager.SetQuestPartySelectSceneParam(param);
	}

	protected override void AwakeScene() {
		
	}

	protected override void StartScene() {
		StartCoroutine(ApiSupportUserList());
	}

	protected override void UpdateScene() {

	}

	protected override void StateChange(int changedState) {
		
	}

	IEnumerator ApiSupportUserList() {
		ApiGetUserList _api_get_user_list = gameObject.AddComponent<ApiGetUserList>();

		yield return StartCoroutine(_api_get_user_list.Request());

		if (!_api_get_user_list.CheckResponseStatus()) {
			yield break;
		}

		if (GameManager.GamePlayMode == 2) {
			// Picks the first returned user without showing the list.
			SelectSupport(_api_get_user_list.apiResultList[0]);
			yield break;
		}

		List<ApiGetUserList.ApiGetUserListResult> support_player_list = _api_get_user_list.apiResultList;
		UIData[] datas = new UIData[support_player_list.Count];
		for(int i = 0; i < datas.Length; i++) {
			// Each result is stored directly as list data, with listId set to its index.
			datas[i] = support_player_list[i];
			datas[i].listId = i;
		}
		supportList.SetGridData(supportPrefab, datas, gameObject, 2, 3, 470, -140);
		supportList.SetListNumber(4, 0, 0, string.Empty);
		Destroy(_api_get_user_list);

		List<string> characterList = new List<string>();

		// Contains keeps each character id once, so shared characters are downloaded a single
		// time.
		foreach(ApiGetUserList.ApiGetUserListResult support in support_player_list) {
			if(!characterList.Contains(support.character_id)) {
				characterList.Add(support.character_id);
			}
		}

		AssetBundleManager assetBundleManager = gameObject.AddComponent<AssetBundleManager>();
		assetBundleManager.OnFinishDownloadIconCharacterSquareAssetBundles += EndIconLoad;
		assetBundleManager.DownloadIconCharacterSquareAssetBundlesFromLocal(characterList);
	}

	void EndIconLoad() {
		supportList.ShowList();

		Load(1);
	}

	/// <summary>
	/// Plays the decide sound, stores the choice for CloseSessionDataScene and leaves for
	/// QuestPartySelect.
	/// </summary>
	private void SelectSupport(ApiGetUserList.ApiGetUserListResult data) {
		staticObject.audioController.SePlay(SE_TYPE.COMMON_DECIDE_BUTTON);
		selectedSupport = data;

		GotoScene("QuestPartySelect", true);
	}

	/// <summary>
	/// リストが空の場合、メッセージをいれる
	/// </summary>
	private void EmptyDataList() {
		supportList.message.text = string.Empty;
	}

	protected override void ButtonAction(GameObject btn) {
	
	}

	protected override void PopupAction(string flag, string action) {
		ClosePopup();
	}

	private void PopupBack(int popupNum) {
		ClosePopup();
	}
}
