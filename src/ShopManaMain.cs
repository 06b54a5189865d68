/*
 * Lists crystal products fetched from the server and buys one through an InAppPurchaseManager
 * added to this object. AwakeScene sets up the manager, restores a transaction when one is
 * reported, and starts loading the list. SelectShopItem stores the chosen item in selectdata,
 * which acts as a lock: the buttons stay locked and the list stays hidden until PurchaseEnd,
 * PurchaseCancel, PopupAction or, conditionally, Reverse clears it and calls BtnPurchaseON. On
 * completion the bought crystal counts are added to the player's status. Two help buttons show
 * category help text in a scroll popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopManaMain : UIStateScene {
	public UIThumList list;
	public GameObject manaPrefab;
	private HelpInformationModel helpModel = new HelpInformationModel();
	List<System.Collections.Hashtable> help_data;
	
	public InAppPurchaseManager inAppPurchaseManager;
	private ApiGetCrystalListResult apiResult;
	private ApiGetCrystalListResult.Data selectdata;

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
	//ステート毎に変更される挙動
	//======================================================================
	
	protected override void StateChange(int changedState){
	}
	
	//======================================================================
	//起動時に呼ばれる処理　（破棄可能）　*/
	//======================================================================
	override protected void AwakeScene() {
		//バックグラウンドで動く課金用メッセージ管理マネージャー
		inAppPurchaseManager = this.gameObject.AddComponent<InAppPurchaseManager>();
		inAppPurchaseManager.Init();
		// The transaction is restored only when CheckTransaction reports one; the product list
		// request starts either way.
		if (inAppPurchaseManager.CheckTransaction()) {
			inAppPurchaseManager.RestoreTransaction();
		}

		//課金メニューをサーバーから取得
		StartCoroutine(GetPurchaseList());
		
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
	
	IEnumerator GetPurchaseList() {
		ApiGetCrystalList api_crystal = this.gameObject.AddComponent<ApiGetCrystalList>();
		yield return StartCoroutine(api_crystal.Request());
		
		// On a failed status the coroutine stops before Load(1), so the list is never built or
		// shown.
		if(!api_crystal.CheckResponseStatus()){
				yield break;
		}
		apiResult = api_crystal.apiResult;
		
		//一覧表示
		var datas = new UIData[apiResult.list.Count];
		// Each entry's listId is its index in the server list; for example, the third product gets
		// listId 2.
		for (int i = 0; i < datas.Length; i++) {
			datas[i] = apiResult.list[i];
			datas[i].listId = i;
		}
		
		list.thumGrid.transform.localPosition = new Vector3(0, 20, 0);
		list.SetListNumber(4, 0, 0, string.Empty);
		list.SetArrow(UIAnchor.Side.Left, UIAnchor.Side.Right, new Vector3(50,30,0), new Vector3(-50,30,0));
		list.pageNum.GetComponent<UIWidget>().alpha = 0;
		list.HideSortButton(true);
		list.SetGridData(manaPrefab, datas, this.gameObject, 2, 4, 464, -110); // 枠X、枠Y、実体w、実体h
		
		list.ShowList();
		
		Load(1);
	}
	
	/// <summary>
	/// selectdata doubles as the busy flag: a second tap while it is set is ignored until one of
	/// the reset paths sets it back to null.
	/// </summary>
	private void SelectShopItem(ApiGetCrystalListResult.Data data) {
		//多重処理防止
		if (selectdata == null) {
			//クリスタルの購入を行う
			selectdata = data;
			
			//ロックかける処理を追加
			BtnPurchaseOFF();
			
			// Each delegate is set to null before its handler is added, so repeated purchases
			// leave exactly one handler of each kind instead of stacking calls.
			inAppPurchaseManager.AppOnCompletePurchase = null;

			inAppPurchaseManager.AppOnCompletePurchase += new InAppPurchaseManager.DelegateOnCompletePurchase(ShowCompletePurchaseDialog);
			//課金処理が正常に終わればボタンは有効になるように
			inAppPurchaseManager.onReturn = null;
			inAppPurchaseManager.onReturn += new InAppPurchaseManager.DelegateOnReturn(PurchaseEnd);
			// The chosen item's Android product id is what is passed to the store request.
			StartCoroutine(inAppPurchaseManager.PurchaseAndroid(selectdata.android_product_id));
		}
	}
	
	override protected void ButtonAction(GameObject btn) {

		switch (btn.name) {
		case "Btn_SuccessConfirm":
			ClosePopup();
			break;
		case "Btn_Confirmation":
			ConfirmManaPopup();
			break;
		case "Btn_ShowDocumentA":
			// Button A shows help category 5 and button B shows category 4.
			help_data = helpModel.GetHelpInformationByCategoryID(5);
			DocumentShowPopup(help_data);
			break;
		case "Btn_ShowDocumentB":
			help_data = helpModel.GetHelpInformationByCategoryID(4);
			DocumentShowPopup(help_data);
			break;
		}
	}
	
	void DocumentShowPopup (List<System.Collections.Hashtable> _help_data) {
		// This requires at least one row, because the title comes from row 0 and an empty list
		// throws on that index.
		string title = _help_data[0]["help_information_category_name"].ToString();
		ShowPopup(154, title, string.Empty);

		StartCoroutine(CoroutineDocumentShowPopup(_help_data));
	}

	IEnumerator CoroutineDocumentShowPopup(List<System.Collections.Hashtable> _help_data) {
		// The popup may not exist yet right after ShowPopup, so this waits frame by frame until
		// showingPopup is set before filling it with the content of row 0.
		while (null == staticObject.popupManager.showingPopup) {
			yield return new WaitForEndOfFrame();
		}

		string msg = _help_data[0]["content"].ToString();
		var popupManager = staticObject.popupManager;
		var scrollViewPopup = popupManager.showingPopup.gameObject.GetComponent<ScrollViewPopup>();
		
		scrollViewPopup.SetDataByMessage(msg);
	}
	
	void ConfirmManaPopup() {
		//ConfirmPopupからYes/Noで数値をSetして次に飛ばす
		UIPopupManager.showBackbutton = false;
		ShowPopup(132, "s1002_p132_title_manaconfirm", string.Empty);
	}

	override protected void PopupAction (string flag, string action)
	{
		// The popup is closed first. Every flag then clears the selection and unlocks the screen,
		// so "OnComplete" behaves the same as the default case.
		ClosePopup();
		switch(flag)
		{
		case "OnComplete":
            selectdata = null;
            BtnPurchaseON();
		    break;
		default:
            selectdata = null;
            BtnPurchaseON();
			break;
		}
	}

	//response_msg解析処理
	void Reverse(int _response_status) {
		// Unlocks only when the current purchase item has status 2 and state 1; any other
		// combination keeps the screen locked.
		if (inAppPurchaseManager.CurrentPurchaseItem.status == 2 && inAppPurchaseManager.CurrentPurchaseItem.state == 1) {
			selectdata = null;
			BtnPurchaseON();
		}
	}
	
	//response_msg解析処理
	void ShowCompletePurchaseDialog(int _response_status) {
		GameManager.staticManager.audioController.SePlay(SE_TYPE.COMMON_BUY);
		//クリスタルの購入が無事終わった場合、レスポンスにポップアップ情報が入ってくるはずなので現状OKDialogで表示
		OkDialog("CompletePurchaseDialog", "s1002_p95_title_manapurchase", Localize.Get("s1002_p95_msg_manapurchase", selectdata.crystal_unit), string.Empty);
		
		if (selectdata != null) {
			//player.Statusのほうにcrystalを挿入
			GameManager.playerStatus.CrystalCharge = (Utils.StringToInt(GameManager.playerStatus.CrystalCharge) + selectdata.crystal_charge).ToString();
			GameManager.playerStatus.CrystalFree   = (Utils.StringToInt(GameManager.playerStatus.CrystalFree) + selectdata.crystal_free).ToString();

			selectdata = null;
		}
	}

	/// <summary>
	/// Mirrors BtnPurchaseOFF step by step: unlock the buttons of every entry in sos, play the fade
	/// forward, and show the list again.
	/// </summary>
	void BtnPurchaseON() {
		//一覧画面表示
		staticObject.statusManager.ShowInfomation();
		for (int i = 0; i < sos.Length; i++) {
			Utils.UnLockButtons(sos[i].stateObject, false);
		}
		staticObject.loadingManager.fade.PlayForward();

		list.ShowList();		
	}
	
	void BtnPurchaseOFF() {
		for (int i = 0; i < sos.Length; i++) {
			Utils.LockButtons(sos[i].stateObject, false);
		}
		staticObject.loadingManager.fade.PlayReverse();
		list.HideList();
	}
	
	void PopupBack(int popupNum) {
		ClosePopup();
	}
	
	//購入エラー
	void PurchaseCancel (int _response_status) {
		selectdata = null;
		BtnPurchaseON();
	}
	
	/// <summary>
	/// Public because SelectShopItem registers it as onReturn; it ends a purchase the same way
	/// PurchaseCancel does.
	/// </summary>
	public void PurchaseEnd () {
		selectdata = null;
		BtnPurchaseON();
	}
}
