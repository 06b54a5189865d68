/// <summary>
/// 通信プロトコルの定義
/// </summary>
public static class ProtocolManager
{
	/// <summary>ApiController.Request のエラー応答種別</summary>
	public enum API_TYPE
	{
		API_TYPE_DUMMY	= 0
	}
}
