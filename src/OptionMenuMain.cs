/*
 * Routes the option menu's buttons to their scenes. The multi-device entry goes through sign-in on
 * a MultiDeviceController added in StartScene. On sign-in, the controller's player ID is stored,
 * user info is reloaded and the server's multi-device status decides the next step: status 2 asks
 * the player to confirm registering as a sub device, and any other status opens the MultiDevice
 * scene. On sign-out, a dialog explains that login is needed and returns to this menu. The sign-in
 * and sign-out handlers are set just before Authentication and cleared after either fires.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// オプションメニュー
/// </summary>
public class OptionMenuMain : UIStateScene {

    private MultiDeviceController multiDeviceController;

	#region 基底メソッド
	/// <summary>
	/// セッションデータのセット
	/// </summary>
	protected override void SetSessionDataScene()
	{
	}
	/// <summary>
	/// デバッグ：セッションデータのセット
	/// </summary>
	protected override void SetSessionDataDebugScene()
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
		multiDeviceController = gameObject.AddComponent<MultiDeviceController>();
        Load(1);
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

	#region ボタン
	protected override void ButtonAction(GameObject btn)
	{
		switch(btn.name)
		{
		// Profile opens the player's own ID, and the multi-device entry goes through sign-in
		// instead of a direct scene change.
		case "Btn_Profile":
			MovetoProfile(GameManager.playerStatus.ID);
			break;
		case "Btn_Setting":
			GotoScene("Setting");
			break;
        case "Btn_MonsterDictionary":
            GotoScene("MonsterDictionary");
        break;
        case "Btn_Help":
			GotoScene("HelpMenu");
			break;
        case "Btn_Contract":
			GotoScene("Contract");
			break;
		case "Btn_MultiDevice":
            ToMultiDevice ();
			break;
			
		}
	}
	#endregion

    void ToMultiDevice()
    {
        // Handlers are reset to null before adding, so repeated presses leave exactly one sign-in
        // and one sign-out handler.
        multiDeviceController.OnPlayerSignIn = null;
        multiDeviceController.OnPlayerSignIn += StartCoroutineToMultiDevice;
        multiDeviceController.OnPlayerSignOut = null;
        multiDeviceController.OnPlayerSignOut += CheckGameCenterUserLogin;
        multiDeviceController.Authentication();
    }

    void StartCoroutineToMultiDevice()
    {
        // Both handlers are cleared once sign-in is handled, so later events from the controller
        // no longer start this flow.
        StartCoroutine(CoroutineToMultiDevice());
        multiDeviceController.OnPlayerSignIn = null;
        multiDeviceController.OnPlayerSignOut = null;
    }

    IEnumerator CoroutineToMultiDevice()
    {
        // The controller's player ID is stored in GameManager before user info is requested.
        GameManager.GameCenterPlayerId = multiDeviceController.GetGamecenterPlayerID();
        
        ApiGetUserInfo _api_get_user_info = gameObject.AddComponent<ApiGetUserInfo>();
		yield return StartCoroutine(_api_get_user_info.Request(0));
		if(!_api_get_user_info.CheckResponseStatus()){ yield break; }
        
        // Multi-device status is checked only after user info has loaded successfully.
        yield return StartCoroutine(CoroutineCheckMulitDeviceStatus());

		Destroy(_api_get_user_info);

    }

    IEnumerator CoroutineCheckMulitDeviceStatus()
    {
        ApiGetMultiInfo api_get_multi_info = gameObject.AddComponent<ApiGetMultiInfo>();

        yield return StartCoroutine(api_get_multi_info.Request());
        if (!api_get_multi_info.CheckResponseStatus()) { yield break; }

        ////子機の処理

        if (int.Parse(api_get_multi_info.apiResult.status) == 2) {
            // With status 2, the player's ID and name from the response appear in a confirmation
            // whose flag leads to ApiChildApply; any other status opens the MultiDevice scene.
            string player_id = api_get_multi_info.apiResult.player.player_id;
            string player_name = api_get_multi_info.apiResult.player.player_name;
            UIPopupManager.showBackbutton = true;
            OkDialog("confirm_set_multi_device",
            "s905_p95_title_multidevice",
            Localize.Get("s905_p95_msg_confirmuser",player_id,player_name),
            string.Empty);
        
        }else {

            GotoScene("MultiDevice");
        }

        
        Destroy(api_get_multi_info);
        
    }

    public void CheckGameCenterUserLogin()
    {
        // On the sign-out path, the dialog's flag returns to OptionMenu, and the handlers are
        // cleared so a later sign-in does not continue the multi-device flow.
        OkDialog("confirm_gamecenter_user_login",
        "s905_p95_title_multisetting",
        "s905_p95_msg_multineedlogin",
         string.Empty);
        multiDeviceController.OnPlayerSignIn = null;
        multiDeviceController.OnPlayerSignOut = null;
    }

    /// <summary>
    /// Registers this device as a sub device: posts "sub", stores register type 2, reloads user
    /// info and shows a dialog whose flag leads to Title2. Either failed status check stops the
    /// coroutine before the dialog.
    /// </summary>
    IEnumerator ApiChildApply()
    {
        ApiAddMultiDevice api_add_multi_device = gameObject.AddComponent<ApiAddMultiDevice>();
        api_add_multi_device.SetPostData("sub");
        yield return StartCoroutine(api_add_multi_device.Request());
        if(!api_add_multi_device.CheckResponseStatus()){ yield break; }

        ApplicationModel application_model = new ApplicationModel();
        application_model.SetMultiDeviceRegisterTYPE(2);

        ApiGetUserInfo api_get_user_info = gameObject.AddComponent<ApiGetUserInfo>();
		yield return StartCoroutine(api_get_user_info.Request(0));
		if(!api_get_user_info.CheckResponseStatus()){ yield break; }

        UIPopupManager.showBackbutton = true;
        OkDialog("Ret_child_apply",
        "s905_p95_title_multisetting",
        "s905_p95_msg_multisuccesschild",
        "s905_p95_btn_gototitle");

        Destroy(api_add_multi_device);
    }


    /// <summary>
    /// Ret_child_apply goes to Title2, confirm_set_multi_device starts the sub-device request, and
    /// confirm_gamecenter_user_login reloads this scene; other flags do nothing.
    /// </summary>
    protected override void PopupAction(string flag,string action){

        if ("Ret_child_apply" == flag) {            
            GotoScene("Title2");
        }

        if ("confirm_set_multi_device" == flag) {
            StartCoroutine(ApiChildApply());
        }

        if("confirm_gamecenter_user_login" == flag){
            GotoScene("OptionMenu");
        }
    }

	#region ポップアップメソッド
	public void PopupBack(int popup_no)
	{
        // Backing out of popup 93 or 95 reloads this scene; other popup numbers are ignored.
        switch(popup_no){
            case 93:
            case 95:
                GotoScene("OptionMenu");
            break;
        }
	}
	#endregion

    #region
	protected override void CloseSessionDataScene(string nextSceneName)
    {

    }
    #endregion
}
