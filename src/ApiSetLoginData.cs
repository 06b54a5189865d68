/*
 * Requests the user/setLoginData endpoint and turns the decoded response into an
 * ApiSetLoginDataResult stored in apiResult. Request attaches SetUrl and SetResult to the
 * controller's events and then waits on the ApiRequest coroutine. SetResult walks the response
 * dictionary. Each all_bonus record becomes an entry of items, each special_bonus item group
 * becomes an entry of special, and every reward inside them becomes a DropDetailData. After
 * parsing, get_day is taken from the items whose get_flag is 1. No post data is built, because
 * SetPostData is empty.
 */
using System.Collections;
using System.Collections.Generic;

public class ApiSetLoginData : ApiController
{
    /// <summary>
    /// Assigned only once, at the end of SetResult, so readers see either the previous result or a
    /// fully built new one; if parsing throws midway, the previous value stays.
    /// </summary>
    public ApiSetLoginDataResult apiResult;

    public ApiSetLoginData()
    {
    }

    /// <summary>
    /// Error response type 0 is passed to ApiRequest; the handlers are attached before the
    /// coroutine starts.
    /// </summary>
    public IEnumerator Request()
    {
        OnSetInformation += this.SetUrl;
        OnSetResult += this.SetResult;
        yield return StartCoroutine(ApiRequest(0));
    }


    private void SetUrl()
    {
        api_type = "user/";
        api_name = "setLoginData";
        request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
    }

    public void SetPostData()
    {
    }

    private void SetResult()
	{
        ApiSetLoginDataResult temp_apiResult = new ApiSetLoginDataResult();

        // Entries whose value is null are skipped. Keys other than the three cases below
        // contribute nothing, and bonus is matched but also ignored.
        foreach (System.Collections.DictionaryEntry de in (System.Collections.IDictionary)ResultData)
        {
            if(de.Value == null)
            {
                continue;
            }

            switch (de.Key.ToString())
            {
                #region bonus
                case "bonus":
                    break;
                #endregion

                #region all_bonus
                case "all_bonus":
                    // A missing or non-list value leaves items empty, which makes get_day fall
                    // back to "0" below.
                    System.Collections.IList all_bonus = de.Value as System.Collections.IList;
                    if(all_bonus == null)
                    {
                        break;
                    }

                    // Each record is one day. Its days and get_flg keys fill day and get_flag, and
                    // each dictionary under item becomes one DropDetailData added to
                    // item_data.details.
                    foreach (System.Collections.IDictionary dic_all_bonus_record in de.Value as System.Collections.IList)
                    {
                        ApiSetLoginDataResult.ApiSetLoginDataResultItem resultData = new ApiSetLoginDataResult.ApiSetLoginDataResultItem();

                        foreach (System.Collections.DictionaryEntry dic in dic_all_bonus_record)
                        {
                            switch (dic.Key.ToString())
                            {
                                case "item":
                                    foreach(System.Collections.IDictionary item in dic.Value as System.Collections.IList)
                                    {
                                        DropDetailData detail = new DropDetailData();

                                        foreach (System.Collections.DictionaryEntry it in item)
                                        {
                                            switch (it.Key.ToString())
                                            {
                                                case "object_category":
                                                    detail.drop_object.object_type = it.Value.ToString();
                                                    break;
                                                case "name":
                                                    detail.drop_object.object_name = it.Value.ToString();
                                                    break;
                                                case "description":
                                                    detail.drop_object.object_description = it.Value.ToString();
                                                    break;
                                                case "count":
                                                    // int.Parse throws a FormatException when count is
                                                    // not integer text, which aborts SetResult before
                                                    // apiResult is assigned.
                                                    detail.drop_num = int.Parse(it.Value.ToString());
                                                    break;
                                            }
                                        }

                                        resultData.item_data.details.Add(detail);
                                    }
                                    break;
                                case "days":
                                    resultData.day = dic.Value.ToString();
                                    break;
                                case "get_flg":
                                    resultData.get_flag = int.Parse(dic.Value.ToString());
                                    break;
                            }
                        }

                        temp_apiResult.items.Add(resultData);
                    }
                    break;
                #endregion

                #region special_bonus
                case "special_bonus":
                    // The value must be a dictionary whose item key holds a list of lists; any
                    // other key under it is ignored.
                    System.Collections.IDictionary specail_bonus = de.Value as System.Collections.IDictionary;
                    if (specail_bonus == null)
                    {
                        break;
                    }

                    foreach (System.Collections.DictionaryEntry dic_outer in de.Value as System.Collections.IDictionary)
                    {
                        switch (dic_outer.Key.ToString())
                        {
                            case "item":
                                // Each inner list is one special reward set, and all of its
                                // dictionaries become details of a single result item. For
                                // example, [[a, b], [c]] yields two entries in special, the first
                                // with two details. day and get_flag are not set for these
                                // entries.
                                foreach (System.Collections.IList items in dic_outer.Value as System.Collections.IList)
                                {
                                    ApiSetLoginDataResult.ApiSetLoginDataResultItem resultData = new ApiSetLoginDataResult.ApiSetLoginDataResultItem();

                                    foreach (System.Collections.IDictionary item in items)
                                    {
                                        DropDetailData detail = new DropDetailData();

                                        foreach (System.Collections.DictionaryEntry it in item)
                                        {
                                            switch (it.Key.ToString())
                                            {
                                                case "object_category":
                                                    detail.drop_object.object_type = it.Value.ToString();
                                                    break;
                                                case "name":
                                                    detail.drop_object.object_name = it.Value.ToString();
                                                    break;
                                                case "description":
                                                    detail.drop_object.object_description = it.Value.ToString();
                                                    break;
                                                case "count":
                                                    detail.drop_num = int.Parse(it.Value.ToString());
                                                    break;
                                            }
                                        }

                                        resultData.item_data.details.Add(detail);                                    
                                    }

                                    temp_apiResult.special.Add(resultData);                                    
                                }
                                break;
                        }
                    }
                    break;
                #endregion

            }

        }

        UnityEngine.Debug.Log(temp_apiResult.items.Count);

        // get_day is "0" when no all_bonus records arrived. Otherwise it is the day of the last
        // record with get_flag 1: for flags 1, 1, 0 on days 1, 2, 3 it becomes "2". If no record
        // is flagged, get_day stays null.
        if (temp_apiResult.items.Count == 0)
        {
            temp_apiResult.get_day = "0";
        }
        else 
        {
            foreach (ApiSetLoginDataResult.ApiSetLoginDataResultItem item in temp_apiResult.items)
            {
                if (item.get_flag == 1)
                {
                    temp_apiResult.get_day = item.day.ToString();
                }
            }
        }

        apiResult = temp_apiResult;
	}


}


/// <summary>
/// Both lists start empty, so SetResult can add to them without null checks; special holds
/// special_bonus groups and items holds the per-day all_bonus records.
/// </summary>
public class ApiSetLoginDataResult
{
    public string get_day;

    public List<ApiSetLoginDataResultItem> special;
    public List<ApiSetLoginDataResultItem> items;

    public ApiSetLoginDataResult()
    {
        special = new List<ApiSetLoginDataResultItem>();
        items = new List<ApiSetLoginDataResultItem>();
    }

    public class ApiSetLoginDataResultItem
    {
        public string day;
        public int get_flag;

        /// <summary>
        /// Created with each item so SetResult can add drop details to it directly.
        /// </summary>
        public DropSetData item_data = new DropSetData();

        public ApiSetLoginDataResultItem()
        {
        }
    }
}
