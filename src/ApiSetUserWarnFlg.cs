/*
 * Posts a new_flg value to user/setUserWarnFlg; SetResult leaves the response unread.
 */
using System.Collections;

public class ApiSetUserWarnFlg : ApiController
{
    public ApiGetUserItemResult apiResult;

    public ApiSetUserWarnFlg()
    {
    }

    public IEnumerator Request()
    {
        OnSetInformation += this.SetUrl;
        OnSetResult += this.SetResult;
        yield return StartCoroutine(ApiRequest(0));
    }


    private void SetUrl()
    {
        api_type = "user/";
        api_name = "setUserWarnFlg";
        request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
    }

    /// <summary>
    /// Without an argument the flag is sent as the string "1", and any other value is passed
    /// through unchanged.
    /// </summary>
    public void SetPostData(string _new_flg = "1")
    {
        Hashtable data = new Hashtable();
        data.Add("new_flg", _new_flg);
        request_data = ApiDataSerializer<Hashtable>(data);
    }

    private void SetResult()
	{

	}
}
