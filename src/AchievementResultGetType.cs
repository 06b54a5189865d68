/// <summary>
/// クエスト中に集計する実績の種別（AchievementManager の category）
/// </summary>
public enum AchievementResultGetType
{
	DEFEATED_PC = 1,	// プレイヤーキャラを倒した数
	DEFEATED_MC = 2,	// 敵キャラを倒した数
	EVOLUTION = 3,		// 進化の数
	EVOLUTION_ML = 4,	// 他プレイヤーとの進化の数
	ACTIVESKILL = 5,	// アクティブスキルの発動数
	CONTINUE = 6,		// コンティニューの数
}
