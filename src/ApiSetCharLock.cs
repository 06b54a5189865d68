/*
 * Sets the lock status of one character. SetPostData builds a list holding a single table that
 * maps the character id to the lock status, and sends it under lock_data. Request hooks SetUrl and
 * SetResult, then runs ApiRequest. SetResult looks only at updated_chars and stores nothing.
 */
using System.Collections;
using System.Collections.Generic;

//ロックキャラクターを設定
public class ApiSetCharLock : ApiController
{
  public ApiSetCharLock()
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
        api_name = "setCharLock";
        request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
    }

    public void SetPostData(string _character_id, int _lock_status)
    {
        // The list wrapper is used even for one character: for id "c1" and status 1, the body
        // holds lock_data = [{c1: 1}], with the status kept as an int.
        List<Hashtable> postList = new List<Hashtable>();

        Hashtable post = new Hashtable();
        post.Add(_character_id, _lock_status);
        postList.Add(post);
        Hashtable sendData = new Hashtable();
        sendData.Add("lock_data", postList);
        request_data = ApiDataSerializer(sendData);
    }
    private void SetResult()
    {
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
                case "updated_chars": {
                    var chars_el = val as IList;

                    if (chars_el != null)
                    {
                       break;
                    }
                    foreach (DictionaryEntry param in val as IDictionary)
                    {
                    }
                    break;
                }
            }
        }
    }
}
