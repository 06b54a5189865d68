/*
 * Looks up codes by their ids. SetPostData serializes the id list under code_ids, and Request
 * registers SetUrl and SetResult with the base controller and waits on ApiRequest. SetResult
 * rebuilds the code_list array into ApiGetCodeInfoResult objects kept in apiResult. Each code
 * entry is read key by key, so unknown keys are dropped and null values leave fields at their
 * defaults.
 */
using System.Collections;
using System.Collections.Generic;

public class ApiGetCodeInfo : ApiController
{
	public ApiGetCodeInfoResult		apiResult;



	public ApiGetCodeInfo()
	{

	}



	public IEnumerator	Request() {
		OnSetInformation += SetUrl;
		OnSetResult += SetResult;
		yield return StartCoroutine(ApiRequest());
	}

	void	SetUrl() {
		api_type	= "code/";
		api_name	= "getCodeInfo";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}

	public void	SetPostData(List<string> _code_ids) {
		Hashtable data = new Hashtable();
		data.Add("code_ids", _code_ids);
		request_data = ApiDataSerializer<Hashtable>(data);
	}

	void	SetResult() {
		ApiGetCodeInfoResult result = new ApiGetCodeInfoResult();

		foreach(DictionaryEntry item in ResultData) {
			if(item.Value == null)
				continue;

			switch(item.Key.ToString()) {
			case "code_list":
				// Each element of code_list must be a dictionary. One CodeList is built per
				// element and appended in response order, even if none of its keys matched.
				foreach(IDictionary itemInfo in (IList)item.Value) {
					ApiGetCodeInfoResult.CodeList codeList = new ApiGetCodeInfoResult.CodeList();

					foreach(DictionaryEntry itemData in itemInfo) {
						if(itemData.Value == null)
							continue;

						switch(itemData.Key.ToString()) {
						case "id":
							codeList.id = itemData.Value.ToString();
							break;

						case "title":
							codeList.title = itemData.Value.ToString();
							break;

						case "description":
							codeList.description = itemData.Value.ToString();
							break;

						case "type":
							codeList.type = itemData.Value.ToString();
							break;

						// All code fields, including length and the start_at and end_at values,
						// are kept as the strings the response gave, with no parsing.
						case "length":
							codeList.length = itemData.Value.ToString();
							break;

						case "start_at":
							codeList.start_at = itemData.Value.ToString();
							break;

						case "end_at":
							codeList.end_at = itemData.Value.ToString();
							break;

						case "status":
							codeList.status = itemData.Value.ToString();
							break;

						case "rewards":
							// Reward entries are read by key directly rather than by enumeration,
							// so each one is expected to carry all five keys with non-null values.
							foreach(IDictionary rewardData in (IList)itemData.Value) {
								ApiGetCodeInfoResult.CodeList.Rewards newRewards = new ApiGetCodeInfoResult.CodeList.Rewards();
								newRewards.object_category	= rewardData["object_category"].ToString();
								newRewards.target_id		= rewardData["target_id"].ToString();
								newRewards.count			= rewardData["count"].ToString();
								newRewards.name				= rewardData["name"].ToString();
								newRewards.description		= rewardData["description"].ToString();
								codeList.rewards.Add(newRewards);
							}
							break;
						}
					}

					result.code_list.Add(codeList);
				}
				break;
			}
		}

		this.apiResult = result;
	}
}

public class ApiGetCodeInfoResult
{
	public List<CodeList>	code_list;

	public ApiGetCodeInfoResult() {
		this.code_list = new List<CodeList>();
	}

	public class CodeList
	{
		public string		id;
		public string		title;
		public string		description;
		public string		type;
		public string		length;
		public string		start_at;
		public string		end_at;
		public string		status;
		/// <summary>
		/// Created here so SetResult can add rewards without a null check; a code with no rewards
		/// yields an empty list.
		/// </summary>
		public List<Rewards>rewards = new List<Rewards>();

		public class Rewards
		{
			public string object_category;
			public string target_id;
			public string count;
			public string name;
			public string description;
		}
	}
}
