/*
 * Renames the player through tutorial changeUsername. Request takes an optional error mode that is
 * passed on to ApiRequest.
 */
using UnityEngine;
using System.Collections;

public class ApiChangeName : ApiController
{
	private string new_name = string.Empty;

	public ApiChangeName ()
	{
	}

	public IEnumerator Request(int error_response_type = ErrorSwitch.NONE)
	{
		OnSetInformation += this.SetUrl;
		OnSetResult += SetResult;

		yield return StartCoroutine(ApiRequest(error_response_type));
	}
	
	void SetUrl ()
	{
		api_type = "tutorial/";
		api_name = "changeUsername";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}

	/// <summary>
	/// The name is also kept in new_name so that SetResult can copy it to the player status when
	/// the result handler runs.
	/// </summary>
	public void SetPostData(string _name){
		new_name = _name;

		Hashtable data = new Hashtable ();
		
		data.Add("name", _name);
		
		request_data = ApiDataSerializer(data);
	}

	void SetResult(){
		GameManager.playerStatus.Name = new_name;
	}
}
