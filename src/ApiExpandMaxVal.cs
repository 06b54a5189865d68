/*
 * Posts a limit-expansion request of a given type. On reply it applies the user section to
 * GameManager.playerStatus and refreshes the status display, and it builds no result object.
 */
using System.Collections;

/// <summary>
/// 上限解放処理
/// </summary>
public class ApiExpandMaxVal : ApiController
{
	/// <summary>
	/// Remembers the type last passed to SetPostData, so callers can read it after the request.
	/// </summary>
	public int expand;

	public IEnumerator Request()
	{
		OnSetInformation += this.SetUrl;
		OnSetResult += this.SetResult;

		yield return StartCoroutine(ApiRequest());
	}

	void SetUrl()
	{
		api_type = "user/";
		api_name = "expandMaxVal";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}

	public void SetPostData(int _type)
	{
		expand = _type;
		Hashtable _body = new Hashtable();
		_body.Add("type", _type);
		request_data = ApiDataSerializer(_body);
	}

	void SetResult()
	{
		foreach (DictionaryEntry _response in ResultData)
		{
			if (null == _response.Value)
			{
				continue;
			}
			switch (_response.Key.ToString())
			{
				case "result":
					break;

				case "user":
					GameManager.playerStatus.SetDataByApiResult((IDictionary)_response.Value);
					GameManager.staticManager.statusManager.ShowInfomation();
					break;
			}
		}
	}
}
