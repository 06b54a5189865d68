/*
 * Asks the server to remove the given friend. Only a URL handler is attached, so the response is
 * not parsed into any field.
 */
using System.Collections;
using System.Collections.Generic;

public class ApiRemoveFriend : ApiController
{	
	public ApiRemoveFriend(){}
	
	public IEnumerator Request()
	{
		this.OnSetInformation += this.SetUrl;
		yield return base.StartCoroutine(this.ApiRequest(0));
	}
	
	private void SetUrl()
	{
		this.api_type = "friend/";
		this.api_name = "removeFriend";
		this.request_url = "http://" + SystemSettingManager.api_setting.url + this.api_type + this.api_name;
	}
	
	public void SetPostData(string _user_id_friend)
	{
		var hashData = new Hashtable();
		hashData.Add("user_id_friend",_user_id_friend);
		this.request_data = this.ApiDataSerializer<Hashtable>(hashData);
	}
}
