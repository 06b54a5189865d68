/*
 * Scene controller that shows the player's accessories, followed by ingredient items, in a grid.
 * On start it adds an ApiGetUserItem component, waits for its request, and reads the item list
 * that the type exposes statically. From that list it builds the UIData array, giving each entry
 * its position as listId. Once the grid is filled it calls Load(1), and StateChange shows the list
 * when state 1 arrives. Tapping an entry goes to the item detail through MovetoItemDetail, and
 * every popup is simply closed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AccessoryCatalogMain : UIStateScene {
	public UIThumList	itemList;
	public GameObject	itemPrefab;
	private UIData[]	item_datas;

	//================================================================================
	// Scene内で利用するAPIの通信情報取得（派生Script用）
	//================================================================================
	protected override void 
	SetSessionDataScene (){ 
	}
	
	
	//================================================================================
	// Scene内で利用するAPIの通信情報取得（デバッグ用・派生Script用）
	//================================================================================
	#region Debug Function
	protected override void SetSessionDataDebugScene () {
	}
	#endregion
	
	
	//================================================================================
	// このSceneの終了直前に行う内容
	//================================================================================
	protected override void 
	CloseSessionDataScene (string nextSceneName){ 
	}
	
	
	// ------------------------------------------- //
	// Sceneの中で必ず実行する処理
	// ------------------------------------------- //
	
	//Sceneの開始と同時に開始
	protected override void AwakeScene() {
		backScene = "AccessoryMenu";
	}
	
	protected override void StartScene() {
		// The coroutine is started rather than waited on, so StartScene returns at once and the
		// grid is filled only when the request completes.
		StartCoroutine (UpdateItemInfo ());
	}

	//所持数を取り直して、付加アイテム・素材の一覧を作る
	private IEnumerator UpdateItemInfo () {
		ApiGetUserItem		_api_get_user_item		= gameObject.AddComponent<ApiGetUserItem>();
		yield return StartCoroutine (_api_get_user_item.Request ());
		// On a failed response the coroutine stops here, so the grid is never set and Load(1) is
		// never reached.
		if (_api_get_user_item.CheckResponseStatus () == false) {
			yield break;
		}
		// ItemList is read through the type, not through the instance, so the data stays readable
		// after this component is destroyed.
		Destroy (_api_get_user_item);

		// Accessories come first and ingredients after them. With 3 accessories and 2 ingredients,
		// the accessories get listIds 0 to 2 and the ingredients 3 and 4.
		List<ItemData> items = new List<ItemData> (UIitem.GetPlayerAccessoryData (ApiGetUserItem.ItemList).ToArray ());
		items.AddRange (UIitem.GetPlayerIngredientData (ApiGetUserItem.ItemList));
		item_datas = new UIData[items.Count];
		for (int i = 0; i < item_datas.Length; i++) {
			item_datas [i] = items [i];
			// ItemData is a class, so listId is written on the same objects that items holds.
			item_datas [i].listId = i;
		}
		itemList.SetGridData (itemPrefab, item_datas, gameObject, 2, 4, 464, -110);
		// MaxItem is held as a string and parsed here; a non-numeric value throws and ends the
		// coroutine before Load(1).
		itemList.SetListNumber (1, GameManager.playerStatus.AccessoryNum, int.Parse (GameManager.playerStatus.MaxItem), Localize.Get ("AccessoryNum"));
		Load (1);
	}

	protected override void UpdateScene() {
	}
	
	//================================================================================
	// ステートが遷移するタイミング(ステート遷移完了時に実行)
	//================================================================================
	protected override void StateChange(int changedState) {
		if (changedState == 1) {
			itemList.ShowList ();
		}
	}
	
	//================================================================================
	// リストのデータが無い時の処理
	//================================================================================
	private void EmptyDataList() {
		itemList.message.text = Localize.Get ("s514_s1_msg_emptylist");
	}
	
	//================================================================================
	// 付加アイテム・素材をタップした時: 詳細へ
	//================================================================================
	private void SelectAccessory (AccessoryData data) {
		MovetoItemDetail (data);
	}

	private void SelectItem (ItemData data) {
		MovetoItemDetail (data);
	}
	
	//================================================================================
	// ボタンが押された時
	//================================================================================
	protected override void ButtonAction(GameObject btn) {
	}
	
	//================================================================================
	// ポップアップのOKボタンが押された時
	//================================================================================
	protected override void PopupAction(string flag, string action) {
		// flag and action are ignored; any popup action only closes the popup.
		ClosePopup ();
	}
}
