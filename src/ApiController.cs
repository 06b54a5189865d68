/*
 * Base class for server API calls. A subclass adds handlers to the two delegates and runs
 * ApiRequest as a coroutine. ApiRequest invokes OnSetInformation so the subclass can fill the URL
 * fields, then waits for the inherited APIBaseRequest. A connection error goes to
 * ConnectionErrorHandler; otherwise ResponseHandler parses the JSON reply into ResultData and
 * ResultStatus, syncs the game clock, checks the player ID and master update time, and starts the
 * error popup when the status fails. OnSetResult runs only after a parsed reply whose
 * respons_stats is not 1, so subclasses read ResultData there.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class ApiController : ApiBase
{
	public int ApiErrorResponseType = 0;
	/// <summary>
	/// Holds the err_code of the last reply whose respons_stats was 1; WaitCommonErrorHandler
	/// passes it to ErrorManager.
	/// </summary>
	public int ErrorStatus = 0;
	/// <summary>
	/// Static, so it is shared by every API object; when true, ApiRequest and ApiRetryRequest skip
	/// turning the network animation on but still turn it off after the request.
	/// </summary>
	public static bool IsNetworkAnimatinOff = false;

	// api classパラメータ
	public Hashtable ResultData = new Hashtable();
	public Dictionary<string, object> ResultStatus = new Dictionary<string, object>();
	/// <summary>
	/// Parsed from status.respons_stats by ResponseHandler and starts at 2; a value of 1 stops
	/// ApiRequest before OnSetResult, and only 0 lets ResponseStatus become 1.
	/// </summary>
	public int ApiResponseStatus = 2;

	/// <summary>
	/// Invoked by ApiRequest before the network call but not by ApiRetryRequest; subclasses add
	/// their SetUrl here.
	/// </summary>
	public DelegateSetInformation OnSetInformation = null;
	//	デリゲートSetInformation
	public delegate void DelegateSetInformation();
	
	/// <summary>
	/// Invoked after a parsed reply whose respons_stats is not 1; subclasses add the method that
	/// reads ResultData here.
	/// </summary>
	public DelegateSetResult OnSetResult = null;
	//	デリゲートSetResult
	public delegate void DelegateSetResult();

	/// <summary>
	/// Static and shared by every API object; ResponseHandler sets it to 1 when the server's master
	/// time is newer, and nothing in this class sets it back to 0.
	/// </summary>
	public static int MasterUpdateStatus = 0;
	public static class MasterUpdateStatusValue { public const int NoMasterUpdateRequired = 0; }	// MasterUpdateStatus の値（1:マスター更新あり）
	public enum ConnectionStatusTypes { ConnectionError = 4 }	// ConnectionStatus の値
	public enum ApiResponseStatusTypes { ParseError = 1 }	// ApiResponseStatus の値（1:リクエスト中断）

	/// <summary>
	/// Kept from the last ApiRequest call, so ApiRetryRequest reuses it when it reports a
	/// connection error.
	/// </summary>
	public int error_response_type = 0;

	/**************************************
	  	API リクエストメソッド
	* **************************************/
	public virtual IEnumerator ApiRequest(int _error_response_type = 0)
	{
		error_response_type = _error_response_type;

		// ApiRetryRequest does not set this, so a retry leaves whichever object is already
		// current.
		GameManager.CurrentApi = this;

		if (OnSetInformation != null)
		{
			//	情報設定
			OnSetInformation();
		}

		if(!IsNetworkAnimatinOff)
			GameManager.staticManager.SetNetworkAnimationOn ();

		yield return StartCoroutine(APIBaseRequest());

		GameManager.staticManager.SetNetworkAnimationOff ();

		yield return new WaitForEndOfFrame();

		// 通信エラー
		if (ConnectionStatus == 4)
		{
			// Status 4 is the value that ConnectionStatusTypes names ConnectionError; the reply is
			// not parsed and OnSetResult never runs, so a subclass's result field keeps its
			// previous value.
			ResponseStatus = 2;
			// The handler is started but not awaited, so ApiRequest ends as soon as it begins.
			StartCoroutine(ConnectionErrorHandler(error_response_type));
			yield break;
		}

		// レスポンス解析
		ResponseHandler(response_data);

		// Value 1, which ApiResponseStatusTypes names ParseError, means ResponseHandler has
		// already started the error popup, so the result delegate is skipped.
		if (ApiResponseStatus == 1)
			yield break;

		if (OnSetResult != null)
		{
			//	処理結果
			OnSetResult();
		}

		// The inherited progress bar is marked complete only on this success path.
		if (null != progress_bar)
			progress_bar.value = 1.0f;
	}

	/// <summary>
	/// Repeats the request using the URL and post data left by the last ApiRequest;
	/// OnSetInformation is not invoked again, and error_response_type is the value that call
	/// stored.
	/// </summary>
	public IEnumerator ApiRetryRequest()
	{
		if(!IsNetworkAnimatinOff)
			GameManager.staticManager.SetNetworkAnimationOn ();
		
		// Set to 2 before retrying, so CheckResponseStatus reports failure while the retry is in
		// flight.
		ResponseStatus = 2;

		yield return StartCoroutine(APIBaseRequest());

		GameManager.staticManager.SetNetworkAnimationOff ();

		yield return new WaitForEndOfFrame();

		// 通信エラー
		if (ConnectionStatus == 4)
		{
			ResponseStatus = 2;
			StartCoroutine(ConnectionErrorHandler(error_response_type));
			yield break;
		}

		// レスポンス解析
		ResponseHandler(response_data);

		if (ApiResponseStatus == 1)
			yield break;

		if (OnSetResult != null)
		{
			//	処理結果
			OnSetResult();
		}

		if (null != progress_bar)
			progress_bar.value = 1.0f;
	}

	//	レスポンス解析
	public void ResponseHandler(string response_data, bool check_player_id = true)
	{
		// save parameters
		Dictionary<string, object> deserialized_response = (Dictionary<string, object>)MiniJSON.Json.Deserialize(response_data);
		// The data object is copied into a Hashtable; if data is not a JSON object, the as-cast
		// yields null and the Hashtable constructor throws.
		ResultData = new Hashtable(deserialized_response["data"] as Dictionary<string, object>);
		ResultStatus = deserialized_response["status"] as Dictionary<string, object>;

		// A missing key throws from the dictionary indexer, and a non-numeric value throws from
		// int.Parse.
		ApiResponseStatus = int.Parse(ResultStatus["respons_stats"].ToString());

		// プレイヤIDチェック
		if (!check_player_id)
		{
			// With the check off, the reply counts as successful and the clock, error, player ID
			// and master checks below are all skipped, even when respons_stats is 1.
			ResponseStatus = 1;
			return;
		}

		// Syncs the in-game clock to server_time from every checked reply, before any error branch
		// returns.
		if (null != ResultStatus)
			GameClock.SetInGameClock(ResultStatus["server_time"].ToString());

		if (WWWResponseState == 1 && ApiResponseStatus == 0)
		{
			// Success needs both the inherited WWW state 1 and respons_stats 0; any other pair,
			// such as state 1 with respons_stats 2, leaves ResponseStatus at 2.
			ResponseStatus = 1;
		}else{
			ResponseStatus = 2;

		}
		
		// リクエスト中断
		if (ApiResponseStatus == 1)
		{
			// err_code is read only on this path; the popup is shown asynchronously, and the
			// player ID and master checks are skipped.
			ErrorStatus = int.Parse(ResultStatus["err_code"].ToString());
			CommonErrorHandler();
			return;
		}

		// save player id
		if (null != ResultStatus && "getDeviceSetting" != api_name && "getMultiInfo" != api_name && "addMultiDevice" != api_name && 
			"delAllMultiDevice" != api_name && "delOneMultiDevice" != api_name && "updateLoginDevice" != api_name && "updateMultiDevice" != api_name &&
			null != GameManager.playerStatus && "0" != GameManager.playerStatus.ID && GameManager.playerStatus.ID != ResultStatus["chk_user_id"].ToString())
		{
			// A mismatched chk_user_id replaces the local ID and sends the player to the Title2
			// scene. A local ID of "0" is never replaced here, and the device-setting APIs are
			// excluded; the two delete APIs set the ID in their own SetResult instead.
			GameManager.playerStatus.ID = ResultStatus["chk_user_id"].ToString();
			GameManager.CurrentUiStateScene.GotoScene("Title2", true);
		}

		// マスター更新確認
		if (!string.IsNullOrEmpty(GameManager.MasterUpdatedTime) && !string.IsNullOrEmpty(ResultStatus["master_update_time"].ToString()))
		{
			// Hyphens are turned into slashes before DateTime.Parse, so both times are parsed in
			// the same format.
			DateTime time1 = System.DateTime.Parse(GameManager.MasterUpdatedTime.Replace("-", "/"));
			DateTime time2 = System.DateTime.Parse(ResultStatus["master_update_time"].ToString().Replace("-", "/"));
			TimeSpan sa = time2 - time1;
			// A positive difference means the server master is newer. For example, a server time
			// 90 seconds after the stored one gives TotalSeconds 90 and raises the flag, while
			// equal times give 0 and do not. The check applies only in play mode 1 with the check
			// flag on, and never for getMaster or endQuest.
			if (0 < sa.TotalSeconds && 1 == GameManager.GamePlayMode && GameManager.CheckMasterUpdatedTimeFlag && "getMaster" != api_name && "endQuest" != api_name)
			{
				MasterUpdateStatus = 1;
			}
		}
	}

	public bool CheckResponseStatus()
	{
		// Returns true only after ResponseHandler has accepted a reply; on any other status it
		// clears the current scene's onClicked before returning false.
		if (ResponseStatus == 1)
		{
			return true;
		}else{
			GameManager.CurrentUiStateScene.onClicked = false;
			return false;
		}
	}


	//	コネクションエラー処理
	public IEnumerator ConnectionErrorHandler(int error_response_type = 0)
	{

		// The popup back button is hidden only in play mode 1 or in the QuestScenario scene.
		if (1 == GameManager.GamePlayMode ||
		    Application.loadedLevelName == "QuestScenario")
		{
			UIPopupManager.showBackbutton = false;
		}

		yield return null;
	}

	//	共通エラー処理
	public void CommonErrorHandler()
	{
		// Runs the popup flow as a coroutine, so callers such as ResponseHandler return at once.
		StartCoroutine(WaitCommonErrorHandler());
	}

	//	 ポップアップ待機のエラー処理
	public IEnumerator WaitCommonErrorHandler()
	{
		// Does nothing while ErrorManager already shows an error popup, so repeated failures do
		// not open a second one.
		if (!ErrorManager.on_error_popup)
		{
			GameManager.CurrentUiStateScene.onClicked = false;
			GameManager.CurrentUiStateScene.ClosePopup();
			// Polls once per frame until the popup manager reports no open popup, then shows the
			// error for api_name and ErrorStatus.
			while(GameManager.staticManager.popupManager.showingPopup != null)
			{
				yield return new WaitForEndOfFrame();
			}
			Debug.Log("WaitCommonErrorHandler done");
			// show error
			ErrorManager.GetErrorCode(api_name, ErrorStatus, null);
		}
	}

	/**************************************
	 * シリアライズ/デシリアライズ
	 * 
	 * post dataには受け手の関数と同じ名前の変数名を
	 * 指定しなければならないので、ここに共用できる形にして置く
	 * **************************************/
	public string ApiDataSerializer<T>(T _data_object)
	{
		string serialize_data = MiniJSON.Json.Serialize(_data_object) as string;
		return serialize_data;
	}
	
	//構造体のデシリアライズ
	//WWWが正常に処理され、WWWが返して来た文字列をDictionaryにして返す
	public Dictionary<string, object> ApiDataDeserializer(string _response_data)
	{
		// The cast throws if the top-level JSON value is not an object.
		Dictionary<string, object> deserialize_response = (Dictionary<string, object>)MiniJSON.Json.Deserialize(_response_data);
		return deserialize_response;
	}
	
	//答えの値を文字列に (null は null のまま)
	protected static string ToStringOrNull(object _value)
	{
		return (null == _value) ? null : _value.ToString();
	}
}
