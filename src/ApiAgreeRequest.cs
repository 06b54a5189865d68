/*
 * Accepts a friend request from the user in user_id_from through friend agreeRequest, then adds
 * one to the player's friend count.
 */
using UnityEngine;
using System.Collections;

public class ApiAgreeRequest : ApiController
{
	public ApiAgreeRequest ()
	{
	}

	public IEnumerator Request()
	{
		OnSetInformation += this.SetUrl;
		OnSetResult += SetResult;

		yield return StartCoroutine(ApiRequest());
	}
	
	void SetUrl ()
	{
		api_type = "friend/";
		api_name = "agreeRequest";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}
	
	public void SetPostData(string _user_id_from){
		
		Hashtable data = new Hashtable ();
		
		data.Add ("user_id_from", _user_id_from);
		
		request_data = ApiDataSerializer(data);
	}
	
	public void SetResult(){
		// FriendCount is kept as a string, so it is parsed and incremented; for example, "4"
		// becomes "5".
		GameManager.playerStatus.FriendCount = (int.Parse(GameManager.playerStatus.FriendCount)+1).ToString();
	}
}
