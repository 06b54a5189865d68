/*
 * Runs the shop menu. On start it retries unfinished purchases one by one before loading the
 * screen, and it handles buttons for buying crystals after an age check, curing stamina and
 * enlarging the monster or item box. The expand field records which action a popup was opened for
 * (0 stamina, 5 monster box, 4 item box), and ExpandBox and CannotExpandPopup read it later.
 * Server calls are API components added to this object and run as coroutines, and the request
 * coroutines stop when CheckResponseStatus fails.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopMenuMain : UIStateScene {
	private	int expand;

	//======================================================================
	//シーン内でのステート変更があった時の挙動を書く
	//======================================================================
	
	protected override void StateChange(int changedState){
	}

	//======================================================================
	//シーン終了時にセッションデータを取得 */
	//======================================================================
	
	override protected void SetSessionDataScene() {

	}
	
	//======================================================================
	//シーン終了時にセッションデータを取得　デバッグ時 */
	//======================================================================
	
	override protected void SetSessionDataDebugScene() {

	}

	//======================================================================
	//当画面が閉じられた時に送る値があれば記述 */
	//======================================================================
	
	protected override void CloseSessionDataScene(string nextSceneName) {

		//送る値を記述 */
		//フォーマット nextSceneName.Add("変数名", 値)

	}

	//======================================================================
	//起動時に呼ばれる処理　（破棄可能）　*/
	//======================================================================
	override protected void AwakeScene() {
		//課金履歴チェック。購入処理が中断されたアイテムを取得して一つずつ
		StartCoroutine(PurchaseRetry());
	}
	
	//======================================================================
	//初期化処理　（破棄可能） */
	//======================================================================
	
	override protected void StartScene() {

	}
	
	//======================================================================
	//毎回実行するアップデート処理　（破棄可能） */
	//======================================================================
	
	override protected void UpdateScene() {

	}
	
	IEnumerator PurchaseRetry() {
		PurchaseModel purchase_model = new PurchaseModel();
		// With no unfinished data (null or empty), no manager is created and Load(1) runs straight
		// away.
		List<System.Collections.Hashtable> purchase_list = purchase_model.GetPurchaseUnFinishedTransactionDataAll();
		if (null != purchase_list && 0 < purchase_list.Count) {
			//ポップアップ出さずにバックグラウンドで実行
			InAppPurchaseManager inAppPurchaseManager = this.gameObject.AddComponent<InAppPurchaseManager>();
			inAppPurchaseManager.Init();

			foreach (Hashtable data in purchase_list) {
				// Each retry is awaited before the next one starts, so transactions are retried in
				// list order and Load(1) waits for all of them.
				yield return StartCoroutine(inAppPurchaseManager.RunRetry(data));
			}
		}

		Load(1);
	}
	
	//======================================================================
	//ボタン挙動
	//======================================================================

	override protected void ButtonAction(GameObject btn) {

		switch (btn.name) {
			
		//ポップアップ系表示
		case "Btn_ManaPurchase":
			//ポップアップ表示
			ShowPopup(127, "s1001_p127_title_ageconfirm", string.Empty);
			break;
		case "Btn_Age1":
		case "Btn_Age2":
		case "Btn_Age3":
			//年齢確認 (127) の答えを送ってマナ購入へ
			StartCoroutine(ChangeAdultLv(int.Parse(btn.name.Substring(7))));
			break;
		case "Btn_CureStamina":
			// expand is set before the popup opens because the later Yes answer and the failure
			// message both read it.
			expand = 0;
			CureStaminaPopup();
			break;
		case "Btn_ExpandMonsterBox":
			expand = 5;
			ShowPopup(133, "s1001_p133_title_expandmonster", "s1001_p133_msg_expandmonster", GameManager.playerStatus.MaxCharacter, GameManager.MaxExpandBoxNum.ToString());
			break;
		case "Btn_ExpandItemBox":
			expand = 4;
			ShowPopup(133, "s1001_p133_title_expanditem", "s1001_p133_msg_expanditem", GameManager.playerStatus.MaxItem, GameManager.MaxExpandItemNum.ToString());
			break;
		case "Btn_Confirm":
			ClosePopup();
			break;
		case "Btn_ExpandNo":
			ClosePopup();
			break;
		case "Btn_ExpandYes":
			StartCoroutine(ExpandBox());
			break;
		}
	}

	//年齢確認API
	IEnumerator ChangeAdultLv(int age_type) {
		ApiChangeAdultLv api_adult = this.gameObject.AddComponent<ApiChangeAdultLv>();
		api_adult.SetPostData(age_type);
		yield return StartCoroutine(api_adult.Request());
		
		if(!api_adult.CheckResponseStatus()){
			yield break;
		}
		ClosePopup();
		GotoScene("ShopMana");
	}

	//box 上限拡大API
	IEnumerator ExpandBox() {
		ApiExpandMaxVal api_expand = this.gameObject.AddComponent<ApiExpandMaxVal>();
		// At least one crystal is needed to send the request. With none, the same error status
		// that CureStaminaApi uses for zero crystals goes to CommonErrorHandler instead.
		if (int.Parse(GameManager.playerStatus.Crystal) >= 1) {
			api_expand.SetPostData(expand);
			yield return StartCoroutine(api_expand.Request());
			
			if(!api_expand.CheckResponseStatus()){
				yield break;
			}
			GameManager.staticManager.audioController.SePlay(SE_TYPE.COMMON_BUY);
			// Only the dialog flag differs: the item box dialog is tagged "extend_item_box", while
			// the monster box dialog has an empty flag.
			if(expand == 5){ // 5 == モンスター拡大
				OkDialog(string.Empty, "s1001_p95_title_expandmonster", "s1001_p95_msg_expandmonster", string.Empty);
			}
			if(expand == 4){ // 4 == アイテム拡大
				OkDialog("extend_item_box", "s1001_p95_title_expanditem", "s1001_p95_msg_expanditem", string.Empty);
			}
			Destroy(api_expand);
		} else {
			api_expand.ErrorStatus = 13003;
			api_expand.CommonErrorHandler();
		}
	}
	
	//スタミナ回復
	IEnumerator CureStaminaApi() {
		ApiChargeElement api_charge = this.gameObject.AddComponent<ApiChargeElement>();
		// The checks run in order. No crystals reports the error, full stamina shows a notice
		// without calling the server, and only otherwise is the charge request sent with 0.
		if (int.Parse(GameManager.playerStatus.Crystal) == 0) {
			api_charge.ErrorStatus = 13003;
			api_charge.CommonErrorHandler();

		} else if(GameManager.playerStatus.MaxStamina == GameManager.playerStatus.StaminaVal) {
			//スタミナが最大値だったらここで止める
			OkDialog(string.Empty, "s1001_p95_title_fullstamina", "s1001_p95_msg_fullstamina", string.Empty);
		} else {
			api_charge.SetPostData(0);
			yield return StartCoroutine(api_charge.Request());
			
			if(!api_charge.CheckResponseStatus()){
				yield break;
			}
			GameManager.staticManager.audioController.SePlay(SE_TYPE.COMMON_BUY);
			OkDialog(string.Empty, "s1001_p95_title_curestamina", "s1001_p95_msg_curestamina", string.Empty);
			Destroy(api_charge);
		}
	}
	
	public void CannotExpandPopup() {
		//BOX拡張できない時に呼ばれる
		//Apiリクエストのエラーコードで分岐させる
		if(expand == 5){ // 5 == モンスター拡大
			OkDialog(string.Empty, "s1001_p95_title_expandmonster", "s1001_p95_msg_expandmonsterfail", string.Empty);
		}
		if(expand == 4){ // 4 == アイテム拡大
			OkDialog(string.Empty, "s1001_p95_title_expanditem", "s1001_p95_msg_expanditemfail", string.Empty);
		}	
	}
	
	//======================================================================
	//ポップアップ挙動
	//======================================================================

	override protected void PopupAction(string flag, string action) {
		
		// Only a "yes" to the "CureStamina" popup triggers a server call; every other flag or
		// answer just closes the popup.
		if (flag == "CureStamina" && action == "yes") {
			//スタミナ回復実行時
			StartCoroutine(CureStaminaApi());	
		} else {
			//全部キャンセルでok
			ClosePopup();
		}
	}
	
	/// <summary>
	/// Opens the same age confirmation popup as the Btn_ManaPurchase button.
	/// </summary>
	public void ShowAgePopup() {
		ShowPopup(127, "s1001_p127_title_ageconfirm", string.Empty);	
	}
	
	void PopupBack(int popupNum) {
		ClosePopup();
	}
	
}
