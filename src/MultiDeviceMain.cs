/*
 * Drives the multi-device registration screen. StartScene adds a MultiDeviceController, marks the
 * scene loaded and starts Api, which reads the server's registration status into
 * multi_device_register_status and opens popup 150 configured for that status. Buttons on that
 * popup raise confirmation dialogs whose flags PopupAction turns into one of four request
 * coroutines. Each coroutine, on success, shows a result dialog whose Ret_ flag sends the player
 * to Title2. The stored status is shared between Api and ButtonAction, which reads it to tell a
 * main-device request from a sub-device one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// マルチデバイス
/// </summary>
public class MultiDeviceMain : UIStateScene {

    private MultiDeviceController MultiDeviceController;
	/// <summary>
	/// Status code from the last Api call; values 1 to 5 are handled in Api's switch, and
	/// ButtonAction later compares it with 1.
	/// </summary>
	private int multi_device_register_status;

	#region 基底メソッド
	/// <summary>
	/// セッションデータのセット
	/// </summary>
	protected override void SetSessionDataScene()
	{
	}
	/// <summary>
	/// デバッグ:セッションデータのセット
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
	/// 開始
	/// </summary>
	protected override void StartScene()
	{
		MultiDeviceController = gameObject.AddComponent<MultiDeviceController>();
		
		Load(1);
		
		StartCoroutine(Api());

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
	
    IEnumerator Api(){
		
		ApiGetMultiInfo api_get_multi_info = gameObject.AddComponent<ApiGetMultiInfo>();
		yield return StartCoroutine(api_get_multi_info.Request());
		if(!api_get_multi_info.CheckResponseStatus()){ yield break; }


        // int.Parse throws a FormatException if the status string is not an integer, which ends
        // the coroutine before the switch.
        multi_device_register_status = int.Parse(api_get_multi_info.apiResult.status);

		Destroy(api_get_multi_info);
		
		// Cases 1 and 2 show the same Apply button; which request it sends is decided later in
		// ButtonAction from the stored status. Statuses outside 1 to 5 show nothing.
		switch(multi_device_register_status){
			case 1://親機要請中
				Popup_150_MultiDevice pop_up = DisplayPopUp();
			    pop_up.Btn_Apply.SetActive(true);
               
            break;
			case 2://子機要請中
                pop_up = DisplayPopUp();
			    pop_up.Btn_Apply.SetActive(true);                   
			break;
			case 3://要請済み
                pop_up = DisplayPopUp();
                pop_up.Btn_DissolveAll.SetActive(true);
                // The option to dissolve only this device is offered only when the locally stored
                // register type is 2; with any other type just the dissolve-all button appears.
                bool single_sign_in = GameManager.MultiDeviceRegisterType == 2;
                if(single_sign_in){
                    pop_up.Btn_DissolveThis.SetActive(true);

                }
			break;
            case 4://初ログイン時、OK
            break;
            case 5://チュートリアル未完了
                OkDialog("before_tutorial", "s905_p95_title_tutorialerror", "s905_p95_msg_tutorialerror", string.Empty);
            break;

			default:
				break;
		}
	}

    /// <summary>
    /// Shows popup 150 and takes the popup manager's current popup as Popup_150_MultiDevice, so it
    /// expects ShowPopup to have made that popup current before returning. The Android info,
    /// message and warning objects are switched on for every status, and callers then enable their
    /// own buttons.
    /// </summary>
    Popup_150_MultiDevice DisplayPopUp(){
        ShowPopup(150, "s905_p150_title_multidevice", string.Empty);
        Popup_150_MultiDevice pop_up = GameManager.staticManager.popupManager.showingPopup as Popup_150_MultiDevice;
        pop_up.Img_Info_Android.SetActive(true);
        pop_up.LL_Message_Android.SetActive(true);
        pop_up.LL_Warning_Android.SetActive(true);
        return pop_up;

    }

	#region ボタンイベント
	protected override void ButtonAction(GameObject btn)
	{
        switch (btn.name) {
            case "Btn_Apply":
                // Status 1 sends a main-device request; any other status reaching here (only 2,
                // since only cases 1 and 2 show this button) sends a sub-device request. Each only
                // opens a confirmation whose flag PopupAction handles.
                if (multi_device_register_status == 1) {
                    OkDialog("Btn_parent_apply" , "s905_p95_title_parentapply" , "s905_p95_msg_parentapply" ,string.Empty);
                }else {
                    OkDialog("Btn_child_apply" , "s905_p95_title_childapply" , "s905_p95_msg_childapply" ,string.Empty);
                }
            break;
            case "Btn_DissolveAll":
                OkDialog("Btn_dissolve_all" , "s905_p95_title_dessolveall" , "s905_p95_msg_dessolveall" ,string.Empty);
            break;
            case "Btn_DissolveThis":
                OkDialog("Btn_dissolve_this" , "s905_p95_title_dessolvethis" , "s905_p95_msg_dessolvethis" , string.Empty);
            break;
		}
	}
	/// <summary>
	/// ポップアップ戻るボタンイベント
	/// </summary>
	private void PopupBack(int _pop_up_no)
	{
        // After popup 93 or 95 closes, Api runs again so the popup reflects the current server
        // status; any other popup closes and the state goes back.
        if ( _pop_up_no == 93 || _pop_up_no == 95) {
            ClosePopup();

            StartCoroutine( Api() );
        }else {
            ClosePopup();
            GoBackState();        
        }

	}
	/// <summary>
	/// ポップアップイベント
	/// </summary>
	#endregion

    protected override void PopupAction(string flag,string action){
        // The flags are checked independently, and each flag matches at most one branch. Btn_
        // flags come from confirmation dialogs and start a request, while Ret_ flags and
        // before_tutorial come from result or error dialogs and leave for Title2.
        if ("before_tutorial" == flag) {
            GotoScene("Title2");
        }

        if ("Btn_parent_apply" == flag) {
            StartCoroutine(ApiParentApply());
        }

        if ("Btn_child_apply" == flag) {
            StartCoroutine(ApiChildApply());
        }

        if ("Btn_dissolve_all" == flag) {
            StartCoroutine(ApiDissolveAllDevices());
        }

        if ("Btn_dissolve_this" == flag) {
            StartCoroutine(ApiDissolveThisDevice());
        }

        if ("Ret_parent_apply" == flag) {
            GotoScene("Title2");
        }

        if ("Ret_child_apply" == flag) {            
            GotoScene("Title2");
        }

        if("Ret_dissolve_all" == flag){
            GotoScene("Title2");
        }

        if("Ret_dissolve_this" == flag){
            GotoScene("Title2");
        }

    }

    /// <summary>
    /// Registers this device as the main one: posts "main", records register type 1 locally on
    /// success, reloads user info, then shows a result dialog. A failed status check at either
    /// request stops the coroutine before the dialog.
    /// </summary>
    IEnumerator ApiParentApply()
    {
        ApiAddMultiDevice api_add_multi_device = gameObject.AddComponent<ApiAddMultiDevice>();
        api_add_multi_device.SetPostData("main");
        yield return StartCoroutine(api_add_multi_device.Request());
        if(!api_add_multi_device.CheckResponseStatus()){ yield break; }

        ApplicationModel application_model = new ApplicationModel();
        application_model.SetMultiDeviceRegisterTYPE(1);

        ApiGetUserInfo api_get_user_info = gameObject.AddComponent<ApiGetUserInfo>();
		yield return StartCoroutine(api_get_user_info.Request(0));
		if(!api_get_user_info.CheckResponseStatus()){ yield break; }

        OkDialog("Ret_parent_apply","s905_p95_title_multideviceset","s905_p95_msg_multideviceset",string.Empty);

        Destroy(api_add_multi_device);
    }


    /// <summary>
    /// Mirrors ApiParentApply with "sub" and register type 2, ending with the Ret_child_apply
    /// dialog.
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

        OkDialog("Ret_child_apply","s905_p95_title_multideviceset","s905_p95_msg_multideviceset",string.Empty);

        Destroy(api_add_multi_device);
    }

    /// <summary>
    /// Removes every registered device; only a successful response leads to the Ret_dissolve_all
    /// dialog. No local register type is changed here.
    /// </summary>
    IEnumerator ApiDissolveAllDevices()
    {
        ApiDelAllMultiDevice api_del_all_multi_device = gameObject.AddComponent<ApiDelAllMultiDevice>();
        yield return StartCoroutine(api_del_all_multi_device.Request());
        if(!api_del_all_multi_device.CheckResponseStatus()){ yield break; }

        OkDialog("Ret_dissolve_all","s905_p95_title_multideviceset","s905_p95_msg_multideviceset",string.Empty);

        Destroy(api_del_all_multi_device);
    
    }

    /// <summary>
    /// Same flow for removing only this device, ending with the Ret_dissolve_this dialog.
    /// </summary>
    IEnumerator ApiDissolveThisDevice()
    {
        ApiDelOneMultiDevice api_del_one_multi_device = gameObject.AddComponent<ApiDelOneMultiDevice>();
        yield return StartCoroutine(api_del_one_multi_device.Request());
        if(!api_del_one_multi_device.CheckResponseStatus()){ yield break; }

        OkDialog("Ret_dissolve_this","s905_p95_title_multideviceset","s905_p95_msg_multideviceset",string.Empty);

        Destroy(api_del_one_multi_device);
    }

	#region セッションデータの破棄
	protected override void CloseSessionDataScene(string nextSceneName){
	}
	#endregion
}
