/// <summary>
/// ヘルプ画面で表示中のカテゴリ
/// </summary>
public enum HELP_MAIN_CATEGORY_STETE
{
	LARGE,
	MIDDLE,
	DETAIL,
	SUPPORT_PAGE,
}
