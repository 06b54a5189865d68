/*
 * Sends sound and push settings to user/setUserSetting, converting the local values before
 * serializing them; SetResult leaves the response unread.
 */
using System.Collections;

public class ApiSetUserSetting : ApiController
{
    public ApiSetUserSetting()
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
        api_name = "setUserSetting";
        request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
    }

    /// <summary>
    /// The input must contain bgm_setting, se_setting and push_setting as numeric text. Volumes are
    /// scaled by 100, so 0.75 becomes 75. Any push value above 0 becomes 1, and 0 or negative
    /// values become 0.
    /// </summary>
    public void SetPostData(System.Collections.Hashtable _setting)
    {
        Hashtable setting = new Hashtable();
        setting.Add("bgm", float.Parse(_setting["bgm_setting"].ToString()) * 100);
        setting.Add("se", float.Parse(_setting["se_setting"].ToString()) * 100);
        setting.Add("pu", float.Parse(_setting["push_setting"].ToString()) > 0? 1: 0);

        Hashtable data = new Hashtable();
        data.Add("setting", setting);
        request_data = ApiDataSerializer<Hashtable>(data);
    }

    private void SetResult()
	{
	}
}
