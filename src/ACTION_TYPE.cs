/// <summary>
/// キャラクター行動種別（CharacterData.CharacterActionType の値）
/// </summary>
public enum ACTION_TYPE
{
	NONE	= 0,
	STAY	= 1,
	MOVE	= 2,
	ATTACK	= 3
}
