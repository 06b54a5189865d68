/*
 * Fetches the user's registration flag and ban state. Unlike the other parsers, SetResult fills
 * the single ApiGetInfoResult created with the component in place instead of replacing it. It also
 * skips everything when ApiResponseStatus is nonzero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ApiGetInfo : ApiController
{
	public int player_regist_status;
	public ApiGetInfoResult apiResult = new ApiGetInfoResult();

	// Result Callback
	public IEnumerator Request() {
		OnSetInformation	+= SetUrl;
		OnSetResult			+= SetResult;

		yield return StartCoroutine( ApiRequest() );
	}

	// SetUrl
	private void SetUrl()
	{
		api_type		= "user/";
		api_name		= "getInfo";
		request_url		= "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}

	// Post Data
	private void SetPostData()
	{
	}

	// SetResult
	private void SetResult()
	{
		// A nonzero status leaves apiResult and player_regist_status as they were.
		if (ApiResponseStatus != 0)
			return;

		foreach(DictionaryEntry item in ResultData)
		{
			if( item.Value == null )
				continue;

			switch( item.Key.ToString() )
			{
				case "is_user":
					apiResult.is_user = item.Value.ToString();
					// Only 0 and 1 change player_regist_status. Any other integer leaves it
					// unchanged, and non-integer text throws.
					switch (int.Parse(item.Value.ToString()))
					{
						case 0:
							player_regist_status = 0;
							break;
						case 1:
							player_regist_status = 1;
							break;
					}
					break;

				case "ban_info":
					foreach (DictionaryEntry ban_item in item.Value as IDictionary) {
						if (ban_item.Value == null)
							continue;

						string ban_info_type = ban_item.Key.ToString();
						string ban_info_value = ban_item.Value.ToString();

						switch (ban_info_type)
						{
							case "status":
								// status must parse as an integer, while end_at is stored as text.
								apiResult.ban_information.status = int.Parse(ban_info_value);
								break;
							case "end_at":
								apiResult.ban_information.end_at = ban_info_value;
								break;
						}
					}
					break;
			}
		}
	}
}
