/*
 * Sends the chosen adult level to cshop changeAdultLv as an integer and does nothing with the
 * reply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ApiChangeAdultLv : ApiController
{
	public ApiChangeAdultLv ()
	{
	}

	public IEnumerator Request()
	{
		OnSetInformation += this.SetUrl;
		OnSetResult += SetResult;

		// ErrorSwitch.NONE is passed explicitly to ApiRequest, where most sibling calls use the
		// parameterless overload.
		yield return StartCoroutine(ApiRequest(ErrorSwitch.NONE));
	}
	
	void SetUrl ()
	{
		api_type = "cshop/";
		api_name = "changeAdultLv";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}

	public void SetPostData(int age_type){
		Hashtable data = new Hashtable ();

		data.Add("adult_lv", age_type);
		
		request_data = ApiDataSerializer(data);
	}

	void SetResult(){
	}
}
