/*
 * Sends friend lock settings under lock_data to friend/setFriendLock, passing the caller's table
 * as given. Request registers only SetUrl, so no result handler is attached here.
 */
using System.Collections;
using System.Collections.Generic;

//ロックフレンドを設定
public class ApiSetFriendLock : ApiController
{
  public ApiSetFriendLock()
        : base()
    {
    }

    public IEnumerator Request()
    {
        OnSetInformation += SetUrl;

        yield return StartCoroutine(ApiRequest());
    }
    private void SetUrl()
    {
        api_type = "friend/";
        api_name = "setFriendLock";
        request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
    }

    public void SetPostData(Hashtable _lock_data)
    {
        Hashtable sendData = new Hashtable();
        sendData.Add("lock_data", _lock_data);

        request_data = ApiDataSerializer(sendData);
    }
  }
