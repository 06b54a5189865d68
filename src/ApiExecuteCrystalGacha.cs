/*
 * Runs a crystal gacha draw. SetPostData sets request_data, then Request subscribes SetUrl and
 * SetResult to the controller events and runs ApiRequest. SetResult converts each response section
 * into an ApiExcuteGachaResult and updates the global player status from the user section. It
 * publishes the result through apiResult only after the loop.
 */
using System.Collections;
using System.Collections.Generic;

public class ApiExecuteCrystalGacha : ApiController
{
    public ApiExcuteGachaResult apiResult;
    public IEnumerator Request()
    {
        OnSetInformation += this.SetUrl;
        OnSetResult += this.SetResult;
        yield return StartCoroutine(ApiRequest());
    }
    void SetUrl()
    {
        api_type = "gacha/";
        api_name = "executeCrystalGacha";
        request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
    }
    public void SetPostData(int gachaId, int gacha_count)
    {
        Hashtable _body = new Hashtable();
        _body.Add("gachaId", gachaId);
        // gachaId is posted as a number, while the count is posted as text, so 10 becomes "10".
        _body.Add("gachaCount", gacha_count.ToString());
        request_data = ApiDataSerializer(_body);
    }
    void SetResult()
    {
        ApiExcuteGachaResult _apiResult = new ApiExcuteGachaResult();
        foreach(DictionaryEntry _response in ResultData)
        {
            if(null == _response.Value)
            {
                continue;
            }
            switch(_response.Key.ToString())
            {
                case "gachaResultList":
                    foreach(IDictionary _data in (IList)_response.Value)
                    {
                        ApiExcuteGachaResult.GachaItemData data = new ApiExcuteGachaResult.GachaItemData();
                        data.object_category = _data["objectCategory"].ToString();
                        data.object_id = _data["objectId"].ToString();
                        data.rank = _data["rank"].ToString();
                        // Goes through the egg_rarity setter, so a rank of "5" may be stored as
                        // egg rarity "4" while rank itself stays "5".
                        data.egg_rarity = data.rank;
                        data.gacha_type = _data["gachaType"].ToString();
                        // Only the exact text "False" yields false; "True", "false", "0" or any
                        // other text yields true. A missing is_new key throws on ToString.
                        data.is_new = _data["is_new"].ToString() == "False" ? false : true;

                        _apiResult.gacha_result_list.Add(data);
                    }
                    break;
                case "clear_achievement_data":
                    break;
                case "gachaEffect":
                    // The gachaEffect section must be a dictionary that holds all eight keys with
                    // non-null values; any gap throws.
                    _apiResult.gacha_effect.effect_id = ((IDictionary)_response.Value)["effect_id"].ToString();
                    _apiResult.gacha_effect.object_id = ((IDictionary)_response.Value)["object_id"].ToString();
                    _apiResult.gacha_effect.background = ((IDictionary)_response.Value)["background"].ToString();
                    _apiResult.gacha_effect.wave1 = ((IDictionary)_response.Value)["wave1"].ToString();
                    _apiResult.gacha_effect.wave2 = ((IDictionary)_response.Value)["wave2"].ToString();
                    _apiResult.gacha_effect.wave3 = ((IDictionary)_response.Value)["wave3"].ToString();
                    _apiResult.gacha_effect.water = ((IDictionary)_response.Value)["water"].ToString();
                    _apiResult.gacha_effect.comment = ((IDictionary)_response.Value)["comment"].ToString();
                    break;
                case "user":
                    GameManager.playerStatus.SetDataByApiResult((IDictionary)_response.Value);
                    break;
                // The updated_chars section is not read here, so apiResult.updated_chars stays the
                // empty instance made by the constructor.
                case "updated_chars":
                    break;
            }
        }
        apiResult = _apiResult;
    }

}
