/*
 * Sells crafting materials and parses the reply into ApiSellMaterialResult. SetPostData sends the
 * caller's table under sell_materials, and Request hooks SetUrl and SetResult before running
 * ApiRequest. SetResult records each sold entry and the price sum and passes the user block to
 * GameManager.playerStatus. It also flattens updated_item into one row per category and material
 * id. It then lowers playerStatus.AccessoryNum once for each sold entry whose after count is "0".
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 素材を売却する
/// </summary>
public class ApiSellMaterial : ApiController
{
    //レスポンス
    public ApiSellMaterialResult apiResult;

    public ApiSellMaterial()
    : base()
    {
    }

    public IEnumerator Request()
    {
        OnSetInformation += SetUrl;
        OnSetResult += SetResult;

        yield return StartCoroutine(ApiRequest());
    }

    private void SetUrl()
    {
        api_type = "craft/";
        api_name = "sellMaterial";
        request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
    }

    public void SetPostData(Hashtable _sell_materials)
    {
		Hashtable sendData = new Hashtable();
		sendData.Add("sell_materials",	_sell_materials);
        request_data = ApiDataSerializer (sendData);
    }

    private void SetResult()
    {
        ApiSellMaterialResult response = new ApiSellMaterialResult();
        // Null values are skipped and unknown keys are ignored.
        foreach (DictionaryEntry item in ResultData as IDictionary)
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
                        foreach (IDictionary universalData in sellDataList)
                        {
                            ApiSellMaterialResult.SellData sellData = new ApiSellMaterialResult.SellData();
                            // Each sold entry is read by the fixed keys beforeItemCount,
                            // afterItemCount and material_id and stored as strings.
                            sellData.before_item_count = universalData["beforeItemCount"].ToString();
                            sellData.after_item_count = universalData["afterItemCount"].ToString();
                            sellData.material_id = universalData["material_id"].ToString();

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
                case "user":
                {
                    GameManager.playerStatus.SetDataByApiResult(val as IDictionary);
                    break;
                }
                case "updated_item":
                {
                    foreach (DictionaryEntry material in val as IDictionary)
                    {
                        switch (material.Key.ToString())
                        {
                            case "list":
                            {
                                // Here updated_item is flattened: each material id under each
                                // category becomes its own row carrying the category name. For
                                // example, {"m": {"5": "3"}} gives one row with category "m", id
                                // "5" and count "3".
                                foreach (DictionaryEntry list in material.Value as IDictionary)
                                {
                                    foreach (DictionaryEntry value in list.Value as IDictionary)
                                    {
                                        ApiSellMaterialResult.UpdatedItem resultData = new ApiSellMaterialResult.UpdatedItem();

                                        resultData.object_category = list.Key.ToString();

                                        resultData.material_id = value.Key.ToString();
                                        resultData.material_count = value.Value.ToString();

                                        response.updated_item.Add(resultData);

                                    }
                                }
                                break;
                            }
                        }
                    }
                    break;
                }
            }
        }

        foreach (ApiSellMaterialResult.SellData data in response.sell_data)
        {
            // The check compares strings, so only an exact "0" counts. With two sold entries whose
            // after counts are "0" and "4", AccessoryNum drops by one.
            if (data.after_item_count == "0")
            {
                GameManager.playerStatus.AccessoryNum--;
            }
        }
        
        apiResult = response;
    }

}
