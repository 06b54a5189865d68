/*
 * Sends a secret word and its confirmation input to tutorial/setSecretWord. SetPostData serializes
 * both strings into request_data, Request builds no post data itself, and SetResult leaves the
 * response unread.
 */
using System.Collections;

public class ApiSetSecretWord : ApiController
{
    public ApiSetSecretWord()
    {
    }

    public IEnumerator Request()
    {
        OnSetInformation += this.SetUrl;
        OnSetResult += this.SetResult;
        yield return StartCoroutine(ApiRequest(0));
    }


    private void SetUrl()
    {
        api_type = "tutorial/";
        api_name = "setSecretWord";
        request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
    }

    public void SetPostData(string _secret_word, string _secret_word_chk_input)
    {
        Hashtable data = new Hashtable();
        // Both strings are sent under fixed keys exactly as given, with no comparison between them
        // on this side.
        data.Add("secret_word", _secret_word);
        data.Add("secret_word_chk_input", _secret_word_chk_input);
        request_data = ApiDataSerializer<Hashtable>(data);
    }

    private void SetResult()
	{
	}
}
