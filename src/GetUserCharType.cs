/// <summary>
/// ApiGetUserCharInfo.Request のエラー応答の種類
/// </summary>
public static class GetUserCharType
{
	public const int NORMAL = 0;
}
