/*
 * Posts a character id and an auto flag to crohn changeChar. The reply does not update local
 * state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ApiChangeChar : ApiController
{
	public ApiChangeChar ()
	{
	}

	public IEnumerator Request()
	{
		OnSetInformation += this.SetUrl;
		OnSetResult += SetResult;

		yield return StartCoroutine(ApiRequest());
	}

	void SetUrl ()
	{
		api_type = "crohn/";
		api_name = "changeChar";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}
	
	/// <summary>
	/// Both values are sent as strings, including _auto_flg, exactly as passed.
	/// </summary>
	public void SetPostData(string _user_char_id, string _auto_flg){
		Hashtable data = new Hashtable ();
		
		data.Add("user_char_id", _user_char_id);
		data.Add("auto_flg", _auto_flg);
		
		request_data = ApiDataSerializer(data);
	}
	
	void SetResult(){	
	}
}
