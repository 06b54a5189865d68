/*
 * Calls recover/decreaseElement with a JSON body of five values and applies the returned user
 * object to GameManager.playerStatus. request_data is set only by SetPostData here, so SetPostData
 * is called before Request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ApiDecreaseElement : ApiController
{
	/**************************************
	  	API リクエストメソッド
	* **************************************/
	public IEnumerator Request(int error_response_type)
	{
		OnSetInformation += new DelegateSetInformation(SetUrl);
		OnSetResult += new DelegateSetResult(SetResult);
		
		yield return StartCoroutine(ApiRequest(error_response_type));
	}
	
	//	URL設定
	private void SetUrl()
	{
		api_type = "recover/";
		api_name = "decreaseElement";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}
	
	//	ポストデータ設定
	public void SetPostData(int _reason_type, int _target_type, int _decrease_val, string _quest_id, string _manage_id)
	{
		// The keys match the server's parameter names; MiniJSON turns the Hashtable into one JSON
		// object.
		Hashtable request_data_hash = new Hashtable();
		request_data_hash.Add("reason_type", _reason_type);
		request_data_hash.Add("target_type", _target_type);
		request_data_hash.Add("decrease_val", _decrease_val);
		request_data_hash.Add("quest_id", _quest_id);
		request_data_hash.Add("manage_id", _manage_id);

		request_data = this.ApiDataSerializer(request_data_hash);
	}
	
	//	処理結果
	private void SetResult()
	{
		foreach (DictionaryEntry elem in (IDictionary)ResultData){
			if (null == elem.Value)
				continue;
			
			switch (elem.Key.ToString()){
			case "user":
				// Only the user entry is read; other keys and null values are ignored.
				GameManager.playerStatus.SetDataByApiResult((IDictionary)elem.Value);
				break;
			}
		}
	}
}
