/// <summary>
/// 初回ダウンロードシーンの画面状態
/// （int で保持する値と比較・switch するため const int で定義）
/// </summary>
public static class DOWNLOAD_STATUS
{
	public const int Open = 1;
	public const int Wait = 2;
}
