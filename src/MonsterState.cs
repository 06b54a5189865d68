/// <summary>
/// モンスター一覧のサムネイルの状態 (UIData.blockData の値)
/// 0以上: サムネイルに点滅表示する札の番号 (UIThumMonster.blockBlink)、負: 選択不可
/// </summary>
public enum MonsterState
{
	NOTMATCH = -2,		// 条件に合わない (グレー表示、選択不可)
	CANNOT_SELECT = -1,	// 選択不可
	SPECIAL = 1,		// お気に入り・特殊
	IS_INPARTY = 2,		// 編成中
	IS_NOTMAX = 4,		// レベル最大でない
	IS_CLONE = 5,		// クローン
	IS_UNIQUE = 6		// 固有進化
}
