/*
 * Scene controller for one accessory or ingredient. It takes the item from the session's item
 * detail parameter, shows its status, and sells it one unit at a time. Btn_Sell opens a confirm
 * popup, and Btn_Yes runs Sell. Sell posts the item id with a count of 1 to the accessory or
 * material sell API, chosen by ItemType, then shows a popup with the price and the player's gold.
 * Btn_OK closes that popup and returns to AccessoryCatalog.
 */
using UnityEngine;
using System.Collections;

public class AccessoryDetailMain : UIStateScene {
	public UIItemStatus	status;
	private ItemData	item_data;

	//================================================================================
	// Scene内で利用するAPIの通信情報取得（派生Script用）
	//================================================================================
	protected override void 
	SetSessionDataScene (){ 
		// item_data is the only state that the display and the selling code read.
		item_data = SessionManager.GetItemDetailSceneParam ().item_infomation;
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
		backScene = "AccessoryCatalog";
	}
	
	protected override void StartScene() {
		status.SetByItemData (item_data);
		Load (1);
	}

	//売却API: 付加アイテムは ApiSellAccessory、素材は ApiSellMaterial (一つずつ)
	private IEnumerator Sell () {
		// onClicked stays set while the request is in flight and is cleared only after the result
		// popup has been shown.
		onClicked = true;
		Hashtable sell_data = new Hashtable ();
		sell_data.Add (item_data.ItemId, 1);
		string sell_price;
		// Any ItemType other than CATEGORY_ACCESSORY is sold through the material API.
		if (item_data.ItemType == UIitem.CATEGORY_ACCESSORY) {
			ApiSellAccessory	_api_sell_accessory	= gameObject.AddComponent<ApiSellAccessory>();
			_api_sell_accessory.SetPostData (sell_data);
			yield return StartCoroutine (_api_sell_accessory.Request ());
			if (_api_sell_accessory.CheckResponseStatus () == false) {
				yield break;
			}
			sell_price = _api_sell_accessory.apiResult.sell_price_sum;
			//装備していたモンスターから外れた
			if (_api_sell_accessory.apiResult.char_equip_removed_flg == "1") {
				staticObject.UpdateCharacterInfo ();
			}
			// sell_price is copied out before Destroy, because the result belongs to the component
			// being removed.
			Destroy (_api_sell_accessory);
		} else {
			ApiSellMaterial		_api_sell_material	= gameObject.AddComponent<ApiSellMaterial>();
			_api_sell_material.SetPostData (sell_data);
			yield return StartCoroutine (_api_sell_material.Request ());
			if (_api_sell_material.CheckResponseStatus () == false) {
				yield break;
			}
			sell_price = _api_sell_material.apiResult.sell_price_sum;
			Destroy (_api_sell_material);
		}
		staticObject.audioController.SePlay (SE_TYPE.COMMON_SELL);
		ShowPopup ((int)POPUP.SOLD_CONFIRM, "s515_p131_title_soldconfirm", Localize.Get ("s515_p131_msg_soldconfirm", sell_price, GameManager.playerStatus.Gold), "p95_btn_yes");
		onClicked = false;
	}

	protected override void UpdateScene() {
	}
	
	//================================================================================
	// ステートが遷移するタイミング(ステート遷移完了時に実行)
	//================================================================================
	protected override void StateChange(int changedState) {	
	}
	
	//================================================================================
	// ボタンが押された時 (売却の確認 130 と売却結果 131 のボタンも)
	//================================================================================
	protected override void ButtonAction(GameObject btn) {
		switch(btn.name) {
		case "Btn_Sell":
			ShowPopup ((int)POPUP.SELL_ACCESSORY, "s515_p130_title_sellaccessory", Localize.Get ("s515_p130_msg_sellaccessory", item_data.ItemName), "p96_btn_yes", "p96_btn_no");
			break;
		case "Btn_Yes":
			StartCoroutine (Sell ());
			break;
		case "Btn_No":
			ClosePopup ();
			break;
		case "Btn_OK":
			ClosePopup ();
			// The catalog re-requests the user items when it starts, so its counts are fetched
			// again after the sale.
			GotoScene ("AccessoryCatalog", true);
			break;
		}
	}
	
	//================================================================================
	// ポップアップのOKボタンが押された時
	//================================================================================
	protected override void PopupAction(string flag, string action) {
		ClosePopup ();
	}

	private void PopupBack (int popupNum) {
		ClosePopup ();
	}
}
