/*
 * Sends an old user id, a password and a secret word to tutorial changeDevice. The empty SetResult
 * means the reply changes no local state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ApiChangeDevice : ApiController
{
	public ApiChangeDevice ()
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
		api_type = "tutorial/";
		api_name = "changeDevice";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}

	public void SetPostData(string _old_user_id, string _password, string _secret_word){
		// Normalizes the id through an integer parse; for example, "000123" is sent as "123". A
		// non-numeric id throws FormatException before any request data is built.
		_old_user_id = int.Parse(_old_user_id).ToString();

		Hashtable data = new Hashtable ();

		data.Add("old_user_id", _old_user_id);
		data.Add("password", _password);
		data.Add("secret_word", _secret_word);
		
		request_data = ApiDataSerializer(data);
	}
	
	void SetResult(){
	}
}
