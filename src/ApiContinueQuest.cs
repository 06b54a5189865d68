/*
 * Posts a quest id and a manage id to quest/continueQuest, then passes any returned user
 * dictionary to the player status. Request passes error_response_type, which defaults to zero,
 * unchanged to ApiRequest.
 */
using System.Collections;

public class ApiContinueQuest : ApiController {

	public IEnumerator Request(int error_response_type = 0) {
		OnSetInformation	+= SetUrl;
		OnSetResult			+= SetResult;
		yield return StartCoroutine( ApiRequest(error_response_type) );
	}
	private void SetUrl(){
		api_type 	= "quest/";
		api_name 	= "continueQuest";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}
	public void SetPostData(string _quest_id ,string _manage_id ){
		Hashtable postData = new Hashtable();
		postData.Add("quest_id",_quest_id);
		postData.Add("manage_id",_manage_id);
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
					break;
			}
		}
	}
}
