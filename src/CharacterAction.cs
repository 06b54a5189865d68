/// <summary>
/// キャラクター行動種別（集合移動）
/// </summary>
public enum CharacterAction
{
	COURTMOVE	= 2		// 集合地点への移動（ACTION_TYPE.MOVE）
}
