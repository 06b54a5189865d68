/*
 * Runs a point gacha draw and also builds a fixed draw for the tutorial. On the network path,
 * SetPostData sets request_data, and Request subscribes SetUrl and SetResult to the controller
 * events and runs ApiRequest. SetResult then parses the reply into apiResult, pushing the user
 * section into GameManager.playerStatus and updated_chars into the result. SetTutorialResult sends
 * no request and writes only tutorialGachaResult, so the two results never overwrite each other.
 */
using System.Collections;
using System.Collections.Generic;

public class ApiExecutePointGacha : ApiController
{
    /// <summary>
    /// Filled only by SetTutorialResult, never by a server response.
    /// </summary>
    public ApiExcuteGachaResult tutorialGachaResult;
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
        api_name = "executePointGacha";
        request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
    }

    public void SetPostData(int gachaId, int _gacha_count)
    {
        Hashtable _body = new Hashtable();
        _body.Add("gachaId", gachaId);
        // The count is sent as text, so 1 becomes "1", while gachaId stays numeric.
        _body.Add("gachaCount", _gacha_count.ToString());
        request_data = ApiDataSerializer(_body);
    }

    void SetResult()
    {
        ApiExcuteGachaResult _apiResult = new ApiExcuteGachaResult();
        foreach (DictionaryEntry _response in ResultData)
        {
            if (null == _response.Value)
            {
                continue;
            }
            switch (_response.Key.ToString())
            {
                case "gachaResultList":
                    foreach (IDictionary _data in (IList)_response.Value)
                    {
                        ApiExcuteGachaResult.GachaItemData _gachaData = new ApiExcuteGachaResult.GachaItemData();
                        _gachaData.object_category = _data["objectCategory"].ToString();
                        _gachaData.object_id = _data["objectId"].ToString();
                        _gachaData.rank = _data["rank"].ToString();
                        // Set through the egg_rarity setter: rank "5" stays egg rarity "5" with a
                        // chance of 2 in 10 and becomes "4" otherwise. Lower ranks copy over
                        // unchanged.
                        _gachaData.egg_rarity = _gachaData.rank;
                        _gachaData.gacha_type = _data["gachaType"].ToString();
                        // Any text except exactly "False" counts as new, so "True" or "1" gives
                        // true.
                        _gachaData.is_new = _data["is_new"].ToString() == "False" ? false : true;
                        _apiResult.gacha_result_list.Add(_gachaData);
                    }
                    break;
                case "clear_achievement_data":
                    break;
                case "gachaEffect":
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
                case "updated_chars":
                    // Fills the ApiCharacterBaseData instance the constructor already created
                    // rather than replacing it.
                    _apiResult.updated_chars.SetDataByApiResult((IDictionary)_response.Value);
                    break;
            }
        }
        apiResult = _apiResult;
    }

    /// <summary>
    /// Builds a fixed three-character result locally, in the order DEFAULT_1, DEFAULT_2, LEADER.
    /// The ids come from TutorialModel, and all three share the same category and gacha type.
    /// egg_rarity is never assigned here, so the setter's random rule does not apply and
    /// _egg_rarity stays null.
    /// </summary>
    public void SetTutorialResult()
    {
        ApiExcuteGachaResult _apiResult = new ApiExcuteGachaResult();

        ApiExcuteGachaResult.GachaItemData _female = new ApiExcuteGachaResult.GachaItemData();
        _female.object_category = "5";
        _female.object_id = new TutorialModel().GetCharacter(TutorialModel.TUTORIAL_CHARACTER.DEFAULT_1);
        _female.rank = "1";
        _female.gacha_type = "2";
        _female.is_new = true;

        ApiExcuteGachaResult.GachaItemData _male = new ApiExcuteGachaResult.GachaItemData();
        _male.object_category = "5";
        _male.object_id = new TutorialModel().GetCharacter(TutorialModel.TUTORIAL_CHARACTER.DEFAULT_2);
        _male.rank = "2";
        _male.gacha_type = "2";
        _male.is_new = true;

        ApiExcuteGachaResult.GachaItemData _leader = new ApiExcuteGachaResult.GachaItemData();
        _leader.object_category = "5";
        _leader.object_id = new TutorialModel().GetCharacter(TutorialModel.TUTORIAL_CHARACTER.LEADER);
        _leader.rank = "2";
        _leader.gacha_type = "2";
        _leader.is_new = true;

        _apiResult.gacha_result_list.Add(_female);
        _apiResult.gacha_result_list.Add(_male);
        _apiResult.gacha_result_list.Add(_leader);

        // The effect values are constants and comment is empty, so every tutorial result carries
        // the same effect settings.
        _apiResult.gacha_effect.effect_id = "3";
        _apiResult.gacha_effect.object_id = "1";
        _apiResult.gacha_effect.background = "1";
        _apiResult.gacha_effect.wave1 = "1";
        _apiResult.gacha_effect.wave2 = "2";
        _apiResult.gacha_effect.wave3 = "0";
        _apiResult.gacha_effect.water = "2";
        _apiResult.gacha_effect.comment = string.Empty;
        // Stored only here; apiResult keeps whatever the last network draw produced.
        tutorialGachaResult = _apiResult;
    }
}
