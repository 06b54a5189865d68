/// <summary>
/// 共通ポップアップの番号
/// </summary>
public enum UICommonPopupType
{
	ERROR = 998,
}
