/*
 * Sends a recover/chargeElement request whose body carries one target type number. The returned
 * user dictionary is fed to the player status, and its on-screen information is then refreshed.
 * Request registers the URL and result handlers on the base events, then runs ApiRequest.
 */
using System.Collections;

public class ApiChargeElement : ApiController {
	
	public IEnumerator Request() {
		OnSetInformation	+= SetUrl;
		OnSetResult			+= SetResult;
		yield return StartCoroutine( ApiRequest() );
	}
	private void SetUrl(){
		api_type 	= "recover/";
		api_name 	= "chargeElement";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}
	public void SetPostData(int _target_type ){
		Hashtable postData = new Hashtable();
		postData.Add("target_type",_target_type.ToString() );
		request_data = ApiDataSerializer(postData);
	}
	private void SetResult(){
		foreach(DictionaryEntry item in ResultData) {
			if(item.Value == null ) {
				continue;
			}
			switch(item.Key.ToString()) {
				case "user":
					GameManager.playerStatus.SetDataByApiResult( item.Value as IDictionary );
					GameManager.staticManager.statusManager.ShowInfomation();
					break;
			}
		}
	}
}
