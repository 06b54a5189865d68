/// <summary>
/// クローン画面のサムネイルの状態 (UIData.blockData の値、MonsterState と同じ札の番号)
/// </summary>
public enum BlockType
{
	Invalid = -2,		// 選択不可 (グレー表示)
	Party = 2,			// 編成中
	LevelUpLock = 4,	// クローン不可
	Clone = 5			// クローン
}
