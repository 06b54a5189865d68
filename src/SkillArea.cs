/// <summary>
/// アクティブスキルの範囲効果（毒沼・スロウ・爆弾の基底）
/// </summary>
public abstract class SkillArea
{
}
