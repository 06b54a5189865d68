/*
 * Fetches device settings for the requested types. SetPostData sends the list under the key Types,
 * and Request registers SetUrl and SetResult and waits on ApiRequest. SetResult copies
 * device_setting into apiResult.
 */
using System.Collections;
using System.Collections.Generic;

public class ApiGetDeviceSetting : ApiController
{
	public ApiGetDeviceSettingResult		apiResult;



	public ApiGetDeviceSetting()
	{

	}



	public IEnumerator	Request() {
		OnSetInformation += SetUrl;
		OnSetResult += SetResult;
		yield return StartCoroutine(ApiRequest());
	}

	void	SetUrl() {
		api_type	= "device/";
		api_name	= "getDeviceSetting";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}

	public void	SetPostData(List<string> _types) {
		Hashtable data = new Hashtable();
		data.Add("Types", _types);
		request_data = ApiDataSerializer<Hashtable>(data);
	}

	void	SetResult()
	{
		ApiGetDeviceSettingResult result = new ApiGetDeviceSettingResult();

		foreach(DictionaryEntry item in ResultData) {
			if(item.Value == null)
				continue;

			switch(item.Key.ToString()) {
			case "device_setting":
				// Elements are read as object and converted with ToString, so numeric or boolean
				// entries are accepted too; for example, 1 is stored as "1".
				foreach(object item2 in (IList)item.Value) {
					result.device_setting.Add(item2.ToString());
				}
				break;
			}
		}

		this.apiResult = result;
	}
}

public class ApiGetDeviceSettingResult
{
	public List<string>	device_setting;

	public ApiGetDeviceSettingResult() {
		this.device_setting = new List<string>();
	}
}
