/*
 * Posts a comment string to user/setUserComment and passes the user dictionary from the response
 * to GameManager.playerStatus.SetDataByApiResult.
 */
using System.Collections;

public class ApiSetUserComment : ApiController
{
    public ApiSetUserComment()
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
        api_name = "setUserComment";
        request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
    }

    public void SetPostData(string _comment)
    {
        Hashtable data = new Hashtable();
        data.Add("comment", _comment);
        request_data = ApiDataSerializer<Hashtable>(data);
    }

    private void SetResult()
	{
        // Only the user key is used; null values are skipped and other keys are ignored. A user
        // value that is not an IDictionary makes the cast throw InvalidCastException.
        foreach (System.Collections.DictionaryEntry de in (System.Collections.IDictionary)ResultData)
        {
            if (de.Value == null)
            {
                continue;
            }

            switch (de.Key.ToString())
            {
                case "user": GameManager.playerStatus.SetDataByApiResult((System.Collections.IDictionary)de.Value); break;
            }
        }
	}
}
