/*
 * Acts as the hub scene for accessories. On start it requests the player's items. If the response
 * is good, it loads the scene in state 1 and then requests thumbnail bundles for the returned
 * accessory and ingredient ids. Its buttons open the equip, recipe, catalog and shop scenes, and a
 * Retry popup repeats the item request.
 */
using UnityEngine;
using System.Collections;

public class AccessoryMenuMain : UIStateScene {
	
	//=====================================a===========================================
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
	}
	
	protected override void StartScene() {
		StartCoroutine (UpdateItemInfo ());
	}

	private IEnumerator UpdateItemInfo () {
		// A new request component is added to this GameObject on every run. The equip and recipe
		// scenes reached from here read their accessory list from ApiGetUserItem.ItemList.
		ApiGetUserItem		_api_get_user_item		= gameObject.AddComponent<ApiGetUserItem>();
		yield return StartCoroutine (_api_get_user_item.Request ());
		// On a failed response nothing is loaded and no thumbnails are requested. The Retry popup
		// flag restarts this coroutine.
		if (_api_get_user_item.CheckResponseStatus () == false) {
			yield break;
		}
		Load (1);

		// Thumbnails are requested after Load(1), using the static id lists on ApiGetUserItem.
		staticObject.assetBundleManager.DownloadThumbnailAccessoryAssetBundlesFromLocal (ApiGetUserItem.AccessoryIdList);
		staticObject.assetBundleManager.DownloadThumbnailIngredientAssetBundlesFromLocal (ApiGetUserItem.IngredientIdList);
	}

	protected override void UpdateScene() {
	}
	
	//================================================================================
	// ステートが遷移するタイミング(ステート遷移完了時に実行)
	//================================================================================
	protected override void StateChange(int changedState) {	
	}
	
	//================================================================================
	// ボタンが押された時
	//================================================================================
	protected override void ButtonAction(GameObject btn) {
		// Buttons are matched by GameObject name, and any other name does nothing. Every listed
		// target is opened with true as the second argument.
		switch(btn.name) {
		case "Btn_Equip":
			GotoScene ("AccessoryEquip", true);
			break;
		case "Btn_Create":
			GotoScene ("AccessoryRecipe", true);
			break;
		case "Btn_Catalog":
			GotoScene ("AccessoryCatalog", true);
			break;
		case "Btn_Expand":
			GotoScene ("ShopMenu", true);
			break;
		}
	}
	
	//================================================================================
	// ポップアップのOKボタンが押された時
	//================================================================================
	protected override void PopupAction(string flag, string action) {
		if (flag == "Retry") {
			StartCoroutine (UpdateItemInfo ());
		}
	}
}
