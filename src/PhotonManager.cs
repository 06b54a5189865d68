/*
 * Connects to Photon with custom authentication and relays PUN callbacks to public delegate
 * fields. Initialize builds a token from the local player ID and the current UTC time, then sets
 * the auth values, the player name and UDP. It connects to the master server with the configured
 * settings and sets a player_id custom property. Each On method matches a PUN callback name and
 * invokes its delegate if one is assigned. Only the player connected and disconnected callbacks
 * pass their argument on, so subscribers must query PhotonNetwork for anything else.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;

public class PhotonManager : Photon.MonoBehaviour
{
	// デリゲート
	public delegate void OnStatusChanged();
	/// <summary>
	/// Assigning a field with = replaces earlier handlers, while += keeps them; each relay invokes
	/// whatever the field holds.
	/// </summary>
	public OnStatusChanged onConnectedToPhoton;				// PUNサーバへの接続成功
	public OnStatusChanged onLeftRoom;						// クライアント側からインゲームからロビーへ戻ったとき
	public OnStatusChanged onMasterClientSwitched;			// マスタークライアントの引数が変化したとき
	public OnStatusChanged onPhotonCreateRoomFailed;		// ゲームの作成に失敗
	public OnStatusChanged onPhotonJoinRoomFailed;			// ゲームへの入室に失敗
	public OnStatusChanged onCreatedRoom;					// ゲームの作成に成功
	public OnStatusChanged onJoinedLobby;					// 誰かがロビーに取り残された(インゲームから誰かがいるロビーへ戻ったとき)
	public OnStatusChanged onLeftLobby;						// ロビーの人がいなくなったとき
	public OnStatusChanged onDisconnectedFromPhoton;		// PUNサーバとの接続が切れた
	public OnStatusChanged onConnectionFail;				// サーバ側で接続が切れた(うまく繋がっていない？)
	public OnStatusChanged onFailedToConnectToPhoton;		// PUNサーバへの接続失敗
	public OnStatusChanged onReceivedRoomListUpdate;		// ホストサーバのルーム(ゲーム)のリストを取得するときに常に起こる
	public OnStatusChanged onJoinedRoom;					// ルーム(ゲーム)の入室が成功したとき常に起こる
	/// <summary>
	/// This variant is used only where the joining or leaving PhotonPlayer is forwarded.
	/// </summary>
	public delegate void OnStatusChangedWithPhotonPlayer(PhotonPlayer photon_player);
	public OnStatusChangedWithPhotonPlayer onPhotonPlayerConnected;				// 自分以外のプレイヤーが入ってきたとき
	public OnStatusChangedWithPhotonPlayer onPhotonPlayerDisconnected;			// 自分以外のプレイヤーが退室したとき
	public OnStatusChanged onPhotonRandomJoinFailed;		// ランダムでルーム(ゲーム)の入室が失敗したとき
	public OnStatusChanged onConnectedToMaster;				// マスターサーバに接続要求するとき常に起こる
	public OnStatusChanged onPhotonSerializeView;
	public OnStatusChanged onPhotonInstantiate;
	public OnStatusChanged onPhotonMaxCccuReached;
	public OnStatusChanged onPhotonCustomRoomPropertiesChanged;
	public OnStatusChanged onPhotonPlayerPropertiesChanged;
	public OnStatusChanged onUpdatedFriendList;
	public OnStatusChanged onCustomAuthenticationFailed;

	public void Initialize()
	{
		// Runs only from the PeerCreated state, so calling Initialize again once the state has
		// moved on does nothing.
		if(PhotonNetwork.connectionStateDetailed == PeerState.PeerCreated)
		{
			string player_id = GameManager.playerStatus.ID;
			// The same time string goes into both the token and the auth post data, so both must
			// come from this one value.
			string time = System.DateTime.UtcNow.ToString();
			string token = SystemInformation.GetPhotonToken("evolve", player_id, time);

			// カスタム認証
			PhotonNetwork.AuthValues = new AuthenticationValues();
			// The auth values are set before ConnectToMaster so that they go with the connect
			// request.
			PhotonNetwork.AuthValues.SetAuthParameters(player_id, token);
			PhotonNetwork.AuthValues.SetAuthPostData(time);

			// Photonネットワークプレイヤー設定
			PhotonNetwork.playerName = player_id;    // Photonネットワークプレイヤー名を設定

			// 通信プロトコルはUDP
			PhotonNetwork.SwitchToProtocol(ConnectionProtocol.Udp);

			// 任意のゲームバージョンでマスターサーバへ接続する
			PhotonNetwork.ConnectToMaster(SystemSettingManager.photon_setting.url, SystemSettingManager.photon_setting.port,
			                              SystemSettingManager.photon_setting.appId, SystemSettingManager.photon_setting.version);  // ゲーム設定

			// Photonネットワークプレイヤーカスタムプロパティ設定
			ExitGames.Client.Photon.Hashtable custom_properties = new ExitGames.Client.Photon.Hashtable ();
			// The property value is the same player ID that is used as the name and the auth user.
			custom_properties.Add ("player_id", GameManager.playerStatus.ID);						   //プレイヤーID
			SetPhotonNetworkPlayer(player_id, custom_properties);
		}
	}

	/// <summary>
	/// 自分がマスタークライアントか返します
	/// </summary>
	/// <returns>マスタークライアント or not</returns>
	public bool IsMasterClient()
	{
		// Reads PhotonNetwork's own flag, so the answer changes after a master switch without any
		// call here.
		return PhotonNetwork.isMasterClient;
	}

	/// <summary>
	/// Each call sets the name and merges the given keys into the local player's custom properties.
	/// </summary>
	public void SetPhotonNetworkPlayer(string _player_name, ExitGames.Client.Photon.Hashtable _custom_properties)
	{
		// Photonネットワークプレイヤー名設定
		PhotonNetwork.playerName = _player_name;

		// Photonネットワークプレイヤーカスタムプロパティ設定
		PhotonNetwork.player.SetCustomProperties(_custom_properties);
	}

	/* コールバックメソッドの定義 */
	/************************************************************************************************************
	 * 【接続導線】
	 *
	 * OnConnectedToPhoton (Photonサーバとの接続が完了した状態)
	 * ↓
	 * OnFailedToConnectToPhotonでエラーが出る場合も存在(Not Authorizedなど)
	 *
	 * 初回接続時 -> OnConnectedToMaster (マスターサーバとの接続が完了した状態)
	 * OnJoinedLobby (引数がnullのロビーに繋がった)
	 * ↓
	 * OnReceivedRoomListUpdate(ロビーの接続状態リストの引数が更新されたとき？)
	 *
	 * オンライン画面のPlayボタンを押した後
	 * OnPhotonRandomJoinFailed (一定時間ルーム(ゲーム)が取得できなかった ロビーに入室するタイミング)
	 * OnCreatedRoom (ルーム(ゲーム)の作成に成功)
	 * OnJoinedRoom (ルーム(ゲーム)への入室に成功)
	 *
	 * インゲームから再度、オンライン画面へ戻るとき
	 * OnLeftRoom
	 * OnDisconnectedFromPhoton
	 * OnConnectedToPhoton
	 */

	// Photonサーバ接続成功時
	public void OnConnectedToPhoton()
	{
		// PUN finds these handlers by method name on the component, so renaming one stops it from
		// being called.
		if(onConnectedToPhoton != null)	onConnectedToPhoton();
	}

	// ルーム(ゲーム)から退室したとき
	public void OnLeftRoom()
	{
		if(onLeftRoom != null) onLeftRoom();
	}

	// マスタークライアントの引数が変化したとき
	public void OnMasterClientSwitched(PhotonPlayer newMasterClient)
	{
		// The new master client is dropped; subscribers can call IsMasterClient to learn whether
		// this client took over.
		if(onMasterClientSwitched != null) onMasterClientSwitched();
	}

	// ゲームの作成に失敗したとき
	public void OnPhotonCreateRoomFailed()
	{
		if(onPhotonCreateRoomFailed != null) onPhotonCreateRoomFailed();
	}

	// ゲームへ入室に失敗したとき
	public void OnPhotonJoinRoomFailed()
	{
		if(onPhotonJoinRoomFailed != null) onPhotonJoinRoomFailed();
	}

	// ルームの作成に成功したとき
	public void OnCreatedRoom()
	{
		if(onCreatedRoom != null) onCreatedRoom();
	}

	// ロビーに入ったとき PhotonNetwork.JoinLobbyが成功したとき
	public void OnJoinedLobby()
	{
		if(onJoinedLobby != null) onJoinedLobby();
	}

	// ロビーから退出したとき PhotonNetwork.LeaveLobbyが成功したとき
	public void OnLeftLobby()
	{
		if(onLeftLobby != null) onLeftLobby();
	}

	// サーバとの通信が切れたとき
	public void OnDisconnectedFromPhoton()
	{
		if(onDisconnectedFromPhoton != null) onDisconnectedFromPhoton();
	}

	// サーバ側で通信が切られたとき
	public void OnConnectionFail(DisconnectCause cause)
	{
		// The disconnect cause is dropped, so subscribers cannot tell one cause from another; the
		// same holds for OnFailedToConnectToPhoton.
		if(onConnectionFail != null) onConnectionFail();
	}

	// Photonサーバとの接続に失敗したとき
	public void OnFailedToConnectToPhoton(DisconnectCause cause)
	{
		if(onFailedToConnectToPhoton != null) onFailedToConnectToPhoton();
	}

	// マスターサーバからのロビーリストの進捗が進んだとき
	public void OnReceivedRoomListUpdate()
	{
		if (onReceivedRoomListUpdate != null) onReceivedRoomListUpdate();
	}

	// ルーム(ゲーム)への入室に成功したとき
	public void OnJoinedRoom()
	{
		if (onJoinedRoom != null) onJoinedRoom();
	}

	// 他のプレイヤーが入ったとき
	public void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
	{
		// Forwards the joining player, so subscribers can read its name or custom properties such
		// as player_id.
		if (onPhotonPlayerConnected != null) onPhotonPlayerConnected(newPlayer);
	}

	// 他のプレイヤーが抜けたとき
	public void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
	{
		if (onPhotonPlayerDisconnected != null) onPhotonPlayerDisconnected(otherPlayer);
	}

	// ランダムの条件に見合ったルーム(ゲーム)の入室に失敗したとき
	public void OnPhotonRandomJoinFailed()
	{
		if(onPhotonRandomJoinFailed != null) onPhotonRandomJoinFailed();
	}

	// マスターサーバに接続要求するとき常に起こる
	public void OnConnectedToMaster()
	{
		if(onConnectedToMaster != null) onConnectedToMaster();
	}

	public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		// The stream and message info are not passed on, so a subscriber cannot read or write
		// synchronized data through this delegate.
		if(onPhotonSerializeView != null) onPhotonSerializeView();
	}

	public void OnPhotonInstantiate(PhotonMessageInfo info)
	{
		// The instantiation info is dropped as well.
		if(onPhotonInstantiate != null) onPhotonInstantiate();
	}

	public void OnPhotonMaxCccuReached()
	{
		if(onPhotonMaxCccuReached != null) onPhotonMaxCccuReached();
	}

	public void OnPhotonCustomRoomPropertiesChanged(ExitGames.Client.Photon.Hashtable propertiesThatChanged)
	{
		// The changed properties table is dropped, so subscribers must read the room's properties
		// themselves.
		if(onPhotonCustomRoomPropertiesChanged != null) onPhotonCustomRoomPropertiesChanged();
	}

	public void OnPhotonPlayerPropertiesChanged()
	{
		if(onPhotonPlayerPropertiesChanged != null) onPhotonPlayerPropertiesChanged();
	}

	public void OnUpdatedFriendList()
	{
		if(onUpdatedFriendList != null) onUpdatedFriendList();
	}

	public void OnCustomAuthenticationFailed()
	{
		if(onCustomAuthenticationFailed != null) onCustomAuthenticationFailed();
	}
}
