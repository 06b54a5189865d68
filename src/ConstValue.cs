/// <summary>
/// 共通の定数
/// </summary>
public static class ConstValue
{
	/// <summary> 通信状態（NetworkManager.connection_status、ApiBase.ConnectionStatus） </summary>
	public enum Connection
	{
		START = 1,
		DOING = 2,
		END = 3,
		FAIL = 4,
	}
}
