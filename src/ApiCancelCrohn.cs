/*
 * Cancels a crohn entry by id through crohn cancel. From the reply it applies the "user" entry to
 * the player status and ignores updated_chars.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ApiCancelCrohn : ApiController
{
	private ApiCancelResult apiResult;

	public ApiCancelCrohn ()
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
		api_name = "cancel";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}

	public void SetPostData(string crohn_id){
		Hashtable data = new Hashtable ();

		data.Add ("id", crohn_id);
	
		request_data = ApiDataSerializer(data);
	}

	/// <summary>
	/// Null values are skipped. The ApiCancelResult built here holds no fields; it is only stored.
	/// </summary>
	void SetResult(){
		ApiCancelResult apiResult = new ApiCancelResult ();
		
		foreach (DictionaryEntry data in ResultData) {
			if(data.Value == null)
				continue;
			
			switch ( data.Key.ToString())
			{
			case "updated_chars":
				break;
			case "user":
				// The user entry must be an IDictionary, or the cast throws before the player
				// status is touched.
				GameManager.playerStatus.SetDataByApiResult((IDictionary)data.Value);
				break;
			}
		}

		this.apiResult = apiResult;
	}
}

public class ApiCancelResult {

}
