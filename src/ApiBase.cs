using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// API処理の基底クラス
/// </summary>
public class ApiBase : MonoBehaviour
{
	public NetworkManager network_manager;
	/// <summary>
	/// 通信状態の取得。
	/// 1:成功,2:受信エラー,3:API側エラー,4:API配列エラー
	/// </summary>
	public int ConnectionStatus;

	/// <summary>
	/// APIのリクエストパス
	/// </summary>
	public string api_type;
	/// <summary>
	/// APIのリクエスト名
	/// </summary>
	public string api_name;

	// Use this for initialization
	void Awake ()
	{
		// This manager is destroyed at the end of APIPostRequest.
		network_manager = gameObject.AddComponent<NetworkManager>();
	}
	/// <summary>
	/// デバイスマネージャーのステータス
	/// </summary>
	public int api_progress_status = 0;
	/// <summary>
	/// WWWの情報
	/// </summary>
	public WWW www;
	/// <summary>
	/// リクエストのフォームデータ
	/// </summary>
	public WWWForm request_form;
	/// <summary>
	/// リクエストのヘッダー
	/// </summary>
	public Hashtable request_header;
	/// <summary>
	/// リクエストの見送信情報
	/// </summary>
	public string request_data = string.Empty;
	/// <summary>
	/// リクエストのユーザID
	/// </summary>
	public string request_user_id;
	/// <summary>
	/// リクエストを行った時間(UNIXTIME)
	/// </summary>
	public string request_time;
	/// <summary>
	/// リクエストのトークン
	/// </summary>
	public string request_token;
	/// <summary>
	/// リクエストのURL
	/// </summary>
	public string request_url;
	/// <summary>
	/// レスポンスのデータ
	/// </summary>
	public string response_data;
	/// <summary>
	/// レスポンスのサイズ
	/// </summary>
	public int response_content_size;
	/// <summary>
	/// リクエストのタイムアウト判定
	/// </summary>
	public bool is_timeout;

	/// <summary>
	/// プログレスバー
	/// </summary>
	public UIProgressBar progress_bar;
	
	/// <summary>
	/// WWWのレスポンスステータス
	/// </summary>
	public int WWWResponseState;

	/// <summary>
	/// APIのレスポンスステータス
	/// </summary>
	public int ResponseStatus = 0;

	/// <summary>
	/// api_progress_statusの状態を確認する (1:通信準備中,2:データ受信中,3:リクエスト完了)
	/// </summary>
	void Update ()
	{
		// www is only assigned while the status is 2, so the bar is driven only during the
		// transfer.
		if(api_progress_status == 2 && null != progress_bar)
		{ // プログレスバーが存在すれば、WWWの進捗を表示する
			progress_bar.value = www.progress;
		}
	}

	/// <summary>
	/// リクエスト処理の前に行われる処理
	/// </summary>
	public IEnumerator APIBaseRequest ()
	{
		api_progress_status = 1;
		yield return StartCoroutine(APIPostRequest());

		api_progress_status = 3;
	}

	/// <summary>
	/// リクエストを送信する。
	/// </summary>
	public IEnumerator APIPostRequest()
	{
		// The token below is computed from this ID, so these four calls are signed with "0" rather
		// than the player's ID.
		if( "getInfo" == api_name || "getUserInfo" == api_name || "registUser" == api_name || "getMaster" == api_name  )
		{ // GetInfo or getUserInfo or registUser or getMaster であれば、ヘッダのユーザIDを0にする
			request_user_id = "0";
		}
		else
		{ // そうでなければ、ヘッダのユーザIDは個別に設定
			request_user_id = GameManager.playerStatus.ID;
		}

		// リクエスト生成処理
		request_time = Utils.CurrentUnixTime().ToString();
		// The token covers the name, user ID, request_data and time. Changing any of them after
		// this line would make the token not match the sent fields.
		request_token = SystemInformation.GetApiToken(api_name, request_user_id, request_data, request_time);

		request_form = new WWWForm();
		request_form.AddField("token_user_id", request_user_id);
		request_form.AddField("unity_request_time", request_time);
		request_form.AddField("update_token", request_token);
		
		// json_post is omitted entirely when there is no payload.
		if(string.Empty != request_data){
			request_form.AddField("json_post", request_data);
		}
		// These headers come from the form, including its content type. Add throws if either key
		// is already present.
		request_header = request_form.headers;
		request_header.Add ("User-Agent", SystemInformation.GetrAuthorizationKey());
		request_header.Add ("Accept-Encoding", "gzip");

		network_manager.ConnectionStart(1);

		// Disposing the WWW ends its data, so the response must be read inside this block.
		using ( www = new WWW(request_url, request_form.data, request_header) ) {

			api_progress_status = 2;

			network_manager.Connection();

			yield return StartCoroutine(ResponceCheckForTimeOutWWW());

			// WWW observe start
			if ((!is_timeout) && (www.error == null))
			{ // タイムアウトもしておらず、WWWのエラーもなければ成功とみなす
				WWWResponseState = 1;
			}
			else
			{ // エラーであったら、失敗とみなす
				WWWResponseState = 2;
			}
			// WWW observe end

			// Redirect Response Check
			// ------ start ------
			if ((!is_timeout) && www.responseHeaders.ContainsKey("REDIRECTURL")) {
				string redirect_url = www.responseHeaders["REDIRECTURL"].ToString();
				yield return StartCoroutine(Redirect(redirect_url));
			}else if( (!is_timeout) && network_manager.ConnectionCheck(www) ){
				SetResponseData();
			}
			else{
				network_manager.ConnectionFail();
			}
			// ------ end ------
		}

		ConnectionStatus = network_manager.ConnectionEnd();
		Destroy(network_manager);
	}
	
	/// <summary>
	/// リダイレクトに成功した時にリソースを取得しなおす。
	/// </summary>
	IEnumerator Redirect( string _redirect_url ) {
		request_url = _redirect_url;
		yield return StartCoroutine(APIPostRequest());
	}

	/// <summary>
	/// デバイスから帰ってきたレスポンスを必要シリアライズして格納する。
	/// </summary>
	public void SetResponseData() {
		if (www.responseHeaders.ContainsKey ("CONTENT-ENCODING") 
		 && "gzip" == www.responseHeaders ["CONTENT-ENCODING"]) {
			response_data = DecompressLibrary.Decompress(www.bytes);
		} else {
			response_data = www.text;
		}
	}
	
	/// <summary>
	/// リクエスト時にタイムアウトしていないかを監視する。
	/// </summary>
	IEnumerator ResponceCheckForTimeOutWWW() {
		// The 20 s limit applies to time without progress, not to total time. Every change in
		// progress restarts the clock, so a transfer advancing every 10 s never times out.
		// Time.time is scaled, so timeScale 0 freezes the check.
		float requestTime = Time.time;
		float current_www_progress = www.progress;
		while (!www.isDone) {
			if (www.progress != current_www_progress) {
				current_www_progress = www.progress;
				requestTime = Time.time;
			}
			if (Time.time - requestTime > 20f) {
				is_timeout = true;
				break;
			}
			yield return new WaitForEndOfFrame();
		}
	}
}
