/*
 * Withdraws a sent friend request to user_id_to through friend cancelRequest. Only SetUrl is
 * registered, so no result handler runs.
 */
using UnityEngine;
using System.Collections;

public class ApiCancelRequest : ApiController
{
	public ApiCancelRequest ()
	{
	}

	/// <summary>
	/// No OnSetResult handler is added here, unlike the sibling calls.
	/// </summary>
	public IEnumerator Request()
	{
		OnSetInformation += this.SetUrl;

		yield return StartCoroutine(ApiRequest());
	}

	void SetUrl ()
	{
		api_type = "friend/";
		api_name = "cancelRequest";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}
	
	public void SetPostData(string _user_id_to){
		
		Hashtable data = new Hashtable ();
		
		data.Add ("user_id_to", _user_id_to);
		
		request_data = ApiDataSerializer(data);
	}

}
