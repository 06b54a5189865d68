/*
 * Calls device/delAllMultiDevice with no post body, then adopts the server's chk_user_id as the
 * player ID and resets the multi-device setting.
 */
using System.Collections;
using System.Collections.Generic;

public class ApiDelAllMultiDevice : ApiController
{
	/**************************************
	  	API リクエストメソッド
	* **************************************/
	public IEnumerator Request()
	{
		OnSetInformation += new DelegateSetInformation(SetUrl);
		OnSetResult += new DelegateSetResult(SetResult);
		
		yield return StartCoroutine(ApiRequest());
	}
	
	//	URL設定
	private void SetUrl()
	{
		api_type = "device/";
		api_name = "delAllMultiDevice";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}
	
	//	ポストデータ設定
	public void SetPostData()
	{
	}
	
	//	処理結果
	private void SetResult()
	{
		// ResponseHandler skips its player-ID swap for this API, so the ID changes here without
		// the Title2 redirect.
		GameManager.playerStatus.ID = ResultStatus["chk_user_id"].ToString();

		ApplicationModel app = new ApplicationModel ();

		app.ResetMultiDeviceSetting ();
	}
}
