/// <summary>
/// UICharacterManager.SetPlayerCharacterData の検索の種類
/// </summary>
public static class UIMonsterType
{
	public const int CHARACTER = 1;			// キャラマスターID
	public const int PLAYER_CHARACTER = 2;	// プレイヤーキャラID
	public const int SUPPORT = 3;			// サポートキャラのプレイヤーキャラID
}
