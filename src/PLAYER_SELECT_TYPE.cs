/// <summary>
/// キャラクター選択状態（CharacterData.CharacterSelectStatus の値）
/// </summary>
public enum PLAYER_SELECT_TYPE
{
	NONE	= 0		// 未選択
}
