/// <summary>
/// シナリオのエフェクト種別（値はアセット種別番号、effect_type に文字列で入る）
/// </summary>
public enum SCENARIO_ASSET_TYPE
{
	EFFECT				= 7,	// アクティブスキルエフェクト
	ATTACK_HIT_EFFECT	= 10,	// 攻撃ヒットエフェクト
	DROP_EFFECT			= 11,	// ドロップ
	DIRECTION_EFFECT	= 9	// 演出エフェクト
}
