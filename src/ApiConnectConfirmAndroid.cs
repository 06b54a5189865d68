/*
 * Posts one id to cshop/connectConfirmAndroid and copies the id from the reply into a fresh
 * ApiConnectConfirmAndroidResult. Request hooks SetUrl and SetResult onto the base events and
 * waits for ApiRequest. Other reply keys are ignored, and an absent or null id leaves the field
 * null.
 */
using System.Collections;

public class ApiConnectConfirmAndroid : ApiController {
	public ApiConnectConfirmAndroidResult apiResult;

	public IEnumerator Request() {
		OnSetInformation	+= SetUrl;
		OnSetResult			+= SetResult;
		yield return StartCoroutine( ApiRequest() );
	}
	private void SetUrl(){
		api_type 	= "cshop/";
		api_name 	= "connectConfirmAndroid";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}
	public void SetPostData(string _id ){
		Hashtable postData = new Hashtable();
		postData.Add("id",_id);
		request_data = ApiDataSerializer(postData);
	}
	private void SetResult(){
		ApiConnectConfirmAndroidResult result = new ApiConnectConfirmAndroidResult();
		foreach(DictionaryEntry item in ResultData) {
			if(item.Value == null ) {
				continue;
			}
			switch(item.Key.ToString()) {
				case "id":
					result.id = item.Value.ToString();
					break;
			}
		}
		apiResult = result;		
	}
}

public class ApiConnectConfirmAndroidResult{
	public string id;
}
