/*
 * Sells accessories and parses the sale reply into ApiSellAccessoryResult. SetPostData wraps the
 * caller's table under sell_accessorys, and Request hooks SetUrl and SetResult to the base events
 * before running ApiRequest. SetResult walks ResultData key by key. Sold entries, the price sum
 * and the removal flag go into the result, and the user block updates GameManager.playerStatus.
 * Each owned accessory is split into mapped database columns and extra fields, and updated_item is
 * regrouped per category. Last, it lowers playerStatus.AccessoryNum by the number of sold entries
 * before publishing apiResult.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 装備品を売却する
/// </summary>
public class ApiSellAccessory : ApiController
{
    //レスポンス
    public ApiSellAccessoryResult apiResult;

    public ApiSellAccessory()
    : base()
    {
    }

    public IEnumerator Request()
    {
        // SetUrl and SetResult are private and run only through these base events. Each call to
        // Request adds another subscription of both.
        OnSetInformation += SetUrl;
        OnSetResult += SetResult;

        yield return StartCoroutine(ApiRequest());
    }

    private void SetUrl()
    {
        api_type = "accessory/";
        api_name = "sellAccessory";
        // The configured url is joined without a separator, so it has to end in a slash for the
        // path to read url/accessory/sellAccessory.
        request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
    }

    public void SetPostData(Hashtable _sell_accessorys)
    {
		Hashtable sendData = new Hashtable();
		// The caller's table is nested unchanged under one key, so its inner layout is exactly
		// what gets serialized.
		sendData.Add("sell_accessorys",	_sell_accessorys);
        request_data = ApiDataSerializer (sendData);
    }

    private void SetResult()
    {
        ApiSellAccessoryResult response = new ApiSellAccessoryResult();
        // Null values are skipped. Keys not matched below are written to the Unity log with their
        // value.
        var dict = ResultData as IDictionary;
        foreach (DictionaryEntry item in dict)
        {
            var key = item.Key;
            var val = item.Value;
            
            if (val == null)
            {
                continue;
            }

            switch (key.ToString())
            {
                case "sell_data":
                {
                    IList sellDataList = val as IList;
                    if (sellDataList != null)
                    {
                        // Each sold entry is read by the fixed keys beforeItemCount,
                        // afterItemCount and accessory_id and stored as strings. The count of
                        // these entries later drives AccessoryNum.
                        foreach (IDictionary universalData in sellDataList)
                        {
                            ApiSellAccessoryResult.SellData sellData = new ApiSellAccessoryResult.SellData();
                            sellData.before_item_count = universalData["beforeItemCount"].ToString();
                            sellData.after_item_count = universalData["afterItemCount"].ToString();
                            sellData.accessory_id = universalData["accessory_id"].ToString();

                            response.sell_data.Add(sellData);
                        }
                    }
                    break;
                }
                case "sell_price_sum":
                {
                    response.sell_price_sum = val.ToString();
                    break;
                }
                case "char_equip_removed_flg":
                {
                    response.char_equip_removed_flg = val.ToString();
                    break;
                }
                case "user":
                {
                    // The user block is handed to the global player status instead of being stored
                    // in the result.
                    GameManager.playerStatus.SetDataByApiResult(val as IDictionary);
                    break;
                }
                case "user_accessory":
                {
                    IList list  = val as IList;

                    // Each owned accessory gets its own parameter table and result object, so
                    // values never leak between accessories.
                    foreach (IDictionary accessoryElem in list)
                    {
                        Hashtable accessoryParamData = new Hashtable();
                        ApiSellAccessoryResult.PlayerAccessory resultData = new ApiSellAccessoryResult.PlayerAccessory();
                        foreach (DictionaryEntry accessory in accessoryElem)
                        {
                            if (accessory.Value == null)
                            {
                                continue;
                            }

                            // A key that DBMap maps to a non-empty name is treated as a database
                            // column and goes into accessoryParamData. Only keys that map to the
                            // empty string fall through to the switch for equipped, effect and
                            // num.
                            string mapKey = DBMap.MapKeyAccessoryData(accessory.Key.ToString());
                            if (mapKey != string.Empty)
                            {
                                accessoryParamData.Add(mapKey, accessory.Value.ToString());
                                continue;
                            }

                            switch (accessory.Key.ToString())
                            {
                                case "equipped":
                                {
                                    resultData.equipped = accessory.Value.ToString();
                                    break;
                                }
                                case "effect":
                                {
                                    IList effectlist = accessory.Value as IList;

                                    if (effectlist != null)
                                    {
                                        foreach (IDictionary effectElem in effectlist)
                                        {
                                            ApiSellAccessoryResult.Effect resultEffectData = new ApiSellAccessoryResult.Effect();
                                            // Effect fields go through the inherited
                                            // ToStringOrNull helper rather than direct ToString
                                            // calls. The server key condition_element is stored in
                                            // condition_attribute.
                                            resultEffectData.passive_effect_id  = ToStringOrNull(effectElem["passive_effect_id"]);
                                            resultEffectData.effect_type        = ToStringOrNull(effectElem["effect_type"]);
                                            resultEffectData.condition_type     = ToStringOrNull(effectElem["condition_type"]);
                                            resultEffectData.condition_attribute  = ToStringOrNull(effectElem["condition_element"]);
                                            resultEffectData.condition_bad_status = ToStringOrNull(effectElem["condition_bad_status"]);
                                            resultEffectData.condition_reserve  = ToStringOrNull(effectElem["condition_reserve"]);

                                            resultEffectData.target_type        = ToStringOrNull(effectElem["target_type"]);
                                            resultEffectData.target_status      = ToStringOrNull(effectElem["target_status"]);
                                            resultEffectData.target_bad_status  = ToStringOrNull(effectElem["target_bad_status"]);
                                            resultEffectData.on_stage_flg       = ToStringOrNull(effectElem["on_stage_flg"]);
                                            resultEffectData.live_eneble_flg    = ToStringOrNull(effectElem["live_eneble_flg"]);

                                            resultEffectData.rate               = ToStringOrNull(effectElem["rate"]);
                                            resultEffectData.effect_val         = ToStringOrNull(effectElem["effect_val"]);
                                            resultEffectData.effect_val_reserve1 = ToStringOrNull(effectElem["effect_val_reserve1"]);
                                            resultEffectData.effect_val_reserve2 = ToStringOrNull(effectElem["effect_val_reserve2"]);

                                            resultData.effect.Add(resultEffectData);
                                        }
                                    }
                                    break;
                                }
                                case "num":
                                {
                                    resultData.num = accessory.Value.ToString();
                                    break;
                                }
                            }
                        }
                        // The mapped columns are applied in one SetData call after all keys are
                        // read, so the order of keys in the reply does not matter.
                        resultData.data.SetData(accessoryParamData);
                        response.player_accessory.Add(resultData);
                    }
                    break;
                }
                case "updated_item":
                {
                    // updated_item holds a list of categories, each mapping accessory ids to
                    // counts, plus a category_sum. One Data object is built per category with one
                    // Accessory per id. For example, a list {"a": {"10": "2", "11": "5"}} yields
                    // one Data with object_category "a" and two Accessory entries.
                    foreach (DictionaryEntry accessory in val as IDictionary)
                    {
                        switch (accessory.Key.ToString())
                        {
                            case "list":
                            {
                                foreach (DictionaryEntry list in accessory.Value as IDictionary)
                                {
                                    ApiSellAccessoryResult.Data resultData = new ApiSellAccessoryResult.Data();

                                    resultData.object_category = list.Key.ToString();

                                    foreach (DictionaryEntry value in list.Value as IDictionary)
                                    {
                                        ApiSellAccessoryResult.Accessory accessoryItem = new ApiSellAccessoryResult.Accessory();
                                        accessoryItem.id = value.Key.ToString();
                                        accessoryItem.count = value.Value.ToString();

                                        resultData.accessory.Add(accessoryItem);
                                    }

                                    response.updated_item.list.Add(resultData);
                                }
                                break;
                            }
                            case "category_sum":
                            {
                                response.updated_item.category_sum = accessory.Value.ToString();
                                break;
                            }
                        }
                    }
                    break;
                }
                default:
                {
                    UnityEngine.Debug.Log(key.ToString() + " " + val.ToString());
                    break;
                }
            }
        }

        // AccessoryNum drops by one per sold entry, whatever the before and after counts; three
        // entries in sell_data lower it by three. This runs after the loop, so it uses the
        // complete list.
        GameManager.playerStatus.AccessoryNum = GameManager.playerStatus.AccessoryNum - response.sell_data.Count;
        apiResult = response;
    }

}
