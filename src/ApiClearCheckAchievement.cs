/*
 * Posts a check list to achievement/clearCheckAchievement and turns each returned entry into an
 * ApiClearCheckAchievementResult.Data with nested goal and task parts. SetResult fills a new
 * result and assigns it to apiResult only after every entry has been read.
 */
using System.Collections.Generic;
using System.Collections;

public class ApiClearCheckAchievement : ApiController {
	public ApiClearCheckAchievementResult apiResult;

	public IEnumerator Request() {
		OnSetInformation	+= SetUrl;
		OnSetResult			+= SetResult;
		yield return StartCoroutine( ApiRequest() );
	}
	private void SetUrl(){
		api_type 	= "achievement/";
		api_name 	= "clearCheckAchievement";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}
	public void SetPostData(List<string> _check_list ){
		Hashtable postData = new Hashtable();
		postData.Add("check_list",_check_list);
		request_data = ApiDataSerializer(postData);
	}
	private void SetResult(){
		ApiClearCheckAchievementResult result = new ApiClearCheckAchievementResult();
		// Each top-level value is read as a dictionary with no null check, and its key is not
		// kept.
		foreach(DictionaryEntry item in ResultData) {
			ApiClearCheckAchievementResult.Data data = new ApiClearCheckAchievementResult.Data();
			foreach(DictionaryEntry item2 in item.Value as IDictionary) {
				if(item2.Value == null ) {
					continue;
				}
				switch(item2.Key.ToString()) {
					case "id":
						data.id = item2.Value.ToString();
						break;
					case "date":
						data.date = item2.Value.ToString();
						break;
					case "state":
						data.state = item2.Value.ToString();
						break;
					case "task_id":
						data.task_id = item2.Value.ToString();
						break;
					case "goal":
						// goal needs all four keys, because a missing one reads as null and
						// ToString throws; task below needs its three keys in the same way.
						data.goal.val = (item2.Value as IDictionary)["val"].ToString();
						data.goal.title = (item2.Value as IDictionary)["title"].ToString();
						data.goal.detail = (item2.Value as IDictionary)["detail"].ToString();
						data.goal.drop_set_id = (item2.Value as IDictionary)["drop_set_id"].ToString();
						break;
					case "task":
						data.task.type = (item2.Value as IDictionary)["type"].ToString();
						data.task.title = (item2.Value as IDictionary)["title"].ToString();
						data.task.detail = (item2.Value as IDictionary)["detail"].ToString();
						break;
				}
			}
			result.data.Add(data);
		}
		apiResult = result;
		
	}
}

/// <summary>
/// The constructor creates an empty list, so data is never null, even when the reply holds no
/// entries.
/// </summary>
public class ApiClearCheckAchievementResult {
	public List<ApiClearCheckAchievementResult.Data> data;
	public class Data {
		public string id;
		public string date;
		public string state;
		public string task_id;
		/// <summary>
		/// Goal and Task are created along with each Data, so they are never null, even when an
		/// entry has no goal or task section.
		/// </summary>
		public Goal goal = new Goal();
		public Task task = new Task();
		public class Goal {
			public string val;
			public string title;
			public string detail;
			public string drop_set_id;
		}
		public class Task {
			public string type;
			public string title;
			public string detail;
		}
	}
	public ApiClearCheckAchievementResult() {
		data = new List<ApiClearCheckAchievementResult.Data>();
	}
}
