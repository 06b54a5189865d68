/// <summary>
/// アクティブ・パッシブスキルの定義
/// </summary>
public static class ActiveAndPassiveSkillDescriptions
{
	/// <summary>パッシブスキル効果種別（character_passive_skill_effect_type）</summary>
	public enum PASSIVE_EFFECT
	{
		/// <summary>
		/// The values are the stored effect type codes, so each member matches data rows by its
		/// number; renumbering a member breaks that match, while renaming it does not.
		/// </summary>
		HP_RETAUN_RATE									= 1001,	// 与ダメージの割合でHP回復
		GIVE_TENSION_RATE								= 1002,	// 背後攻撃時のテンション増加
		GRANT_TENSION_RATE								= 1003,	// 有利属性攻撃時のテンション増加
		INITIAL_HP_UP									= 1004,	// 初期HP上昇
		INITIAL_ATK_UP									= 1005,	// 初期ATK上昇
		OWN_HP_LOW_FOR_ATK_UP							= 1101,
		ON_THE_ATTACK_ACTION_ONLY_TYPE_10_HIT_DAMAGE_PLUS	= 1102,
		FIXED_ATTRIBUTE_ON_ATK_UP						= 1103,
		INCLUDE_SPECIFIED_ATTRIBUTE_ON_ATK_UP			= 1104,
		KILLS_UP										= 1105,
		ACTION_DIRECTION								= 1106,
		DEATH											= 1107,
		MAP_SPEC										= 1108,
		TIME_SPEC										= 1109,
		REMAINING_TIME_SPEC								= 1110,
		TARGET_ATTRIBUTE_ALIVE_UP						= 1201,
		TARGET_SERIES_ALIVE_UP							= 1202,
		OWN_HP_LOW_FOR_DEF_UP							= 2101,
		FIXED_ATTRIBUTE_FOR_DEF_UP						= 2102,
		INCLUDE_SPECIFIED_ATTRIBUTE_FOR_DEF_UP			= 2103,
		DEATH_FOR_DEF_UP								= 2104,
		MAP_SPEC_FOR_DEF								= 2105,
		TIME_SPEC_FOR_DEF								= 2106,
		REMAINING_TIME_SPEC_FOR_DEF						= 2107,
		FOR_ACTIVE_SKILL_DEF_UP							= 2108,
		TARGET_ATTRIBUTE_ALIVE_DOWN						= 2201,
		TARGET_SERIES_ALIVE_DOWN						= 2202,
		ENDURANCE										= 2501	// 被ダメージ上限
	}

	/// <summary>攻撃のテンション種別（CharacterUtils.GetDamageInfomation の "tension"、BattleData の TENSION_STATE と同じ値）</summary>
	public enum DAMAGE_TYPE
	{
		/// <summary>
		/// These numbers are shared with TENSION_STATE, so a "tension" value compares equal to BAD
		/// or GOOD only while both enums keep 3 and 4.
		/// </summary>
		BAD		= 3,	// 背後攻撃
		GOOD	= 4		// 有利属性攻撃
	}

	/// <summary>効果の対象攻撃種別（character_passive_skill_effect_target_type）</summary>
	public enum TYPE
	{
		/// <summary>
		/// There is no zero member, so default(TYPE) matches neither PHYSICAL nor GIFT.
		/// </summary>
		PHYSICAL	= 1,
		GIFT		= 2
	}
}
