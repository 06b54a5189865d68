/*
 * Refuses a friend request from the given user. No result handler is attached, so nothing is read
 * from the response.
 */
using System.Collections;
using System.Collections.Generic;

public class ApiRefuseRequest : ApiController
{	
	public ApiRefuseRequest(){}
	
	public IEnumerator Request()
	{
		this.OnSetInformation += this.SetUrl;
		yield return base.StartCoroutine(this.ApiRequest(0));
	}
	
	private void SetUrl()
	{
		this.api_type = "friend/";
		this.api_name = "refuseRequest";
		this.request_url = "http://" + SystemSettingManager.api_setting.url + this.api_type + this.api_name;
	}
	
	public void SetPostData(string _uset_id_from)
	{
		var hashData = new Hashtable();
		hashData.Add("user_id_from",_uset_id_from);
		this.request_data = this.ApiDataSerializer<Hashtable>(hashData);
	}
}
