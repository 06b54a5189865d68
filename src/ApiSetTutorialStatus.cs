/*
 * Posts a tutorial status string to tutorial/setTutorialStatus and, when a result arrives, calls
 * SetTutorialProgress on a newly created TutorialModel.
 */
using System.Collections;

public class ApiSetTutorialStatus : ApiController
{
    public ApiSetTutorialStatus()
    {
    }

    /// <summary>
    /// The caller's error_response_type is passed straight to ApiRequest, whereas the other
    /// requests here always pass 0.
    /// </summary>
    public IEnumerator Request(int error_response_type = 0)
    {
        OnSetInformation += this.SetUrl;
        OnSetResult += this.SetResult;
        yield return StartCoroutine(ApiRequest(error_response_type));
    }


    private void SetUrl()
    {
        api_type = "tutorial/";
        api_name = "setTutorialStatus";
        request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
    }

    public void SetPostData(string _status)
    {
        Hashtable data = new Hashtable();
        data.Add("status", _status);
        request_data = ApiDataSerializer<Hashtable>(data);
    }

    private void SetResult()
	{
        new TutorialModel().SetTutorialProgress();        
	}
}
