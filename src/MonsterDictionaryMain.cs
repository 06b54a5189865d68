/*
 * Builds the monster catalog. SetSessionDataScene reads the saved page, loads master data for all
 * characters and starts GetMonsterFlag. GetMonsterFlag asks the server for the user's book, shades
 * each entry by its record and downloads square icons locally. EndBasicTexture then fills the grid
 * sorted by CharacterID, shows the saved page and calls Load(1). Only fully shaded entries open
 * the detail popup, which shows maximum stats.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// モンスター図鑑メインクラス
// bashamonsters.scene.s9000画面で使う
/// </summary>
public class MonsterDictionaryMain : UIStateScene
{
	public UIThumList list;							// リストを使うための枠

	private UIData[] datas;							// モンスターリストに入れるデータ
	public GameObject monsterPrefab;				// モンスターリストに並べるモンスターのリソース

	/// <summary>
	/// Page restored from the session; CloseSessionDataScene keeps it only when the next scene is
	/// MonsterDetail.
	/// </summary>
	private int lastpage = 1;
	private List<UICharacterData> character_datas = new List<UICharacterData>();	// 作成するモンスターのデータ

	#region method
	/// <summary>
	/// シーンに表示する内容のデータを受け取るメソッド
	/// </summary>
	protected override void SetSessionDataScene()
	{
		lastpage = SessionManager.GetMonsterDictionarySceneParam().lastPage;

		// リスト全体の制作をする
		list.SetListNumber(4, character_datas.Count, character_datas.Count, string.Empty);		// リスト内容のオブジェクト出力
		list.SetArrow (UIAnchor.Side.Left, UIAnchor.Side.Right, new Vector3 (50, 30, 0), new Vector3 (-50, 30, 0));	// 左右の矢印を出力

		// キャラクターのマスターデータを取得する
		character_datas = new UICharacterManager ().SetSimpleCharacterMasterDataAll ();
		StartCoroutine (GetMonsterFlag ());		//　モンスターのデータをもらうのに使用
	}

	/// <summary>
	/// デバッグ用の処理
	/// </summary>
	protected override void SetSessionDataDebugScene()
	{

	}

	/// <summary>
	/// シーンが閉じた時に呼ばれる処理
	/// 引数： nextSceneName : 移行先のシーン名
	/// </summary>
	protected override void CloseSessionDataScene( string nextSceneName )
	{
		if (nextSceneName == "MonsterDetail") {
			SessionManager.SetMonsterDictionarySceneParam( new SessionData.MonsterDictionarySceneParam () {lastPage = this.list.lastPageNum} );
		} else {
			SessionManager.SetMonsterDictionarySceneParam( new SessionData.MonsterDictionarySceneParam () );
		}
	}

	/// <summary>
	/// シーンの開始時に呼ばれるメソッド
	/// </summary>
	protected override void AwakeScene()
	{
	}
	/// <summary>
	/// LoadシーンからUpdateSceneへ移る際に呼ばれるメソッド
	/// </summary>
	protected override void StartScene() {
	}

	/// <summary>
	/// A failed response stops the coroutine before the grid exists; PopupAction restarts it on
	/// "Retry".
	/// </summary>
	private IEnumerator GetMonsterFlag () {
		ApiGetUserBook _api_get_user_book = gameObject.AddComponent<ApiGetUserBook> ();
		_api_get_user_book.SetPostData (5);
		yield return StartCoroutine (_api_get_user_book.Request ());
		if(! _api_get_user_book.CheckResponseStatus()) {
			yield break;
		}
		var _response_user_book = _api_get_user_book.apiResult;
		// The API component is removed once its result has been read.
		Destroy (_api_get_user_book);
		
		List<string> ids = new List<string>();

		datas = new UIData[character_datas.Count];
		int i=0;
		foreach (var data in character_datas) {
			UICharacterData temp_data = data;
			// gray stays 0 when the user has no book record, and the icon ID is then replaced. It
			// is 0.5 for a record with get_flg "0" and 1 for any other flag.
			temp_data.gray = 0;
			// First book record whose object_id matches, or null.
			var image = _response_user_book.book.Where(b => temp_data.Character.CharacterID == b.object_id).FirstOrDefault();
			if (image != null) {
				if (image.get_flg == "0") {
					temp_data.gray = 0.5f;
				}
				else {
					temp_data.gray = 1f;
				}
				// ids lists each recorded character once, so each icon is requested once.
				if (!ids.Contains (temp_data.Character.CharacterID)) {
					ids.Add (temp_data.Character.CharacterID);
				}
			} else {
				temp_data.Character.CharacterImageId = "000000001";
			}
			datas[i] = temp_data;
			i++;
		}

		ids.Add ("1");

		AssetBundleManager manager = gameObject.AddComponent<AssetBundleManager>();
		// The grid is built only from this callback, after the icons are loaded.
		manager.OnFinishDownloadIconCharacterSquareAssetBundles += EndBasicTexture;
		manager.DownloadIconCharacterSquareAssetBundlesFromLocal (ids);
	}
	private void EndBasicTexture(){
		float ratio = (float)Screen.width / (float)Screen.height;
		list.SetGridData (monsterPrefab, datas, gameObject, ratio>1.51?8:7, 3, 116, -125);	// リストの表示数の設定と、リストの更新
		list.thumSort.SortByValue ("CharacterID");
		list.ShowList (lastpage);		// リストの表示を変更(スワイプした位置になおす)
		
		Load(1);
	}
	
	// リストからモンスターを選択する
	private void SelectMonster( UICharacterData data )
	{
		// Only entries with gray exactly 1 respond. Maximum values are written into the tapped
		// entry itself before popup 107 shows it.
		if(data.gray == 1.0f){
			data.Character.CharacterLV = data.Character.CharacterMaxLV;		// 図鑑ではそのキャラの最大レベルを表示する
			data.Character.CharacterHP = data.Character.CharacterMaxHP;		// 図鑑ではそのキャラの最大HPを表示する
			data.Character.CharacterATK = data.Character.CharacterMaxATK;	// 図鑑ではそのキャラの最大レベルの時の数値を表示する
			data.Character.CharacterSkillLv = data.ActiveSkill.MaxLv;		// 図鑑ではそのスキルの最大レベルの数値を表示する
			ShowPopup (107, "s904_p107_title_showdetail", "s904_p107_btn_showdetail");
			DetailBaseSelectPopup temp = (DetailBaseSelectPopup)staticObject.popupManager.showingPopup;
			temp.SetBaseData (data);
			temp.SetButton (string.Empty);
			temp.eventTarget = this;
		}
	}
	/// <summary>
	/// キャラを長押し選択したときの処理。今回は何もしない。
	/// </summary>
	/// <param name="data">UICharacterData</param>
	private void SelectMonsterLongPress( UICharacterData data ){
	}
	
	/// <summary>
	/// ステートが変わった時に呼ばれる処理。今回は何もしない。
	/// 引数： changedState：変更前のステート
	/// </summary>
	protected override void StateChange( int changedState )
	{
	}
	
	/// <summary>
	/// ボタンが押された時の処理
	/// 引数： btn : 押されたボタン
	/// </summary>
	protected override void ButtonAction( GameObject btn )
	{
		// 今回は特に使わない
	}
	
	/// <summary>
	/// ポップアップが押された時の処理
	/// 引数：　flag 	：　ポップアップ出力時に送られる値
	/// 引数：　action	：　押されたボタンの値
	/// </summary>
	protected override void PopupAction( string flag, string action )
	{
		// 引数の値で処理を分岐
		if( flag == "Retry" ) {		// 接続エラーの時にリトライを押すとメソッドを呼び出す
			StartCoroutine(GetMonsterFlag());
		}
		// The popup closes for every flag, after any retry has started.
		ClosePopup ();
	}
	/// ポップアップを消すだけのメソッド
	private void PopupBack(int popupNum) {
		ClosePopup ();
	}

	#endregion
}
