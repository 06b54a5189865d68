/// <summary>
/// アクティブスキルの個別効果（DamageResult の各効果の基底）
/// </summary>
public abstract class SkillEffect
{
}
