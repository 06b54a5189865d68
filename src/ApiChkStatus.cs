/*
 * Asks friend/chkStatus about a list of user ids and builds one friendship status per returned
 * player. SetPostData places the id list in the request body. SetResult builds a fresh
 * ApiChkStatusResult and assigns it to apiResult once the reply has been read.
 */
using System.Collections.Generic;
using System.Collections;

public class ApiChkStatus : ApiController {
	public ApiChkStatusResult apiResult;

	public IEnumerator Request() {
		OnSetInformation	+= SetUrl;
		OnSetResult			+= SetResult;
		yield return StartCoroutine( ApiRequest() );
	}
	private void SetUrl(){
		api_type 	= "friend/";
		api_name 	= "chkStatus";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}
	public void SetPostData(List<string> _user_ids ){
		Hashtable postData = new Hashtable();
		postData.Add("ids",_user_ids);
		request_data = ApiDataSerializer(postData);
	}
	private void SetResult(){
		ApiChkStatusResult result = new ApiChkStatusResult();
		foreach(DictionaryEntry item in ResultData) {
			if(item.Value == null ) {
				continue;
			}
			switch(item.Key.ToString()) {
				case "frined_status":
					// This section maps each player id key to a dictionary. All three flags must
					// be present, because a missing one reads as null and ToString then throws.
					// The flags are kept as the server's text.
					foreach(DictionaryEntry item2 in item.Value as IDictionary){
						if(item2.Value == null ) {
							continue;
						}
						ApiChkStatusResult.FriendStatus status = new ApiChkStatusResult.FriendStatus();
						status.player_id = item2.Key.ToString();
						status.is_friend = (item2.Value as IDictionary)["is_friend"].ToString();
						status.is_request = (item2.Value as IDictionary)["is_request"].ToString();
						status.is_requested = (item2.Value as IDictionary)["is_requested"].ToString();
						result.friend_status.Add(status);
					}
					break;
			}
		}
		apiResult = result;		
	}
}

public class ApiChkStatusResult {
	public List<ApiChkStatusResult.FriendStatus> friend_status;
	public class FriendStatus {
		public string player_id;
		public string is_friend;
		public string is_request;
		public string is_requested;
	}
	public ApiChkStatusResult() {
		friend_status = new List<ApiChkStatusResult.FriendStatus>();
	}
}
