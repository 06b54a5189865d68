/*
 * Fetches the data needed to move an account to another device. SetPostData packs the change_pass
 * value and serializes it into request_data. Request registers SetUrl and SetResult with the base
 * controller's events and waits on ApiRequest. SetResult turns the response into an
 * ApiGetChangeDeviceInfoResult stored in apiResult.
 */
using System.Collections;
using System.Collections.Generic;

public class ApiGetChangeDeviceInfo : ApiController
{
	public ApiGetChangeDeviceInfoResult		apiResult;



	public ApiGetChangeDeviceInfo()
	{

	}



	public IEnumerator	Request() {
		OnSetInformation += SetUrl;
		OnSetResult += SetResult;
		yield return StartCoroutine(ApiRequest());
	}

	void	SetUrl() {
		api_type	= "tutorial/";
		api_name	= "getChangeDeviceInfo";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}

	public void	SetPostData(int _change_pass) {
		Hashtable data = new Hashtable();
		data.Add("change_pass", _change_pass);
		request_data = ApiDataSerializer<Hashtable>(data);
	}

	void	SetResult() {
		ApiGetChangeDeviceInfoResult result = new ApiGetChangeDeviceInfoResult();

		// Null values are skipped, so a missing password or secret_word leaves that field null.
		// The user block is not kept in the result; it is handed to GameManager.playerStatus
		// instead.
		foreach(DictionaryEntry item in ResultData) {
			if(item.Value == null)
				continue;

			switch(item.Key.ToString()) {
			case "password":
				result.password = item.Value.ToString();
				break;

			case "secret_word":
				result.secret_word = item.Value.ToString();
				break;

			case "user":
				GameManager.playerStatus.SetDataByApiResult((IDictionary)item.Value);
				break;
			}
		}

		this.apiResult = result;
	}
}

public class ApiGetChangeDeviceInfoResult
{
	public string	password;
	public string	secret_word;
}
