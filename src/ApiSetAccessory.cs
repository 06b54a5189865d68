/*
 * Sends a table of accessory settings under accessorys and parses the reply into
 * ApiSetAccessoryResult. Request hooks SetUrl and SetResult, then runs ApiRequest. SetResult
 * ignores updated_chars. For each entry of user_accessory, it parses equipped as an int and skips
 * effect. Every other key goes through DBMap into a parameter table that fills the entry's
 * UIAccessoryData.
 */
using System.Collections;
using System.Collections.Generic;

public class ApiSetAccessory : ApiController
{
    //レスポンス
    public ApiSetAccessoryResult apiResult;

    public ApiSetAccessory()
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
        api_type = "accessory/";
        api_name = "setAccessory";
        request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
    }

    public void SetPostData(Hashtable _set_accessorys)
    {
		Hashtable sendData = new Hashtable();
		sendData.Add("accessorys",	_set_accessorys);
        request_data = ApiDataSerializer (sendData);
    }

	private void SetResult()
	{
	    ApiSetAccessoryResult response = new ApiSetAccessoryResult();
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
	            case "updated_chars":
	            {
	                break;
	            }
	            case "user_accessory":
	            {
	                IList list  = val as IList;

                    foreach (IDictionary accessoryElem in list)
                    {
                        Hashtable accessoryParamData = new Hashtable();
                        ApiSetAccessoryResult.UserAccessory resultData = new ApiSetAccessoryResult.UserAccessory();
                        foreach (DictionaryEntry accessory in accessoryElem)
                        {
                            if (accessory.Value == null)
                            {
                                continue;
                            }

                            switch (accessory.Key.ToString())
                            {
                                case "equipped":
                                {
                                    // equipped is parsed with int.Parse, so the value must be a
                                    // plain integer string such as "1"; anything else throws while
                                    // the reply is being parsed.
                                    resultData.equipped = int.Parse(accessory.Value.ToString());
                                    break;
                                }
                                case "effect":
                                {
                                    break;
                                }
                                default:
                                {
                                    // Every remaining key is added under its mapped name with no
                                    // empty-name check. Hashtable.Add throws if two keys map to
                                    // the same name.
                                    accessoryParamData.Add(DBMap.MapKeyAccessoryData(accessory.Key.ToString()), accessory.Value.ToString());
                                    break;
                                }
                            }
                        }
                        // SetData runs once per accessory, after all of its keys are collected.
                        resultData.data.SetData(accessoryParamData);
                        response.accessory_list.Add(resultData);
                    }
	                break;
	            }
            }
        }
            
        apiResult = response;
	}

}
