/// <summary>
/// クエスト中の通信・同期で使う定義
/// </summary>
public static class NetworkDefine
{
	/// <summary>アセット種別番号</summary>
	public enum AssetFileVersion
	{
		/// <summary>
		/// The members take their values from ASSET_TYPE, so a cast between the two enums keeps the
		/// same number.
		/// </summary>
		VERSION_HitEffect			= ASSET_TYPE.ATTACK_HIT_EFFECT,	// 攻撃ヒットエフェクト（DownloadQuestAssetBundles が読み込む種別）
		VERSION_Common_InQuestIcon	= ASSET_TYPE.DROP_EFFECT	// クエスト中の状態異常アイコン（DownloadQuestAssetBundles が種別ごと全て読み込む種別）
	}

	/// <summary>属性相性（CharacterUtils.GetDamageInfomation の "compatible"）</summary>
	public enum DAMAGE_INFO
	{
		COMPATIBLE_NORMAL	= 0,	// 通常
		COMPATIBLE_HIT		= 1,	// 有利属性
		COMPATIBLE_BAD		= 2		// 不利属性
	}

	/// <summary>攻撃方向（CharacterUtils.GetDamageInfomation の "direction"）</summary>
	public enum Direction
	{
		/// <summary>
		/// The values 0 to 2 are compared with the "direction" entry of the damage info.
		/// </summary>
		DIRECTION_FRONT		= 0,
		DIRECTION_SIDE		= 1,
		DIRECTION_BEHIND	= 2
	}

	/// <summary>被弾時のアニメーション（CharacterConst.CHARACTER_ANIMATION_STATUS_* の値）</summary>
	public static class AnimationType
	{
		/// <summary>
		/// These are int constants instead of an enum, so they can be used directly as animation
		/// status values.
		/// </summary>
		public const int CHARACTER_DEFENDER_FLINCH		= CharacterConst.CHARACTER_ANIMATION_STATUS_IDLE_NONE_DAMAGE_LOOP;
		public const int CHARACTER_DEFENDER_DANGEROUS	= CharacterConst.CHARACTER_ANIMATION_STATUS_IDLE_DANGER_LOOP;
		/// <summary>
		/// DOWN and OVERKILL share the same value, so they cannot be told apart by value and cannot
		/// both be case labels in one switch.
		/// </summary>
		public const int CHARACTER_DEFENDER_DOWN		= CharacterConst.CHARACTER_ANIMATION_STATUS_LOSE_LOOP;
		public const int CHARACTER_DEFENDER_OVERKILL	= CharacterConst.CHARACTER_ANIMATION_STATUS_LOSE_LOOP;
	}

	/// <summary>QuestData.QuestPlayMode の値</summary>
	public enum QuestPlayMode
	{
		NORMAL	= 1,
		MULTI	= 2
	}

	/// <summary>CharacterData.CharacterActionType の値</summary>
	public enum CharacterActionType
	{
		CHARACTER_ACTIONTYPE_ATTACK	= 3
	}

	/// <summary>GameManager.GamePlayMode の値</summary>
	public enum GAME_PLAY_MODE
	{
		GAME_PLAY_MODE_SOLO	= 1
	}
}
