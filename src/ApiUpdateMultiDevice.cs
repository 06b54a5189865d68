/*
 * Requests the updateMultiDevice endpoint under the device path: Request registers SetUrl and
 * SetResult on the inherited callbacks, then waits on the inherited ApiRequest coroutine, with the
 * URL built from the configured API host.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ApiUpdateMultiDevice : ApiController
{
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
		api_type = "device/";
		api_name = "updateMultiDevice";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}

	/// <summary>
	/// Post用Data
	/// </summary>
	public void SetPostData()
	{
	}

	/// <summary>
	/// 結果取得
	/// </summary>
	void SetResult()
	{
	}
}
