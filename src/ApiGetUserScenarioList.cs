/*
 * Fetches the user's scenario id list and stores the ids as strings in a new
 * ApiGetUserScenarioListResult. apiResult is replaced each time a response is parsed.
 */
using System.Collections;
using System.Collections.Generic;

public class ApiGetUserScenarioList : ApiController
{
	public ApiGetUserScenarioListResult apiResult;
	
	public ApiGetUserScenarioList(){}
	
	public IEnumerator Request()
	{
		this.OnSetInformation += this.SetUrl;
		this.OnSetResult += this.SetResult;
		yield return base.StartCoroutine(this.ApiRequest(0));
	}
	
	private void SetUrl()
	{
		this.api_type = "scenario/";
		this.api_name = "getUserScenarioList";
		this.request_url = "http://" + SystemSettingManager.api_setting.url + this.api_type + this.api_name;
	}
	
	private void SetResult()
	{
		var result = new ApiGetUserScenarioListResult();
		
		foreach(DictionaryEntry _record in (IDictionary)this.ResultData)
		{
			if(_record.Value == null)
				continue;
				
			switch(_record.Key.ToString())
			{
				case "scenario_id_list":
					// Each element is cast to string, so a non-string id in the list throws
					// InvalidCastException.
					foreach(string _list in (IList)_record.Value)
					{
						result.scenario_id_list.Add(_list);
					}
					break;
			}
		}
		this.apiResult = result;
	}
}

public class ApiGetUserScenarioListResult
{
	public List<string> scenario_id_list;
	
	public ApiGetUserScenarioListResult()
	{
		// The list starts empty, so apiResult's list is never null, even when the response lacks
		// scenario_id_list.
		this.scenario_id_list = new List<string>();
	}
}
