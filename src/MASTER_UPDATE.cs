/// <summary>
/// マスターデータ更新状態（ApiController.MasterUpdateStatus）
/// （int で保持する値と比較・switch するため const int で定義）
/// </summary>
public static class MASTER_UPDATE
{
	public const int NO_UPDATE = 0;
}
