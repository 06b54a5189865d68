/*
 * Translates short field names into longer, prefixed field names, using lookup tables for kinds of
 * record such as characters, skills, players, enemies, quests and scenarios. Every
 * string-returning method builds a fresh Hashtable on each call, checks the given name against it,
 * and returns the mapped name. When the name is unknown it returns string.Empty, so callers tell
 * matched from unmatched fields by comparing with string.Empty. No state is kept between calls, so
 * the methods can be called in any order. MapKeyCharacterDataAll alone works on a whole record: it
 * rebuilds a character Hashtable under the mapped names and drops fields the character lookup does
 * not know.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The class holds no fields, so each method's result depends only on its argument. Keys match
/// case-sensitively because the Hashtables compare string keys with ordinary string equality.
/// </summary>
public static class DBMap
{

	// MapKeys

	/// <summary>
	/// Basydatakey
	/// </summary>
	public static string MapKeyBasicInformation(string _key)
	{
		// Unknown names fall through to this empty string, which is the not-found result every
		// lookup method here shares. For example, "store" yields "store_url" while "Store" or
		// "store_url" yields string.Empty.
		string map_key = string.Empty;
		// The table is rebuilt on every call, so an edit takes effect at once. Hashtable.Add
		// throws ArgumentException if the same short name is added twice, and that would make
		// every call to the method fail, not just lookups of that name.
		Hashtable keys = new Hashtable();
		keys.Add("char_expand_limit", "character_expand_limit");	// キャラクターコンテンツ拡張回数上限値
		keys.Add("accessory_expand_limit", "accessory_expand_limit");	// アクセサリーコンテンツ拡張回数上限値
		keys.Add("judging_ver", "judging_version");	// ジャッジングバージョン
		keys.Add("evolve_status_up_attack", "evolution_status_up_attack");	// 進化時のステータス倍率設定 攻撃力
		keys.Add("evolve_status_up_hp", "evolution_status_up_hp");	 // 進化時のステータス倍率設定 HP
		keys.Add("evolve_status_up_speed", "evolution_status_up_speed");	// 進化時のステータス倍率設定 速度
		keys.Add("store", "store_url");	// 購入サイトURL
		// ContainsKey throws ArgumentNullException for a null _key, so callers must pass a
		// non-null name. The indexer returns object, and ToString turns the stored string back
		// into the mapped name.
		if (keys.ContainsKey(_key))
			return keys[_key].ToString();
		else
			return map_key;
	}

	/// <summary>
	/// Commonsetdatakey
	/// </summary>
	public static string MapKeyCommonSetData(string _key)
	{
		string map_key = string.Empty;
		// The short names here are generic and appear in other methods with other meanings. For
		// example, target_id gives common_set_item_id here, target_id in MapKeyScenarioListData,
		// and quest_character_drop_target_id in MapKeyQuestCharacterDropData, so callers must
		// choose the method that matches the record kind.
		Hashtable keys = new Hashtable();
		keys.Add("list_set_id", "common_set_id");	// SETの名称
		keys.Add("proc_order", "common_set_order"); // 順列
		keys.Add("target_id", "common_set_item_id"); // 被参照テーブルID
		if (keys.ContainsKey(_key))
			return keys[_key].ToString();
		else
			return map_key;
	}


	/// <summary>
	/// Applicationlanguagedatakey
	/// </summary>
	public static string MapKeyApplicationLanguageData(string _key)
	{
		string map_key = string.Empty;
		// Mapping only runs one way: detail_id gives application_language_key. Passing the long
		// form application_language_key itself returns string.Empty, because only short names are
		// keys.
		Hashtable keys = new Hashtable();
		keys.Add("language_id", "application_language_id"); // 言語ID
		keys.Add("type_id", "application_language_type"); // テキストタイプ
		keys.Add("detail_id", "application_language_key");	// 言語情報のキー情報
		keys.Add("disp_text", "application_language_text");	// 言語テキスト情報
		if (keys.ContainsKey(_key))
			return keys[_key].ToString();
		else
			return map_key;
	}

	/// <summary>
	/// Charactersetdatakey
	/// </summary>
	public static Hashtable MapKeyCharacterDataAll(Hashtable old_data)
	{
		// A new table is built rather than renaming in place, so old_data is left unchanged. An
		// empty old_data gives an empty result.
		Hashtable new_set_data = new Hashtable();
		// The string loop variable casts each key, so every key in old_data must be a string or
		// the cast throws InvalidCastException.
		foreach (string key in old_data.Keys)
		{
			// Fields whose names neither character table knows are dropped here. Example:
			// {char_id: 5, lv: 12, foo: x} gives char_id to character_id from the first table, lv
			// to character_lv from the second, and foo to string.Empty, so the result is
			// {character_id: "5", character_lv: "12"}.
			if (string.Empty != MapKeyCharacterData(key))
			{
				// The lookup is repeated to get the name to store; it returns the same value as
				// the check above because the tables are fixed. Values pass through ToString, so
				// every value must be non-null and numbers arrive as text. Add would throw if two
				// input keys mapped to one name; in the current tables each reachable short name
				// maps to a distinct long name, so unique input keys stay unique.
				new_set_data.Add(MapKeyCharacterData(key), old_data[key].ToString());
			}
		}
		return new_set_data;
	}

	/// <summary>
	/// Charactersetdatakey
	/// </summary>
	public static string MapKeyCharacterData(string _key)
	{
		string map_key = string.Empty;
		// The first table holds master-definition fields of a character. It is checked before
		// keys_2, so a short name present in both, such as char_id or element, resolves through
		// this table, and only this table's entry decides its result.
		Hashtable keys = new Hashtable();
		keys.Add("char_id", "character_id");	// キャラクターID
		keys.Add("name", "character_name");	// キャラクター名
		keys.Add("description", "character_description");	// キャラクター説明文
		keys.Add("element", "character_attribute");	// キャラクター属性

		keys.Add("element_rank", "character_attribute_rank");	// キャラクター属性ランク
		keys.Add("element_group", "character_attribute_group");	// キャラクタい属性グループ
		keys.Add("next_element_group", "character_next_attribute_group");	// 進化後のキャラクター属性グループ

		keys.Add("rarity", "character_rarity"); // キャラクターランク
		keys.Add("min_lv", "character_min_lv");	 // キャラクター最低レベル
		keys.Add("max_lv", "character_max_lv");	// キャラクター最高レベル
		keys.Add("min_hp", "character_min_hp");	// キャラクター最低HP
		keys.Add("max_hp", "character_max_hp");	// キャラクター最高HP
		keys.Add("min_atk", "character_min_atk");	// キャラクター最低ATK
		keys.Add("max_atk", "character_max_atk");	// キャラクター最高ATK
		keys.Add("speed", "character_speed");	// キャラクターSPD

		keys.Add("lv_grow_type", "character_lv_grow_type");	// レベル上限増加タイプ
		keys.Add("hp_grow_type", "character_hp_grow_type");	// HP増加タイプ
		keys.Add("atk_grow_type", "character_atk_grow_type");	// ATK増加タイプ

		keys.Add("cost", "character_cost");	// キャラクターコスト

		keys.Add("char_skill_id", "character_active_skill_id");	// アクティブスキルID
		keys.Add("char_talent_id", "character_passive_skill_id");	// パッシブスキルID
		keys.Add("series_id", "character_series_id");	// キャラクターシリーズID
		keys.Add("atk_range_set_id", "character_atk_range_set_id");	// 攻撃当たり判定セットID

		keys.Add("comb_tension", "character_evolute_tension");	// キャラクター進化テンション
		keys.Add("evolution_flg", "character_evolution_flg");	// キャラクター進化フラグ
		keys.Add("atk_hit_effect_id", "character_atk_hit_effect_id");	// 攻撃ヒットエフェクトID
		keys.Add("sell_base", "character_sell_base");	// 売却価格計算に使用する単価
		keys.Add("comb_base", "character_elaboration_base");	// 錬成価格計算に使用する単価
		keys.Add("equip_max", "character_equip_max");	// トランク搭載可能数

		// Returning here means keys_2 is built only for names the first table lacks.
		if (keys.ContainsKey(_key))
			return keys[_key].ToString();

		// The second table holds per-owned-character fields such as level, experience, lock and
		// clone state. A name missing from both tables returns string.Empty, which
		// MapKeyCharacterDataAll uses to drop the field.
		Hashtable keys_2 = new Hashtable();
		keys_2.Add("user_char_id", "player_character_id"); // プレイヤーキャラクターID
		keys_2.Add("char_id", "character_id"); // キャラクターID
		keys_2.Add("user_id", "player_id"); // プレイヤーID
		keys_2.Add("element", "character_attribute"); // キャラクター属性
		keys_2.Add("lv", "character_lv"); // キャラクターLV値
		keys_2.Add("exp", "character_exp"); // キャラクター経験値
		keys_2.Add("hp", "character_hp"); // キャラクターHP
		keys_2.Add("atk", "character_atk"); // キャラクター攻撃力
		keys_2.Add("skill_lv", "character_skill_lv"); // キャラクタースキルLV値
		keys_2.Add("hp_addition", "character_hp_addition"); // サーチ時に取得できるキャラクターの加算HP値(進化成功時などにこの値を取得する)
		keys_2.Add("atk_addition", "character_atk_addition"); // サーチ時に取得できるキャラクターの加算攻撃力(進化成功時などにこの値を取得する)
		keys_2.Add("lv_exp", "character_lv_exp"); // キャラクター経験値(2010/07/01追加)
		keys_2.Add("next_lv_exp", "character_next_lv_exp"); // 次のレベルに必要な経験値
		keys_2.Add("sell_val", "character_sell_val"); // キャラクター売却時金額(1000000000000以上の値の場合は、1体売却で10を超える時に対応する必要あり)
		keys_2.Add("comb_val", "character_elaboration_val"); // キャラクター錬成時金額
		keys_2.Add("lock_flg", "character_lock_flg"); // ロックフラグ 0:解除 1保護中
		keys_2.Add("crohn_flg", "character_clone_flg"); // クローン技術フラグ 0:クローン技術なし 1:クローン技術あり
		keys_2.Add("crohn_src_cnt", "character_clone_src_cnt"); // クローン強化回数 06/25:増減あり 進化成功時0にして、それ以外はプラス１する
		keys_2.Add("accessory_id", "character_accessory_id"); // アクセサリーID
		keys_2.Add("get_gacha_point", "character_get_gacha_point"); // 素材化時にプレイヤーに付与されるガチャポイント量
		if (keys_2.ContainsKey(_key))
			return keys_2[_key].ToString();
		else
			return map_key;
	}

	/// <summary>
	/// Activeskilldatakey
	/// </summary>
	public static string MapKeyActiveSkillData(string _key)
	{
		string map_key = string.Empty;
		// char_skill_id gives the same character_active_skill_id name that MapKeyCharacterData and
		// MapKeyEnemyData give it, so character and skill records mapped by these methods carry
		// the skill ID under one name.
		Hashtable keys = new Hashtable();
		keys.Add("char_skill_id", "character_active_skill_id");// アクティブスキルID
		keys.Add("name", "character_active_skill_name");// アクティブスキル名
		keys.Add("description", "character_active_skill_description");// アクティブスキル説明文
		keys.Add("lv_up_type", "character_active_skill_lv_up_type");	// アクティブスキルレベルアップタイプ
		keys.Add("need_tension", "character_active_skill_need_tension");// 必要テンション
		keys.Add("disp_effect_id", "character_active_skill_disp_effect_id");// 演出実行用参照ID
		keys.Add("se_id", "character_active_skill_sound_effect_id");// 効果音再生用参照ID
		keys.Add("active_set_id", "character_active_skill_effect_set_id");// アクティブスキル効果セットID
		keys.Add("target_type", "character_active_skill_target_type");// アクティブスキル効果ターゲット対象フラグ
		keys.Add("atk_type", "character_active_skill_atk_type");// アクティブスキル攻撃タイプ
		keys.Add("range_radius", "character_active_skill_range_radius");// アクティブスキル効果範囲半径
		keys.Add("range_radian", "character_active_skill_range_radian");// アクティブスキル効果範囲角度
		keys.Add("effect_radius", "character_active_skill_effect_radius");// アクティブスキル着弾範囲半径
		// Here effect_val maps to a name ending in _value, while MapKeyActiveSkillEffectData maps
		// the same short name to one ending in _val. The two fields therefore stay distinct when
		// records from both are combined, and readers must use the exact form for each.
		keys.Add("effect_val", "character_active_skill_effect_value");// スキル発動距離
		keys.Add("max_lv", "character_active_skill_max_lv");	// スキルレベル上限値
		if (keys.ContainsKey(_key))
			return keys[_key].ToString();
		else
			return map_key;
	}

	/// <summary>
	/// Activeskilleffectsetdatakey
	/// </summary>
	public static string MapKeyActiveSkillEffectSetData(string _key)
	{
		string map_key = string.Empty;
		// Maps a set-to-effect link row. active_set_id gets the same name as in
		// MapKeyActiveSkillData and active_effect_id the same as in MapKeyActiveSkillEffectData,
		// so rows mapped by the three methods share their join names.
		Hashtable keys = new Hashtable();
		keys.Add("active_set_id", "character_active_skill_effect_set_id");// アクティブセットID
		keys.Add("active_effect_id", "character_active_skill_effect_id");// アクティブ効果ID
		if (keys.ContainsKey(_key))
			return keys[_key].ToString();
		else
			return map_key;
	}

	/// <summary>
	/// Activeskilleffectdatakey
	/// </summary>
	public static string MapKeyActiveSkillEffectData(string _key)
	{
		string map_key = string.Empty;
		// effect_val_reserve1 and effect_val_reserve2 map to names without a _val segment, whereas
		// MapKeyPassiveSkillEffectData keeps it (..._effect_val_reserve1). Code reading mapped
		// fields must use the exact long name for each skill kind.
		Hashtable keys = new Hashtable();
		keys.Add("active_effect_id", "character_active_skill_effect_id");// アクティブ効果ID
		keys.Add("effect_type", "character_active_skill_effect_type");// 適用対象ステータス
		keys.Add("condition_type", "character_active_skill_effect_condition_type");// 条件タイプ
		keys.Add("condition_element", "character_active_skill_effect_condition_attribute");// 条件属性
		keys.Add("condition_bad_status", "character_active_skill_effect_condition_bad_status");// 条件異常状態
		keys.Add("condition_reserve", "character_active_skill_effect_condition_reserve");// 条件予備
		keys.Add("rate", "character_active_skill_effect_rate");// 発動率 0～10000
		keys.Add("target_flg", "character_active_skill_effect_target_flg");// 攻撃範囲と合わせて使用する
		keys.Add("target_status", "character_active_skill_effect_target_status");// 影響を与えるステータス
		keys.Add("target_bad_status", "character_active_skill_effect_target_bad_status");// 影響を与える状態
		keys.Add("trun_num", "character_active_skill_effect_trun_num");// 効果継続ターン
		keys.Add("effect_val", "character_active_skill_effect_val");// 効果値
		keys.Add("effect_val_reserve1", "character_active_skill_effect_reserve1");// 効果値予備
		keys.Add("effect_val_reserve2", "character_active_skill_effect_reserve2");// 効果値予備
		// skill_lv has no counterpart in the passive effect table, so passing it to
		// MapKeyPassiveSkillEffectData returns string.Empty.
		keys.Add("skill_lv", "character_active_skill_effect_lv");// 効果値加算スキルLV（発動タイプのみ）
		if (keys.ContainsKey(_key))
			return keys[_key].ToString();
		else
			return map_key;
	}

	/// <summary>
	/// Passiveskilldatakey
	/// </summary>
	public static string MapKeyPassiveSkillData(string _key)
	{
		string map_key = string.Empty;
		// char_talent_id maps to character_passive_skill_id, the same name MapKeyCharacterData and
		// MapKeyEnemyData give it. That shared name links a character to its passive skill row.
		Hashtable keys = new Hashtable();
		keys.Add("char_talent_id", "character_passive_skill_id");// パッシブスキルID
		keys.Add("name", "character_passive_skill_name");// パッシブスキル名
		keys.Add("description", "character_passive_skill_description");// パッシブスキル説明文
		keys.Add("passive_set_id", "character_passive_skill_set_id");// パッシブセットID
		if (keys.ContainsKey(_key))
			return keys[_key].ToString();
		else
			return map_key;
	}

	/// <summary>
	/// Passiveskillsetdatakey
	/// </summary>
	public static string MapKeyPassiveSkillSetData(string _key)
	{
		string map_key = string.Empty;
		// Like the active version, this links a passive set ID to an effect ID. Both names match
		// those given by MapKeyPassiveSkillData and MapKeyPassiveSkillEffectData.
		Hashtable keys = new Hashtable();
		keys.Add("passive_set_id", "character_passive_skill_set_id");// パッシブセットID
		keys.Add("passive_effect_id", "character_passive_skill_effect_id");// パッシブ効果ID
		if (keys.ContainsKey(_key))
			return keys[_key].ToString();
		else
			return map_key;
	}

	/// <summary>
	/// Passiveskilleffectdatakey
	/// </summary>
	public static string MapKeyPassiveSkillEffectData(string _key)
	{
		string map_key = string.Empty;
		// Condition and target fields take the character_passive_skill_effect_ prefix. The lookup
		// key live_eneble_flg must be matched as written, and it maps to a long name spelled
		// live_enable_flg.
		Hashtable keys = new Hashtable();
		keys.Add("passive_effect_id", "character_passive_skill_effect_id");// パッシブ効果ID
		keys.Add("effect_type", "character_passive_skill_effect_type");// 適用対象ステータス
		keys.Add("condition_type", "character_passive_skill_effect_condition_type");// 条件タイプ
		keys.Add("condition_element", "character_passive_skill_effect_condition_attribute");// 条件属性
		keys.Add("condition_bad_status", "character_passive_skill_effect_condition_bad_status");// 条件異常状態
		keys.Add("condition_reserve", "character_passive_skill_effect_condition_reserve");// 条件予備
		keys.Add("target_type", "character_passive_skill_effect_target_type");// 影響を与えるステータス
		keys.Add("target_status", "character_passive_skill_effect_target_status");// 影響を与える早体異常
		keys.Add("target_bad_status", "character_passive_skill_effect_target_bad_status");// 影響を与える状態
		keys.Add("on_stage_flg", "character_passive_skill_effect_on_stage_flg");// 召喚されていなくても有効かどうか
		keys.Add("live_eneble_flg", "character_passive_skill_effect_live_enable_flg");// HP0以下になってもこのフラグがTRUEなら効果発動
		keys.Add("rate", "character_passive_skill_effect_rate");// 発動率 0～10000
		keys.Add("effect_val", "character_passive_skill_effect_val");// 効果値
		keys.Add("effect_val_reserve1", "character_passive_skill_effect_val_reserve1");// 効果値予備
		keys.Add("effect_val_reserve2", "character_passive_skill_effect_val_reserve2");// 効果値予備
		if (keys.ContainsKey(_key))
			return keys[_key].ToString();
		else
			return map_key;
	}

	/// <summary>
	/// Attackrangedatakey
	/// </summary>
	public static string MapKeyAttackRangeData(string _key)
	{
		string map_key = string.Empty;
		// radian and length map to character_contact_angle and character_contact_range, outside
		// the character_atk_range_ prefix the other fields use. The lookup key for the last entry
		// is taget_type as written, and target_type is not in this table.
		Hashtable keys = new Hashtable();
		keys.Add("atk_range_set_id", "character_atk_range_set_id");// アタック範囲セットID
		keys.Add("range_type", "character_atk_range_type");// 範囲の種類
		keys.Add("radian", "character_contact_angle");// 当たり判定角度
		keys.Add("length", "character_contact_range");// 当たり判定距離
		keys.Add("taget_type", "character_atk_range_target_type");// 当たり判定ターゲットタイプ
		if (keys.ContainsKey(_key))
			return keys[_key].ToString();
		else
			return map_key;
	}

	/// <summary>
	/// Playerdatakey
	/// </summary>
	public static string MapKeyPlayerData(string _key)
	{
		string map_key = string.Empty;
		// Every entry gets a player_ prefix. user_id gives player_id, the same name
		// MapKeyCharacterData gives it, and abbreviations expand: gacha_p gives player_gacha_point
		// and stamina_recv_time gives player_stamina_recovery_time.
		Hashtable keys = new Hashtable();
		keys.Add("user_id", "player_id"); // プレイヤーID
		keys.Add("name", "player_name"); // プレイヤー名
		keys.Add("lv", "player_lv"); // プレイヤーレベル
		keys.Add("exp", "player_exp"); // プレイヤー経験値
		keys.Add("gold", "player_gold"); // 所持ゴールド値
		keys.Add("gacha_p", "player_gacha_point"); // ガチャポイント
		keys.Add("karma", "player_karma"); // 所持カルマ値
		keys.Add("crystal", "player_crystal"); // 所持クリスタル値
		// crystal, crystal_charge and crystal_free keep three separate long names, so a mapped
		// record can hold all three values side by side.
		keys.Add("crystal_charge", "player_crystal_charge"); // 所持クリスタル値
		keys.Add("crystal_free", "player_crystal_free"); // フリークリスタル値
		keys.Add("max_stamina", "player_max_stamina"); // プレイヤースタミナ有効上限値
		keys.Add("max_friend", "player_max_friend"); // フレンドリミット値
		keys.Add("max_item", "player_max_item"); // アイテム所持上限値
		keys.Add("max_char", "player_max_character"); // キャラクター所持上限値
		keys.Add("cost", "player_cost"); // プレイヤーの拡張限界値
		keys.Add("leader_char_id", "player_leader_character_id"); // リーダーキャラクターID
		keys.Add("last_login", "player_last_login"); // 最終ログイン日時
		keys.Add("comment", "player_comment"); // プレイヤーコメント
		keys.Add("trophy_id", "player_trophy_id"); // 表示用トロフィーID
		keys.Add("is_adult", "player_is_adult"); // 成人フラグ
		keys.Add("stamina_val", "player_stamina_val");// スタミナ値
		keys.Add("stamina_recv_time", "player_stamina_recovery_time");// スタミナ欠落値
		keys.Add("stamina_all_recv_time", "player_stamina_all_recovery_time");// スタミナ全回復までの時間
		keys.Add("gift_cnt", "player_gift_count");// ギフト所持数
		keys.Add("friend_gift_cnt", "player_friend_gift_count");// フレンドギフト送信可能数
		keys.Add("friend_requested_cnt", "player_friend_requested_count");// フレンド申請数
		keys.Add("is_today_login", "player_is_today_login");// 本日始めてのログインかどうか
		keys.Add("crohn_char_id", "player_clone_character_id");// クローンキャラクターID
		keys.Add("next_lv_exp", "player_next_lv_exp");// 次のレベルに必要な経験値
		keys.Add("lv_exp", "player_lv_exp");// レベルアップに必要な経験値
		if (keys.ContainsKey(_key))
			return keys[_key].ToString();
		else
			return map_key;
	}


	/// <summary>
	/// Enemydatakey
	/// </summary>
	public static string MapKeyEnemyData(string _key)
	{
		string map_key = string.Empty;
		// Many entries here keep their name unchanged, for example enemy_id, leader_flg and
		// set_order. They must stay listed, since an absent name returns string.Empty.
		Hashtable keys = new Hashtable();
		keys.Add("enemy_id", "enemy_id"); // エネミーキャラクターID
		keys.Add("player_character_id", "player_character_id"); // プレイヤーキャラクターID
		keys.Add("floor_order", "invoke_no"); // 階層
		keys.Add("char_id", "character_id"); // キャラクターID
		keys.Add("name", "character_name"); // キャラクター名
		keys.Add("description", "character_description"); // キャラクター説明文 16文字以内
		keys.Add("element", "character_attribute"); // キャラクター属性
		keys.Add("element_group", "character_attribute_group"); // キャラクター属性グループ
		keys.Add("element_rank", "character_attribute_rank"); // キャラクター属性ランク
		keys.Add("rarity", "character_rarity"); // キャラクターランク
		keys.Add("max_lv", "character_max_lv"); // キャラクター最高レベル
		keys.Add("cost", "character_cost"); // キャラクターコスト
		keys.Add("char_skill_id", "character_active_skill_id"); // アクティブスキルID
		keys.Add("char_talent_id", "character_passive_skill_id"); // パッシブスキルID
		keys.Add("lv", "character_lv"); // キャラクターLV値
		keys.Add("disp_lv", "display_lv"); // キャラクター表示レベル値
		keys.Add("exp", "character_exp"); // キャラクター経験値
		keys.Add("hp", "character_hp"); // キャラクターHP
		keys.Add("atk", "character_atk"); // キャラクター攻撃力
		keys.Add("speed", "character_speed"); // キャラクター速度
		keys.Add("skill_lv", "character_skill_lv"); // キャラクタースキルLV値
		keys.Add("comb_val", "character_elaboration_val"); // キャラクター錬成時金額
		// lock_flg and crohn_flg give lock_flg and clone_flg here, not the character_lock_flg and
		// character_clone_flg that MapKeyCharacterData returns for the same short names.
		keys.Add("lock_flg", "lock_flg"); // ロックフラグ 0:解除 1保護中
		keys.Add("crohn_flg", "clone_flg"); // クローン技術フラグ
		keys.Add("leader_flg", "leader_flg"); // リーダーフラグ true:リーダーエネミー
		keys.Add("set_order", "set_order"); // 出現順番
		keys.Add("tactics_change_set_id", "character_change_ai_id"); // キャラクター変更AI
		keys.Add("get_char_id", "prize_character_id"); // 報酬キャラクターID
		keys.Add("drop_set_id", "drop_set_id"); // ドロップ要素セットID
		keys.Add("position_template_id", "position_template_id"); // キャラクターポジションテンプレートID
		// serch_range and serch_radian are matched exactly as written and become
		// character_search_range and character_search_angle.
		keys.Add("serch_range", "character_search_range"); // 当たり判定距離
		keys.Add("serch_radian", "character_search_angle"); // 当たり判定角度
		keys.Add("atk_range_set_id", "character_atk_range_set_id"); // アタック範囲セットID
		keys.Add("atk_hit_effect_id", "character_atk_hit_effect_id"); // 攻撃ヒットエフェクトID
		if (keys.ContainsKey(_key))
			return keys[_key].ToString();
		else
			return map_key;
	}

	/// <summary>
	/// Accessorydatakey
	/// </summary>
	public static string MapKeyAccessoryData(string _key)
	{
		string map_key = string.Empty;
		// The sell price key is sel_val, mapped to accessory_sell_val. passive_set_id gives
		// accessory_passive_skill_set_id here, a different name from the
		// character_passive_skill_set_id that MapKeyPassiveSkillData gives the same short name.
		Hashtable keys = new Hashtable();
		keys.Add("accessory_id", "accessory_id");// アクセサリーID
		keys.Add("name", "accessory_name");// アクセサリー名
		keys.Add("description", "accessory_description");// アクセサリー説明文
		keys.Add("rarity", "accessory_rarity");// アクセサリーレア度
		keys.Add("passive_set_id", "accessory_passive_skill_set_id");// 一体でも装備していればパッシブが有効になるマスター値
		keys.Add("equip_element", "accessory_equip_element");// 装備可能属性マスタ値
		keys.Add("sel_val", "accessory_sell_val");// アクセサリー売却額
		if (keys.ContainsKey(_key))
			return keys[_key].ToString();
		else
			return map_key;
	}

	/// <summary>
	/// Characteruniqueevolutiondatakey
	/// </summary>
	public static string MapKeyCharacterUniqueEvolutionData(string _key)
	{
		string map_key = string.Empty;
		// source_char_1 and source_char_2 become separate names ending in _1 and _2, so both
		// source characters can sit in one mapped record.
		Hashtable keys = new Hashtable();
		keys.Add("evolution_id", "unique_evolution_id");// ユニーク進化管理番号
		keys.Add("result_char_id", "unique_evolution_result_character_id");// 進化結果キャラクター
		keys.Add("source_char_1", "unique_evolution_source_character_id_1");// 進化に必要なキャラクターのキャラクターID
		keys.Add("source_char_2", "unique_evolution_source_character_id_2");// 進化に必要なキャラクターのキャラクターID
		keys.Add("need_gold", "unique_evolution_need_gold");// 1体錬成の際にかかるゴールド
		if (keys.ContainsKey(_key))
			return keys[_key].ToString();
		else
			return map_key;
	}

	/// <summary>
	/// Charactergrowdatakey
	/// </summary>
	public static string MapKeyCharacterGrowData(string _key)
	{
		string map_key = string.Empty;
		// The generic short names base and offset become character_grow_base_exp and
		// character_grow_offset_exp. coefficient1 and coefficient2 become
		// character_grow_coefficient_1 and _2.
		Hashtable keys = new Hashtable();
		keys.Add("calc_type", "character_grow_calculate_type");// 計算式タイプ(通常は 1:n1乗)
		keys.Add("offset", "character_grow_offset_exp");// 必要経験値計算時の補正オフセット値
		keys.Add("base", "character_grow_base_exp");// ステータス計算ベース
		keys.Add("coefficient1", "character_grow_coefficient_1");// 線形計算で使用する係数
		keys.Add("coefficient2", "character_grow_coefficient_2");// 線形計算で使用する係数
		if (keys.ContainsKey(_key))
			return keys[_key].ToString();
		else
			return map_key;
	}

	/// <summary>
	/// Characterpositiontemplatedatakey
	/// </summary>
	public static string MapKeyCharacterPosiitonTemplateData(string _key)
	{
		string map_key = string.Empty;
		// pos_1, pos_2 and pos_3 map in that order to the x, y and z names, so each of a row's
		// three position columns becomes one coordinate.
		Hashtable keys = new Hashtable();
		keys.Add("position_template_id", "character_position_template_id");// 配置テンプレートID
		keys.Add("set_order", "character_position_set_order");// 配置順
		keys.Add("pos_1", "character_position_x");// X座標
		keys.Add("pos_2", "character_position_y");// Y座標
		keys.Add("pos_3", "character_position_z");// Z座標
		if (keys.ContainsKey(_key))
			return keys[_key].ToString();
		else
			return map_key;
	}

	/// <summary>
	/// Masterassetversiondatakey
	/// </summary>
	public static string MapKeyMasterAssetVersionData(string _key)
	{
		string map_key = string.Empty;
		// Only version is renamed, to asset_version. asset_id and asset_type map to themselves but
		// must stay listed, because unlisted names return string.Empty.
		Hashtable keys = new Hashtable();
		keys.Add("asset_id", "asset_id");
		keys.Add("asset_type", "asset_type");
		keys.Add("version", "asset_version");
		if (keys.ContainsKey(_key))
			return keys[_key].ToString();
		else
			return map_key;
	}

	/// <summary>
	/// Masteringredientdatakey
	/// </summary>
	public static string MapKeyMasterIngredientData(string _key)
	{
		string map_key = string.Empty;
		// material_id maps to ingredient_id. As in the accessory table, the sell price key is
		// sel_val.
		Hashtable keys = new Hashtable();
		keys.Add("material_id", "ingredient_id");// 素材ID
		keys.Add("name", "ingredient_name");// 素材名
		keys.Add("description", "ingredient_description");// 素材説明文
		keys.Add("rarity", "ingredient_rarity");// 素材レア度
		keys.Add("sel_val", "ingredient_sell_val");// 素材売却額
		if (keys.ContainsKey(_key))
			return keys[_key].ToString();
		else
			return map_key;
	}

	/// <summary>
	/// Masterrecipesetdatakey
	/// </summary>
	public static string MapKeyMasterRecipeSetData(string _key)
	{
		string map_key = string.Empty;
		// craft_set_id becomes recipe_set_id both here and in MapKeyMasterRecipeDetailData, which
		// gives set rows and detail rows a common name to join on.
		Hashtable keys = new Hashtable();
		keys.Add("craft_set_id", "recipe_set_id"); // レシピセットID
		keys.Add("craft_lv", "recipe_set_lv"); // レシピセットレベル
		keys.Add("result_object_category", "recipe_set_result_object_category"); // 生成物種別
		keys.Add("result_id", "recipe_set_result_id"); // 生成対象ID
		keys.Add("gold", "recipe_set_cost_gold"); // 生成コストゴールド
		if (keys.ContainsKey(_key))
			return keys[_key].ToString();
		else
			return map_key;
	}

	/// <summary>
	/// Masterrecipedetaildatakey
	/// </summary>
	public static string MapKeyMasterRecipeDetailData(string _key)
	{
		string map_key = string.Empty;
		// Each detail row is mapped separately, so one set ID can appear on several mapped detail
		// records, one per source category and ID.
		Hashtable keys = new Hashtable();
		keys.Add("craft_set_id", "recipe_set_id"); // レシピセットID
		keys.Add("source_object_category", "recipe_detail_source_object_category"); // 素材種別
		keys.Add("source_id", "recipe_detail_source_id"); // 素材細分ID
		keys.Add("source_num", "recipe_detail_source_num"); // 必要数
		if (keys.ContainsKey(_key))
			return keys[_key].ToString();
		else
			return map_key;
	}

	/// <summary>
	/// Characterspecialdatakey
	/// </summary>
	public static string MapKeyCharacterSpecialData(string _key)
	{
		string map_key = string.Empty;
		// char_id gives character_id as in the character tables, type gives character_type, and
		// val1 and val2 keep their names.
		Hashtable keys = new Hashtable();
		keys.Add("char_id", "character_id");
		keys.Add("type", "character_type");
		keys.Add("val1", "val1");
		keys.Add("val2", "val2");
		if (keys.ContainsKey(_key))
			return keys[_key].ToString();
		else
			return map_key;
	}


	/// <summary>
	/// Tipsdatakey
	/// </summary>
	public static string MapKeyTipsData(string _key)
	{
		string map_key = string.Empty;
		// Every field, including the bare id, gets a tips_ prefix. id is a key in no other method
		// here, so only this method recognises it.
		Hashtable keys = new Hashtable();
		keys.Add("id", "tips_id");
		keys.Add("type", "tips_type");
		keys.Add("name", "tips_name");
		keys.Add("description", "tips_description");
		keys.Add("layout", "tips_layout");
		keys.Add("img1", "tips_img1");
		keys.Add("img2", "tips_img2");
		if (keys.ContainsKey(_key))
			return keys[_key].ToString();
		else
			return map_key;
	}

	/// <summary>
	/// Seriesdatakey
	/// </summary>
	public static string MapKeySeriesData(string _key)
	{
		string map_key = string.Empty;
		// series_id keeps its name here, whereas MapKeyCharacterData maps the same short name to
		// character_series_id.
		Hashtable keys = new Hashtable();
		keys.Add("series_id", "series_id");// シリーズID
		keys.Add("name", "series_name");// シリーズ名
		keys.Add("description", "series_description");// シリーズ説明文
		if (keys.ContainsKey(_key))
			return keys[_key].ToString();
		else
			return map_key;
	}

	/// <summary>
	/// Masterquestdatakey
	/// </summary>
	public static string MapKeyMasterQuestData(string _key)
	{
		string map_key = string.Empty;
		// stage_id, quest_id and quest_lv map to themselves. clear_get_craft_set_id maps to
		// quest_clear_get_ingrediant_set_id, and code reading the mapped record must use that long
		// name as written.
		Hashtable keys = new Hashtable();
		keys.Add("stage_id", "stage_id"); // テーブル管理番号
		keys.Add("quest_id", "quest_id"); // クエスト番号
		keys.Add("type", "quest_type"); // 種別
		keys.Add("name", "quest_name"); // 名前
		keys.Add("description", "quest_description"); // クエストの説明文
		keys.Add("start_at", "quest_start_at"); // クエストの開始
		keys.Add("end_at", "quest_end_at"); // クエストの終了
		keys.Add("stamina", "quest_stamina"); // スタミナ
		keys.Add("exp", "quest_exp"); // プレイヤー経験値
		keys.Add("quest_lv", "quest_lv"); // クエストレベル
		keys.Add("map_id", "quest_map_id"); // マップ番号
		keys.Add("clear_reward_flg", "quest_clear_reward_flg"); // クリア報酬
		keys.Add("bonus_need_char", "quest_bonus_need_character"); // ボーナス条件
		keys.Add("bonus_drop_set_id", "quest_bonus_drop_set_id"); // ボーナス報酬
		keys.Add("clear_get_craft_set_id", "quest_clear_get_ingrediant_set_id");
		keys.Add("bgm_name", "quest_bgm_name"); // バトル時のBGM
		keys.Add("boss_bgm_name", "quest_boss_bgm_name"); // ボス戦（最終戦）のバトル時のBGM
		keys.Add("campaign", "quest_campaign"); // キャンペーン判定
		keys.Add("win_condition", "quest_win_condition"); // 生きていると勝ちを得る判定（コンマ区切りで多重設定可）
		keys.Add("lose_condition", "quest_lose_condition"); // 生きていると負けを得る判定（コンマ区切りで多重設定可）
		keys.Add("condition", "quest_condition"); //　クエストの表示条件
		keys.Add("size_w", "quest_size_width"); // ステージ横幅
		keys.Add("size_h", "quest_size_height"); // ステージ縦幅
		keys.Add("time_limit", "quest_time_limit"); // クエストの時間制限
		keys.Add("user_clear_history", "quest_player_clear_history"); // 該当クエストをクリアしているかダウンロード時にレスポンスに含める
		if (keys.ContainsKey(_key))
			return keys[_key].ToString();
		else
			return map_key;
	}

	/// <summary>
	/// Scenariolistdatakey
	/// </summary>
	public static string MapKeyScenarioListData(string _key)
	{
		string map_key = string.Empty;
		// Every entry maps a name to itself, so the method acts as a whitelist: known names come
		// back unchanged and all others return string.Empty.
		Hashtable keys = new Hashtable();
		keys.Add("scenario_list_id", "scenario_list_id"); // シナリオ管理番号
		keys.Add("type", "type"); // シナリオのタイプ
		keys.Add("function_id", "function_id"); // 該当シナリオを配置する機能ID
		keys.Add("target_id", "target_id"); // 該当ナビを配置する機能の識別子
		keys.Add("order_type", "order_type"); // 配置順タイプ(優先度)
		keys.Add("repeat_flg", "repeat_flg"); // 一回のみか、達成達成条件を満たす度に行うか
		keys.Add("name", "name"); // Title of scenario
		keys.Add("description", "description"); // description of scenario
		keys.Add("read_status", "read_status"); // scenario read status
		if (keys.ContainsKey(_key))
			return keys[_key].ToString();
		else
			return map_key;
	}

	/// <summary>
	/// Scenariodatakey
	/// </summary>
	public static string MapKeyScenarioData(string _key)
	{
		string map_key = string.Empty;
		// Like the list table, this is an identity whitelist of four names. scenario_list_id has
		// the same name in both, linking each scenario entry to its list row.
		Hashtable keys = new Hashtable();
		keys.Add("scenario_list_id", "scenario_list_id"); // シナリオ管理番号
		keys.Add("scenario_order", "scenario_order"); // 順列
		keys.Add("name", "name"); // Title of scenario
		keys.Add("content", "content"); // content of scenario
		if (keys.ContainsKey(_key))
			return keys[_key].ToString();
		else
			return map_key;
	}

	/// <summary>
	/// Questcharacterdropdatakey
	/// </summary>
	public static string MapKeyQuestCharacterDropData(string _key)
	{
		string map_key = string.Empty;
		// object_category maps to quest_character_drop_type, and target_id takes the
		// quest_character_drop_ prefix here.
		Hashtable keys = new Hashtable();
		keys.Add("name", "quest_character_drop_name"); // ドロップ名
		keys.Add("description", "quest_character_drop_description"); // 説明文
		keys.Add("object_category", "quest_character_drop_type"); // カテゴリ種別
		keys.Add("target_id", "quest_character_drop_target_id"); // ターゲットID
		keys.Add("char_lv", "quest_character_drop_character_lv"); // キャラクターレベル
		keys.Add("disp_rare_flg", "quest_character_drop_disp_rare_flg"); // 「レア」演出フラグ
		keys.Add("sum", "quest_character_drop_sum"); // ドロップアイテム一覧用（ドロップ情報クエストが複数ある場合に一覧を作りやすいように作っている）
		if (keys.ContainsKey(_key))
			return keys[_key].ToString();
		else
			return map_key;
	}

	/// <summary>
	/// Helpinformationdatakey
	/// </summary>
	public static string MapKeyHelpInformationData(string _key)
	{
		string map_key = string.Empty;
		// description maps to content and sequence to sequence_no, while name keeps its name. A
		// help row's text is therefore read back under content, the same name MapKeyScenarioData
		// uses.
		Hashtable keys = new Hashtable();
		keys.Add("category_id", "help_information_category_id"); // ヘルプ項目カテゴリーID
		keys.Add("category_name", "help_information_category_name"); // ヘルプ項目カテゴリー名
		keys.Add("sequence", "sequence_no"); // 配置順番
		keys.Add("name", "name"); // ヘルプ項目名
		keys.Add("description", "content"); // ヘルプ内容
		if (keys.ContainsKey(_key))
			return keys[_key].ToString();
		else
			return map_key;
	}
}
