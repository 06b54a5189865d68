/// <summary>
/// ゲームのプレイモード（GameManager.GamePlayMode）
/// （int で保持する値と比較・switch するため const int で定義）
/// </summary>
public static class GAME_PLAY_MODE
{
	public const int NORMAL = 1;
	public const int TUTORIAL = 2;
}
