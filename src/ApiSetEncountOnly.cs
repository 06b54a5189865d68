/*
 * Sends one or more ids to book/setEncountOnly and reads nothing from the reply. Both SetPostData
 * overloads send a list under ids. Request passes its error response type on to ApiRequest.
 */
using System.Collections;
using System.Collections.Generic;

public class ApiSetEncountOnly : ApiController
{
	public ApiSetEncountOnly()
		: base()
	{
	}

    /// <summary>
    /// The default 0 is forwarded unchanged; what it selects is decided by the base ApiRequest.
    /// </summary>
    public IEnumerator Request(int _error_response_type = 0)
	{
		OnSetInformation += SetUrl;
		OnSetResult += SetResult;

		yield return StartCoroutine(ApiRequest(_error_response_type));
	}

	/// <summary>
	/// URL 作成
	/// </summary>
	private void SetUrl()
	{
		api_type = "book/";
		api_name = "setEncountOnly";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}

    /// <summary>
    /// リクエストデータを作る
    /// </summary>
    public void SetPostData(string _id)
	{
		Hashtable sendData = new Hashtable();
        List<string> _ids = new List<string>();
        // A single id is wrapped in a one-item list, so the body has the same shape as the list
        // overload produces.
        _ids.Add(_id);

        sendData.Add("ids", _ids);

		request_data = ApiDataSerializer (sendData);
	}

    /// <summary>
    /// リクエストデータを作る
    /// </summary>
    public void SetPostData(List<string> _ids)
    {
        Hashtable sendData = new Hashtable();

        sendData.Add("ids", _ids);

        request_data = ApiDataSerializer(sendData);
    }


    private void SetResult()
    {
    }

}
