/*
 * Runs the title scene. On start it chains server requests: it fetches server info, registers a
 * new player when needed, syncs master data into the local database, works out which asset bundles
 * still need downloading and loads tutorial progress, then unlocks input once the title animation
 * has paused. Button presses and popup results are routed by name or flag string, mostly into
 * coroutines that add an Api component to this GameObject, run its Request, check the response and
 * then open a dialog or change scene. The shared scene_param collects the pending bundle lists and
 * is handed to SessionManager before each switch to FirstDownLoad.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;
using CielaSpike;


public class TitleMain : UIStateScene {

	#region "button define"
	// inspector view
	public UILabel label_app_version;
    public TweenScale button_tap;
	public GameObject btn_skip;
	/// <summary>
	/// Filled from the session in SetSessionDataScene and written by RefreshAssetbundleList; it is
	/// passed back to SessionManager before each switch to FirstDownLoad so that scene receives the
	/// bundle lists.
	/// </summary>
	public SessionData.FirstDownloadSceneParam scene_param = null;
	/// <summary>
	/// Set only at the end of Api, after the title animation has paused; ButtonAction ignores every
	/// press until then.
	/// </summary>
	public bool is_loaded = false;
	public Animation titleAnimation;
	public AnimationController titleAnimationController;
	public GameObject button_transferData;

	#endregion

	public ApplicationModel application_model = new ApplicationModel ();

	//!! Downloaded
	private List<Hashtable> not_downloaded_asset_bundle = new List<Hashtable>();
	private AssetVersionModel asset_version_model = new AssetVersionModel();
	
	/// <summary>
	/// Added in StartScene. ToPlayGame and ToMultiDevice rebind its sign-in and sign-out delegates
	/// before each call to Authentication.
	/// </summary>
	private MultiDeviceController _multiDeviceController;
	
	#region "implements of UIStateScene"
	protected override void SetSessionDataScene(){
		scene_param = SessionManager.GetFirstDownloadSceneParam ();
	}
	protected override void SetSessionDataDebugScene(){}
	protected override void CloseSessionDataScene( string nextSceneName ){}
	
	//------    ------    ------    ------    ------    ------    ------    ------    ------
	//! start scene
	protected override void AwakeScene(){
		// The flag is cleared here, so the failure dialog appears once for each time the flag is
		// set.
		if (GameManager.contentsDownloadErrorFlag) {
			GameManager.contentsDownloadErrorFlag = false;
			this.OkDialog(string.Empty, "s101_p95_title_contentfail", "s101_p95_msg_contentfail", string.Empty);
		}
		// The shared menu, status and title managers stay hidden while the title screen is up.
		staticObject.menuManager.gameObject.SetActive( false );
		staticObject.statusManager.gameObject.SetActive( false );
		staticObject.titleManager.gameObject.SetActive( false );

		GameManager.staticManager.audioController.BgmPlay (BGM_TYPE.TITLE_INTRO);
		
	}
	
	protected override void StartScene(){
		this.Load(1);

		// Turned on for the startup request chain and turned off again by the first accepted press
		// in ButtonAction.
		ApiController.IsNetworkAnimatinOff = true;
		_multiDeviceController = base.gameObject.AddComponent<MultiDeviceController>();
		this.StartCoroutine( this.Api() );
	}

    protected override void UpdateScene(){}

    protected override void StateChange( int changedState ){}
    #endregion

    #region "Api request"
	/// <summary>
	/// Startup sequence, run one step after another. A request that fails its response check plays
	/// the title animation and ends the chain. is_loaded then stays false, so buttons stay
	/// inactive. Only a fully successful pass enables input and shows the version label.
	/// </summary>
	private IEnumerator Api(){

		bool response = false;
		ApiGetTutorialStatusResult tutorialstatus = null;
		
		//-----------------------------
		//ApiGetInfo request
		ApiGetInfo _api_get_info = base.gameObject.AddComponent<ApiGetInfo>();
		yield return StartCoroutine(_api_get_info.Request());
		if(!_api_get_info.CheckResponseStatus()){
			titleAnimation.Play();
			yield break;
		}
		
		//------
		//info/get
		if( _api_get_info.ErrorStatus != 0  ){
			_api_get_info.CommonErrorHandler();
		}else{

			int player_regist_status = _api_get_info.player_regist_status;
			Destroy (_api_get_info);

			// Read from local settings so that the check after GetMultiInfo and ToPlayGame can
			// branch on it.
			GameManager.MultiDeviceRegisterType = application_model.GetMultiDeviceRegisterType ();

			//------
			//set status
			//0:Not registered   alert : Game Start
			if(player_regist_status == 0){

				//------
				//user/registUser press ok
				ApiRegistUser _api_regist_user = base.gameObject.AddComponent<ApiRegistUser>();
				yield return StartCoroutine(_api_regist_user.Request());
				if(!_api_regist_user.CheckResponseStatus()){
					titleAnimation.Play();
					yield break;
				}
				// add tutorial pattern 
				GameManager.TutorialPattern = UnityEngine.Random.Range(0,5);
				new TutorialModel().CreateNewTutorialProgress();
			}

			//GetMaster

			yield return StartCoroutine(CoroutineSyncMaster

                ((_response) => {
                    // Captures the sync result so the check below can stop the chain. The second
                    // callback runs when master data arrives and starts the title animation with
                    // the update or downloading message, chosen by GameFirstDownLoadFlag.
                    response = _response;
                },() => {
					titleAnimation.Play();
					if (!GameManager.GameFirstDownLoadFlag) {
						titleAnimationController.PlayUpdateLoadingMessage();
					} else {
						titleAnimationController.PlayDownloadingMessage();
					}
				}));
			
			if(!response) yield break;
			
			GameManager.PrologueState = application_model.GetPrologueState ();
			
			// GetMultiInfo is queried only when a player id is already stored. Any status other
			// than 3 clears the local multi-device setting, unless the register type is already 0.
			if(!string.IsNullOrEmpty(GameManager.GameCenterPlayerId)){

				ApiGetMultiInfo api_get_multi_info = base.gameObject.AddComponent<ApiGetMultiInfo> ();
				yield return this.StartCoroutine (api_get_multi_info.Request ());

				if(!api_get_multi_info.CheckResponseStatus()){
					titleAnimation.Play();
					yield break;
				}
				
				if( int.Parse (api_get_multi_info.apiResult.status) != 3 ){
					if( GameManager.MultiDeviceRegisterType != 0 ){
						application_model.ResetMultiDeviceSetting ();
					}
				}
			}

			//------
			//get tutorial status
			yield return StartCoroutine(UpdateTutorialState((_response)=>{ response = _response; }, (_tutorialstatus)=>{ tutorialstatus = _tutorialstatus; } ));
			// On success both callbacks have fired before this check. On failure only response is
			// set and tutorialstatus stays null, so the chain must stop here before that value is
			// read.
			if(!response) yield break;

			// Polls once per frame until the animation controller reports a pause; loading is
			// marked done only after that.
			while (!titleAnimationController.IsPaused) {
				yield return null;
			}

			// When the server scene is "999" and the stored start status is 0, user info is
			// fetched; on success this sets the start status to 2 and PrologueState to 1.
			if( tutorialstatus.tutorial_status.scene == "999" ){
				//------
				//user/getUserInfo
				if (GameManager.GetGameStartStatus() == 0 ){
					yield return StartCoroutine (SubCoroutineApiChangeDevice ());
				}
			}
			
			this.is_loaded = true;
			titleAnimationController.PlayTitleAnimation ();
			label_app_version.text = "Ver. " + SystemInformation.GetApplicationVersion ();
		}
	}
    #endregion

    #region "common_function"
    /// <summary>
    /// Downloads master data, writes it into the type 1 database, regenerates the character AI
    /// table through DBTransfer and recomputes the pending asset bundles. Building the post data,
    /// saving and refreshing the list run through StartCoroutineAsync off the main thread, while
    /// the request itself runs as a normal coroutine. actionResponse receives false on a failed
    /// response and true only after every step has finished.
    /// </summary>
    private IEnumerator CoroutineSyncMaster( System.Action<bool> actionResponse, System.Action whenDataRecieved ){
		
		//Get Master
		ApiGetMaster apiGetMaster = base.gameObject.AddComponent<ApiGetMaster>().WhenDataRecieved(whenDataRecieved);
		yield return this.StartCoroutineAsync( apiGetMaster.SetPostData() );
		yield return StartCoroutine( apiGetMaster.Request() );
		
		if( !apiGetMaster.CheckResponseStatus() ){
			actionResponse( false );
			titleAnimation.Play();
			yield break;
		}
		
		// Opened just for the save and closed right after it, before DBTransfer is set to manager
		// 2.
		DBManager dbManagerFile = new DBManager().SetType( 1 ).OpenDB();
		
		yield return this.StartCoroutineAsync( apiGetMaster.SaveTo( dbManagerFile ) );
		dbManagerFile.CloseDB();
		
		DBTransfer.SetDBManager( 2 );
		QuestModel quest_model = new QuestModel();
		// Rebuilt on every master sync and saved under t_character_ai through the manager selected
		// above.
		quest_model.SetCharacterAi();
		DBTransfer.Save( "t_character_ai" );
		
		Destroy (apiGetMaster);
		
		// Runs after the save and before actionResponse(true), so scene_param already holds the
		// pending lists when Api continues.
		yield return this.StartCoroutineAsync( this.RefreshAssetbundleList() );
		
		actionResponse( true );
		yield break;
	}

	private IEnumerator AddCharacterAiTable( DBManager dbManagerFile ){
		QuestModel quest_model = new QuestModel();
		quest_model.SetCharacterAi();
		DBTransfer.Save( dbManagerFile, "t_character_ai" );
		yield break;
	}
	
	//!! Downloaded
	private IEnumerator RefreshAssetbundleList(){
		//全て取得
		not_downloaded_asset_bundle = asset_version_model.GetTransactionAssetVersionInformationNotDownloaded();
		List<TransactionAssetVersion> masterbundleList = asset_version_model.GetMasterAssetVersionInformationObjectAll();

		List<TransactionAssetVersion> transactionbundleList = asset_version_model.GetTransactionAssetVersionInformationObjectAll();
		
		List<Hashtable> not_downloaded_bundlelist = new List<Hashtable>();
		

		//初回限定処理
		if(GameManager.GameFirstDownLoadFlag){
			foreach(var masterbundle in masterbundleList ){
				not_downloaded_bundlelist.Add(masterbundle.GetHashtable());
			}
			
			if(0 < not_downloaded_bundlelist.Count){
				this.scene_param.is_asset_bundle_to_down_load = true;
				this.scene_param.asset_bundle_list = not_downloaded_bundlelist;
				this.scene_param.transaction_asset_bundle_list = transactionbundleList;
			}
		}else{

			//DownloadFalse分を追加
			if( not_downloaded_asset_bundle != null && 0 < not_downloaded_asset_bundle.Count ){
				// The model's list object is reused directly, so the master additions below are
				// appended to that same list.
				not_downloaded_bundlelist = not_downloaded_asset_bundle;
				this.scene_param.is_asset_bundle_to_down_load = true;
			}

			//該当アセットを探す 
			//未ダウンロード
			//[master]
			//	[transaction(same assetId) && masterversion > transaction_version]
			foreach(var masterbundle in masterbundleList ){
				// Example: a master bundle of type A, id 5, version "3" is skipped when a
				// transaction record A/5 has version "3" or "4". It is queued when the only match
				// has "2" or when there is no match. int.Parse throws on a version string that is
				// not numeric.
				int checkValue = transactionbundleList.Where(tsb =>  tsb.assetType == masterbundle.assetType
				                                             && tsb.assetId == masterbundle.assetId
				                                             && int.Parse(tsb.assetVersion) >= int.Parse(masterbundle.assetVersion) ).ToList().Count;
				if(0 < checkValue){
					continue;
				}else{
					if(!not_downloaded_bundlelist.Contains( masterbundle.GetHashtable())){
						not_downloaded_bundlelist.Add(masterbundle.GetHashtable());
					}
				}
			}
			
			if(0 < not_downloaded_bundlelist.Count){
				this.scene_param.is_asset_bundle_to_down_load = true;
				this.scene_param.asset_bundle_list = not_downloaded_bundlelist;
				this.scene_param.transaction_asset_bundle_list = transactionbundleList;
			}
		}
		yield break;
	}


	//------    ------    ------    ------    ------    ------    ------    ------    ------
	//! get tutorial status
	//------    ------    ------    ------    ------    ------    ------    ------    ------
	private IEnumerator UpdateTutorialState( System.Action<bool> actionResponse, System.Action<ApiGetTutorialStatusResult> actionTutorialStatusResult ){
		
		ApiGetTutorialStatus api_get_tutorisl_status = base.gameObject.AddComponent<ApiGetTutorialStatus>();
		yield return this.StartCoroutine( api_get_tutorisl_status.Request() );
		
		if(!api_get_tutorisl_status.CheckResponseStatus()){
			actionResponse( false );
			yield break;
		}
		
		yield return this.StartCoroutineAsync( this.InitializeStatus( api_get_tutorisl_status ) );
		
		actionTutorialStatusResult( api_get_tutorisl_status.apiResult );
		Destroy( api_get_tutorisl_status );
		actionResponse( true );

		if (GameManager.TutorialState == 999) {
			btn_skip.SetActive(false);
		} else {
			btn_skip.SetActive(true);
		}
		
	}

	/// <summary>
	/// Runs through StartCoroutineAsync, so it sets shared GameManager state off the main thread
	/// and switches to Unity's thread only for the component access. Examples: scene "0" becomes
	/// state 1 and triggers UpdateTutorialState; scene "4" stays 4, with play mode 2 and default
	/// player stats; scene "999" only sets play mode 1.
	/// </summary>
	IEnumerator InitializeStatus( ApiGetTutorialStatus _api_get_tutorisl_status ){
		GameManager.TutorialState = int.Parse(_api_get_tutorisl_status.apiResult.tutorial_status.scene);
		
		//チュートリアルIDパターンを今保存しておいたやつのものに入れ替える
		List<Hashtable> tutorial_progress = new TutorialModel().GetAllTutorialData();
		// Takes the first row of the tutorial progress table. An empty table throws on index 0,
		// and int.Parse throws if tutorial_data is not numeric.
		GameManager.TutorialPattern = int.Parse(tutorial_progress[0]["tutorial_data"].ToString());
		
		if(GameManager.TutorialState != 999){
			GameManager.GamePlayMode = 2;
			
			if( GameManager.TutorialState == 0 ){
				GameManager.TutorialState = 1;
			}
			
			if( GameManager.TutorialState == 1 ){
				staticObject.UpdateTutorialState();
			}
			
			//------
			//set player status
			GameManager.playerStatus.LV = "1";
			GameManager.playerStatus.Gold = "0";
			GameManager.playerStatus.Crystal = "0";
			GameManager.playerStatus.Name = string.Empty;
			GameManager.playerStatus.StaminaVal = "7";
			GameManager.playerStatus.MaxStamina = "7";
			GameManager.playerStatus.GachaPoint = "600";
			GameManager.playerStatus.NextLvExp = "50";
			
			// TweenAlpha is a Unity component, so this access switches to the main thread and then
			// back to the background for the rest of the method.
			yield return Ninja.JumpToUnity;
			button_transferData.GetComponent<TweenAlpha>().to = 0f;
			yield return Ninja.JumpBack;
		}else{
			GameManager.GamePlayMode = 1;
		}
		yield break;
	}

	/// <summary>
	/// Dispatches on the clicked GameObject's name. The first accepted press turns the network
	/// animation back on for every request that follows. The close buttons reset the tap-to-start
	/// tween so it plays again.
	/// </summary>
	protected override void ButtonAction(GameObject btn){
		if( !this.is_loaded ) return;
		ApiController.IsNetworkAnimatinOff = false;
		switch ( btn.name ){
		case "Btn_Skip":
			// Only sets the state value; no scene change happens here.
			GameManager.TutorialState = 7;
			break;
		case "TapToStart":
            this.ToPlayGame();
            break;
		case "Btn_OfficialSite":
			Application.OpenURL( "https://official-site.example/" );
			break;
		case "Btn_Transportdate" :
			// Popup 101's Next button requests the change-device credentials; popup 102's
			// configuration button submits the secret word.
			this.ShowPopup( 101 , "s101_p101_title_transportdata" , string.Empty  );
			break;
		case "Btn_101Next" :
			base.StartCoroutine( this.CoroutineApiGetChangeDeviceInfo() );
			break;
		case "Btn_101Close" :
			this.ClosePopup();
			this.button_tap.ResetToBeginning();
			break;
		case "Btn_102Configuration" :
			base.StartCoroutine( this.CoroutineApiSetSecretWord());
			break;
		case "Btn_102Close" :
			this.ClosePopup();
			this.button_tap.ResetToBeginning();
			break;
		case "Btn_103Close":
			this.ClosePopup();
			this.button_tap.ResetToBeginning();
            break;

		//------    ------    ------    ------    ------    ------    ------    ------    ------
        //! popup
		case "Btn_201_NewGame" :
			// Start status 1 is non-zero, which the play routing in this class treats as an
			// existing game.
			GameManager.SetGameStartStatus( 1 );

			SessionManager.SetFirstDownloadSceneParam( scene_param );
			this.GotoScene("FirstDownLoad" , false);
			break;
		case "Btn_201_Continue" :
			// Popup 148 holds the id, password and secret phrase fields that
			// CoroutineApiChangeDevice reads.
			this.ShowPopup( 148 , "s101_p148_title_transportdata" , string.Empty  );
			break;
		case "Btn_148_Ok" :
			base.StartCoroutine( this.CoroutineApiChangeDevice() );
			break;

		//------
		//Muitu Device system
		case "Btn_MultiDevice" :
			this.ToMultiDevice();
			break;
			
		//------
		//Cache clear
		case "Btn_CashClear" :
			// The answer comes back through PopupAction under the confirm_cache_clear flag.
			this.YesNoDialog( "confirm_cache_clear" , "s903_p96_title_cacheclear" , "s903_p96_msg_cacheclear" );
			break;
			
		//------
		case "Btn_Close" :
				this.ShowPopup( 201 , "s101_p201_title_newgame" , string.Empty  );
			break;
		}
	}

	#endregion
	
	/// <summary>
	/// Input box 0 holds the id, box 1 the password and box 2 the secret phrase. The first check
	/// that fails shows an error whose flag reopens popup 148. Example: a 9-character id with an
	/// 11-character password fails on the password, whatever the phrase. On success user info is
	/// reloaded, play mode 1 and TutorialState 999 are set, and the scene is chosen from the
	/// pending bundles and PrologueState.
	/// </summary>
	private IEnumerator CoroutineApiChangeDevice(){

		UIPopupInput ui_popup_input = GameManager.staticManager.popupManager.showingPopup as UIPopupInput;

		string input_id = ui_popup_input.InputBoxList[0].value.ToString();
		string input_password = ui_popup_input.InputBoxList[1].value.ToString();
		string input_secret_phrase = ui_popup_input.InputBoxList[2].value.ToString();

		if(!this.CheckUserId( input_id )){
			this.OkDialog( "incorrect_user_info" , "s101_p95_title_incorrectinput" , "s101_p95_msg_incorrectinput" , string.Empty );
		}
		else if(!this.CheckPassWord( input_password )){
			this.OkDialog( "incorrect_user_info" , "s101_p95_title_incorrectinput" , "s101_p95_msg_incorrectinput" , string.Empty );
		}
		else if(!this.CheckSecretPhrase( input_secret_phrase )){
			this.OkDialog( "incorrect_user_info" , "s101_p95_title_incorrectinput" , "s101_p95_msg_incorrectinput" , string.Empty );
		}else{
			
			ApiChangeDevice api_change_device = base.gameObject.AddComponent<ApiChangeDevice>();
			api_change_device.SetPostData( input_id , input_password , input_secret_phrase );
			yield return this.StartCoroutine( api_change_device.Request() );
			
			if(!api_change_device.CheckResponseStatus()){
				Debug.Log( "no=" + input_id );
				this.button_tap.ResetToBeginning();
				yield break;
			}
			
			// When it succeeds, PrologueState becomes 1, so without pending bundles the routing
			// below reaches MyPage.
			yield return this.StartCoroutine( this.SubCoroutineApiChangeDevice () );

			GameManager.GamePlayMode = 1;
			GameManager.TutorialState = 999;
			if(scene_param.is_asset_bundle_to_down_load){
				SessionManager.SetFirstDownloadSceneParam( scene_param );
				this.GotoScene("FirstDownLoad" , true);
			}
			else if( GameManager.PrologueState == 0 ){
				SessionManager.SetFirstDownloadSceneParam( scene_param );
				this.GotoScene("FirstDownLoad" , true);
			}else{
				this.GotoScene("MyPage" , true);
			}
		}
		
		yield break;
	}
	
	

	/// <summary>
	/// Fetches user info. On failure it only resets the tap tween and leaves the start status and
	/// PrologueState as they were. Used both by the startup chain and by the device change.
	/// </summary>
	private IEnumerator SubCoroutineApiChangeDevice (){
		ApiGetUserInfo api_get_user_info = base.gameObject.AddComponent<ApiGetUserInfo>();
		yield return this.StartCoroutine( api_get_user_info.Request( 0 ) );
			
		if(!api_get_user_info.CheckResponseStatus()){ 
			this.button_tap.ResetToBeginning();
			yield break; 
		}
		
		GameManager.SetGameStartStatus( 2 );
		GameManager.PrologueState = 1;
		
		staticObject.UpdateCharacterInfo();
	}
		
	/// <summary>
	/// Only exactly 9 characters pass; an 8-character id such as "12345678" fails.
	/// </summary>
	private bool CheckUserId( string text ){
		if( text.ToCharArray().Length != 9 ){
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Only exactly 12 characters pass.
	/// </summary>
	private bool CheckPassWord( string text ){
		if( text.ToCharArray().Length != 12 ){
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Accepts lengths 4 to 8 inclusive: "abc" fails, "abcd" and "abcdefgh" pass, "abcdefghi"
	/// fails.
	/// </summary>
	private bool CheckSecretPhrase( string text ){
		int len = text.ToCharArray().Length;
		if( len < 4 || 8 < len ){ 
			return false;
		}
		return true;
	}

	/// <summary>
	/// Shown when sign-out fires during ToMultiDevice; its flag makes PopupAction close it and
	/// reset the tap tween.
	/// </summary>
	public void CheckGameCenterUserLogin()
	{
		this.OkDialog( "confirm_gamecenter_user_login" , "s101_p95_title_multisetting" , "s101_p95_msg4_multisetting" , string.Empty );
	}

	/// <summary>
	/// Register type 0 goes straight to routing; otherwise routing waits for authentication. Each
	/// delegate is cleared before the handler is added, so repeated taps never stack handlers, and
	/// sign-in and sign-out both lead to the same routine.
	/// </summary>
	private void ToPlayGame()
	{
		if (GameManager.MultiDeviceRegisterType == 0) {
			this.StartCoroutineToPlayGame ();
		} else {
			this._multiDeviceController.OnPlayerSignIn = null;
			this._multiDeviceController.OnPlayerSignIn += new MultiDeviceManager.DelegateOnPlayerSignIn (this.StartCoroutineToPlayGameMultiDevice);
			this._multiDeviceController.OnPlayerSignOut = null;
			this._multiDeviceController.OnPlayerSignOut += new MultiDeviceManager.DelegateOnPlayerSignOut (this.StartCoroutineToPlayGameMultiDevice);

			this._multiDeviceController.Authentication ();
		}
	}

	/// <summary>
	/// Start status 0 opens the new-game popup 201 in both play modes. In play mode 2 a non-zero
	/// status goes to FirstDownLoad. In any other mode a non-zero status goes there when bundles
	/// are pending or the stored prologue state is 0, and to MyPage otherwise.
	/// </summary>
	private void StartCoroutineToPlayGame()
	{
		if( GameManager.GamePlayMode == 2 ){
			if( GameManager.GetGameStartStatus() != 0 ) {
				SessionManager.SetFirstDownloadSceneParam( this.scene_param );
				this.GotoScene("FirstDownLoad" , true);
			}else{
				this.ShowPopup( 201 , "s101_p201_title_newgame" , string.Empty  );
			}
		}
		else{
			if( GameManager.GetGameStartStatus() != 0 ) {
				if( this.scene_param.is_asset_bundle_to_down_load ){
					SessionManager.SetFirstDownloadSceneParam( this.scene_param );
					this.GotoScene("FirstDownLoad" , true);
				}else{
					SessionManager.SetFirstDownloadSceneParam( this.scene_param );
					if( new ApplicationModel().GetPrologueState () == 0 ){
						SessionManager.SetFirstDownloadSceneParam( this.scene_param );
						this.GotoScene("FirstDownLoad" , true);
					}else{
						this.GotoScene("MyPage" , true);
					}
				}
			}else{
				this.ShowPopup( 201 , "s101_p201_title_newgame" , string.Empty  );
			}
		}
	}

	/// <summary>
	/// Both delegates are cleared right after the coroutine starts, so a later sign-in or sign-out
	/// event cannot start a second one.
	/// </summary>
	public void StartCoroutineToPlayGameMultiDevice()
	{
		this.StartCoroutine (this.CoroutineToPlayGameMultiDevice ());

		this._multiDeviceController.OnPlayerSignIn = null;
		this._multiDeviceController.OnPlayerSignOut = null;
	}

	/// <summary>
	/// Stores the signed-in player id and reloads user info; a failed request leaves the scene
	/// unchanged. Routing then uses GameManager.PrologueState rather than the stored prologue
	/// value.
	/// </summary>
	private IEnumerator CoroutineToPlayGameMultiDevice()
	{
		GameManager.GameCenterPlayerId = this._multiDeviceController.GetGamecenterPlayerID ();

		ApiGetUserInfo _api_get_user_info = base.gameObject.AddComponent<ApiGetUserInfo>();
		yield return this.StartCoroutine(_api_get_user_info.Request(0));
		if(!_api_get_user_info.CheckResponseStatus()){ 
			yield break; 
		}
		Destroy (_api_get_user_info);
		
		if( this.scene_param.is_asset_bundle_to_down_load == true ){
			SessionManager.SetFirstDownloadSceneParam( this.scene_param );
			this.GotoScene("FirstDownLoad" , true);
		}else{
			SessionManager.SetFirstDownloadSceneParam( this.scene_param );
			if( GameManager.PrologueState == 0 ){
				SessionManager.SetFirstDownloadSceneParam( this.scene_param );
				this.GotoScene("FirstDownLoad" , true);
			}else{
				this.GotoScene("MyPage" , true);
			}
		}
	}

	/// <summary>
	/// Sign-in continues to the multi-device status check; sign-out shows the login notice dialog
	/// instead.
	/// </summary>
	private void ToMultiDevice()
	{
		this._multiDeviceController.OnPlayerSignIn = null;
		this._multiDeviceController.OnPlayerSignIn += new MultiDeviceManager.DelegateOnPlayerSignIn(this.StartCoroutineToMultiDevice);
		this._multiDeviceController.OnPlayerSignOut = null;

		this._multiDeviceController.OnPlayerSignOut += new MultiDeviceManager.DelegateOnPlayerSignOut(this.CheckGameCenterUserLogin);

		this._multiDeviceController.Authentication ();
	}

	private void StartCoroutineToMultiDevice()
	{
		this.StartCoroutine (this.CoroutineToMultiDevice());
	}

	private IEnumerator CoroutineToMultiDevice()
	{
		GameManager.GameCenterPlayerId = this._multiDeviceController.GetGamecenterPlayerID ();
		yield return this.StartCoroutine (this.CoroutineCheckMulitDeviceStatus());
	}

	/// <summary>
	/// Status 2 asks for confirmation and shows the server's player id and name. The answer returns
	/// through PopupAction as confirm_set_multi_device, which starts ApiChildApply whichever button
	/// was pressed. Any other status reloads user info and opens the MultiDevice scene.
	/// </summary>
	private IEnumerator CoroutineCheckMulitDeviceStatus()
	{
		ApiGetMultiInfo api_get_multi_info = base.gameObject.AddComponent<ApiGetMultiInfo> ();
		yield return this.StartCoroutine (api_get_multi_info.Request ());
		if(!api_get_multi_info.CheckResponseStatus()){
			yield break;
		}
		if( int.Parse (api_get_multi_info.apiResult.status) == 2 ){
			string player_id = api_get_multi_info.apiResult.player.player_id;
			string player_name = api_get_multi_info.apiResult.player.player_name;
			this.OkDialog( "confirm_set_multi_device" , "s101_p95_title_multidevice" , Localize.Get ("s101_p95_msg3_multidevice" , new string[]{ player_id , player_name }) , string.Empty );
		}else{
			ApiGetUserInfo _api_get_user_info = base.gameObject.AddComponent<ApiGetUserInfo>();
			yield return this.StartCoroutine(_api_get_user_info.Request(0));
			if(!_api_get_user_info.CheckResponseStatus()){ yield break; }
			Destroy (_api_get_user_info);
			
			this.GotoScene("MultiDevice" , true);
		}
		Destroy (api_get_multi_info);
	}

	/// <summary>
	/// Sets onClicked while the request runs, then shows popup 102 with the display id and the
	/// server's password. It is also rerun after a secret-word validation error, so popup 102
	/// appears again.
	/// </summary>
	private IEnumerator CoroutineApiGetChangeDeviceInfo(){
		
		onClicked = true;
		ApiGetChangeDeviceInfo api_get_change_device_info = base.gameObject.AddComponent<ApiGetChangeDeviceInfo>();
		yield return this.StartCoroutine( api_get_change_device_info.Request() );
		
		if(!api_get_change_device_info.CheckResponseStatus()){
			yield break;
		}
		ApiGetChangeDeviceInfoResult api_get_change_device_info_result = api_get_change_device_info.apiResult;
		Destroy (api_get_change_device_info);
		
		this.ShowPopup( 102 , "s101_p102_title_transportdata" , GameManager.playerStatus.GetPlayerIDForDisplay() , api_get_change_device_info_result.password );
		
		this.onClicked = false;
		yield break;
	}

	private IEnumerator CoroutineApiSetSecretWord(){
		this.onClicked = true;
		// Labels 2 and 3 of the showing popup carry the secret word and its repeat.
		string secret_word = this.staticObject.popupManager.showingPopup.labelSet.labels[2].text;
		string secret_check_word = this.staticObject.popupManager.showingPopup.labelSet.labels[3].text;
		
		if ( this.Validation( secret_word , secret_check_word ) )
		{
			ApiSetSecretWord api_set_secret_word = base.gameObject.AddComponent<ApiSetSecretWord>();
			api_set_secret_word.SetPostData( secret_word , secret_check_word );
			yield return this.StartCoroutine( api_set_secret_word.Request() );
				
			if(!api_set_secret_word.CheckResponseStatus()){
				yield break;
			}
			Destroy (api_set_secret_word);
			
			this.ShowPopup( 103 , "s101_p103_title_transportdata" , string.Empty );
		}
		this.onClicked = false;
	}

	private void SetErrorMessage( string _error_message ){
		this.OkDialog( "Btn_close_Device_Change" , "s101_p95_title_validation" , _error_message , string.Empty );
	}

	/// <summary>
	/// Checks run in order and only the first failure is reported. Empty, or outside 4 to 8
	/// characters, gives msg1; any character outside a-z and A-Z gives msg2; an empty repeat gives
	/// msg3; a mismatch gives msg4. Example: "abc1" passes the length checks but fails the letter
	/// pattern.
	/// </summary>
	private bool Validation( string _secret_word , string _secret_check_word ){
		if(string.IsNullOrEmpty(_secret_word)){
			this.SetErrorMessage( "s101_p95_msg1_validation" );
			return false;
		}
		
		if( 4 > _secret_word.Length ){
			this.SetErrorMessage( "s101_p95_msg1_validation" );
			return false;
		}
		
		if( 8 < _secret_word.Length ){
			this.SetErrorMessage( "s101_p95_msg1_validation" );
			return false;
		}
		
		System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("^[a-zA-Z]+$");
		
		if( !r.IsMatch( _secret_word ) ){
			this.SetErrorMessage( "s101_p95_msg2_validation" );
			return false;
		}
		
		if(string.IsNullOrEmpty(_secret_check_word)){
			this.SetErrorMessage( "s101_p95_msg3_validation" );
			return false;
		}
		
		if(_secret_check_word != _secret_word){
			this.SetErrorMessage( "s101_p95_msg4_validation" );
			return false;
		}
		
		return true;
	}

	private void PopupBack(){
		this.ClosePopup();
		this.button_tap.ResetToBeginning();
	}

	#region "PopupAction"
	/// <summary>
	/// Routes dialog results by the flag string given when the dialog was opened. The checks are
	/// separate ifs, but each flag value appears once, so at most one block runs per call. Flags
	/// chain: a yes to confirm_desolve_this_device opens Btn_dissolve_this, which runs
	/// ApiDissolveThisDevice; its Ret_dissolve_this dialog then closes and resets the tap tween.
	/// </summary>
	protected override void PopupAction( string flag , string action ){
		if( "confirm_desolve_this_device" == flag ){
			switch ( action ){
			case "yes" :
				this.OkDialog( "Btn_dissolve_this" , "s101_p95_title_multisetting" , "s101_p95_msg1_multisetting" , string.Empty );
				break;
			case "no" :
				this.ClosePopup();
				this.button_tap.ResetToBeginning();
				break;
			}
		}
		if ( "confirm_set_multi_device" == flag ) {
			this.StartCoroutine( this.ApiChildApply() );
		}
		if ( "confirm_gamecenter_user_login" == flag ) {
			this.ClosePopup();
			this.button_tap.ResetToBeginning();
		}
		if ( "Btn_dissolve_this" == flag ) {
			this.ClosePopup();
			this.StartCoroutine( this.ApiDissolveThisDevice() );
		}
		if ( "Ret_child_apply" == flag ) {
			this.ClosePopup();
			this.GotoScene("Title2" , false);
		}
		if ( "Ret_dissolve_this" == flag ) {
			this.ClosePopup();
			this.button_tap.ResetToBeginning();
		}
		if ( "incorrect_user_info" == flag ) {
			// Reopens the change-device input popup after invalid input.
			this.ShowPopup( 148 , "s101_p148_title_transportdata" , string.Empty );
		}
		if ( "notice_login_other_device" == flag ) {
			this.OkDialog( "update_login_device" , "s101_p95_title_multidevice" , "s101_p95_msg1_multidevice" , string.Empty );
		}
		if ( "update_login_device" == flag ) {
			this.ClosePopup();
			this.StartCoroutine( this.CoroutineUpdateLoginDevice() );
		}
		if ( "updated_login_device" == flag ) {
			this.ClosePopup();
			this.GotoScene( "Title2" , true );
		}
		if ( "update_login_id" == flag ) {
			switch ( action ){
			case "yes" :
				this.ClosePopup();
				this.StartCoroutine( this.CoroutineUpdateLoginId() );
				break;
			case "no" :
				this.ClosePopup();
				this.button_tap.ResetToBeginning();
				break;
			}
		}
		if ( "Btn_close" == flag ) {
			this.ClosePopup();
			this.button_tap.ResetToBeginning();
		}
		if ( "Btn_close_Device_Change" == flag ) {
			this.StartCoroutine( this.CoroutineApiGetChangeDeviceInfo() );
		}
		
		//cache delete
		if( "confirm_cache_clear" == flag ){
			switch ( action ){
			case "yes" :
				// Clearing is handed to an added CacheDataManager component; the popup is not
				// closed here.
				CacheDataManager cacheDataManager = base.gameObject.AddComponent<CacheDataManager>();
				cacheDataManager.Clear( true );
				break;
			case "no" :
				this.ClosePopup();
				this.button_tap.ResetToBeginning();
				break;
			}
		}
	}
	#endregion
	
	/// <summary>
	/// Sends the "sub" registration, then stores register type 2 locally, replaces playerStatus
	/// with a fresh object and hides the back button. The Ret_child_apply dialog then reloads
	/// Title2 through PopupAction.
	/// </summary>
	private IEnumerator ApiChildApply(){
		ApiAddMultiDevice api_add_multi_device = base.gameObject.AddComponent<ApiAddMultiDevice>();
		api_add_multi_device.SetPostData( "sub" );
		yield return this.StartCoroutine( api_add_multi_device.Request() );
		if(!api_add_multi_device.CheckResponseStatus()){ yield break; }
		ApplicationModel application_model = new ApplicationModel ();
		application_model.SetMultiDeviceRegisterTYPE ( 2 );

		GameManager.playerStatus = null;
		GameManager.playerStatus = new PlayerStatus();
		UIPopupManager.showBackbutton = false;

		this.OkDialog( "Ret_child_apply" , "s101_p95_title_multisetting" , "s101_p95_msg3_multisetting" , string.Empty );
		
		Destroy (api_add_multi_device);

		yield break;
	}
	
	/// <summary>
	/// On success shows the dialog flagged Ret_dissolve_this; a failed response ends without a
	/// dialog.
	/// </summary>
	private IEnumerator ApiDissolveThisDevice(){
		ApiDelOneMultiDevice api_del_one_multi_device = base.gameObject.AddComponent<ApiDelOneMultiDevice>();
		yield return this.StartCoroutine( api_del_one_multi_device.Request() );
		if(!api_del_one_multi_device.CheckResponseStatus()){ yield break; }
		
		this.OkDialog( "Ret_dissolve_this" , "s101_p95_title_multisetting" , "s101_p95_msg2_multisetting" , string.Empty );
		
		Destroy (api_del_one_multi_device);
	}

	/// <summary>
	/// Reached from the update_login_device flag. On success it shows a dialog flagged
	/// updated_login_device, which PopupAction answers by reloading Title2.
	/// </summary>
	public IEnumerator CoroutineUpdateLoginDevice()
	{
		ApiUpdateLoginDevice api_update_login_device = base.gameObject.AddComponent<ApiUpdateLoginDevice>();
		yield return this.StartCoroutine (api_update_login_device.Request());
		if(!api_update_login_device.CheckResponseStatus()){ yield break; }

		this.OkDialog( "updated_login_device" , "s101_p95_title_multidevice" , "s101_p95_msg2_multidevice" , string.Empty );

		Destroy (api_update_login_device);
	}

	/// <summary>
	/// Reached from a yes to update_login_id. On success the Btn_close dialog just closes and
	/// resets the tap tween.
	/// </summary>
	public IEnumerator CoroutineUpdateLoginId()
	{
		ApiUpdateMultiDevice api_update_multi_device = base.gameObject.AddComponent<ApiUpdateMultiDevice>();
		yield return this.StartCoroutine (api_update_multi_device.Request());
		if(!api_update_multi_device.CheckResponseStatus()){ yield break; }
		
		this.OkDialog( "Btn_close" , "s101_p95_title_multisetting" , "s101_p95_msg5_multisetting" , string.Empty );
		Destroy (api_update_multi_device);
	}
}
