/// <summary>
/// クエスト中の進化可能リストの状態
/// </summary>
public enum EVOLUTION_ENABLE_LIST_STATE
{
	WAIT,		// 待機中
	POSSIBLE	// 進化可能
}
