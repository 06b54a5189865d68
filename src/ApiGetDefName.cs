/*
 * Requests one page of default names. SetPostData sends the page number as a string. Request
 * registers SetUrl and SetResult, then passes error_response_type through to ApiRequest. SetResult
 * fills apiResult with the total count, the page and the name list.
 */
using System.Collections;
using System.Collections.Generic;

public class ApiGetDefName : ApiController
{
	public ApiGetDefNameResult		apiResult;


	public ApiGetDefName()
	{

	}



	public IEnumerator	Request(int error_response_type = 0) {
		OnSetInformation += SetUrl;
		OnSetResult += SetResult;
		yield return StartCoroutine(ApiRequest (error_response_type));
	}

	void	SetUrl() {
		api_type	= "tutorial/";
		api_name	= "getDefName";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}

	public void	SetPostData(int _page) {
		Hashtable data = new Hashtable();
		data.Add("page", _page.ToString());
		request_data = ApiDataSerializer<Hashtable>(data);
	}

	void	SetResult()
	{
		ApiGetDefNameResult result = new ApiGetDefNameResult();

		foreach(DictionaryEntry item in ResultData) {
			if(item.Value == null)
				continue;

			switch(item.Key.ToString()) {
			case "cnt":
				result.cnt = int.Parse(item.Value.ToString());
				break;
			case "page":
				result.page = int.Parse(item.Value.ToString());
				break;
			case "list":
				// The foreach casts each list element to string, so any element that is not a
				// string throws InvalidCastException.
				foreach(string listinfo in (IList)item.Value) {
					result.list.Add(listinfo.ToString());
				}
				break;
			}
		}

		this.apiResult = result;
	}
}
