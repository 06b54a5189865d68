/*
 * Sells a list of owned characters by id and keeps the total sale amount. SetPostData sends the
 * ids under sell_user_char_ids, and Request hooks SetUrl and SetResult before running the base
 * ApiRequest coroutine. SetResult passes the user block to GameManager.playerStatus and stores
 * sell_sum as a string.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// キャラクターを売却する
/// </summary>
public class ApiSellChar : ApiController
{
    //レスポンス
    public ApiSellCharResult apiResult;

    public ApiSellChar()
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
        api_type = "char/";
        api_name = "sellChar";
        request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
    }

    public void SetPostData(List<string> _sell_user_char_ids)
    {
		Hashtable sendData = new Hashtable();
		// The id list is placed as-is in the request table and serialized along with it.
		sendData.Add("sell_user_char_ids",	_sell_user_char_ids);
        request_data = ApiDataSerializer (sendData);
    }

    private void SetResult()
    {
        ApiSellCharResult response = new ApiSellCharResult();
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
                case "user":
                {
                    GameManager.playerStatus.SetDataByApiResult(val as IDictionary);
                    break;
                }
                case "sell_sum":
                {
                    response.sell_sum = val.ToString();
                    break;
                }
                case "clear_achievement_data":
                {
                    break;
                }
            }
        }
	    // apiResult is set even when the reply had no sell_sum, in which case sell_sum stays null.
	    apiResult = response;
    }
}
