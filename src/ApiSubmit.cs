/*
 * Sends a submit request under the crohn path, posting one id, and keeps an ApiSubmitResult built
 * by SetResult from the inherited ResultData. Request registers SetUrl and SetResult on inherited
 * callbacks, then waits on the inherited ApiRequest coroutine. SetPostData stores the serialized
 * id in the inherited request_data field.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ApiSubmit : ApiController
{
	public ApiSubmitResult apiResult;

	/// <summary>
	/// リクエスト
	/// </summary>
	public IEnumerator Request()
	{
		OnSetInformation += SetUrl;
		OnSetResult += SetResult;
		yield return StartCoroutine(ApiRequest());
	}

	/// <summary>
	/// リクエストUrlの設定
	/// </summary>
	void SetUrl()
	{
		api_type = "crohn/";
		api_name = "submit";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}

	public void SetPostData( string _crohn_id )
	{
		Hashtable submit = new Hashtable();
		submit.Add( "id", _crohn_id );
		request_data = ApiDataSerializer( submit );
	}

	/// <summary>
	/// 結果取得
	/// </summary>
	void SetResult()
	{
		var result = new ApiSubmitResult();
		foreach ( DictionaryEntry data in ResultData )
		{
			if ( data.Value == null )
			{
				continue;
			}

			switch (data.Key.ToString())
			{
				case "updated_chars":
					break;
			}
		}

		this.apiResult = result;
	}
}

public class ApiSubmitResult
{
}
