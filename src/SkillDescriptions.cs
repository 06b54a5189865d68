/// <summary>
/// アクティブスキルの定義
/// </summary>
public static class SkillDescriptions
{
	/// <summary>スキル対象（character_active_skill_target_type）</summary>
	public enum SKILL_OBJECT
	{
		ENEMY	= 1,
		ALLY	= 2,
		ME		= 3
	}
}
