/// <summary>
/// 初回ダウンロードの状態
/// （int で保持する値と比較・switch するため const int で定義）
/// </summary>
public static class ASSET_DOWNLOAD_STATUS
{
	public const int OFF = 0;
	public const int ASSETBUNDLE_DOWNLOADING = 1;
	public const int ASSET_DOWNLOADING = 2;
}
