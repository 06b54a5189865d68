/*
 * Reports retiring from a quest with its quest id, a manage id and achievement data, then applies
 * the returned user data to GameManager.playerStatus. Request passes its error_response_type
 * through to the base ApiRequest coroutine.
 */
using System.Collections;
using System.Collections.Generic;

public class ApiRetireQuest : ApiController
{	
	public ApiRetireQuest(){}
	
	public IEnumerator Request(int error_response_type = 0)
	{
		this.OnSetInformation += this.SetUrl;
		this.OnSetResult += this.SetResult;
		yield return base.StartCoroutine(this.ApiRequest(error_response_type));
	}
	
	private void SetUrl()
	{
		this.api_type = "quest/";
		this.api_name = "retireQuest";
		this.request_url = "http://" + SystemSettingManager.api_setting.url + this.api_type + this.api_name;
	}
	
	public void SetPostData(string _quest_id,string _manage_id,ApiAchievementBaseData _achievement_data)
	{
		var hashData = new Hashtable();
		hashData.Add("quest_id",_quest_id);
		hashData.Add("manage_id",_manage_id);
		// The key is spelled achivement_data as sent. _achievement_data must not be null, because
		// its ApiRequest method is called here.
		hashData.Add("achivement_data",_achievement_data.ApiRequest());
		
		this.request_data =  this.ApiDataSerializer<Hashtable>(hashData);
	}
	
	private void SetResult()
	{
		foreach(DictionaryEntry _record in (IDictionary)this.ResultData)
		{
			if(_record.Value == null)
				continue;
				
			// Only user is applied; claer_achievement_data and any other key are ignored.
			switch(_record.Key.ToString())
			{
				case "claer_achievement_data":
					break;
				case "user":
					GameManager.playerStatus.SetDataByApiResult((IDictionary)_record.Value);
					break;
			}
		}
	}
}

public class ApiRetireQuestResult
{	
}
