/*
 * Sends a push message to a list of ids through push/send. SetPostData puts the message and the id
 * list into the request body. Request hooks SetUrl and an empty SetResult, then runs ApiRequest,
 * so this class keeps nothing from the reply.
 */
using System.Collections;
using System.Collections.Generic;

public class ApiSend : ApiController
{
	public ApiSend()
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
		api_type = "push/";
		api_name = "send";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}

	public void SetPostData(string _message, List<string> _ids)
	{
		Hashtable sendData = new Hashtable();
		
		sendData.Add("message", _message);
        sendData.Add("ids", _ids);
		
		request_data = ApiDataSerializer (sendData);
	}
	
	
	private void SetResult()
	{
	}
}
