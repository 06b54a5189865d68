/*
 * Posts a craft request and parses the reply into an ApiExecCraftResult. Request subscribes SetUrl
 * and SetResult to the controller events and runs ApiRequest, so SetPostData has to be called
 * first to set request_data. SetResult walks each top-level response entry and fills the per-item
 * counts and the gold total. It pushes the user block into GameManager.playerStatus and refreshes
 * the status display, then raises the accessory count.
 */
using System.Collections;
using System.Collections.Generic;

public class ApiExecCraft : ApiController
{
    public ApiExecCraftResult apiResult;

    public IEnumerator Request()
    {
        OnSetInformation += this.SetUrl;
        OnSetResult += this.SetResult;

        yield return StartCoroutine(ApiRequest());
    }

    void SetUrl()
    {
        api_type = "craft/";
        api_name = "execCraft";
        request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
    }

    /// <summary>
    /// POSTデータのセット
    /// </summary>
    /// <param name="_crafts"></param>
    public void SetPostData(Hashtable _crafts)
    {

        // The caller's table is nested unchanged under the single key "crafts".
        Hashtable body = new Hashtable();
        body.Add("crafts", _crafts);
        request_data = ApiDataSerializer(body);
    }

    void SetResult()
    {
        ApiExecCraftResult _apiResult = new ApiExecCraftResult();
        foreach (DictionaryEntry _response in ResultData)
        {
            // Entries with a null value are skipped before the key switch, so a null section never
            // reaches a cast.
            if (null == _response.Value)
            {
                continue;
            }
            switch (_response.Key.ToString())
            {
                case "src_info":
                    foreach (IDictionary _data in (IList)_response.Value)
                    {
                        ApiExecCraftResult.CraftInfomation _info = new ApiExecCraftResult.CraftInfomation();
                        // Each src_info element must carry beforeItemCount, afterItemCount,
                        // object_category and id; a missing key or a null value throws on
                        // ToString.
                        _info.before_item_count = _data["beforeItemCount"].ToString();
                        _info.after_item_count = _data["afterItemCount"].ToString();
                        _info.object_category = _data["object_category"].ToString();
                        _info.id = _data["id"].ToString();
                        _apiResult.src_info.Add(_info);
                    }
                    break;
                case "gold_sum":
                    _apiResult.gold_sum = _response.Value.ToString();
                    break;
                case "craftResult":
                    break;
                case "object_categorys":
                    break;
                case "claer_achievement_data":
                    break;
                case "updated_chars":
                    break;
                case "user":
                    GameManager.playerStatus.SetDataByApiResult((IDictionary)_response.Value);
                    GameManager.staticManager.statusManager.ShowInfomation();
                    break;
            }
        }
        // Runs once per handled response, after the loop, whatever the response held.
        GameManager.playerStatus.AccessoryNum++;
        // Assigned last, so apiResult changes only after the whole response has been parsed.
        apiResult = _apiResult;
    }

}
