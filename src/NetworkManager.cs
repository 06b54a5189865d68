/*
 * Tracks one connection's progress as an int status taken from ConstValue.Connection.
 * ConnectionStart records the type and START, Connection sets DOING and ConnectionFail sets FAIL.
 * ConnectionEnd closes the cycle and returns the status.
 */
using UnityEngine;

public class NetworkManager : MonoBehaviour {
	public int connection_status;
	public int connection_type;

	// デリゲート
	public delegate void DelegateOnConnectionFailToApi();
	public DelegateOnConnectionFailToApi OnConnectionFailToApi;

	public delegate void DelegateOnConnectionFailToAssetBundle();
	public DelegateOnConnectionFailToAssetBundle OnConnectionFailToAssetBundle;

	public delegate void DelegateOnConnectionFailToBanner();
	public DelegateOnConnectionFailToBanner OnConnectionFailToBanner;

	public delegate void DelegateOnConnectionFailToWeb();
	public DelegateOnConnectionFailToWeb OnConnectionFailToWeb;

	public delegate void DelegateOnConnectionFailToPhoton();
	public DelegateOnConnectionFailToPhoton OnConnectionFailToPhoton;

	private void Awake()
	{
	}

	private void Start()
	{		
	}
	
	private void Update()
	{
	}

	// 通信処理を開始する
	public void ConnectionStart(int type)
	{
		connection_type = type;
		connection_status = (int)ConstValue.Connection.START;
	}

	// 通信中
	public void Connection()
	{
		connection_status = (int)ConstValue.Connection.DOING;
	}

	// WWW通信をした後の正常性確認処理
	public bool ConnectionCheck(WWW www)
	{
		// An error, or a null or empty body, counts as failure.
		if((www.error != null) || string.IsNullOrEmpty(www.text))
			return false;

		return true;
	}

	// 通信失敗
	public void ConnectionFail()
	{
		connection_status = (int)ConstValue.Connection.FAIL;
	}

	// サーバーからのデータ処理が終了する
	public int ConnectionEnd()
	{
		// FAIL is kept: after ConnectionFail, ConnectionEnd leaves it in place and returns FAIL
		// instead of END, until ConnectionStart overwrites it.
		if (connection_status != (int)ConstValue.Connection.FAIL)
		{
			connection_status = (int)ConstValue.Connection.END;
		}

		return connection_status;
	}
}
