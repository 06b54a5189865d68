/*
 * Asks the server for one user's profile by search id and turns the reply into an
 * ApiSearchByIdResult held in apiResult. SetPostData serializes the id and the with_active_party
 * flag into the inherited request_data. Request hooks SetUrl and SetResult onto the base events
 * and then runs the base ApiRequest coroutine. SetResult reads only the "result" entry of
 * ResultData, copies the known fields as strings, and fills the leader character and the active
 * party. It then records the user's id and name through FriendUtils.
 */
using System.Collections;
using System.Collections.Generic;

//ユーザーIDで対象ユーザーを検索する
public class ApiSearchById : ApiController
{
    //レスポンス
    public ApiSearchByIdResult apiResult;

    public ApiSearchById()
        : base()
    {
    }

    /// <summary>
    /// SetUrl and SetResult are private and reached only through these events, so they run only
    /// when the base class raises them. Both are attached with +=, so calling Request again on the
    /// same instance adds a second subscription of each.
    /// </summary>
    public IEnumerator Request()
    {
        OnSetInformation += SetUrl;
        OnSetResult += SetResult;

        yield return StartCoroutine(ApiRequest());
    }

    private void SetUrl()
    {
        api_type = "user/";
        api_name = "searchById";
        // The configured url is placed between the http scheme and api_type with no separator
        // added, so it has to end in a slash for the path to read url/user/searchById.
        request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
    }

    /// <summary>
    /// リクエストデータを作る
    /// </summary>
    public void SetPostData(string _search_id, string _with_active_party = "0")
    {
		// The default "0" for with_active_party is sent as a string, like the id. The serialized
		// table replaces whatever request_data held before.
		Hashtable sendData = new Hashtable();
        sendData.Add("search_id",			_search_id);
        sendData.Add("with_active_party",	_with_active_party);
		
        request_data = ApiDataSerializer (sendData);
    }

    private void SetResult()
    {
        ApiSearchByIdResult response = new ApiSearchByIdResult();

        // ResultData is read as a dictionary. Top-level keys other than "result" are ignored, and
        // null values are skipped before any ToString call.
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
                case "result": 
                {
                    // Inside "result" every value is stored in its string form, so a number such
                    // as lv ends up as text in user_rank. Keys not listed below are dropped.
                    var result_el = val as IDictionary;
                    foreach (DictionaryEntry result_data in result_el)
                    {
                        var search_key = result_data.Key;
                        var search_val = result_data.Value;

                        if (search_val == null)
                        {
                            continue;
                        }

                        switch (search_key.ToString())
                        {
                            case "user_id":
                            {
                                response.user_id = search_val.ToString();
								break;
                            }
                            case "name":
                            {
                                response.user_name = search_val.ToString();
								break;
                            }
                            case "lv":
                            {
                                response.user_rank = search_val.ToString();
								break;
                            }
                            case "comment":
                            {
                                response.user_comment = search_val.ToString();
								break;
                            }
                            case "last_login":
                            {
                                response.last_login = search_val.ToString();
								break;
                            }
                            case "max_friend":
                            {
                                response.friend_max = search_val.ToString();
								break;
                            }
                            case "is_friend":
                            {
                                response.is_friend = search_val.ToString();
								break;
                            }
                            case "is_request":
                            {
                                response.is_request = search_val.ToString();
								break;
                            }
                            case "is_requested":
                            {
                                response.is_requested = search_val.ToString();
								break;
                            }
                            case "can_request_cnt":
                            {
                                response.can_request_cnt = search_val.ToString();
								break;
                            }
                            case "friend_cnt":
                            {
                                response.friend_num = search_val.ToString();
                                break;
                            }
                            case "leaderChar":
                            {
                               	// The leader character is set only when the value really is a
                               	// dictionary; a value of any other type leaves the leader data as
                               	// it was.
                               	var user_data = search_val as IDictionary;

                            	if (user_data != null)
                            	{
                                    response.SetLeaderCharacterDataByApiResult (search_val as IDictionary);
								}
								break;
                            }
							case "active_party": {

	                            // The active party is parsed by the ActiveParty object that the
	                            // result's constructor already created, so no allocation is needed
	                            // here.
	                            response.active_party.SetDataByApiResult (search_val as IDictionary);
								break;
							}
                        }
                    }
                
                    //---------------------------------------------------------------------
                    //検索したユーザー名を、フレンドマネージャーのユーザー名保存場所に保存しておく
					FriendUtils.AddPlayerName(response.user_id, response.user_name);
                    //---------------------------------------------------------------------
                    break;
                }
            }
        }

        // apiResult is assigned only after parsing finishes. It stays null until a reply is
        // handled and is replaced wholesale by each later one; a reply without "result" yields an
        // object with default fields.
        apiResult = response;
    }

}
