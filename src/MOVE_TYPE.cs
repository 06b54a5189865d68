/// <summary>
/// キャラクター移動タイプ（CharacterManager.SetMove の値）
/// </summary>
public enum MOVE_TYPE
{
	POS	= 1		// CharacterNewMovePointer への移動
}
