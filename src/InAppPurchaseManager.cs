/*
 * Runs an in-app crystal purchase on iOS and Android in three steps: a server confirm call that
 * returns a history id, the store purchase started by StartBuy, and a server add-crystal call made
 * once the store reports success. Each purchase is a PurchaseItem in purchaseItemList, and its id
 * is its position in that list. Its status field records the step reached, and its state field
 * records whether that step is running, done or failed. On store success the item is written to
 * the database before the add-crystal call, and RunRetry later rebuilds an item from such a saved
 * row and resends that call. Callers are told through onReturn on cancel or failure, and through
 * AppOnCompletePurchase with 0 on success.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SydaBex;
using UnityEngine;

public class InAppPurchaseManager : BillingWithFOXPlugin
{
	public delegate void DelegateOnReturn();
	public delegate void DelegateOnConfirmPurchase(int _purchase_status);
	public delegate void DelegateOnCompletePurchase(int _purchase_status);

	/// <summary>
	/// Progress of one purchase; its string fields stay "0" until the server or the store fills
	/// them, and its DB methods only pass this item to its own PurchaseModel.
	/// </summary>
	public class PurchaseItem
	{
		public int id;                    // id
		public int type;                  // type( 0:coin 1:product 2:crystal )
		public int status;                // 通信状態 ( 1:確認中 2:ログ保存中 4:クリスタ追加中 )
		public int state;                 // 処理状態 ( 1:実行中 2:完了 3:エラー )
		public int completion_flag;       // 完了フラグ ( 0:未 1:完了 )
		public string historyId = "0";    // 課金履歴
		public string productId = "0";    // 商品ID
		public string receipt = "0";      // 課金レシート
		public string signeture = "0";    // サイン
		public string price = "0";        // 価格
		public string description = "0";  // 課金項目名

		public PurchaseModel purchaseModel = new PurchaseModel();

		/// <summary>
		/// Sets only what is known before any server call; historyId stays "0" until the confirm
		/// call succeeds.
		/// </summary>
		public void Initialize(int _id ,string _product_id, int _type)
		{
			id = _id;
			type = _type;
			productId = _product_id;
		}

		/// <summary>
		/// Rebuilds an item from a saved row for RunRetry; every key must exist, and the numeric
		/// ones must parse as int or an exception is thrown. id, price and description are not read
		/// and keep their defaults.
		/// </summary>
		public void SetData(Hashtable _data)
		{
			historyId = _data["history_id"].ToString();
			type = int.Parse(_data["type"].ToString());
			productId = _data["product_id"].ToString();
			receipt = _data["receipt"].ToString();
			signeture = _data["signeture"].ToString();
			status = int.Parse(_data["status"].ToString());
			state = int.Parse(_data["state"].ToString());
			completion_flag = int.Parse(_data["completion_flag"].ToString());
		}

		public void InsertDB()
		{
			this.purchaseModel.InsertPurchaseTransactionData(this);
		}

		public void UpdateDB()
		{
			this.purchaseModel.UpdatePurchaseTransactionData(this);
		}

		public void ClearDB()
		{
			this.purchaseModel.ClearPurchaseTransactionData();
		}

		public void SetPurchaseComplete(string purchaseItem)
		{
			this.purchaseModel.SetPurchaseComplete(purchaseItem);
		}

		/// <summary>
		/// サーバーFailもしくはExceptionが発生した際のエラーステータスから完了フラグを立てるかの確認
		/// </summary>
		/// <param name="_response_status">Response status.</param>
		public void CheckCompletionFlagByApiError(int _response_status)
		{
			// Only these four codes set completion_flag to 1; any other code leaves the flag as it
			// was, so the callers' check after this call is true only for these codes.
			switch (_response_status) {
			case 1303:
			case 1304:
			case 1308:
			case 1309:
				this.completion_flag = 1;
				break;
			}
		}
	}

	/// <summary>
	/// Set by PurchaseIOS and PurchaseAndroid; the store callbacks below find their item by history
	/// id instead of reading this field.
	/// </summary>
	public PurchaseItem CurrentPurchaseItem;
	/// <summary>
	/// InitializePurchaseItem uses Count as the new id, so the first purchase gets 0 and the next
	/// gets 1, and ApiOnConfirmPurchase* index this list by that id.
	/// </summary>
	public List<PurchaseItem> purchaseItemList = new List<PurchaseItem>();

	/// <summary>
	/// Called with no result when the store cancels or any server call fails; AppOnCompletePurchase
	/// receives 0 after a successful crystal add.
	/// </summary>
	public DelegateOnReturn onReturn;
	public DelegateOnConfirmPurchase AppOnConfirmPurchase;
	public DelegateOnCompletePurchase AppOnCompletePurchase;

	// コンバージョンの商品ID
	const int IOS_PURCHASE_CONVERSION_ID = 4990;
	const int ANDROID_PURCHASE_CONVERSION_ID = 4992;

	public void InitializePurchase()
	{
		Init();
	}

	public IEnumerator PurchaseIOS(string product_id)
	{
		PurchaseItem purchase_item;

		// データ初期化
		purchase_item = this.InitializePurchaseItem(product_id);
		// The item must be in the list before the confirm call, because ApiOnConfirmPurchaseIOS
		// reads it by list index.
		purchaseItemList.Add(purchase_item);

		// 現在の課金アイテム登録
		this.CurrentPurchaseItem = purchase_item;

		// Waits only for the confirm step; the store result arrives later through the overridden
		// callbacks below.
		yield return StartCoroutine(this.ApiOnConfirmPurchaseIOS(purchase_item.id));
	}

	public IEnumerator PurchaseAndroid(string product_id)
	{
		PurchaseItem purchase_item;

		// データ初期化
		purchase_item = this.InitializePurchaseItem(product_id);
		purchaseItemList.Add(purchase_item);

		// 現在の課金アイテム登録
		this.CurrentPurchaseItem = purchase_item;

		yield return StartCoroutine(this.ApiOnConfirmPurchaseAndroid(purchase_item.id));
	}

	// 課金成功
	public override void OnCompletePurchaseIOS(string historyId, string receipt)
	{
		// The history id must match an item in the list; the confirm call stored it there.
		PurchaseItem purchase_item = this.purchaseItemList.Where(pi => historyId == pi.historyId).FirstOrDefault();
		purchase_item.status = 2;
		purchase_item.state = 2;
		purchase_item.receipt = receipt;
		// The row is saved with status 2 and state 2 before the crystal call, and RunRetry resends
		// the add-crystal step only for a row with those values.
		purchase_item.InsertDB();

		StartCoroutine(this.ApiOnCompletePurchaseIOS(historyId, receipt));
	}

	public override void OnCompletePurchaseAndroid(string historyId, string signedData, string signeture)
	{
		PurchaseItem purchase_item = this.purchaseItemList.Where(pi => historyId == pi.historyId).FirstOrDefault();
		purchase_item.status = 2;
		purchase_item.state = 2;
		purchase_item.receipt = signedData;
		purchase_item.signeture = signeture;
		purchase_item.InsertDB();

		this.ClearTransaction(historyId);

		// Unlike iOS, the Android server call sends the signed data and the signature.
		StartCoroutine(this.ApiOnCompletePurchaseAndroid(historyId, signedData, signeture));
	}

	// 課金途中のキャンセル
	public override void OnCancelPurchase(string historyId)
	{
		// A cancel only notifies the caller; the item stays in the list with status 2 and state 1
		// from the confirm step, and nothing is written to the database.
		if (this.onReturn != null) {
			this.onReturn();
		}
	}

	// 課金ERROR
	public override void OnErrorPurchase(string data)
	{
	}

	// コンバージョン確認
	public IEnumerator ApiOnConfirmPurchaseIOS(int _id)
	{
		// _id is used as a list index, so it must be an id given by InitializePurchaseItem to an
		// item still in the list.
		PurchaseItem purchaseItem = purchaseItemList[_id];
		purchaseItem.status = 1;
		purchaseItem.state = 1;

		var api_connect_confirm = this.gameObject.AddComponent<ApiConnectConfirm>();
		api_connect_confirm.SetPostData(purchaseItem.productId);
		yield return StartCoroutine(api_connect_confirm.Request());

		// A WWWResponseState of 2 is forced to 1 so that it takes the failure branch; otherwise
		// ApiResponseStatus decides, and 0 is the only success. For example, WWWResponseState 2
		// with API status 0 still fails.
		int response_status = (api_connect_confirm.WWWResponseState == 2) ? 1 : api_connect_confirm.ApiResponseStatus;

		if (response_status == 0) {
			// The server-issued id becomes historyId, the key that the store callbacks, the saved
			// row and SetPurchaseComplete all use.
			purchaseItem.historyId = api_connect_confirm.apiResult.id;
			purchaseItem.state = 2;
			purchaseItem.status = 2;
			purchaseItem.state = 1;

			// The coroutine ends after handing off to the store; nothing more runs here on
			// success.
			this.StartBuy(purchaseItem.productId, purchaseItem.historyId);
		} else {
			purchaseItem.state = 3;
			// The closing codes are checked against ErrorStatus, not against response_status.
			purchaseItem.CheckCompletionFlagByApiError(api_connect_confirm.ErrorStatus);
			if (purchaseItem.completion_flag == 1) {
				// 意図しないエラーで課金ポップアップが閉じされた場合、次回リトライする存在しない課金IDを削除する
				purchaseItem.SetPurchaseComplete(purchaseItem.historyId);
			}

			// The caller is notified whether or not the item was closed above.
			if (this.onReturn != null) {
				this.onReturn();
			}
		}
	}

	// コンバージョン確認
	public IEnumerator ApiOnConfirmPurchaseAndroid(int _id)
	{
		// Same steps as ApiOnConfirmPurchaseIOS, using the Android confirm component.
		PurchaseItem purchaseItem = purchaseItemList[_id];
		purchaseItem.status = 1;
		purchaseItem.state = 1;

		var api_connect_confirm_android = this.gameObject.AddComponent<ApiConnectConfirmAndroid>();
		api_connect_confirm_android.SetPostData(purchaseItem.productId);
		yield return StartCoroutine(api_connect_confirm_android.Request());

		int response_status = (api_connect_confirm_android.WWWResponseState == 2) ? 1 : api_connect_confirm_android.ApiResponseStatus;

		if (response_status == 0) {
			purchaseItem.historyId = api_connect_confirm_android.apiResult.id;
			purchaseItem.state = 2;
			purchaseItem.status = 2;
			purchaseItem.state = 1;

			this.StartBuy(purchaseItem.productId, purchaseItem.historyId);
		} else {
			purchaseItem.state = 3;
			purchaseItem.CheckCompletionFlagByApiError(api_connect_confirm_android.ErrorStatus);
			if (purchaseItem.completion_flag == 1) {
				// 意図しないエラーで課金ポップアップが閉じされた場合、次回リトライする存在しない課金IDを削除する
				purchaseItem.SetPurchaseComplete(purchaseItem.historyId);
			}

			if (this.onReturn != null) {
				this.onReturn();
			}
		}
	}

	// 購入IOS
	public IEnumerator ApiOnCompletePurchaseIOS(string history_id, string receipt)
	{
		// Status 4 with state 1 marks the add-crystal step as running in memory only; the saved
		// row still holds status 2 and state 2 from the store callback.
		PurchaseItem purchaseItem = this.purchaseItemList.Where(pi => history_id == pi.historyId).FirstOrDefault();
		purchaseItem.status = 4;
		purchaseItem.state = 1;

		string product_id = purchaseItem.productId;

		var api_add_crystal_ios = this.gameObject.AddComponent<ApiAddCrystal>();
		api_add_crystal_ios.SetPostData(product_id, history_id, receipt);
		yield return StartCoroutine(api_add_crystal_ios.Request());

		int response_status = (api_add_crystal_ios.WWWResponseState == 2) ? 1 : api_add_crystal_ios.ApiResponseStatus;

		if (response_status == 0) {
			purchaseItem.state = 2;
			purchaseItem.completion_flag = 1;
			// The price string comes from the server and is parsed as a double below, so it must
			// be numeric; "120", for example, becomes 120.0.
			purchaseItem.price = api_add_crystal_ios.apiResult.price;
			// Success closes the item through the same SetPurchaseComplete call that the failure
			// branch uses for the four closing codes.
			purchaseItem.SetPurchaseComplete(purchaseItem.historyId);

			int conversion_id = IOS_PURCHASE_CONVERSION_ID;
			string eventName = "purchase_mana_crystal";
			string action = null;
			string label = null;
			string orderId = history_id;
			string sku = purchaseItem.productId;
			string itemName = "マナ結晶";
			double price = double.Parse(purchaseItem.price);
			int quantity = 1;
			string currency = "JPY";

			if(this.AppOnCompletePurchase != null){
				// 0 is the only value this code passes to AppOnCompletePurchase.
				this.AppOnCompletePurchase(0);
			}
		} else {
			// For any code other than the four, SetPurchaseComplete is not called, so nothing here
			// marks the saved purchase finished.
			purchaseItem.state = 3;
			purchaseItem.CheckCompletionFlagByApiError(api_add_crystal_ios.ErrorStatus);
			if (purchaseItem.completion_flag == 1) {
				// 意図しないエラーで課金ポップアップが閉じされた場合、次回リトライする存在しないレシートを削除する
				purchaseItem.SetPurchaseComplete(purchaseItem.historyId);
			}

			if (this.onReturn != null) {
				this.onReturn();
			}
		}
	}

	// 購入Android
	public IEnumerator ApiOnCompletePurchaseAndroid(string _history_id, string _signed_data, string _signiture)
	{
		// Mirrors ApiOnCompletePurchaseIOS but sends the signed data and signature to the Android
		// add-crystal component.
		PurchaseItem purchaseItem = this.purchaseItemList.Where(pi => _history_id == pi.historyId).FirstOrDefault();
		purchaseItem.status = 4;
		purchaseItem.state = 1;

		string product_id = purchaseItem.productId;
		string history_id = _history_id;
		string signed_data = _signed_data;
		string signiture = _signiture;

		var api_add_crystal_android = this.gameObject.AddComponent<ApiAddCrystalAndroid>();
		api_add_crystal_android.SetPostData(product_id, history_id, signed_data, signiture);
		yield return StartCoroutine(api_add_crystal_android.Request());

		int response_status = (api_add_crystal_android.WWWResponseState == 2) ? 1 : api_add_crystal_android.ApiResponseStatus;

		if (response_status == 0) {
			purchaseItem.state = 2;
			purchaseItem.completion_flag = 1;
			purchaseItem.price = api_add_crystal_android.apiResult.price;
			purchaseItem.SetPurchaseComplete(purchaseItem.historyId);

			int conversion_id = ANDROID_PURCHASE_CONVERSION_ID;
			string eventName = "purchase_mana_crystal";
			string action = null;
			string label = null;
			string orderId = history_id;
			string sku = purchaseItem.productId;
			string itemName = "マナ結晶";
			double price = double.Parse(purchaseItem.price);
			int quantity = 1;
			string currency = "JPY";

			if(this.AppOnCompletePurchase != null){
				this.AppOnCompletePurchase(0);
			}
		} else {
			purchaseItem.state = 3;
			purchaseItem.CheckCompletionFlagByApiError(api_add_crystal_android.ErrorStatus);
			if (purchaseItem.completion_flag == 1) {
				// 意図しないエラーで課金ポップアップが閉じされた場合、次回リトライする存在しないレシートを削除する
				purchaseItem.SetPurchaseComplete(purchaseItem.historyId);
			}

			if (this.onReturn != null) {
				this.onReturn();
			}
		}
	}

	/// <summary>
	/// Every new purchase is type 2 and takes the current Count as its id; with two items already
	/// listed the id is 2, which is its index once it is added.
	/// </summary>
	PurchaseItem InitializePurchaseItem(string _product_id)
	{
		int id = purchaseItemList.Count;
		string product_id = _product_id;
		int type = 2;
		PurchaseItem purchase_item = new PurchaseItem();
		purchase_item.Initialize(id, product_id, type);
		return purchase_item;
	}

	/// <summary>
	/// Products ID で課金要素を取得する
	/// </summary>
	/// <returns>課金要素</returns>
	/// <param name="_product_id">Product unique identifier.</param>
	public PurchaseItem GetPurchaseItemByProductID(string _product_id)
	{
		// Returns the first listed item with this product id, or null if none matches; when one
		// product was bought more than once, the earliest item wins.
		PurchaseItem purchase_item = this.purchaseItemList.Where(pi => _product_id == pi.productId).FirstOrDefault();
		return purchase_item;
	}

	/// <summary>
	/// リトライの実行（課金処理終了からメニュー開始前）
	/// </summary>
	public IEnumerator RunRetry(Hashtable _purchase_data)
	{
		// 対象の課金要素のデータをテーブルからセットする
		var item = new PurchaseItem();
		// The id is not read from the row and stays 0, which matches the item's index once the
		// list is cleared below.
		item.SetData(_purchase_data);
		// リトライ対象は一つだけのため..?
		purchaseItemList.Clear();
		// With only this item in the list, the retry coroutine's history-id lookup finds it.
		purchaseItemList.Add(item);

		// Only status 2 with state 2 resends the add-crystal call; any other pair, such as 2/1 or
		// 2/3, falls through to the SetPurchaseComplete call below.
		switch (item.status) {
		case 2:
			switch (item.state) {
			case 1:
			case 3:
				// 確認中に落ちたらやり直す必要はない
				// ストア確認もできないので、クリスタ追加以外はやり直さない
				break;
			case 2:
				// This path calls the Android add-crystal retry with the saved receipt and
				// signature, and yield break leaves closing the item to that coroutine.
				yield return StartCoroutine(RetryApiAddManaAndroid(item.historyId, item.receipt, item.signeture));
				yield break;
			}
			break;
		}
		// 実行完了時に課金情報削除
		item.SetPurchaseComplete(item.historyId);
	}

	/// <summary>
	/// リトライ時のApiAddCrystal処理
	/// </summary>
	IEnumerator RetryApiAddManaIOS(string history_id, string receipt)
	{
		// Same lookup and request as ApiOnCompletePurchaseIOS, but it notifies no callback and
		// sets no price.
		PurchaseItem purchaseItem = this.purchaseItemList.Where(pi => history_id == pi.historyId).FirstOrDefault();
		purchaseItem.status = 4;
		purchaseItem.state = 1;

		var api_add_crystal_ios = this.gameObject.AddComponent<ApiAddCrystal>();
		api_add_crystal_ios.SetPostData(purchaseItem.productId, history_id, receipt);
		yield return StartCoroutine(api_add_crystal_ios.Request());

		int response_status = (api_add_crystal_ios.WWWResponseState == 2) ? 1 : api_add_crystal_ios.ApiResponseStatus;

		if (response_status == 0) {
			// Even when the request succeeds, the item is closed only if ErrorStatus is also 0;
			// any other value leaves it with status 4 and state 1.
			int error_status = api_add_crystal_ios.ErrorStatus;
			switch (error_status) {
			case 0:
				purchaseItem.state = 2;
				purchaseItem.completion_flag = 1;
				purchaseItem.SetPurchaseComplete(purchaseItem.historyId);
				break;
			default :
				break;
			}
		} else {
			purchaseItem.state = 3;
			purchaseItem.CheckCompletionFlagByApiError(api_add_crystal_ios.ErrorStatus);
			if (purchaseItem.completion_flag == 1) {
				// 意図しないエラーで課金ポップアップが閉じされた場合、次回リトライする存在しないレシートを削除する
				purchaseItem.SetPurchaseComplete(purchaseItem.historyId);
			}
		}
	}

	/// <summary>
	/// リトライ時のApiAddCrystalAndroid処理
	/// </summary>
	IEnumerator RetryApiAddManaAndroid(string _history_id, string _receipt, string _signiture)
	{
		// Android retry: same steps as RetryApiAddManaIOS, with the signature sent along with the
		// receipt.
		PurchaseItem purchaseItem = this.purchaseItemList.Where(pi => _history_id == pi.historyId).FirstOrDefault();
		purchaseItem.status = 4;
		purchaseItem.state = 1;

		var api_add_crystal_android = this.gameObject.AddComponent<ApiAddCrystalAndroid>();
		api_add_crystal_android.SetPostData(purchaseItem.productId, _history_id, _receipt, _signiture);
		yield return StartCoroutine(api_add_crystal_android.Request());

		int response_status = (api_add_crystal_android.WWWResponseState == 2) ? 1 : api_add_crystal_android.ApiResponseStatus;

		if (response_status == 0) {
			int error_status = api_add_crystal_android.ErrorStatus;
			switch (error_status) {
			case 0:
				purchaseItem.state = 2;
				purchaseItem.completion_flag = 1;
				purchaseItem.SetPurchaseComplete(purchaseItem.historyId);
				break;
			default :
				 break;
			}
		} else {
			// On failure only the four closing codes lead to SetPurchaseComplete, and no caller
			// callback runs during a retry.
			purchaseItem.state = 3;
			purchaseItem.CheckCompletionFlagByApiError(api_add_crystal_android.ErrorStatus);
			if (purchaseItem.completion_flag == 1) {
				// 意図しないエラーで課金ポップアップが閉じされた場合、次回リトライする存在しないレシートを削除する
				purchaseItem.SetPurchaseComplete(purchaseItem.historyId);
			}
		}
	}
}
