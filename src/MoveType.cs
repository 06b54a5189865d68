/// <summary>
/// キャラクター移動タイプ（集合移動）
/// </summary>
public enum MoveType
{
	RELOADED	= 1		// 集合地点（CharacterNewMovePointer）への移動
}
