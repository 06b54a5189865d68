/// <summary>
/// 初回ダウンロードシーンの流れ（ダウンロード有無・プロローグ有無）
/// （int で保持する値と比較・switch するため const int で定義）
/// </summary>
public static class DOWNLOAD_TYPE
{
	public const int ASSETBUNDLE_NEW = 0;
	public const int SCENARIO_NEW = 1;
	public const int ASSETBUNDLE_COPY = 2;
	public const int SCENARIO_COPY = 3;
	public const int SCENARIO_NORMAL = 4;
	public const int LOADMENU = 5;
}
