/*
 * Sends one character id and an auto flag, both as strings, to crohn/setChar. Request hooks SetUrl
 * and an empty SetResult and then runs ApiRequest, so this class keeps nothing from the reply.
 */
using System.Collections;
using System.Collections.Generic;

public class ApiSetChar : ApiController
{
	public ApiSetChar()
		: base()
	{
	}

	public IEnumerator Request()
	{
		OnSetInformation += SetUrl;
		OnSetResult += SetResult;

		yield return StartCoroutine(ApiRequest());
	}

	/// <summary>
	/// URL 作成
	/// </summary>
	private void SetUrl()
	{
		api_type = "crohn/";
		api_name = "setChar";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}

	public void SetPostData(string _user_char_id, string _auto_flg)
	{
		Hashtable sendData = new Hashtable();
		
		sendData.Add("user_char_id", _user_char_id);
        sendData.Add("auto_flg", _auto_flg);
		
		request_data = ApiDataSerializer (sendData);
	}
	
	
	private void SetResult()
	{

	}
}
