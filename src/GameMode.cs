/// <summary>
/// GameManager.GamePlayMode の値（1:通常 2:チュートリアル）
/// </summary>
public static class GameMode
{
	public const int TOWER	= 3;	// タワー（感知距離0）
}
