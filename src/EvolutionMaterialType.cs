/// <summary>
/// 進化の組み合わせの種類 (EvolutionInformation.type)
/// </summary>
public enum EvolutionMaterialType
{
	ME = 1,				// 自分のキャラ同士
	ENEMY = 2,			// 他のプレイヤーのキャラと
	SERIES_BOSS = 3		// シリーズボスと
}
