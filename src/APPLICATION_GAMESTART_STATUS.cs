/// <summary>
/// ゲーム開始状態（t_application_status.game_start_status）
/// （int で保持する値と比較・switch するため const int で定義）
/// </summary>
public static class APPLICATION_GAMESTART_STATUS
{
	public const int INCOMPLETE = 0;	// 未開始（1:新規開始 2:引継ぎで開始）
}
