/*
 * Posts a purchase-history id to cshop cancelAndroid. No result handling follows, since SetResult
 * is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ApiCancelAndroid : ApiController
{
	public ApiCancelAndroid ()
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
		api_type = "cshop/";
		api_name = "cancelAndroid";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}

	/// <summary>
	/// Only the id field is sent, and it is serialized into request_data.
	/// </summary>
	public void SetPostData(string _id){
		Hashtable data = new Hashtable ();
		
		data.Add ("id", _id);
		
		request_data = ApiDataSerializer(data);
	}
	
	void SetResult(){
	}
}
