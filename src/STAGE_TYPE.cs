/// <summary>
/// シナリオのステージ種別（値はアセット種別番号、stage_type に文字列で入る）
/// </summary>
public enum STAGE_TYPE
{
	DIRECTION	= 8,	// 演出背景
	FIELD		= 6		// フィールド
}
