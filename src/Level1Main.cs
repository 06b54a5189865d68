/*
 * Boot scene that prepares the game before the first real screen. Awake adds the multi-device
 * controller and schedules a 2-second timer. Start begins authentication and then opens, creates
 * or alters, and extracts the default tables, with each step awaited before the next. It then
 * waits until the isDone bitmask shows that both the timer and remote push setup have finished.
 * Push setup is started from the sign-in and sign-out callbacks. After that it closes the tables,
 * reads the sound, store and user policy settings, and GotoScene detaches the callbacks before
 * loading UserPolicy or Title2.
 */
using System.Collections;
using System.Collections.Generic;
using CielaSpike;
using UnityEngine;

/// <summary>
/// Main class at level1. 
/// </summary>
public class Level1Main : MonoBehaviour
{
    #region Constants
    #endregion

    #region read -only propertise
    #endregion

    #region fields
	public RemotePushNotificationManager remotePushManager;
    public MultiDeviceManager gameCenterPluginController;
    /// <summary>
    /// Bit 0 (1) is set when push setup reports and bit 1 (2) when the timer fires; 3 means both.
    /// </summary>
    private int isDone;
    #endregion

    #region overrides
    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
    {
        gameCenterPluginController = gameObject.AddComponent<MultiDeviceController>();

        // Invoke finds the method by name, so renaming OnAttensionDone without this string leaves
        // bit 1 unset.
        Invoke("OnAttensionDone", 2.0f);
    }

    /// <summary>
    /// Raises the loading begin event.
    /// </summary>
    private IEnumerator Start()
    {
        StaticManager.Instance.OnlyFadeIn();
        // Each delegate is set to null before += so only this handler is attached.
        gameCenterPluginController.OnPlayerSignIn = null;
        gameCenterPluginController.OnPlayerSignIn += OnInitializeGameCenterAuthentication;
        gameCenterPluginController.OnPlayerSignOut = null;
        // Sign-out runs the same handler, so push setup starts on either outcome of
        // authentication.
        gameCenterPluginController.OnPlayerSignOut += OnInitializeGameCenterAuthentication;
        gameCenterPluginController.Authentication();

        CreateDefaultTables.Open();

        // The flag decides whether tables are created from scratch or altered.
        if (GameManager.GameInitializedDBFlag == false)
            yield return this.StartCoroutineAsync(CreateDefaultTables.CreateTables());
        else
            yield return this.StartCoroutineAsync(CreateDefaultTables.AlternateTables());

        yield return this.StartCoroutineAsync(CreateDefaultTables.ExtractDBIntoMemory());

        // This has no time limit and keeps waiting as long as push setup has not reported.
        while (isDone != (1 << 0 | 1 << 1))
        {
            yield return null;
        }

        CreateDefaultTables.Close();
        SystemSettingManager.SetAssetSetting(GameManager.GetApplicationDBPath());

        // Application DBの取得
        ApplicationModel _application_model = new ApplicationModel();

        // ユーザ規約の確定状態取得 
        int _confirm_user_policy = _application_model.GetConfirmUserPolicy();

        //アプリケーション設定取得
        var application_setting = _application_model.GetApplicationSetting();

        //audiocontrollerのサウンド設定
        AudioController audioController = FindObjectOfType<AudioController>();
        // Stored settings are strings; float.Parse throws if one is not numeric.
        audioController.bgmVolume = float.Parse(application_setting["bgm_setting"].ToString());
        audioController.seVolume = float.Parse(application_setting["se_setting"].ToString());

        //ストアURL設定
        BasicInformationModel basic_information_model = new BasicInformationModel();
        GameManager.StoreURL = basic_information_model.BasicInformation()["store_url"].ToString();

        //シーン遷移
        if (_confirm_user_policy == 0)
        {
            // A stored 0 means the user policy is not yet confirmed; any other value goes to
            // Title2.
            GotoScene("UserPolicy");
        }
        else
        {
            GotoScene("Title2");
        }
    }
    #endregion

    #region protected methods
    #endregion

    #region private methods
    /// <summary>
    /// Gotos the scene.
    /// </summary>
    /// <param name="_nextscene">Nextscene.</param>
    private void GotoScene(string _nextscene)
    {
        // Callbacks are cleared before the scene changes so they do not run into this object after
        // it has left.
        if (gameCenterPluginController != null)
        {
            gameCenterPluginController.OnPlayerSignIn = null;
            gameCenterPluginController.OnPlayerSignOut = null;
        }

        if (remotePushManager != null)
        {
            remotePushManager.OnInitializeRemotePush = null;
        }

        // The name passed here is the scene being loaded.
        GameManager.SetPreviousSceneName(_nextscene);

        Application.LoadLevel(_nextscene);
    }

    /// <summary>
    /// Raises the initialize game center authentication event.
    /// </summary>
    private void OnInitializeGameCenterAuthentication()
    {
        GameManager.GameCenterPlayerId = gameCenterPluginController.GetGamecenterPlayerID();
        // Each call of this handler adds another push manager component and starts another setup.
        remotePushManager = gameObject.AddComponent<RemotePushNotificationManager>();
        remotePushManager.OnInitializeRemotePush += OnInitializeRemotePush;
        remotePushManager.InitializeRemotePushNotification();
    }

    /// <summary>
    /// Raises the initialize remote push event.
    /// </summary>
    private void OnInitializeRemotePush()
    {
        // The bit is ORed in, so repeated reports leave isDone unchanged.
        isDone |= (1 << 0);
    }

	/// <summary>
	/// Raises the attension done event.
	/// </summary>
	private void OnAttensionDone()
	{
		isDone |= (1 << 1);
	}
    #endregion
}
