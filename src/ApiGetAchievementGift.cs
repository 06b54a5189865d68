/*
 * Posts a task_id to claim an achievement gift. SetPostData has to run before Request, which
 * subscribes SetUrl and SetResult and runs ApiRequest. SetResult does not read the response body
 * and sets apiResult to a fresh ApiGetAchievementGiftResult.
 */
using System.Collections;
using System.Collections.Generic;

public class ApiGetAchievementGift : ApiController
{
    public ApiGetAchievementGiftResult apiResult;

    public IEnumerator Request()
    {
        OnSetInformation += this.SetUrl;
        OnSetResult += this.SetResult;

        yield return StartCoroutine(ApiRequest());
    }

    void SetUrl()
    {
        api_type = "achievement/";
        api_name = "getAchievementGift";
        request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
    }

    public void SetPostData(string _task_id)
    {
        Hashtable _body = new Hashtable();
        _body.Add("task_id", _task_id);
        request_data = ApiDataSerializer(_body);
    }

    void SetResult()
    {

        ApiGetAchievementGiftResult _apiResult = new ApiGetAchievementGiftResult();
        apiResult = _apiResult;
    }
}
