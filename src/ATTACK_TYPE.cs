/// <summary>
/// 攻撃種別（パッシブスキルの判定用）
/// </summary>
public enum ATTACK_TYPE
{
	NORMAL_ATTACK	= 0,	// 通常攻撃
	ACTIVE_SKILL	= 1		// アクティブスキル
}
