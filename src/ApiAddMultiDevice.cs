/*
 * Posts an add_to value to the device addMultiDevice endpoint. SetResult is empty, so a reply
 * changes neither apiResult nor multi_player_id in this class; multi_player_id keeps its "0"
 * default.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ApiAddMultiDevice : ApiController
{
	public ApiAddMultiDeviceResult apiResult;
	public string multi_player_id = "0";

	public ApiAddMultiDevice ()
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
		api_type = "device/";
		api_name = "addMultiDevice";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}
	
	/// <summary>
	/// The single argument is sent as the add_to field.
	/// </summary>
	public void SetPostData(string _as){
		Hashtable data = new Hashtable ();
		
		data.Add ("add_to", _as);
		
		request_data = ApiDataSerializer(data);
	}
	
	void SetResult(){
	}
}

public class ApiAddMultiDeviceResult {
	public string add_to;
}
