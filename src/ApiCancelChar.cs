/*
 * Posts one user_char_id to crohn cancelChar. The empty SetResult means a reply updates no local
 * state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ApiCancelChar : ApiController
{
	public ApiCancelChar ()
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
		api_name = "cancelChar";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}
	
	/// <summary>
	/// The character id is the only field in the JSON post body.
	/// </summary>
	public void SetPostData(string _user_char_id){
		Hashtable data = new Hashtable ();
		
		data.Add("user_char_id", _user_char_id);
		
		request_data = ApiDataSerializer(data);
	}
	
	void SetResult(){	
	}
}
