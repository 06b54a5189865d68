/*
 * Keeps one persistent instance across scene loads and passes scene changes on to its
 * sub-managers: fade in, menu loading, popups and sound. Input is gated by canClick, which is
 * cleared on leaving a scene or fading out and set only in OnLevelLoad. Each background refresh
 * adds an API component and runs its request in CoroutineUpdate under a busy slot in updateFlags.
 * The status display is refreshed only on a good response, and the component is removed
 * afterwards. StopApi cancels every such refresh at once.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Level1 シーンで作られ、以後のシーンでも残り続ける共通オブジェクト
/// (メニュー、ステータス、タイトル、ポップアップ、ローディング、アセットバンドル、サウンド)
/// </summary>
public class StaticManager : MonoBehaviour
{
	public static StaticManager Instance;

	#region parts
	public MenuManager menuManager;
	public StatusManager statusManager;
	public TitleManager titleManager;
	public UIPopupManager popupManager;
	public LoadingManager loadingManager;
	public AssetBundleManager assetBundleManager;
	public AudioController audioController;
	public GameObject backgroundManager;
	public GameObject networkAnimation;
	public GameObject tutorialTitle;
	public UILabel tutorialTitleLabel;
	#endregion

	//! バックグラウンド更新中フラグ (0:ユーザー 1:キャラクター 2:アイテム 3:デッキ 4:チュートリアル)
	public bool[] updateFlags = new bool[5];

	//! 画面の操作を受け付けるか
	public bool canClick = false;

	//! 現在の画面
	[System.NonSerialized]
	public UIStateScene stateScene;

	void Awake()
	{
		// Any second copy destroys its own GameObject and returns before touching Instance, so the
		// first instance that registered stays in charge.
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		GameManager.staticManager = this;
		// Keeps this object alive through scene loads so Instance and GameManager.staticManager
		// stay valid.
		DontDestroyOnLoad(gameObject);
	}

	#region scene
	/// <summary>
	/// 画面の読み込みが終わったとき
	/// </summary>
	public void Load()
	{
		loadingManager.FadeIn();
		menuManager.Load();
	}

	/// <summary>
	/// フェードインが終わったとき
	/// </summary>
	public void OnLevelLoad()
	{
		canClick = true;
	}

	/// <summary>
	/// 画面を離れるとき。フェードアウトの後に stateScene.MoveScene が呼ばれる
	/// </summary>
	public void OnLevelEnd(string nextScene, bool showLoading)
	{
		// Input is blocked first, so nothing can be clicked while the popup closes and the
		// fade-out runs.
		canClick = false;
		menuManager.OnLevelEnd(nextScene);
		popupManager.ClosePopup();
		audioController.SePlay(SE_TYPE.COMMON_LOAD_LEVEL);
		loadingManager.FadeOut(showLoading);
	}

	public void OnlyFadeIn()
	{
		loadingManager.FadeIn();
	}

	public void OnlyFadeOut()
	{
		canClick = false;
		// The fade's BoxCollider is enabled before the fade plays in reverse; unlike OnLevelEnd,
		// the menu and popups are left as they are.
		loadingManager.fade.GetComponent<BoxCollider>().enabled = true;
		loadingManager.fade.PlayReverse();
	}

	public void SetNetworkAnimationOn()
	{
		networkAnimation.SetActive(true);
	}

	public void SetNetworkAnimationOff()
	{
		networkAnimation.SetActive(false);
	}

	public void SetTutorialTitle(string title)
	{
		tutorialTitleLabel.text = title;
		// A null or empty title moves the banner to x = -1400, and any other title moves it to x =
		// 0, over 0.3 seconds with y fixed at 180.
		TweenPosition.Begin(tutorialTitle, 0.3f, new Vector3(string.IsNullOrEmpty(title) ? -1400 : 0, 180, 0));
	}
	#endregion

	#region popup
	public void ShowPopup(int dialogType, string title, string[] labels)
	{
		popupManager.ShowPopup(dialogType, title, labels);
	}

	public void ClosePopup()
	{
		popupManager.ClosePopup();
	}
	#endregion

	#region background update
	public void UpdateUserInfo()
	{
		// A new component is added on each call; slot 0 of updateFlags marks it busy until its
		// request ends.
		ApiGetUserInfo api = gameObject.AddComponent<ApiGetUserInfo>();
		StartCoroutine(CoroutineUpdate(0, api, api.Request()));
	}

	public void UpdateCharacterInfo()
	{
		ApiGetUserCharInfo api = gameObject.AddComponent<ApiGetUserCharInfo>();
		StartCoroutine(CoroutineUpdate(1, api, api.Request()));
	}

	public void UpdateItemInfo()
	{
		ApiGetUserItem api = gameObject.AddComponent<ApiGetUserItem>();
		StartCoroutine(CoroutineUpdate(2, api, api.Request()));
	}

	public void UpdateDeckInfo()
	{
		ApiGetUserParty api = gameObject.AddComponent<ApiGetUserParty>();
		api.SetPostData();
		StartCoroutine(CoroutineUpdate(3, api, api.Request()));
	}

	public void UpdateTutorialState()
	{
		ApiSetTutorialStatus api = gameObject.AddComponent<ApiSetTutorialStatus>();
		// The current GameManager.TutorialState is sent as its string form, and slot 4 tracks this
		// update.
		api.SetPostData(GameManager.TutorialState.ToString());
		StartCoroutine(CoroutineUpdate(4, api, api.Request()));
	}

	/// <summary>
	/// ユーザー情報を取り直してステータス表示を更新する
	/// </summary>
	public void UpdateInfomation()
	{
		UpdateUserInfo();
	}

	/// <summary>
	/// 更新中の通信をやめる
	/// </summary>
	public void StopApi()
	{
		// Coroutines are stopped first so that no CoroutineUpdate resumes with a destroyed
		// component. The flags are reset by hand because the stopped coroutines never reach their
		// own reset.
		StopAllCoroutines();
		foreach (ApiController api in GetComponents<ApiController>())
		{
			Destroy(api);
		}
		for (int i = 0; i < updateFlags.Length; i++)
		{
			updateFlags[i] = false;
		}
	}

	/// <summary>
	/// Sets updateFlags[flag] while the nested request runs and clears it afterwards, so flag must
	/// be 0 to 4. The status is refreshed only when CheckResponseStatus returns true, but the
	/// component is destroyed either way.
	/// </summary>
	private IEnumerator CoroutineUpdate(int flag, ApiController api, IEnumerator request)
	{
		updateFlags[flag] = true;
		yield return StartCoroutine(request);
		updateFlags[flag] = false;
		if (api.CheckResponseStatus())
		{
			statusManager.ShowInfomation();
		}
		Destroy(api);
	}
	#endregion
}
