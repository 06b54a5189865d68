/*
 * Drives a two-step quest map picker that shares one circle list between a world view (state 1)
 * and an area view (state 2). On start it fetches the areas of the player's active world, loads
 * their textures from local asset bundles and then shows area items. The list's back button
 * fetches the world list, checks the active world against it, fetches areas again and, after two
 * chained texture loads, shows world items. ChangeSnapItem keeps the selected world or area id in
 * the snap fields, and the OK buttons copy that id into the player status before loading areas or
 * leaving for stage select.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestWorldSelectMain : UIStateScene {
	public GameObject worldPrefab;
	public UIWorldStatus worldStatus;
	public GameObject areaPrefab;
	public UIAreaStatus areaStatus;

	public UICircleList circleList;
	
	private List<Hashtable> world_list;
	private List<Hashtable> area_list;
	
	private string snapWorldId;
	private string snapAreaId;

	List<string> world_id_list = new List<string>();
	List<string> area_id_list = new List<string>();

	protected override void SetSessionDataScene() {
	}

	// デバッグ時の初期化設定など
	protected override void SetSessionDataDebugScene() {
	}

	protected override void CloseSessionDataScene(string nextSceneName) {
	}

	// 初期化
	protected override void AwakeScene() {
		
	}

	// 初期化後の実行関数
	protected override void StartScene() {
		Load(1);
		StartCoroutine(GetAreaData());
	}

	IEnumerator GetWorldAreaApi() {
		ApiGetWorldList _api_get_world_list = gameObject.AddComponent<ApiGetWorldList>();

		_api_get_world_list.SetPostData("0");

		yield return StartCoroutine(_api_get_world_list.Request());

		if (!_api_get_world_list.CheckResponseStatus()) {
			yield break;
		}

		world_list = _api_get_world_list.WorldList;

		world_id_list = new List<string>();
		foreach(Hashtable world in world_list) {
			world_id_list.Add(world["world_id"].ToString());
		}

		// A saved world missing from the server list resets world to "1" and area, stage and quest
		// to "0". For example, a saved "5" with returned ids {"1","2"} becomes "1".
		if(!world_id_list.Contains(GameManager.playerStatus.ActiveWorldNo)) {
			GameManager.playerStatus.ActiveWorldNo = "1";
			GameManager.playerStatus.ActiveAreaNo = "0";
			GameManager.playerStatus.ActiveStageNo = "0";
			GameManager.playerStatus.ActiveQuestNo = "0";
		}

		ApiGetAreaList _api_get_area_list = gameObject.AddComponent<ApiGetAreaList>();

		_api_get_area_list.SetPostData(GameManager.playerStatus.ActiveWorldNo);

		yield return StartCoroutine(_api_get_area_list.Request());

		if (!_api_get_area_list.CheckResponseStatus()) {
			yield break;
		}

		area_list = _api_get_area_list.AreaList;

		area_id_list = new List<string>();
		foreach(Hashtable world in area_list) {
			area_id_list.Add(world["area_id"].ToString());
		}

		// SetWorldData runs only when both chained downloads have finished: world textures first,
		// then world-list textures, then DownloadEnd.
		GetWorldTexture();

		Destroy(_api_get_area_list);
		Destroy(_api_get_world_list);

		// When GamePlayMode equals 2, area "1" is set and the scene jumps straight to
		// QuestStageSelect. The texture downloads started just above keep running.
		if(GameManager.GamePlayMode == 2) {
			GameManager.playerStatus.ActiveAreaNo = "1";
			GotoScene("QuestStageSelect", true);
			yield break;
		}
	}

	private void GetWorldTexture() {
		ads.OnFinishDownloadTextureWorldAssetBundles += GetWorldListTexture;
		ads.DownloadTextureWorldAssetBundlesFromLocal(world_id_list);
	}

	private void GetWorldListTexture() {
		ads.OnFinishDownloadTextureWorldListAssetBundles += DownloadEnd;
		ads.DownloadTextureWorldListAssetBundlesFromLocal(world_id_list);
	}

	private void DownloadEnd() {
		SetWorldData();
		Load(1);
	}

	private void SetWorldData() {
		UIData[] datas = new UIData[world_list.Count];
		for(int i = 0; i < datas.Length; i++) {
			UIWorldData world_data = new UIWorldData();
			world_data.SetData(world_list[i]);
			datas[i] = world_data;
			// listId is the index into world_list, so a list position maps back to its source
			// Hashtable.
			datas[i].listId = i;
		}
		circleList.SetData(worldPrefab, datas, 0, true);
		circleList.SetBackButton("Btn_QuestMenu", "s402_s1_btn_questmenu");
		// Needs at least one world; an empty world_list throws here.
		worldStatus.SetData(datas[0]);
		// State 1 is entered only when the inherited load flag is true.
		if(load) {
			MoveToState(1);
		}
	}

	IEnumerator GetAreaData() {
		// Until GetWorldAreaApi has run, world_id_list is empty. The first call from StartScene
		// therefore always takes this branch and sets the active world to "1".
		if(!world_id_list.Contains(GameManager.playerStatus.ActiveWorldNo)) {
			GameManager.playerStatus.ActiveWorldNo = "1";
			GameManager.playerStatus.ActiveAreaNo = "0";
			GameManager.playerStatus.ActiveStageNo = "0";
			GameManager.playerStatus.ActiveQuestNo = "0";
		}

		// onClicked is true while the area request is in flight and is cleared only after a
		// successful response.
		onClicked = true;
		
		ApiGetAreaList _api_get_area_list = gameObject.AddComponent<ApiGetAreaList>();

		_api_get_area_list.SetPostData(GameManager.playerStatus.ActiveWorldNo);

		yield return StartCoroutine(_api_get_area_list.Request());

		if (!_api_get_area_list.CheckResponseStatus()) {
			yield break;
		}

		area_list = _api_get_area_list.AreaList;

		Destroy(_api_get_area_list);

		onClicked = false;
		GetAreaTexture();
	}

	/// <summary>
	/// The id list is rebuilt from the new area_list, so textures match the world just requested.
	/// </summary>
	private void GetAreaTexture() {
		area_id_list = new List<string>();
		foreach (Hashtable area in area_list) {
			area_id_list.Add(area["area_id"].ToString());
		}
		ads.OnFinishDownloadTextureAreaAssetBundles += GetAreaListTexture;
		ads.DownloadTextureAreaAssetBundlesFromLocal(area_id_list);
	}

	private void GetAreaListTexture() {
		ads.OnFinishDownloadTextureAreaListAssetBundles += SetAreaData;
		ads.DownloadTextureAreaListAssetBundlesFromLocal(area_id_list);
	}

	private void SetAreaData() {
		UIData[] datas = new UIData[area_list.Count];
		for(int i = 0; i < datas.Length; i++) {
			UIAreaData area_data = new UIAreaData();
			area_data.SetData(area_list[i]);
			datas[i] = area_data;
			datas[i].listId = i;
		}
		circleList.SetData(areaPrefab, datas, 0, true);
		circleList.SetBackButton("Btn_SelectWorld", "s402_s2_btn_worldselect");
		// Needs at least one area; an empty area_list throws here.
		areaStatus.SetData(datas[0]);
		MoveToState(2);
	}

	protected override void UpdateScene() {

	}

	protected override void StateChange(int changedState) {
		
	}

	protected override void PopupAction(string flag, string action) {

	}

	protected override void ButtonAction(GameObject btn) {
		// Buttons are ignored unless the circle list is in the SHOW state.
		if(circleList.listState != UICircleListState.SHOW) {
			return;
		}

		switch(btn.name) {
			//ワールド選択のOK
			case "Btn_World_Ok":
				// Choosing a different world sets area and quest to "1" and leaves the stage as it
				// is. Both branches then reload the areas for the active world.
				if(snapWorldId != GameManager.playerStatus.ActiveWorldNo) {
					GameManager.playerStatus.ActiveWorldNo = snapWorldId;
					GameManager.playerStatus.ActiveAreaNo = "1";
					GameManager.playerStatus.ActiveQuestNo = "1";
					StartCoroutine(GetAreaData());
				} else {
					StartCoroutine(GetAreaData());
				}
				break;

			//エリア選択のOK
			case "Btn_Area_Ok":
				// Ignored until an area item has been selected.
				if(!string.IsNullOrEmpty(snapAreaId)) {
					GameManager.playerStatus.ActiveAreaNo = snapAreaId;
					GotoScene("QuestStageSelect", true);
				}
				break;

			case "Btn_SelectWorld":
				StartCoroutine(GetWorldAreaApi());
				break;
			case "Btn_QuestMenu":
				GotoScene("QuestMenu", true);
				break;
		}
	}

	private void ChangeSnapItem() {
		UICircleItem item = circleList.selectedItem;

		// The type of the selected item decides which snap id and status panel are updated. Any
		// other item type changes nothing.
		UICircleWorld world = item as UICircleWorld;
		UICircleArea area = item as UICircleArea;

		if (world != null) {
			snapWorldId = world.worldData.worldId;

			worldStatus.SetData(world.worldData);
		}

		if(area != null) {
			snapAreaId = area.areaData.areaId;

			areaStatus.SetData(area.areaData);
		}
	}
}
