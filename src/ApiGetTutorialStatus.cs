/*
 * Fetches the player's tutorial progress from tutorial/getTutorialStatus and stores user_id and
 * scene as strings in apiResult. Request attaches SetUrl and SetResult to the inherited hooks,
 * then waits on ApiRequest.
 */
using System.Collections;

public class ApiGetTutorialStatus : ApiController {
	public ApiGetTutorialStatusResult apiResult;
	
	public IEnumerator Request()
	{
		OnSetInformation += SetUrl;
		OnSetResult += SetResult;
		yield return StartCoroutine(ApiRequest());
	}

	private void SetUrl()
	{
		this.api_type = "tutorial/";
		this.api_name = "getTutorialStatus";
		this.request_url = "http://" + SystemSettingManager.api_setting.url + this.api_type + this.api_name;
	}
	
	void SetResult()
	{
		ApiGetTutorialStatusResult api_result_data = new ApiGetTutorialStatusResult();
		
		foreach(DictionaryEntry root_record in (IDictionary)ResultData)
		{
			// 空データ確認.
			if(null == root_record.Value)
				continue;
			
			switch( root_record.Key.ToString() )
			{
				case "tutorial_status":	// tutorial_status情報.
				{
					// tutorial_status is read as a dictionary, and every other top-level key is
					// ignored.
					foreach(DictionaryEntry result_record in (IDictionary)root_record.Value)
					{
						if(null == result_record.Value)
							continue;
						
						// A field that is absent or null in the response keeps its "-1" default.
						switch(result_record.Key.ToString())
						{
							case "user_id":
								api_result_data.tutorial_status.user_id = result_record.Value.ToString();
								break;
							case "scene":
								api_result_data.tutorial_status.scene = result_record.Value.ToString();
								break;
						}
					}
					break;
				}
			}
		}
		
		apiResult = api_result_data;
	}
}

public class ApiGetTutorialStatusResult
{
	public TutorialStatus tutorial_status;

	// チュートリアルステータス情報.
	public class TutorialStatus
	{
		/// <summary>
		/// "-1" marks a value the response did not supply.
		/// </summary>
		public string user_id = "-1";
		public string scene = "-1";
	}
	
	
	public ApiGetTutorialStatusResult()
	{
		tutorial_status = new TutorialStatus();
	}
}
