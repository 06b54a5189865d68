/*
 * Sends a friend request to one user id, given to SetPostData as user_id_to. Request registers
 * only SetUrl and no result handler, so this class reads nothing from the reply.
 */
using System.Collections;
using System.Collections.Generic;


public class ApiSendRequest : ApiController
{
	public ApiSendRequest() : base()
	{
	}
	
	public IEnumerator Request()
	{
		OnSetInformation += SetUrl;

		yield return StartCoroutine(ApiRequest());
	}
	
	/// <summary>
	/// URL 作成
	/// </summary>
	private void SetUrl()
	{
		api_type = "friend/";
		api_name = "sendRequest";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}
	
	public void SetPostData(string _user_id_to)
	{
		Hashtable sendData = new Hashtable();
		
		sendData.Add("user_id_to", _user_id_to);
		
		request_data = ApiDataSerializer (sendData);
	}

}
