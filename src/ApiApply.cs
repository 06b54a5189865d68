/*
 * Sends a crohn apply request that carries the player's character id, a target character id and a
 * comment. The id returned by the server is kept in resultCrohnId.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ApiApply : ApiController
{
	public string resultCrohnId = string.Empty;

	public ApiApply ()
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
		api_name = "apply";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}
	
	public void SetPostData(string _user_char_id, string _target_user_char_id, string _comment){
		Hashtable data = new Hashtable ();

		data.Add("user_char_id",_user_char_id);
		data.Add("target_user_char_id",_target_user_char_id);
		data.Add("comment",_comment);
		
		request_data = ApiDataSerializer(data);
	}
	
	/// <summary>
	/// Scans every reply entry for the key "id". If no such key comes back, resultCrohnId stays
	/// empty. A null value under "id" would throw on ToString, because this loop does not skip null
	/// values.
	/// </summary>
	void SetResult(){
		foreach (DictionaryEntry data in ResultData) {
			if(data.Key.ToString() == "id"){
				resultCrohnId = data.Value.ToString();
			}
		}
	}
}
