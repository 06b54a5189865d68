/*
 * Sends an id and a code to the invite/input endpoint; the result handler reads nothing from the
 * response.
 */
using System.Collections;
using System.Collections.Generic;

public class ApiInput : ApiController
{
	public ApiGetUserScenarioListResult apiResult;
	
	public ApiInput(){}
	
	public IEnumerator Request()
	{
		this.OnSetInformation += this.SetUrl;
		this.OnSetResult += this.SetResult;
		yield return base.StartCoroutine(this.ApiRequest(0));
	}
	
	private void SetUrl()
	{
		this.api_type = "invite/";
		this.api_name = "input";
		this.request_url = "http://" + SystemSettingManager.api_setting.url + this.api_type + this.api_name;
	}
	
	public void SetPostData(string _id ,string _code)
	{
		var hashData = new Hashtable();
		hashData.Add("id",_id);
		hashData.Add("code",_code);
		
		this.request_data =  this.ApiDataSerializer<Hashtable>(hashData);
	}
	
	private void SetResult()
	{
	}
}
