/// <summary>
/// API通信エラー時の処理の切り替え（ApiController.ApiRequest の error_response_type）
/// </summary>
public enum ErrorSwitch
{
	NONE = 0,
}
