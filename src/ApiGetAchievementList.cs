/*
 * Fetches the achievement list and parses its total and daily sections into an
 * ApiGetAchievementListResult. It sorts total by its numeric keys, then unlocks cleared Google
 * Play achievements. Request subscribes SetUrl and SetResult to the controller events and runs
 * ApiRequest, and no post body is set here. SetResult publishes apiResult before calling
 * LoadAchievement, which reads only the total list and returns early when the player is not signed
 * in.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ApiGetAchievementList : ApiController
{
    /// <summary>
    /// LoadAchievement treats states 2 and 3 as cleared; an achievement in any other state is not
    /// unlocked.
    /// </summary>
    private const int ACHIEVEMENT_MIDDLE_CLASS_CLEAR_STATE = 2;
    private const int ACHIEVEMENT_HIGH_CLASS_CLEAR_STATE   = 3; 

    public ApiGetAchievementListResult apiResult;

    public IEnumerator Request()
    {
        OnSetInformation += this.SetUrl;
        OnSetResult += this.SetResult;

        yield return StartCoroutine(ApiRequest());
    }

    void SetUrl()
    {
        api_type = "achievement/";
        api_name = "getAchievementList";
        request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
    }

    void SetResult()
    {
        ApiGetAchievementListResult _apiResult = new ApiGetAchievementListResult();
        foreach(DictionaryEntry _response in ResultData)
        {
            if(null == _response.Value)
            {
                continue;
            }
            switch(_response.Key.ToString())
            {
                case "total":
                    // total is a dictionary keyed by numeric strings: each key becomes sort_order
                    // and each value holds one task's fields.
                    foreach(DictionaryEntry _data in (IDictionary)_response.Value) 
                    {
                        if (null == _data.Value)
                        {
                            continue;
                        }
                        ApiGetAchievementListResult.Total total = new ApiGetAchievementListResult.Total();
                        // int.Parse throws on a key that is not an integer, such as "a1"; a key of
                        // "07" parses to 7.
                        total.sort_order = int.Parse(_data.Key.ToString());
                        foreach (DictionaryEntry _task in (IDictionary)_data.Value)
                        {
                            if (null == _task.Value)
                            {
                                continue;
                            }
                            switch (_task.Key.ToString())
                            {
                                case "task_id":
                                    total.task_id = _task.Value.ToString();
                                    break;
                                case "state":
                                    total.state = _task.Value.ToString();
                                    break;
                                case "task_order":
                                    total.task_order = _task.Value.ToString();
                                    break;
                                case "task":
                                    total.task.SetDataByApiResult((IDictionary)_task.Value);
                                    break;
                                case "goal":
                                    total.goal.SetDataByApiResult((IDictionary)_task.Value);
                                    break;
                                case "progress":
                                    // progress must contain both base and val with non-null
                                    // values, or ToString throws.
                                    total.progress.base_id = ((IDictionary)_task.Value) ["base"].ToString();
                                    total.progress.val  = ((IDictionary)_task.Value) ["val"].ToString();
                                    break;
                            }
                        }
                        
                        _apiResult.total.Add(total);
                    }
                    break;
                case "daily":
                    // Read with as, so a daily value that is not a dictionary is skipped instead
                    // of throwing on a cast.
                    IDictionary temp = _response.Value as IDictionary;
                    if (null == temp)
                    {
                        break;
                    }
                    foreach (DictionaryEntry _data in temp)
                    {
                        if (null == _data.Value)
                        {
                            continue;
                        }
                        ApiGetAchievementListResult.Daily daily = new ApiGetAchievementListResult.Daily();
                        foreach (DictionaryEntry _task in (IDictionary)_data.Value)
                        {
                            if (null == _task.Value)
                            {
                                continue;
                            }
                            switch (_task.Key.ToString())
                            {
                                case "id":
                                    daily.id = _task.Value.ToString();
                                    break;
                                case "date":
                                    daily.date = _task.Value.ToString();
                                    break;
                                case "state":
                                    daily.state = _task.Value.ToString();
                                    break;
                                case "task_id":
                                    daily.task_id = _task.Value.ToString();
                                    break;
                                case "task":
                                    daily.task.SetDataByApiResult((IDictionary)_task.Value);
                                    break;
                                case "goal":
                                    daily.goal.SetDataByApiResult((IDictionary)_task.Value);
                                    break;

                            }
                        }
                        
                        // Daily entries keep the order in which the response dictionary enumerates
                        // them; unlike total, they are not sorted.
                        _apiResult.daily.Add(daily);
                    }
                    break;

            }
        }
        // Sorts by the parsed integer key, so keys "10", "2" and "1" end up as 1, 2, 10, where
        // string order would put "10" before "2". OrderBy is stable, so equal keys keep their
        // parse order.
        _apiResult.total = _apiResult.total.OrderBy(t => t.sort_order).Select(t => t).ToList();

        apiResult = _apiResult;
        // Runs after apiResult is assigned, so the result is published even when the unlock pass
        // returns early.
        LoadAchievement(apiResult);
    }

    /// <summary>
    ///   unlock cleared achievements on GooglePlayGameService
    /// </summary>
    /// <param name="_achievement_list"></param>
    public void LoadAchievement(ApiGetAchievementListResult _achievement_list)
    {
        // AddComponent attaches a new MultiDeviceController to this object on every call.
        MultiDeviceController gpgs = this.gameObject.AddComponent<MultiDeviceController>();
        if(!gpgs.RequestIsSignedIn())
        {
            return;
        }

        foreach( ApiGetAchievementListResult.Total achi in _achievement_list.total)
        {
            // Goals without a Google Play id are skipped. A missing id is an empty string here
            // rather than null, because Goal stores a missing id as empty.
            if(string.IsNullOrEmpty(achi.goal.googleplay_achievement_id)) 
            {
                continue;
            }

            // The state check that follows uses int.Parse, which throws if the task had no state
            // or a non-numeric one. A state of "3" unlocks the achievement, while "1" is skipped.
            string achievement_No = achi.goal.googleplay_achievement_id;

            // achievement state is clear
            if( int.Parse(achi.state) == ACHIEVEMENT_MIDDLE_CLASS_CLEAR_STATE ||
                int.Parse(achi.state) == ACHIEVEMENT_HIGH_CLASS_CLEAR_STATE ) 
            {
                gpgs.UnlockAchievement(achievement_No);     // unlock achievement
            }
        }
    }
}
