using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static SessionData;

public abstract class UIStateScene : MonoBehaviour {

    public static bool inStateAnimation = false;

    public int debug_error_code;

    public GameObject uiRoot;

    public int subTutorialState;

    protected AssetBundleManager ads;

    private int _state = 1;

    public int state
    {
        get
        {
            return _state;
        }
        set
        {
            if (tos != null)
            {
                //state divide Tweener
                foreach(TweenObject t in tos)
                {
                    //tweenGroup에 따른 Collider 활성화 조절
                    if(t.colliders!= null)
                    {
                        foreach (Collider c in t.colliders.stateColliders)
                        {
                            c.enabled = (t.tweenObject.tweenGroup == value) ? true : false;
                        }
                    }
                }
            }
            StateChange(value);
            _state = value;
            staticObject.titleManager.SetTitle();
        }
    }

    public StateObject[] sos;

	public TweenObject[] tos;

	public bool onClicked = false;

	protected int stateHistory = -1;

    [HideInInspector]
    public StaticManager staticObject;

	[HideInInspector]
	public bool load = false;

	private AsyncOperation async_operation;
	protected string nextScene = string.Empty;

    [HideInInspector]
    public bool end = false;

	public string backScene = string.Empty;

    private int CurrentPopUpNo;

    private MultiDeviceController multiDeviceController;

    void Awake()
	{
        debug_error_code = GameManager.debug_error_code;

        GameManager.CurrentUiStateScene = this;

        onClicked = true;

         ShowUserStatus();

        SetSceneController();

        SetStatics();

		SetSessionData();

        AwakeScene();

        subTutorialState = new TutorialModel().CheckSubTutorialState(string.Empty);
    }

	void Start()
	{
        
        StartScene();
        
    }

    protected abstract void AwakeScene();
    protected abstract void StartScene();

	private void SetSceneController()
	{
		SceneController.Authorize();
	}

	private void SetStatics()
	{
		if (uiRoot == null) {
			uiRoot = this.gameObject;
		}
        uiRoot.transform.localPosition = Constants.UI_Position;


        staticObject = FindObjectOfType(typeof(StaticManager)) as StaticManager;
        staticObject.transform.position = Constants.UI_Position;
        staticObject.stateScene = this;
        SetAssetBundleManager();
	}

    private void SetAssetBundleManager()
    {
        ads = staticObject.assetBundleManager;
    }

	private void SetSessionData()
    {
        SetSessionDataScene();
    }

    protected abstract void SetSessionDataScene();

    protected virtual void UpdateScene()
    {

    }

    protected abstract void SetSessionDataDebugScene();
    protected abstract void CloseSessionDataScene(string nextScene);

	void Update()
	{
        UpdateScene();
	}

	public void Load(int lastStat = 1)
	{
        inStateAnimation = true;
		// UITweener들을 다시 불러와줌
		UITweener[] uit = FindObjectsOfType(typeof(UITweener)) as UITweener[];
		tos = new TweenObject[uit.Length];
		int i = 0;
		foreach (UITweener u in uit)
		{
			TweenObject t = new TweenObject(u);
			tos[i] = t;
			i++;
		}
       
		StartCoroutine(CoroutineLoad(lastStat));
	}

	IEnumerator CoroutineLoad(int lastStat)
	{	
		bool endUpdate = false;		
		while (!endUpdate)
		{					
			endUpdate = true;			
			for(int i=0;i<staticObject.updateFlags.Length;i++)
			{
				if(staticObject.updateFlags[i] == true)
				{
					endUpdate = false;
				}
			}
			yield return new WaitForEndOfFrame();
        }



        // Blink Control을 사용하고있을 시에 START!!!
        if (FindObjectOfType(typeof(BlinkControl)) != null)
            (FindObjectOfType(typeof(BlinkControl)) as BlinkControl).StartBlink();
        load = true;
        staticObject.Load();
        
        yield return new WaitForSeconds(staticObject.loadingManager.fade.duration);

		staticObject.OnLevelLoad();
		state = lastStat;
		ShowStateItem();
		onClicked = false;

        if (ApiController.MasterUpdateStatus == 1 && GameManager.GamePlayMode != 2)
        {
            string sceneName = Application.loadedLevelName;
            if (sceneName != "Level1" && sceneName != "UserPolicy" && sceneName != "Loading" && sceneName != "Title2" && sceneName != "FirstDownLoad" && sceneName != "QuestScenario" && sceneName != "QuestEnter" && sceneName != "QuestMain")
            {
                if (sceneName != "MyPage" || subTutorialState != 0)
                {
                    UIPopupManager.showBackbutton = false;
                    OkDialog("MasterUpdate", "COMMON_MASTER_UPDATE_TITLE", "COMMON_MASTER_UPDATE", string.Empty);
                }
            }
        }
    }
	
	#region load level
	public void LoadLevel(string _scene_name)
	{
		async_operation = Application.LoadLevelAsync(_scene_name);
		async_operation.allowSceneActivation = false;

		StartCoroutine(CoroutineLoadLevel());
	}

	public IEnumerator CoroutineLoadLevel()
	{
		while (true)
		{
			if (async_operation.progress >= 0.9f) {
				break;
			}
			yield return new WaitForEndOfFrame();
		}

        yield return StartCoroutine(UpdateApplicationSetting());
		async_operation.allowSceneActivation = true;
	}

    IEnumerator UpdateApplicationSetting()
    {
        if (GameManager.GamePlayMode != 2)
        {
            if (Application.loadedLevelName == "Setting" || Application.loadedLevelName == "QuestMain")
            {
                GameManager.UpdateApplicationSetting();

                ApplicationModel application_model = new ApplicationModel();
                Hashtable _application_setting = application_model.GetApplicationSetting();

                ApiSetUserSetting api_set_user_setting = gameObject.AddComponent<ApiSetUserSetting>();
                api_set_user_setting.SetPostData(_application_setting);
                yield return StartCoroutine(api_set_user_setting.Request());

                if (!api_set_user_setting.CheckResponseStatus())
                {
                    yield break;
                }
            }
        }
    }

    #endregion

    public void MoveToState(int st)
	{
		if (sos != null)
		{
            inStateAnimation = true;
            onClicked = true;
            DisappearAnimation(state);
			state = st;
			SceneController.stateNum = st;

            Invoke("ShowStateItem", staticObject.loadingManager.fade.duration);

			
		}
	}

	public void GoBackState()
	{
		if (state != 1)
		{
			if (stateHistory == -1)
			{
				MoveToState(state - 1);
			}
			else
			{
				MoveToState(stateHistory);
			}
		}
		else
		{
			SceneController.backButton = true;
			if (string.IsNullOrEmpty(backScene)) {				
				if(!string.IsNullOrEmpty(SceneController.sceneNames[SceneController.sceneNames.Length-2]))
				{
					GotoScene (SceneController.sceneNames[SceneController.sceneNames.Length - 2]);
				}
				else{
					GotoScene("MyPage");
				}
			}
			else {
				GotoScene(backScene);
			}
		}
	}

	public void GoFowardState()
	{
		MoveToState(state + 1);
	}

	public void DisappearAnimation(int st)
	{
		if (tos != null)
		{
			foreach(TweenObject t in tos)
			{
				if (t.tweenObject.tweenGroup == st)
				{
					t.tweenObject.delay = 0f;
					t.tweenObject.PlayReverse();
				}
			}
		}	
	}

    void ShowUserStatus()
    {
        if (GameManager.previousSceneName == "Title2" || GameManager.previousSceneName == "MyPage" &&  GameManager.currentSceneName == "MyPage")
        {
            GameManager.staticManager.menuManager.gameObject.SetActive(true);
            GameManager.staticManager.statusManager.gameObject.SetActive(true);
            GameManager.staticManager.titleManager.gameObject.SetActive(true);
        }
    }

    public void ShowStateItem()
    {
        if (Application.loadedLevelName == "QuestMain")
        {
            foreach (StateObject s in sos)
            {
                if (s.stateNum == state)
                {
                    s.stateObject.SetActive(true);
                }
                else
                {
                    s.stateObject.SetActive(false);
                }
            }
        }

        StartCoroutine(AppearAnimation(state));
    }

	public IEnumerator AppearAnimation(int st)
	{
		foreach (TweenObject tween in tos)
		{
			if (tween.tweenObject.tweenGroup == st)
			{				
				tween.tweenObject.delay = tween.delay;		
				tween.tweenObject.PlayForward();
			}
        }
        onClicked = false;

        yield return new WaitForSeconds(0.4f);

        inStateAnimation = false;
    }

	public void ButtonClick(GameObject btn)
	{
		ButtonInfomation so = btn.GetComponent<ButtonInfomation>();
		PlayButtonSound(so.audio_clip);
	}

	//버튼을 누르면 처리==================================================================
	public void OnButtonL(GameObject button)
    {
        if (!onClicked && !inStateAnimation)
        {
            if (button.name == "Btn_Back")
            {
                BackButton();
                GoBackState();
            }
            else
            {
                if (!end && load)
                {

                    ButtonAction(button);


                }
            }
        }
        
	}

    protected virtual void BackButton()
    {

    }

	private void PlayButtonSound(SE_TYPE sound_clip)
	{
		if (load && !end)
		{
			SceneController.audioController.SePlay(sound_clip);
		}
	}

	public void MovetoMonsterDetail(UICharacterData data)
	{
		if (!end && data.Character.CharacterName != "0" && !string.IsNullOrEmpty(data.Character.CharacterName) && data.Character.CharacterID != "000000002" &&data.Character.CharacterID!="000000001")
		{
			MonsterDetailSceneParam monsterData = SessionManager.GetMonsterDetailSceneParam ();
			monsterData.character_infomation = data;
			SessionManager.SetMonsterDetailSceneParam(monsterData);
			GotoScene("MonsterDetail");
		}
	}

	public void MovetoItemDetail(ItemData _data)
	{
		if (!end)
		{
			ItemDetailSceneParam itemData = SessionManager.GetItemDetailSceneParam();
			itemData.item_infomation = _data;
			SessionManager.SetItemDetailSceneParam(itemData);
			GotoScene("AccessoryDetail");
		}
	}

    public void MovetoProfile(string user_id)
    {
        if (!end)
        {
            ProfileSceneParam profileData = SessionManager.GetProfileSceneParam();
            profileData.userid = user_id;
            SessionManager.SetProfileSceneParam(profileData);
            GotoScene("UserProfile");
        }
    }

    #region handling scene
    public void GotoScene(string sceneName, bool showLoading = true)
	{
		if (!string.IsNullOrEmpty(sceneName) && !end)
		{
			GameManager.SetPreviousSceneName(sceneName);
			end = true;
            DisappearAnimation(state);
			nextScene = sceneName;
			staticObject.OnLevelEnd(nextScene, showLoading);
			CloseSessionDataScene(sceneName);
            GameManager.debug_error_code = debug_error_code;
        }
    }

	public void MoveScene()
	{
		SceneController.nextSceneName = nextScene;
		LoadLevel("Loading");
	}
	#endregion handling scene

	#region Popup
	public void OkDialog(string flag, string title, string msg, string btn = "")
	{
		if (btn == string.Empty)
			btn = "p95_btn_yes";

        int popupNum = (CurrentPopUpNo == 95)? 93 : 95;
        ShowPopup(popupNum, title, new string[] { msg, btn });
        StartCoroutine(WaitPopup(popupNum, flag));
	}
	
	public void YesNoDialog(string flag, string title, string msg)
	{
        int popupNum = (CurrentPopUpNo == 96) ? 94 : 96;
        ShowPopup(popupNum, title, new string[] { msg, "p96_btn_yes", "p96_btn_no" });
        StartCoroutine(WaitPopup(popupNum, flag));
	}

	private IEnumerator WaitPopup(int popupNum, string flag) 
	{
		while (staticObject.popupManager.showingNum != popupNum) {
			yield return new WaitForEndOfFrame();
		}

        CommonDialog confirm_popup = staticObject.popupManager.showingPopup as CommonDialog;
		confirm_popup.flag = flag;
        CurrentPopUpNo = popupNum;
    }

	public void ShowPopup(int dialogType, string title, string msg)
	{
		ShowPopup(dialogType, title, msg == string.Empty ? null : new string[] { msg });
	}

	public void PopupOk(string flag)
	{
		switch (flag)
        {
            case "LoadLevelToTitle" :
                {
                    ClosePopup();
                    GoToTitle();
                    break;
                }
			case "MasterUpdate":
			{
				ApiController.MasterUpdateStatus = 0;
				GotoScene("Title2");
				break;
			}
            // 멀티로그인 체크 >>
            case "Btn_notice_login_device_change":
                {
                    ClosePopup();
                    ConfirmLoginDeviceChage();
                    break;
                }
            case "Btn_confirm_login_device_change":
                {
                    ClosePopup();
                    StartCoroutine(ApiCoroutineLoginDeviceChange());
                    break;
                }
            case "Ret_login_device_change":
                {
                    ClosePopup();
                    GoToTitle3();
                    break;
                }
            default:
                {
                    PopupAction(flag, "ok");
                    break;
                }
        }
	}

	public void PopupNo(string flag)
	{
		PopupAction(flag, "no");
	}

	public void PopupYes(string flag)
	{
		PopupAction(flag, "yes");
	}

	public void ShowPopup(int dialogType, string title = " ", params string[] labels)
	{
		staticObject.ShowPopup(dialogType, title, labels);
	}

	public void ClosePopup()
	{
		staticObject.ClosePopup();
    }
    #endregion

    #region popup_button_controll
    public void GoToTitle()
    {
        GotoScene("Title2");
    }

    public void GoToTitle2()
    {
        GotoScene("Title2");
    }

    public void GoToTitle3()
    {
        GotoScene("Title2");
    }

    public void ReloadThisScene()
    {
        GotoScene(Application.loadedLevelName);
    }

    public void GoToUpdateIOS()
    {
        ClosePopup();
        Application.OpenURL(GameManager.StoreURL);
    }

    public void GoToUpdateAndroid()
    {
        ClosePopup();
        Application.OpenURL(GameManager.StoreURL);
    }

    public void GoToSupport()
    {
        ClosePopup();
        Application.OpenURL("http://support.example/");
    }

    public void GoToDeckMaking()
    {
        ClosePopup();
        GotoScene("MonsterDeckMaking");
    }

    public void GoToQuestMenu()
    {
        ClosePopup();
        GotoScene("QuestMenu");
	}

    public void GoToStageSelect()
    {
        ClosePopup();
        if (Application.loadedLevelName != "QuestStageSelect")
        {
            GotoScene("QuestMenu");
        }
    }

    public void GoToShop()
    {
        if(Application.loadedLevelName == "ShopMenu")
        {
            (this as ShopMenuMain).ShowAgePopup();
        }
        else
        {
            GotoScene("ShopMenu");
        }
    }

    public void GoToLogin()
    {
        ClosePopup();
       
        multiDeviceController = this.gameObject.AddComponent<MultiDeviceController>();

        multiDeviceController.OnPlayerSignIn = null;
        multiDeviceController.OnPlayerSignIn += SetGameCenterID;
        multiDeviceController.OnPlayerSignOut = null;
        multiDeviceController.OnPlayerSignOut += GoToTitle;
        
        multiDeviceController.Authentication();
    }

    public void GoToLogout()
    {
        ClosePopup();
    }

    public void GoToLoginNewId()
    {
        ClosePopup();
	}

    public void ContentsDownloadErrorPopup()
    {
        GoToTitle();
    }

	public void CureStaminaPopup()
    {
        YesNoDialog("CureStamina", "p96_title_curestamina", "p96_msg_curestamina");
    }

    public void NeedMonsterBoxExpand()
    {
        UIPopupManager.showBackbutton = false;
        ShowPopup(135, "p135_title_monsterboxfull", new string[] { "p135_msg1_monsterboxfull", "p135_msg2_monsterboxfull", "p135_btn_monsterlist", "p135_btn_expandmonsterbox" });
    }

    public void NeedItemBoxExpand()
    {
        UIPopupManager.showBackbutton = false;        
        ShowPopup(135, "p135_title_itemboxfull", new string[] { "p135_msg1_itemboxfull", "p135_msg2_itemboxfull", "p135_btn_itemlist", "p135_btn_expanditembox" });
        (staticObject.popupManager.showingPopup as OverRackPopup).SetAccessory();
    }
    #endregion

    public void SetGameCenterID()
    {
        GameManager.GameCenterPlayerId = multiDeviceController.GetGamecenterPlayerID();
        GoToTitle();
    }

    public void ConnectionRetry()
    {
        string nowSeneName = Application.loadedLevelName;
        string goToScene = string.Empty;
        switch(nowSeneName)
        {
            case "Loading":
                {
                    goToScene = SceneController.sceneNames[SceneController.sceneNames.Length - 1];
                }
                break;
            default:
                {
                    goToScene = nowSeneName;
                }
                break;
        }
        staticObject.UpdateUserInfo();
     
        if(goToScene.Contains("Monster") && nowSeneName != "MonsterMenu")
        {
            staticObject.UpdateCharacterInfo();
        }
        else if(goToScene.Contains("Accessory") && nowSeneName != "AccessoryMenu")
        {
            staticObject.UpdateItemInfo();
        }
        GotoScene(goToScene);
	}

	public void ChangeMultiLogin()
	{
    }

    IEnumerator ApiCoroutineLoginDeviceChange()
    {
        ApiUpdateLoginDevice api_update_login_device = gameObject.AddComponent<ApiUpdateLoginDevice>();
        yield return StartCoroutine(api_update_login_device.Request());

        if (!api_update_login_device.CheckResponseStatus())
        {
            yield break;
        }

        UIPopupManager.showBackbutton = false;
        this.OkDialog("Ret_login_device_change", "s101_p95_title_multidevice", "s101_p95_msg4_multidevice", string.Empty);
    }

    private void ConfirmLoginDeviceChage()
    {
        UIPopupManager.showBackbutton = false;
        this.OkDialog("Btn_confirm_login_device_change", "s101_p95_title_multidevice", "s101_p95_msg1_multidevice", string.Empty);
    }

    protected abstract void ButtonAction(GameObject btn);
    protected abstract void PopupAction(string flag, string btn);
    protected abstract void StateChange(int changedState);
}
