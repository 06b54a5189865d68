/** 
 * 全テーブルのカラム名を定数に格納します。
*/

public static class DBColumn
{
    /// <summary>
    /// Each nested class groups column-name strings for one table, and C# const members are
    /// implicitly static, so callers write DBColumn.BasicInformation.ID with no instance. Because
    /// const values are copied into every call site when that code compiles, a changed value
    /// reaches code in another assembly only after that assembly is rebuilt. The values in this
    /// group carry no table prefix, unlike most other groups.
    /// </summary>
    public class BasicInformation
    {
        /// <summary>
        /// No other constant in DBColumn holds the bare "id", so this key cannot clash with any of
        /// the prefixed ID values in the other groups.
        /// </summary>
        public const string ID = "id";
        public const string CHARACTER_EXPAND_LIMIT = "character_expand_limit";
        public const string ACCESSORY_EXPAND_LIMIT = "accessory_expand_limit";
        public const string EVOLUTION_NEED_GOLD = "evolution_need_gold";
        public const string JUDGING_VERSION = "judging_version";
        public const string EVOLUTION_STATUS_UP_ATTACK = "evolution_status_up_attack";
        public const string EVOLUTION_STATUS_UP_HP = "evolution_status_up_hp";
        public const string EVOLUTION_STATUS_UP_SPEED = "evolution_status_up_speed";
        public const string STORE_URL = "store_url";
    }

    /// <summary>
    /// All four values share the application_language_ prefix, so they stay distinct from the ID,
    /// TYPE and KEY constants of other groups even though the identifiers match.
    /// </summary>
    public class ApplicationLanguage
    {
        public const string ID = "application_language_id";
        public const string TYPE = "application_language_type";
        public const string KEY = "application_language_key";
        public const string TEXT = "application_language_text";
    }

    /// <summary>
    /// ID, ORDER and ITEM_ID all carry the common_set_ prefix. No other group holds any of these
    /// three strings.
    /// </summary>
    public class CommonSet
    {
        public const string ID = "common_set_id";
        public const string ORDER = "common_set_order";
        public const string ITEM_ID = "common_set_item_id";
    }

    /// <summary>
    /// Most values carry the player_ prefix, and the identifier is the part after it. For example,
    /// GOLD maps to "player_gold". The one exception is TUTORIAL_FLAG.
    /// </summary>
    public class Player
    {
        /// <summary>
        /// "player_id" is also held by Character.PLAYER_ID, QuestCharacter.PLAYER_ID,
        /// QuestDeck.PLAYER_ID, QuestPlayer.PLAYER_ID and PlayerItem.PLAYER_ID, so all of them name
        /// the same column string.
        /// </summary>
        public const string ID = "player_id";
        public const string NAME = "player_name";
        public const string LV = "player_lv";
        public const string EXP = "player_exp";
        public const string GOLD = "player_gold";
        public const string GACHA_POINT = "player_gacha_point";
        public const string KARMA = "player_karma";
        /// <summary>
        /// CRYSTAL, CRYSTAL_CHARGE and CRYSTAL_FREE are three separate keys. Nothing in this file
        /// relates their values to one another.
        /// </summary>
        public const string CRYSTAL = "player_crystal";
        public const string CRYSTAL_CHARGE = "player_crystal_charge";
        public const string CRYSTAL_FREE = "player_crystal_free";
        public const string MAX_STAMINA = "player_max_stamina";
        public const string MAX_FRIEND = "player_max_friend";
        public const string MAX_ITEM = "player_max_item";
        public const string MAX_CHARACTER = "player_max_character";
        public const string COST = "player_cost";
        public const string LEADER_CHARACTER_ID = "player_leader_character_id";
        public const string LAST_LOGIN = "player_last_login";
        public const string COMMENT = "player_comment";
        public const string TROPHY_ID = "player_trophy_id";
        public const string IS_ADULT = "player_is_adult";
        public const string STAMINA_VAL = "player_stamina_val";
        public const string STAMINA_RECOVERY_TIME = "player_stamina_recovery_time";
        public const string STAMINA_ALL_RECOVERY_TIME = "player_stamina_all_recovery_time";
        public const string GIFT_COUNT = "player_gift_count";
        public const string FRIEND_GIFT_COUNT = "player_friend_gift_count";
        public const string FRIEND_REQUESTED_COUNT = "player_friend_requested_count";
        public const string IS_TODAY_LOGIN = "player_is_today_login";
        public const string CLONE_CHARACTER_ID = "player_clone_character_id";
        /// <summary>
        /// NEXT_LV_EXP and LV_EXP follow the same pattern as Character.NEXT_LV_EXP and
        /// Character.LV_EXP, with player_ in place of character_.
        /// </summary>
        public const string NEXT_LV_EXP = "player_next_lv_exp";
        public const string LV_EXP = "player_lv_exp";
        /// <summary>
        /// Unlike every other key in Player, this value has no player_ prefix.
        /// </summary>
        public const string TUTORIAL_FLAG = "tutorial_flag";
    }

    /// <summary>
    /// The first block of values here recurs across the file. ID, NAME, DESCRIPTION, ATTRIBUTE,
    /// ATTRIBUTE_GROUP, ATTRIBUTE_RANK, RARITY, MAX_LV and COST hold the same strings as the
    /// matching Enemy constants and as QuestCharacter's CHARACTER_-named ones. Code that reads
    /// these columns therefore finds the same names in all three groups.
    /// </summary>
    public class Character
    {
        /// <summary>
        /// "character_id" is also held by Enemy.CHARACTER_ID and CharacterSpecial.ID.
        /// </summary>
        public const string ID = "character_id";
        public const string NAME = "character_name";
        public const string DESCRIPTION = "character_description";
        public const string ATTRIBUTE = "character_attribute";
        public const string ATTRIBUTE_GROUP = "character_attribute_group";
        public const string ATTRIBUTE_RANK = "character_attribute_rank";
        public const string RARITY = "character_rarity";
        public const string MIN_LV = "character_min_lv";
        public const string MAX_LV = "character_max_lv";
        public const string LV_GROW_TYPE = "character_lv_grow_type";
        public const string MIN_HP = "character_min_hp";
        public const string MAX_HP = "character_max_hp";
        public const string MIN_ATK = "character_min_atk";
        public const string MAX_ATK = "character_max_atk";
        public const string SPEED = "character_speed";
        public const string HP_GROW_TYPE = "character_hp_grow_type";
        public const string ATK_GROW_TYPE = "character_atk_grow_type";
        public const string COST = "character_cost";
        /// <summary>
        /// This is the same string as ActiveSkill.ID and Enemy.CHARACTER_ACTIVE_SKILL_ID, so one
        /// column name appears in both the character and skill groups.
        /// </summary>
        public const string ACTIVE_SKILL_ID = "character_active_skill_id";
        /// <summary>
        /// This is the same string as PassiveSkill.ID and Enemy.CHARACTER_PASSIVE_SKILL_ID.
        /// </summary>
        public const string PASSIVE_SKILL_ID = "character_passive_skill_id";
        /// <summary>
        /// This value is "character_series_id". It is not Series.ID ("series_id"), which
        /// Enemy.SERIES_ID uses instead, so the two groups read the series under different column
        /// names.
        /// </summary>
        public const string SERIES_ID = "character_series_id";
        /// <summary>
        /// This is the same string as AttackRange.CHARACTER_ATK_RANGE_SET_ID and
        /// Enemy.ATK_RANGE_SET_ID.
        /// </summary>
        public const string ATK_RANGE_SET_ID = "character_atk_range_set_id";
        public const string EVOLUTE_TENSION = "character_evolute_tension";
        public const string EVOLUTION_FLG = "character_evolution_flg";
        public const string SELL_BASE = "character_sell_base";
        public const string ELABORATION_BASE = "character_elaboration_base";
        public const string EQUIP_MAX = "character_equip_max";
        public const string ATK_HIT_EFFECT_ID = "character_atk_hit_effect_id";
        public const string NEXT_ATTRIBUTE_GROUP = "character_next_attribute_group";


        /// <summary>
        /// The block after the blank lines opens with the unprefixed "player_id" and
        /// "player_character_id", the same strings used by QuestCharacter, QuestDeck and
        /// Enemy.PLAYER_CHARACTER_ID.
        /// </summary>
        public const string PLAYER_ID = "player_id";
        public const string PLAYER_CHARACTER_ID = "player_character_id";
        /// <summary>
        /// LV, EXP, HP and ATK hold the same strings as Enemy.LV, Enemy.EXP, Enemy.HP and
        /// Enemy.ATK, and as QuestCharacter.CHARACTER_LV, CHARACTER_EXP, CHARACTER_HP and
        /// CHARACTER_ATK.
        /// </summary>
        public const string LV = "character_lv";
        public const string EXP = "character_exp";
        public const string HP = "character_hp";
        public const string ATK = "character_atk";
        public const string SKILL_LV = "character_skill_lv";
        public const string HP_ADDITION = "character_hp_addition";
        public const string ATK_ADDITION = "character_atk_addition";
        public const string LV_EXP = "character_lv_exp";
        public const string NEXT_LV_EXP = "character_next_lv_exp";
        public const string SELL_VAL = "character_sell_val";
        public const string ELABORATION_VAL = "character_elaboration_val";
        /// <summary>
        /// Here the flag keeps the character_ prefix, whereas Enemy.LOCK_FLG is the bare
        /// "lock_flg". Each group must use its own constant.
        /// </summary>
        public const string LOCK_FLG = "character_lock_flg";
        public const string CLONE_FLG = "character_clone_flg";
        public const string CLONE_SRC_CNT = "character_clone_src_cnt";
        public const string ACCESSORY_ID = "character_accessory_id";
        public const string GET_GACHA_POINT = "character_get_gacha_point";
    }

    /// <summary>
    /// Every value carries the character_active_skill_ prefix. ID and SOUND_EFFECT_ID recur in
    /// other groups, as noted on those lines.
    /// </summary>
    public class ActiveSkill
    {
        public const string ID = "character_active_skill_id";
        public const string NAME = "character_active_skill_name";
        public const string DESCRIPTION = "character_active_skill_description";
        public const string LV_UP_TYPE = "character_active_skill_lv_up_type";
        /// <summary>
        /// Code refers to the identifier, and only the string value is compared with data. The
        /// identifier can therefore be renamed freely, but the value must stay exactly as written.
        /// </summary>
        public const string NEED_TANSION = "character_active_skill_need_tension";
        public const string DISP_EFFECT_ID = "character_active_skill_disp_effect_id";
        /// <summary>
        /// ActiveSkillEffect.SOUND_EFFECT_ID holds the identical string, so both groups name the
        /// same column.
        /// </summary>
        public const string SOUND_EFFECT_ID = "character_active_skill_sound_effect_id";
        /// <summary>
        /// This value equals ActiveSkillEffectSet.ID. In turn, ActiveSkillEffectSet.EFFECT_ID
        /// equals ActiveSkillEffect.ID, so the same names run from skill to set to effect.
        /// </summary>
        public const string EFFECT_SET_ID = "character_active_skill_effect_set_id";
        public const string TARGET_TYPE = "character_active_skill_target_type";
        public const string ATK_TYPE = "character_active_skill_atk_type";
        public const string RANGE_RADIUS = "character_active_skill_range_radius";
        public const string RANGE_RADIAN = "character_active_skill_range_radian";
        public const string EFFECT_RADIUS = "character_active_skill_effect_radius";
        public const string EFFECT_VAL = "character_active_skill_effect_value";
        public const string MAX_LV = "character_active_skill_max_lv";
    }

    /// <summary>
    /// There are two keys: the set's ID, which matches ActiveSkill.EFFECT_SET_ID, and EFFECT_ID,
    /// which matches ActiveSkillEffect.ID.
    /// </summary>
    public class ActiveSkillEffectSet
    {
        public const string ID = "character_active_skill_effect_set_id";
        public const string EFFECT_ID = "character_active_skill_effect_id";
    }

    /// <summary>
    /// Most values use the character_active_skill_effect_ prefix. VAL_RESERVE1, VAL_RESERVE2,
    /// DISPLAY_EFFECT_ID and SOUND_EFFECT_ID do not follow that pattern, so don't build keys from
    /// the prefix.
    /// </summary>
    public class ActiveSkillEffect
    {
        public const string ID = "character_active_skill_effect_id";
        public const string TYPE = "character_active_skill_effect_type";
        public const string CONDITION_TYPE = "character_active_skill_effect_condition_type";
        public const string CONDITION_ATTRIBUTE = "character_active_skill_effect_condition_attribute";
        public const string CONDITION_BAD_STATUS = "character_active_skill_effect_condition_bad_status";
        public const string CONDITION_RESERVE = "character_active_skill_effect_condition_reserve";
        public const string RATE = "character_active_skill_effect_rate";
        public const string TARGET_FLG = "character_active_skill_effect_target_flg";
        public const string TARGET_STATUS = "character_active_skill_effect_target_status";
        public const string TARGET_BAD_STATUS = "character_active_skill_effect_target_bad_status";
        public const string TRUN_NUM = "character_active_skill_effect_trun_num";
        public const string VAL = "character_active_skill_effect_val";
        /// <summary>
        /// The value drops the "val" part of the identifier, while PassiveSkillEffect.VAL_RESERVE1
        /// keeps it. Keys for one group therefore can't be made by swapping active for passive in
        /// the other's.
        /// </summary>
        public const string VAL_RESERVE1 = "character_active_skill_effect_reserve1";
        public const string VAL_RESERVE2 = "character_active_skill_effect_reserve2";
        public const string LV = "character_active_skill_effect_lv";
        /// <summary>
        /// The value spells out "display", which makes it a different string from
        /// ActiveSkill.DISP_EFFECT_ID ("..._disp_effect_id"). The two constants name distinct
        /// columns.
        /// </summary>
        public const string DISPLAY_EFFECT_ID = "character_active_skill_display_effect_id";
        public const string SOUND_EFFECT_ID = "character_active_skill_sound_effect_id";
    }

    /// <summary>
    /// This group follows the same chain as the active skill groups. SET_ID equals
    /// PassiveSkillSet.ID, and PassiveSkillSet.EFFECT_ID equals PassiveSkillEffect.ID.
    /// </summary>
    public class PassiveSkill
    {
        public const string ID = "character_passive_skill_id";
        public const string NAME = "character_passive_skill_name";
        public const string DESCRIPTION = "character_passive_skill_description";
        public const string SET_ID = "character_passive_skill_set_id";
    }

    /// <summary>
    /// This is the link group between PassiveSkill.SET_ID and PassiveSkillEffect.ID. Both values
    /// carry the character_passive_skill_ prefix.
    /// </summary>
    public class PassiveSkillSet
    {
        public const string ID = "character_passive_skill_set_id";
        public const string EFFECT_ID = "character_passive_skill_effect_id";
    }

    /// <summary>
    /// Every value carries the character_passive_skill_effect_ prefix, including both VAL_RESERVE
    /// keys, so each identifier maps to a fully prefixed string.
    /// </summary>
    public class PassiveSkillEffect
    {
        public const string ID = "character_passive_skill_effect_id";
        public const string TYPE = "character_passive_skill_effect_type";
        public const string CONDITION_TYPE = "character_passive_skill_effect_condition_type";
        public const string CONDITION_ATTRIBUTE = "character_passive_skill_effect_condition_attribute";
        public const string CONDITION_BAD_STATUS = "character_passive_skill_effect_condition_bad_status";
        public const string CONDITION_RESERVE = "character_passive_skill_effect_condition_reserve";
        public const string TARGET_TYPE = "character_passive_skill_effect_target_type";
        public const string TARGET_STATUS = "character_passive_skill_effect_target_status";
        public const string TARGET_BAD_STATUS = "character_passive_skill_effect_target_bad_status";
        /// <summary>
        /// ON_STAGE_FLG and LIVE_ENABLE_FLG are separate keys. The flags do not appear in
        /// ActiveSkillEffect.
        /// </summary>
        public const string ON_STAGE_FLG = "character_passive_skill_effect_on_stage_flg";
        public const string LIVE_ENABLE_FLG = "character_passive_skill_effect_live_enable_flg";
        public const string RATE = "character_passive_skill_effect_rate";
        public const string VAL = "character_passive_skill_effect_val";
        public const string VAL_RESERVE1 = "character_passive_skill_effect_val_reserve1";
        public const string VAL_RESERVE2 = "character_passive_skill_effect_val_reserve2";
    }

    /// <summary>
    /// The identifiers repeat the CHARACTER_ prefix of their values. CHARACTER_ATK_RANGE_SET_ID
    /// matches Character.ATK_RANGE_SET_ID. CHARACTER_ATK_RANGE_TYPE, CHARACTER_CONTACT_ANGLE and
    /// CHARACTER_CONTACT_RANGE hold the same strings as the QuestCharacter constants of the same
    /// names.
    /// </summary>
    public class AttackRange
    {
        public const string CHARACTER_ATK_RANGE_SET_ID = "character_atk_range_set_id";
        public const string CHARACTER_ATK_RANGE_TYPE = "character_atk_range_type";
        public const string CHARACTER_CONTACT_ANGLE = "character_contact_angle";
        public const string CHARACTER_CONTACT_RANGE = "character_contact_range";
        public const string CHARACTER_ATK_RANGE_TARGET_TYPE = "character_atk_range_target_type";
    }

    /// <summary>
    /// Most values reuse Character's column strings. For example, NAME is "character_name", just as
    /// Character.NAME is. Several do not: SERIES_ID, LOCK_FLG, CLONE_FLG, LEADER_FLG, SET_ORDER,
    /// DISPLAY_LV, INVOKE_NO and the ID, DROP and POSITION keys are unprefixed. Check each key here
    /// rather than assuming the Character value.
    /// </summary>
    public class Enemy
    {
        public const string ID = "enemy_id";
        public const string CHARACTER_ID = "character_id";
        public const string PLAYER_CHARACTER_ID = "player_character_id";
        public const string INVOKE_NO = "invoke_no";
        public const string NAME = "character_name";
        public const string DESCRIPTION = "character_description";
        public const string ATTRIBUTE = "character_attribute";
        public const string ATTRIBUTE_GROUP = "character_attribute_group";
        public const string ATTRIBUTE_RANK = "character_attribute_rank";
        public const string RARITY = "character_rarity";
        public const string MAX_LV = "character_max_lv";
        public const string COST = "character_cost";
        public const string CHARACTER_ACTIVE_SKILL_ID = "character_active_skill_id";
        public const string CHARACTER_PASSIVE_SKILL_ID = "character_passive_skill_id";
        public const string ATK_RANGE_SET_ID = "character_atk_range_set_id";
        public const string ATK_HIT_EFFECT_ID = "character_atk_hit_effect_id";
        /// <summary>
        /// "series_id" equals Series.ID. It is not Character.SERIES_ID.
        /// </summary>
        public const string SERIES_ID = "series_id";
        public const string LV = "character_lv";
        /// <summary>
        /// DISPLAY_LV is a separate key from LV ("character_lv"), so the two can hold different
        /// values.
        /// </summary>
        public const string DISPLAY_LV = "display_lv";
        public const string EXP = "character_exp";
        public const string HP = "character_hp";
        public const string ATK = "character_atk";
        public const string SPEED = "character_speed";
        public const string SKILL_LV = "character_skill_lv";
        public const string SEARCH_RANGE = "character_search_range";
        /// <summary>
        /// The identifier says RADIAN but the value says angle. That value is the same string as
        /// QuestCharacter.CHARACTER_SEARCH_ANGLE, and only the value reaches the data.
        /// </summary>
        public const string SEARCH_RADIAN = "character_search_angle";
        public const string SELL_VAL = "character_sell_val";
        public const string ELABORATION_VAL = "character_elaboration_val";
        public const string LOCK_FLG = "lock_flg";
        public const string CLONE_FLG = "clone_flg";
        public const string LEADER_FLG = "leader_flg";
        /// <summary>
        /// "set_order" differs from CharacterPositionTemplate.SET_ORDER
        /// ("character_position_set_order"), so the two are separate columns.
        /// </summary>
        public const string SET_ORDER = "set_order";
        public const string CHANGE_AI_ID = "character_change_ai_id";
        /// <summary>
        /// PRIZE_CHARACTER_ID and DROP_SET_ID hold the same strings as the QuestCharacter constants
        /// of the same names.
        /// </summary>
        public const string PRIZE_CHARACTER_ID = "prize_character_id";
        public const string DROP_SET_ID = "drop_set_id";
        public const string POSITION_TEMPLATE_ID = "position_template_id";
    }

    /// <summary>
    /// Every value carries the accessory_ prefix.
    /// </summary>
    public class Accessory
    {
        public const string ID = "accessory_id";
        public const string NAME = "accessory_name";
        public const string DESCRIPTION = "accessory_description";
        public const string RARITY = "accessory_rarity";
        public const string PASSIVE_SKILL_SET_ID = "accessory_passive_skill_set_id";
        public const string EQUIP_ELEMENT = "accessory_equip_element";
        public const string SELL_VAL = "accessory_sell_val";
    }

    /// <summary>
    /// Each value here is identical to the matching one in Ingredient. Code may use either class to
    /// read the same columns.
    /// </summary>
    public class AccessoryIngredient
    {
        public const string ID = "ingredient_id";
        public const string NAME = "ingredient_name";
        public const string DESCRIPTION = "ingredient_description";
        public const string RARITY = "ingredient_rarity";
        public const string SELL_VAL = "ingredient_sell_val";
    }

    /// <summary>
    /// All four values equal RecipeDetail's RECIPE_SET_ID, SOURCE_OBJECT_CATEGORY, SOURCE_ID and
    /// SOURCE_NUM.
    /// </summary>
    public class AccessoryRecipe
    {
        public const string SET_ID = "recipe_set_id";
        /// <summary>
        /// The identifier is spelled OBUJECT while the value says object. Callers must use the
        /// identifier as it stands.
        /// </summary>
        public const string DETAIL_SOURCE_OBUJECT_CATEGORY = "recipe_detail_source_object_category";
        public const string DETAIL_SOURCE_ID = "recipe_detail_source_id";
        public const string DETAIL_SOURCE_NUM = "recipe_detail_source_num";
    }

    /// <summary>
    /// SET_ID, SET_LV, SET_RESULT_OBUJECT_CATEGORY and SET_RESULT_ID hold the same strings as
    /// RecipeSet's ID, LV, RESULT_OBJECT_CATEGORY and RESULT_ID.
    /// </summary>
    public class AccessoryRecipeSet
    {
        public const string SET_ID = "recipe_set_id";
        public const string SET_LV = "recipe_set_lv";
        public const string SET_RESULT_OBUJECT_CATEGORY = "recipe_set_result_object_category";
        public const string SET_RESULT_ID = "recipe_set_result_id";
        public const string SET_COST_GOL = "recipe_set_cost_gol";
    }

    /// <summary>
    /// This is the largest group, mixing character_-prefixed keys with unprefixed ones. Many values
    /// equal constants elsewhere: PLAYER_ID, DECK_ID, DECK_NO, DECK_ORDER and PLAYER_CHARACTER_ID
    /// match QuestDeck, PHOTON_ID and PLAYER_NO match QuestPlayer, and the stat and attribute keys
    /// match Character and Enemy. A change to one of these strings affects only this constant, not
    /// its namesakes.
    /// </summary>
    public class QuestCharacter
    {
        public const string PHOTON_ID = "photon_id";
        public const string PLAYER_NO = "player_no";
        public const string INVOKE_NO = "invoke_no";
        public const string DECK_ID = "deck_id";
        public const string DECK_NO = "deck_no";
        public const string DECK_ORDER = "deck_order";
        /// <summary>
        /// As elsewhere, identifiers and values are spelled independently. Only the value is
        /// compared with data, so it must stay exactly as written.
        /// </summary>
        public const string TEAME_ID = "teame_id";
        public const string TEAME_TYPE = "teame_type";
        public const string CHARACTER_ELAPSED_TIME = "character_elapsed_time";
        public const string CHARACTER_CONTROL_TYPE = "character_control_type";
        public const string POSITION_TEMPLATE_ID = "position_temprate_id";
        public const string PLAYER_ID = "player_id";
        public const string PLAYER_TYPE = "player_type";
        public const string PLAYER_CHARACTER_ID = "player_character_id";
        public const string CHARACTER_STATUS = "character_status";
        public const string CHARACTER_STARTED_AT = "character_started_at";
        public const string CHARACTER_RARITY = "character_rarity";
        public const string CHARACTER_MAX_LV = "character_max_lv";
        public const string CHARACTER_COST = "character_cost";
        public const string CHARACTER_SKILL_LV = "character_skill_lv";
        public const string CHARACTER_ATTRIBUTE = "character_attribute";
        public const string CHARACTER_ATTRIBUTE_GROUP = "character_attribute_group";
        public const string CHARACTER_ATTRIBUTE_RANK = "character_attribute_rank";
        public const string CHARACTER_NEXT_ATTRIBUTE_GROUP = "character_next_attribute_group";
        public const string CHARACTER_NAME = "character_name";
        public const string CHARACTER_DESCRIPTION = "character_description";
        public const string CHARACTER_LV = "character_lv";
        public const string CHARACTER_EXP = "character_exp";
        public const string CHARACTER_HP = "character_hp";
        public const string CHARACTER_ATK = "character_atk";
        public const string CHARACTER_SPEED = "character_speed";
        public const string CHARACTER_SEARCH_RANGE = "character_search_range";
        public const string CHARACTER_SEARCH_ANGLE = "character_search_angle";
        /// <summary>
        /// CHARACTER_SEARCH_LIST and CHARACTER_CONTACT_LIST sit beside the SEARCH and CONTACT range
        /// and angle keys. No other group uses these two.
        /// </summary>
        public const string CHARACTER_SEARCH_LIST = "character_search_list";
        public const string CHARACTER_CONTACT_RANGE = "character_contact_range";
        public const string CHARACTER_CONTACT_ANGLE = "character_contact_angle";
        public const string CHARACTER_CONTACT_LIST = "character_contact_list";
        public const string CHARACTER_PLUS_HP = "character_plus_hp";
        public const string CHARACTER_PLUS_ATK = "character_plus_atk";
        public const string CHARACTER_MOVE_SPEED = "character_move_speed";
        public const string CHARACTER_ATTACK_CONTROL_TYPE = "character_attack_control_type";
        public const string CHARACTER_ATTACK_TIME_SPAN = "character_attack_time_span";
        public const string CHARACTER_ATTACK_HIT_EFFECT_ID = "character_attack_hit_effect_id";
        public const string CHARACTER_FIRST_POSITION = "character_first_position";
        public const string CHARACTER_QUEST_POINT = "character_quest_point";
        public const string EVOLUTION_BASE_CHARACTER_ID = "evolution_base_character_id";
        public const string EVOLUTION_MATERIAL_CHARACTER_ID = "evolution_material_character_id";
        public const string EVOLUTION_ELAPSED_TIME = "evolution_elapsed_time";
        /// <summary>
        /// CURRENT_HP and CURRENT_ATK are distinct keys from CHARACTER_HP and CHARACTER_ATK and
        /// have no prefix.
        /// </summary>
        public const string CURRENT_HP = "current_hp";
        public const string CURRENT_ATK = "current_atk";
        public const string CHARACTER_ACTION_TYPE = "character_action_type";
        public const string CHARACTER_ACTION_STATUS = "character_action_status";
        public const string CHARACTER_ANIMATION_STATUS = "character_animation_status";
        public const string CHARACTER_NEW_ANIMATION_STATUS = "character_new_animation_status";
        public const string CHARACTER_EVOLUTION_STATUS = "character_evolution_status";
        public const string CHARACTER_POSITION = "character_position";
        public const string CHARACTER_SCALE = "character_scale";
        public const string CHARACTER_MOVE_TYPE = "character_move_type";
        public const string CHARACTER_MOVE_STATUS = "character_move_status";
        public const string CHARACTER_MOVE_POINTER = "character_move_pointer";
        public const string CHARACTER_NEW_MOVE_POINTER = "character_new_move_pointer";
        public const string CHARACTER_MOVE_POSITIONS = "character_move_positions";
        public const string CHARACTER_MOVE_TARGET_TYPE = "character_move_target_type";
        public const string CHARACTER_MOVE_TARGET_ID = "character_move_target_id";
        public const string CHARACTER_ATTACK_STATUS = "character_attact_status";
        public const string CONTACT_TARGET_TYPE = "contact_target_type";
        public const string CONTACT_TARGET_ID = "contact_target_id";
        public const string CHARACTER_AI_TYPE = "character_ai_type";
        public const string CHARACTER_CHANGE_AI_ID = "character_change_ai_id";
        public const string CHARACTER_AI_STATUS = "character_ai_status";
        public const string OFFENSIVE_STRENGTH_UP_RATE = "offensive_strength_up_rate";
        /// <summary>
        /// The flag values end in "_frag" while the identifiers end in FLAG. Code uses the
        /// identifier, so an identifier can be renamed safely, but the string must stay as written
        /// for lookups to match.
        /// </summary>
        public const string HOST_FLAG = "host_frag";
        public const string LEADER_FLAG = "leader_frag";
        public const string SELF_FLAG = "self_frag";
        public const string ALLY_FLAG = "arry_frag";
        public const string SELECT_FLAG = "select_frag";
        public const string ACTIVE_FLAG = "active_frag";
        public const string SUBSISTENCE_FLAG = "subsistence_frag";
        public const string INVOKE_FLAG = "invoke_frag";
        public const string CLONE_FLAG = "clone_frag";
        public const string EVOLUTION_COOL_TIME_FLAG = "evolution_cool_time_frag";
        public const string EVOLUTION_RESERVED_FLAG = "evolution_reserved_frag";
        public const string EVOLUTION_CHARACTER_FLAG = "evolution_character_frag";
        public const string PRIZE_CHARACTER_ID = "prize_character_id";
        public const string DROP_SET_ID = "drop_set_id";
        public const string EVOLUTED_CHARACTER_LIST = "evoluted_character_list";
        /// <summary>
        /// The value is the unprefixed "select_status". It does not follow the character_ pattern
        /// of its identifier.
        /// </summary>
        public const string CHARACTER_SELECT_STATUS = "select_status";
        public const string CHARACTER_ATK_RANGE_TYPE = "character_atk_range_type";
    }

    /// <summary>
    /// PLAYER_ID, DECK_NO, DECK_ORDER, DECK_ID and PLAYER_CHARACTER_ID hold the same strings as the
    /// QuestCharacter constants of the same names.
    /// </summary>
    public class QuestDeck
    {
        public const string PLAYER_ID = "player_id";
        public const string DECK_NO = "deck_no";
        public const string DECK_ORDER = "deck_order";
        public const string DECK_ID = "deck_id";
        public const string PLAYER_CHARACTER_ID = "player_character_id";
        /// <summary>
        /// "leader_flag" is a different string from QuestCharacter.LEADER_FLAG ("leader_frag") and
        /// Enemy.LEADER_FLG ("leader_flg"). These are three distinct keys.
        /// </summary>
        public const string LEADER_FLAG = "leader_flag";
    }

    /// <summary>
    /// PLAYER_ID, PLAYER_TYPE, PHOTON_ID and PLAYER_NO match QuestCharacter. PLAYER_NAME equals
    /// Player.NAME ("player_name").
    /// </summary>
    public class QuestPlayer
    {
        public const string TEAM_ID = "team_id";
        public const string PLAYER_ID = "player_id";
        public const string PLAYER_TYPE = "player_type";
        public const string PLAYER_NAME = "player_name";
        public const string PHOTON_ID = "photon_id";
        public const string PLAYER_NO = "player_no";
    }

    /// <summary>
    /// TEAM_ID holds the same "team_id" as QuestPlayer.TEAM_ID.
    /// </summary>
    public class QuestTeam
    {
        public const string TEAM_ID = "team_id";
        public const string TEAM_TYPE = "team_type";
        /// <summary>
        /// The identifier is TEAME_NAME and the value is "team_name". Callers use the identifier as
        /// it stands.
        /// </summary>
        public const string TEAME_NAME = "team_name";
    }

    /// <summary>
    /// There are exactly two source slots, _1 and _2. NEED_GOLD is a separate string from
    /// BasicInformation.EVOLUTION_NEED_GOLD ("evolution_need_gold").
    /// </summary>
    public class UniqueEvolution
    {
        public const string ID = "unique_evolution_id";
        public const string RESULT_CHARACTER_ID = "unique_evolution_result_character_id";
        public const string SOURCE_CHARACTER_ID_1 = "unique_evolution_source_character_id_1";
        public const string SOURCE_CHARACTER_ID_2 = "unique_evolution_source_character_id_2";
        public const string NEED_GOLD = "unique_evolution_need_gold";
    }

    /// <summary>
    /// Unlike most groups, this one declares no ID key. It holds a calculate type, two exp values
    /// and two coefficients, all prefixed character_grow_.
    /// </summary>
    public class CharacterGrow
    {
        public const string CALCULATE_TYPE = "character_grow_calculate_type";
        public const string OFFSET_EXP = "character_grow_offset_exp";
        public const string BASE_EXP = "character_grow_base_exp";
        public const string COEFFICIENT_1 = "character_grow_coefficient_1";
        public const string COEFFICIENT_2 = "character_grow_coefficient_2";
    }

    /// <summary>
    /// The position is stored as three separate keys, X, Y and Z, rather than one combined value.
    /// SET_ORDER is prefixed and so differs from Enemy.SET_ORDER.
    /// </summary>
    public class CharacterPositionTemplate
    {
        public const string ID = "character_position_template_id";
        public const string SET_ORDER = "character_position_set_order";
        public const string POSITION_X = "character_position_x";
        public const string POSITION_Y = "character_position_y";
        public const string POSITION_Z = "character_position_z";
    }

    /// <summary>
    /// ID, TYPE and VERSION carry the asset_ prefix. No other group holds any of these three
    /// strings.
    /// </summary>
    public class AssetVersion
    {
        public const string ID = "asset_id";
        public const string TYPE = "asset_type";
        public const string VERSION = "asset_version";
    }

    /// <summary>
    /// These are the same strings as AccessoryIngredient, one for one.
    /// </summary>
    public class Ingredient
    {
        public const string ID = "ingredient_id";
        public const string NAME = "ingredient_name";
        public const string DESCRIPTION = "ingredient_description";
        public const string RARITY = "ingredient_rarity";
        public const string SELL_VAL = "ingredient_sell_val";
    }

    /// <summary>
    /// These are the same four strings as AccessoryRecipe. RECIPE_SET_ID also equals RecipeSet.ID.
    /// </summary>
    public class RecipeDetail
    {
        public const string RECIPE_SET_ID = "recipe_set_id";
        public const string SOURCE_OBJECT_CATEGORY = "recipe_detail_source_object_category";
        public const string SOURCE_ID = "recipe_detail_source_id";
        public const string SOURCE_NUM = "recipe_detail_source_num";
    }

    /// <summary>
    /// ID, LV, RESULT_OBJECT_CATEGORY and RESULT_ID match AccessoryRecipeSet's SET_ID, SET_LV,
    /// SET_RESULT_OBUJECT_CATEGORY and SET_RESULT_ID.
    /// </summary>
    public class RecipeSet
    {
        public const string ID = "recipe_set_id";
        public const string LV = "recipe_set_lv";
        public const string RESULT_OBJECT_CATEGORY = "recipe_set_result_object_category";
        public const string RESULT_ID = "recipe_set_result_id";
        public const string COST_GOLD = "recipe_set_cost_gold";
    }

    /// <summary>
    /// ID is "character_id", the same string as Character.ID. VAL1 and VAL2 are the unprefixed
    /// "val1" and "val2".
    /// </summary>
    public class CharacterSpecial
    {
        public const string ID = "character_id";
        public const string TYPE = "character_type";
        public const string VAL1 = "val1";
        public const string VAL2 = "val2";
    }

    /// <summary>
    /// There are two fixed image keys, IMG1 and IMG2. Every value carries the tips_ prefix.
    /// </summary>
    public class Tips
    {
        public const string ID = "tips_id";
        public const string TYPE = "tips_type";
        public const string NAME = "tips_name";
        public const string DESCRIPTION = "tips_description";
        public const string LAYOUT = "tips_layout";
        public const string IMG1 = "tips_img1";
        public const string IMG2 = "tips_img2";
    }

    /// <summary>
    /// ID equals Enemy.SERIES_ID ("series_id") but not Character.SERIES_ID.
    /// </summary>
    public class Series
    {
        public const string ID = "series_id";
        public const string NAME = "series_name";
        public const string DESCRIPTION = "series_description";
    }

    /// <summary>
    /// An item is identified by ITEM_TYPE and ITEM_ID together, with ITEM_COUNT alongside.
    /// PLAYER_ID is the shared "player_id".
    /// </summary>
    public class PlayerItem
    {
        public const string PLAYER_ID = "player_id";
        public const string ITEM_TYPE = "item_type";
        public const string ITEM_ID = "item_id";
        public const string ITEM_COUNT = "item_count";
    }

    public class Quest
    {
        /// <summary>
        /// STAGE_ID is the only unprefixed value in Quest. The rest start with quest_.
        /// </summary>
        public const string STAGE_ID = "stage_id";
        public const string ID = "quest_id";
        public const string TYPE = "quest_type";
        public const string NAME = "quest_name";
        public const string DESCRIPTION = "quest_description";
        public const string START_AT = "quest_start_at";
        public const string END_AT = "quest_end_at";
        public const string STAMINA = "quest_stamina";
        public const string EXP = "quest_exp";
        public const string LV = "quest_lv";
        public const string MAP_ID = "quest_map_id";
        public const string CLEAR_REWARD_FLAG = "quest_clear_reward_flg";
        public const string BONUS_NEED_CHARACTER = "quest_bonus_need_character";
        public const string BONUS_DROP_SET_ID = "quest_bonus_drop_set_id";
        public const string CLEAR_GET_INGREDIANT_SET_ID = "quest_clear_get_ingrediant_set_id";
        public const string BGM_NAME = "quest_bgm_name";
        public const string BOSS_BGM_NAME = "quest_boss_bgm_name";
        public const string CAMPAIGN = "quest_campaign";
        public const string WIN_CONDITION = "quest_win_condition";
        public const string LOSE_CONDITION = "quest_lose_condition";
        public const string CONDITION = "quest_condition";
        /// <summary>
        /// The values drop the FIELD part of the identifiers. Only "quest_size_width" and
        /// "quest_size_height" are compared with data.
        /// </summary>
        public const string FIELD_SIZE_WIDTH = "quest_size_width";
        public const string FIELD_SIZE_HEIGHT = "quest_size_height";
        public const string TIME_LIMIT = "quest_time_limit";
        public const string PLAYER_CLEAR_HISTORY = "quest_player_clear_history";
    }

    /// <summary>
    /// TYPE, NAME and DESCRIPTION are the bare "type", "name" and "description". They are the same
    /// strings as PlayerPurchase.TYPE, Scenario.NAME and HelpInformation.NAME, so these groups
    /// share column names.
    /// </summary>
    public class ScenarioList
    {
        public const string ID = "scenario_list_id";
        public const string TYPE = "type";
        public const string FUNCTION_ID = "function_id";
        public const string TARGET_ID = "target_id";
        public const string ORDER_TYPE = "order_type";
        public const string REPEAT_FLG = "repeat_flg";
        public const string NAME = "name";
        public const string DESCRIPTION = "description";
        public const string READ_STATUS = "read_status";
    }

    /// <summary>
    /// LIST_ID equals ScenarioList.ID. CONTENT equals HelpInformation.CONTENT ("content").
    /// </summary>
    public class Scenario
    {
        public const string LIST_ID = "scenario_list_id";
        public const string ORDER = "scenario_order";
        public const string NAME = "name";
        public const string CONTENT = "content";
    }

    /// <summary>
    /// Every value carries the quest_character_drop_ prefix, so none of them clash with Character
    /// or QuestCharacter keys.
    /// </summary>
    public class QuestCharacterDrop
    {
        public const string PLAYER_CHARACTER_ID = "quest_character_drop_player_character_id";
        public const string NAME = "quest_character_drop_name";
        public const string DESCRIPTION = "quest_character_drop_description";
        public const string TYPE = "quest_character_drop_type";
        public const string TARGET_ID = "quest_character_drop_target_id";
        public const string CHARACTER_LV = "quest_character_drop_character_lv";
        public const string DISP_RARE_FLG = "quest_character_drop_disp_rare_flg";
        public const string SUM = "quest_character_drop_sum";
    }

    /// <summary>
    /// Every value carries the player_book_ prefix.
    /// </summary>
    public class PlayerBook
    {
        public const string OBJECT_CATEGORY = "player_book_object_category";
        public const string OBJECT_ID = "player_book_object_id";
        public const string MAX_FLG = "player_book_max_flg";
        public const string GET_FLG = "player_book_get_flg";
        public const string DATE = "player_book_date";
    }

    /// <summary>
    /// STATUS ("status") and STATE ("state") are two distinct keys. TYPE is the same bare "type" as
    /// ScenarioList.TYPE.
    /// </summary>
    public class PlayerPurchase
    {
        public const string HISTORY_ID = "history_id";
        public const string TYPE = "type";
        public const string PRODUCT_ID = "product_id";
        public const string RECEIPT = "receipt";
        public const string SIGNETURE = "signeture";
        public const string STATUS = "status";
        public const string STATE = "state";
        public const string COMPLETION_FLAG = "completion_flag";
        public const string SERVER_TIME = "server_time";
        public const string UPDATED_AT = "updated_at";
    }

    /// <summary>
    /// CATEGORY_ID and CATEGORY_NAME carry the help_information_ prefix. SEQUENCE_NO, NAME and
    /// CONTENT are unprefixed, and NAME and CONTENT match Scenario's values.
    /// </summary>
    public class HelpInformation
    {
        public const string CATEGORY_ID = "help_information_category_id";
        public const string CATEGORY_NAME = "help_information_category_name";
        public const string SEQUENCE_NO = "sequence_no";
        public const string NAME = "name";
        public const string CONTENT = "content";
    }
}
