/// <summary>
/// キャラクターの定数
/// </summary>
public static class CharacterConst
{
	#region STATUS
	// CharacterData.CharacterStatus の値（0:NONE 1:INITIALIZE 2:STANDBY 3:READY 4:START 5:PLAY 6:PAUSE 7:STOP 8:RESULT 9:END）
	public const int STATUS_BEFORE_BATTLE	= 3;
	/// <summary>
	/// These follow the status list above in order: 3 is READY, then 4 START, 5 PLAY, 6 PAUSE, 7
	/// STOP, 8 RESULT and 9 END.
	/// </summary>
	public const int STATUS_BATTLE			= 4;
	public const int STATUS_REAPPEARED		= 5;
	public const int STATUS_PAUSE			= 6;
	public const int STATUS_DEFEATED		= 7;
	public const int STATUS_VICTORY			= 8;
	public const int STATUS_END_BATTLE		= 9;
	#endregion

	#region ANIMATION_STATUS
	// CharacterData.CharacterAnimationStatus の値
	public const int CHARACTER_ANIMATION_STATUS_IDLE_NONE_DAMAGE		= 0;
	/// <summary>
	/// Animation states run from 0 to 8, one number per state, with no gaps.
	/// </summary>
	public const int CHARACTER_ANIMATION_STATUS_IDLE_NONE_DAMAGE_LOOP	= 1;
	public const int CHARACTER_ANIMATION_STATUS_MOVE_LOOP				= 2;
	public const int CHARACTER_ANIMATION_STATUS_ATTACK_NONE_LOOP		= 3;
	public const int CHARACTER_ANIMATION_STATUS_IDLE_DANGER_LOOP		= 4;
	public const int CHARACTER_ANIMATION_STATUS_SKILL_NONE_LOOP			= 5;
	public const int CHARACTER_ANIMATION_STATUS_WIN_LOOP				= 6;
	public const int CHARACTER_ANIMATION_STATUS_LOSE_LOOP				= 7;
	public const int CHARACTER_ANIMATION_STATUS_ATTACK_SKILL_NONE_LOOP	= 8;
	#endregion

	#region ANIMATION_CLIP_NAME
	/// <summary>
	/// Clip names are plain strings, so the compiler cannot catch a name that matches no clip.
	/// </summary>
	public const string ANIMATION_CLIP_NAME_IDLE	= "idle";
	public const string ANIMATION_CLIP_NAME_DANGER	= "danger";
	public const string ANIMATION_CLIP_NAME_MOVE	= "move";
	public const string ANIMATION_CLIP_NAME_ATTACK	= "attack";
	public const string ANIMATION_CLIP_NAME_WIN		= "win";
	public const string ANIMATION_CLIP_NAME_LOSE	= "lose";
	public const string ANIMATION_CLIP_NAME_SKILL	= "skill";
	/// <summary>
	/// cutin is the only clip name here with no matching animation status above.
	/// </summary>
	public const string ANIMATION_CLIP_NAME_CUTIN	= "cutin";
	#endregion
}
