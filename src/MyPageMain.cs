/*
 * Builds the my-page screen: the active deck's monsters, a swipeable banner carousel and the daily
 * login bonus. In normal play, Api optionally refreshes my-page, character and party data, then
 * downloads the active deck's bundles. The download event calls MakeMonsters, which fills the
 * character slots, builds banners and either starts the sub-tutorial or finishes loading and
 * checks the login bonus. The tutorial path instead loads one fixed character and scenario icons
 * before creating the tutorial UI. Once loaded, Update drives the carousel through the onPress
 * setter, SetIndicator and spring-based BannerSnap, advancing it automatically after idle time.
 */
using UnityEngine;
using	System.Collections;
using	System.Collections.Generic;
using	System.Linq;


/// <summary>
/// マイページ
/// </summary>
public class MyPageMain : UIStateScene {

    #region インスペクタ参照
	/// <summary>
	/// Prefab instantiated to start the tutorial UI, from both LoadSubTutorial and EndIconLoad.
	/// </summary>
	public	GameObject				tutorialUIController;

    public  GameObject              bannerGrid;
    public  GameObject              bannerGridChildCell;
    /// <summary>
    /// Indexed by deck slot minus one: MakeMonsters fills it from 1-based slot keys, and
    /// InitializeTutorialController uses slot 0.
    /// </summary>
    public  UIMypageMonsterStatus[] characters;
	public	GameObject				shadowPrefab;
	public  UIMonsterStatus			presentStatus;
    public  AssetLoadBackground     background;
    #endregion

	#region プライベートメンバー
	private	GameObject			tutorialController;
    private ApiSetLoginDataResult   result;
    public  UICharacterData[] character_datas = new UICharacterData[5];
    public  List<UICharacterData> character_data_list = new  List<UICharacterData>();
    /// <summary>
    /// One BannerData per banner, in display order; it stays null until SetBanner runs with a
    /// non-empty list, which Update checks before handling input.
    /// </summary>
    private BannerData[] banner_item;
    public  List<ApiGetInfoContents.Result> banner_list;
    public  IndicatorSet    banner_indicator;
    public int              present;
    /// <summary>
    /// Backing field for onPress; startPosition holds the pointer position when a press begins, and
    /// autoTime counts seconds since the last touch or auto-advance.
    /// </summary>
    private bool _onPress;
    Vector3 startPosition = Vector3.zero;
    float autoTime;
	#endregion
	#region 基底メソッド
	/// <summary>
	/// セッションデータのセット
	/// </summary> 
	protected override void SetSessionDataScene()
	{

		MonsterUtils.SetStaticLabel();

		SessionData.MyPageSceneParam param = SessionManager.GetMyPageSceneParam();

		// Banners from the session are kept until Api replaces them with freshly fetched my-page
		// info.
		banner_list = param.banner_list;
	}
	/// <summary>
	/// デバッグ用：セッションデータのセット
	/// </summary>
	protected override void SetSessionDataDebugScene()
	{
	}
	/// <summary>
	/// このSceneの終了直前に行う内容
	/// </summary>
	protected override void CloseSessionDataScene(string nextSceneName)
	{
	}
	/// <summary>
	/// 初期化
	/// </summary>
	protected override void AwakeScene()
	{
	}
	/// <summary>
	/// 開始時
	/// </summary>
	protected override void StartScene()
	{

        background.SetBackground("5003",gameObject);

	}
	/// <summary>
	/// 更新時
	/// </summary>
	protected override void UpdateScene()
	{
	}

	/// <summary>
	/// ステート変更
	/// </summary>
	protected override void StateChange(int changedState)
	{

	}
    
    #endregion
	/// <summary>
	/// Mode 1 takes the normal path through Api. Any other mode downloads the single character used
	/// by the tutorial and continues in InitializeTutorialController once the download event fires.
	/// </summary>
	void LoadBackground() {
        if (GameManager.GamePlayMode == 1) {
			StartCoroutine(Api());
		}else {
			List<string> character_id_list = new  List<string>();
			character_id_list.Add("99990001");
            ads.OnFinishDownloadCharacterAssetBundles += InitializeTutorialController;
			ads.DownloadCharacterAssetBundlesFromLocal(character_id_list);
		}
    }

	IEnumerator Api()
    {
        // My-page info and the character and party refresh are requested only when TutorialState
        // is 999; otherwise the coroutine goes straight to downloading the active deck with the
        // data already held.
        if(GameManager.TutorialState == 999 ){

            ApiGetMyPageInfo _api_get_mypage_info = gameObject.AddComponent<ApiGetMyPageInfo>();
            yield return StartCoroutine(_api_get_mypage_info.Request(0));
            if(!_api_get_mypage_info.CheckResponseStatus()){ yield break; }
            banner_list = _api_get_mypage_info.apiResultOptionList;
            Destroy(_api_get_mypage_info);


            // Characters and party are refetched only when arriving from Title2, FirstDownLoad or
            // MyPage itself; from other scenes the existing data is reused.
            if("Title2" == GameManager.previousSceneName || "FirstDownLoad" == GameManager.previousSceneName || "MyPage" == GameManager.previousSceneName){
			
                ApiGetUserCharInfo _api_get_user_char_info = gameObject.AddComponent<ApiGetUserCharInfo>();
                yield return StartCoroutine(_api_get_user_char_info.Request(0));
                if(!_api_get_user_char_info.CheckResponseStatus()){ yield break; }
                Destroy(_api_get_user_char_info);

                ApiGetUserParty _api_get_user_party = gameObject.AddComponent<ApiGetUserParty>();
                _api_get_user_party.SetCase(1);
                yield return StartCoroutine(_api_get_user_party.Request(0));
                if(!_api_get_user_party.CheckResponseStatus()){ yield break; }
                Destroy(_api_get_user_party);
            }

        }

        CharacterModel _character_model = new CharacterModel();
        List<string> character_id_list = _character_model.GetActiveDeckCharacterIdList(GameManager.playerStatus.ActiveDeckNo);
        // MakeMonsters runs when the download event fires, so character and banner setup waits for
        // the asset bundles.
        ads.OnFinishDownloadCharacterAssetBundles += MakeMonsters;
        ads.DownloadCharacterAssetBundlesFromLocal(character_id_list);
    }

    void MakeMonsters(){

        CharacterModel character_model = new CharacterModel();
        Dictionary<string,string> initial_list =  character_model.GetActiveDeckPlayerCharacterIdListWithOrder(GameManager.playerStatus.ActiveDeckNo);

		// Keys are 1-based slot numbers: key "3" with value X calls characters[2].SetData(X).
		foreach (DictionaryEntry kv in (IDictionary)initial_list)
		{
            characters[(int.Parse(kv.Key.ToString())-1) ].SetData(kv.Value.ToString());
		}
        ChangePresentMonster(1);

        if (banner_list != null)
        {
            SetBanner();
        }

        // With subTutorialState 0 the scene loads four scenario icons and then starts the
        // sub-tutorial; otherwise it finishes loading and checks the login bonus.
        if (subTutorialState == 0 ) {
			List<string> scenario_character_id_list = new  List<string>();
			scenario_character_id_list.Add("9999000101");
			scenario_character_id_list.Add("9999000104");
			scenario_character_id_list.Add("9999000110");
			scenario_character_id_list.Add("9999000111");
            
            ads.OnFinishDownloadIconCharacterScenarioAssetBundles+=LoadSubTutorial;
			ads.DownloadIconCharacterScenarioAssetBundlesFromLocal(scenario_character_id_list);
        }else {
			Load(1);

            StartCoroutine(GetLoginBonus());
		}

    }

	void LoadSubTutorial() {
		Load(1);
		Instantiate(tutorialUIController);
	}

    void SetBanner()
    {
        if (banner_list == null || banner_list.Count == 0) { return; }
        // Banners are sorted by banner_display_order, and listId is set to the position after
        // sorting, so listId 0 is the first shown.
        banner_list = banner_list.OrderBy(rl => rl.banner_display_order).Select(rl => rl).ToList();
        banner_item = new BannerData[banner_list.Count];
        for (int i=0;i<banner_list.Count;i++){
            banner_list[i].listId = i;
            banner_item[i] = UIUtils.MakeChildCell(bannerGridChildCell,bannerGrid.transform).GetComponent<BannerData>();
            banner_item[i].Initialize(banner_list[i]);
            banner_item[i].name = "banner";
        }
        SetIndicator();
    }

    /// <summary>
    /// The setter acts only on transitions. Pressing records where the pointer started. Releasing
    /// folds the grid's drag offset into each banner's own x, resets the grid to zero, then snaps.
    /// For example, a grid at -120 and a banner at 300 leaves that banner at 180 with the grid at
    /// 0, so the banners stay where they appeared.
    /// </summary>
    bool onPress{
        get{
            return _onPress;
        }
        set{
            if(_onPress == false && value == true){
                startPosition = Input.mousePosition;
            }else if(value == false && _onPress == true){
                foreach (BannerData data in banner_item) {
                    data.transform.localPosition = new Vector3(bannerGrid.transform.localPosition.x + data.transform.localPosition.x,0,0);
                }
                bannerGrid.transform.localPosition = Vector3.zero;
                BannerSnap();
            }
            _onPress = value;
        }
        
    }

    /// <summary>
    /// Picks the banner whose world position is nearest the indicator; min starts at 0, and the min
    /// == 0 test lets the first banner seed it. The indicator receives a 1-based page and the
    /// banner count.
    /// </summary>
    void SetIndicator()
    {
        float min = 0;
        int nowPage = 0;
        for (int i=0;i< banner_item.Length ;i++){
            var distance = (banner_item[i].transform.position - banner_indicator.transform.position).magnitude;
            if (min > distance || min == 0) {
                min = distance;
                nowPage = i;
            }
        }
        banner_indicator.SetPageNum(nowPage+1,banner_item.Length);
    }


    /// <summary>
    /// Scrolls so banner snap sits at local x 0, by giving every banner a SpringPosition targeting
    /// its x minus that banner's x. The default -1 means the current page (present is 1-based,
    /// hence present-1). Passing present selects the next banner, and the modulo wraps it: with 4
    /// banners and present 4, snap becomes 0.
    /// </summary>
    void BannerSnap(int snap = -1)
    {
		// Springs from an earlier snap are removed first, so two springs never pull one banner
		// toward different targets.
		DestroyAnimation ();
        if (snap == -1) { snap = (banner_indicator.present-1); }
        snap = snap % (banner_item.Length);
        float position = banner_item[snap].transform.localPosition.x;
        foreach (BannerData data in banner_item) {
            data.gameObject.AddComponent<SpringPosition>().target = new Vector3(data.transform.localPosition.x - position, 0, 0);
        }

    }

    void DestroyAnimation(){
        foreach (BannerData data in banner_item) {
            if (data.gameObject.GetComponent<SpringPosition>() != null) {
                Destroy(data.gameObject.GetComponent<SpringPosition>());
            }
        }
    }

    void Update()
    {
        // Input is handled only after the scene has loaded and banners exist; otherwise the press
        // flag is kept false.
        if (load && banner_item != null) {
            if (Input.GetMouseButtonDown(0)) 
            {//指が触れた
                 RaycastHit hit;
                 UnityEngine.Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                 if (Physics.Raycast(ray, out hit)) {
                   // A drag starts only when the ray hits a collider named ForDrag or banner, so
                   // taps elsewhere do not move the carousel.
                   if( hit.collider.name == "ForDrag"  || hit.collider.name == "banner"){
                        onPress = true; 
                        autoTime = 0;
                   }
                }
                 
            }else if (Input.GetMouseButtonUp(0))
            {//指が離れた
                onPress = false;
                autoTime = 0;
            }else if(onPress)
            {//指が触れている
                // Mathf.Max with a single value returns it unchanged. The grid follows the pointer
                // at 0.8 of its travel, so a 100-pixel drag moves it 80 units.
                float x = Mathf.Max(((Input.mousePosition.x-startPosition.x) * 0.8f));
				bannerGrid.transform.localPosition = new Vector3(x,0,0);
                SetIndicator();
            }else
            {//自動スクロール
                autoTime += Time.deltaTime;
                // After more than 3 seconds without touch, the carousel advances one banner and
                // the timer restarts.
                if( autoTime > 3 ){
                    autoTime = 0;
                    BannerSnap(banner_indicator.present);
                }
                SetIndicator();
            }
        }else{
            onPress = false;
        }
    }

	/// <summary>
	/// On the first run (state 0) the sub-tutorial is marked finished, and world and area 1 are
	/// made active before the login bonus is checked.
	/// </summary>
	void EndSubTutorial() {
		if (subTutorialState == 0) {
			
			TutorialModel model = new TutorialModel();
			model.SetSubTutorialState(1,string.Empty);
			
			GameManager.playerStatus.ActiveWorldNo = "1";
			GameManager.playerStatus.ActiveAreaNo = "1";

        }

        StartCoroutine(GetLoginBonus());
	}

	IEnumerator GetLoginBonus() {

		// Players at level 5 or below get the quest icon blinking; LV must parse as an integer.
		if (int.Parse(GameManager.playerStatus.LV) <= 5) {
			GameManager.staticManager.statusManager.status.quest_icon_blink.SetActive(true);
		}

		// When the player has already logged in today, no login request is sent.
		if ("1" == GameManager.playerStatus.IsTodayLogin) {
			yield break;
		}
		
		// Login data is requested only when MasterUpdateStatus is 0; onClicked is set true for the
		// request and popup setup and cleared at the end.
		if (ApiController.MasterUpdateStatus == 0) {
            onClicked = true;
            ApiSetLoginData api_login = gameObject.AddComponent<ApiSetLoginData>();
			yield return StartCoroutine(api_login.Request());
            if(!api_login.CheckResponseStatus()){ yield break; }
            result = api_login.apiResult;

            // A get_day other than "0" means there is a bonus to show. The popup may not be
            // current right after ShowPopup, so the loop polls once per frame until the current
            // popup is a LoginBonusPopup.
            if (result.get_day != "0") {
                ShowPopup(106, " ", string.Empty);
                LoginBonusPopup login_popup = staticObject.popupManager.showingPopup as LoginBonusPopup;
                while (login_popup == null) {
                    login_popup = staticObject.popupManager.showingPopup as LoginBonusPopup;
                    yield return new WaitForEndOfFrame();
                }
                login_popup.SetData(result);
            }
            onClicked = false;
        }
        onPress = false;

    }
    
    public void ShowSpecialLogin(ApiSetLoginDataResult _result)
    {
        StartCoroutine(ShowSpecialLoginPopup(_result));
    }

    IEnumerator ShowSpecialLoginPopup(ApiSetLoginDataResult _result)
	{
        ShowPopup(110, " ", string.Empty);
        // Waits frame by frame until popup 110 is the one showing before reading it as
        // SpecialLoginPopup.
        while(staticObject.popupManager.showingNum != 110){
            yield return new WaitForEndOfFrame();
        }
        SpecialLoginPopup login_popup = staticObject.popupManager.showingPopup as SpecialLoginPopup;
        login_popup.SetData(_result);

    }

    void ChangePresentMonster(int monsterNum)
    {
        characters[monsterNum-1].SetLabel();
    }

    protected override void ButtonAction(GameObject btn)
    {
        switch (btn.name) {
            case "banner":
                ApiGetInfoContents.Result result = btn.GetComponent<BannerData>().data;
                // Link type 1 treats banner_link as a scene name, 2 opens it as an external URL,
                // and 3 shows it in web-view popup 1101 with the back button hidden. Other types
                // do nothing, and the type must parse as an integer.
                switch (int.Parse(result.banner_link_type)) {
                    case 1:
                        GotoScene(result.banner_link);
                    break;
                    case 2:
                        Application.OpenURL(result.banner_link);
                    break;
                    case 3:
                        GameManager.CurrentUiStateScene.onClicked = true;
                        UIPopupManager.showBackbutton = false;
                        GameManager.CurrentUiStateScene.ShowPopup(1101, " ", string.Empty);
                        (GameManager.staticManager.popupManager.showingPopup as UIPopupWebView).SetWebView(result.banner_link);
                    break;
                }
                break;
        }
    }

    private void PopupBack(int popupNum){
        ClosePopup();
    }

    protected override void PopupAction(string flag, string action){
         ClosePopup();
    }

    /// <summary>
    /// Tutorial path: puts model 99990001 in slot 0 looping its lose animation, hides the status
    /// panel, then downloads four scenario icons and continues in EndIconLoad.
    /// </summary>
    public void InitializeTutorialController()
    {
        characters[0].Set3DModel("99990001");
        presentStatus.gameObject.SetActive(false);
		characters[0].character_3d_model.GetComponent<Animation>()["lose"].wrapMode = WrapMode.Loop;
		characters[0].character_3d_model.GetComponent<Animation>().Play("lose");

        List<string> character_id_list = new  List<string>();
        character_id_list.Add("9999000201");
        character_id_list.Add("9999000202");
        character_id_list.Add("9999000204");
        character_id_list.Add("9999000208");

        ads.OnFinishDownloadIconCharacterScenarioAssetBundles += EndIconLoad;
        ads.DownloadIconCharacterScenarioAssetBundlesFromLocal(character_id_list);

    }

	void EndIconLoad() {
		Load(1);
		// The tutorial UI is created only while tutorialStopFlag is off; CheckPhase is then called
		// on the first TutorialUIManager found in the scene.
		if (!GameManager.tutorialStopFlag) {
			Instantiate(tutorialUIController);
			
			FindObjectOfType<TutorialUIManager>().CheckPhase();
		}
	}
}
