/// <summary>
/// API通信エラー時の処理の切り替え（ApiController.ApiRequest の error_response_type、int で渡す）
/// </summary>
public static class ErrorSwitch
{
	public const int NONE = 0;
}
