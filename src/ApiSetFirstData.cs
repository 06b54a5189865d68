/*
 * Sends the chosen character ids to the tutorial endpoint under char_ids. Request forwards its
 * error response type to ApiRequest and registers a SetResult with an empty body. As a result,
 * this class reads nothing from the reply.
 */
using System.Collections;
using System.Collections.Generic;

public class ApiSetFirstData : ApiController
{
    private Hashtable user_info = new Hashtable();

    public List<List<Hashtable>> DeckLists = null;

    public List<Hashtable> CharacterList = null;

    public ApiSetFirstData()
        : base()
    {
    }

    public IEnumerator Request(int error_response_type = 0)
    {
        OnSetInformation += SetUrl;
        OnSetResult += SetResult;

        yield return StartCoroutine(ApiRequest(error_response_type));
    }

    /// <summary>
    /// URL 作成
    /// </summary>
    private void SetUrl()
    {
        api_type = "tutorial/";
        api_name = "setFristData";
        request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
    }

    /// <summary>
    /// リクエストデータを作る
    /// </summary>
    public void SetPostData(List<string> _character_ids)
    {
        Hashtable sendData = new Hashtable();

        // The id list is sent as given; an empty list still produces a char_ids entry.
        sendData.Add("char_ids", _character_ids);

        request_data = ApiDataSerializer(sendData);
    }

    private void SetResult()
    {
    }
}
