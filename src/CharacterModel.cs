/*
 * Reads character data from the local database through DBTransfer.dbManager and writes quest
 * character rows, using master rows, player deck, support and enemy rows. Each quest setup method
 * takes a player row, usually from GetQuestPlayer, and a character row. NewQuestCharacter merges
 * the two over defaults taken from the quest_character_data schema, then InsertQuestCharacter
 * writes the record and reads it back with its new id. Evolution first looks for a unique pair and
 * then falls back to the Attribute ring. The static helpers at the end turn a quest character
 * record into a scene object with a CharacterManager.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// キャラクターのマスター（m_character ほか）、プレイヤーキャラクター（t_player_character）、
/// クエスト中のキャラクター（quest_character_data）を扱うモデル
/// </summary>
public class CharacterModel
{
	//! マスターから取得する列（m_character）
	const string MASTER_COLUMNS = @"
		m.character_id, m.character_name, m.character_description, m.character_attribute, m.character_attribute_rank,
		m.character_attribute_group, m.character_next_attribute_group, m.character_rarity, m.character_min_lv, m.character_max_lv,
		m.character_min_hp, m.character_max_hp, m.character_min_atk, m.character_max_atk, m.character_speed, m.character_cost,
		m.character_active_skill_id, m.character_passive_skill_id, m.character_series_id, m.character_atk_range_set_id,
		m.character_evolute_tension, m.character_evolution_flg, m.character_atk_hit_effect_id";

	/// <summary>
	/// Every query reads DBTransfer.dbManager at call time; this class keeps no reference of its
	/// own.
	/// </summary>
	DBManager db { get { return DBTransfer.dbManager; } }

	/// <summary>
	/// Arguments bind to the ? placeholders in order, so a value used twice in a query has to be
	/// passed twice.
	/// </summary>
	List<Hashtable> Select (string _sql, params object[] _argvs)
	{
		return db.Select (_sql, new ArrayList (_argvs));
	}

	Hashtable SelectOne (string _sql, params object[] _argvs)
	{
		List<Hashtable> records = Select (_sql, _argvs);
		// Returns only the first row, or null when there are none, so the query's ORDER BY or
		// LIMIT decides which row wins.
		return records.Count > 0 ? records [0] : null;
	}

	#region マスター

	/// <summary> キャラクターマスターのレコード（無ければ null） </summary>
	public Hashtable GetMasterCharacterData (string _character_id)
	{
		// MASTER_COLUMNS is written with the alias m, so every query that includes it must name
		// m_character as m.
		return SelectOne ("SELECT " + MASTER_COLUMNS + " FROM m_character m WHERE m.character_id = ?;", _character_id);
	}

	public int GetCharacterRarity (string _character_id)
	{
		Hashtable master = GetMasterCharacterData (_character_id);
		// An unknown id gives rarity 0 instead of throwing.
		return master == null ? 0 : int.Parse (master ["character_rarity"].ToString ());
	}

	/// <summary> レベルに応じた攻撃力（最低〜最高レベルの間を線形に補間） </summary>
	public string GetCharacterAtkByLevel (string _character_id, int _lv)
	{
		return GetStatusByLevel (_character_id, _lv, "character_min_atk", "character_max_atk");
	}

	/// <summary> レベルに応じたHP（最低〜最高レベルの間を線形に補間） </summary>
	public string GetCharacterHpByLevel (string _character_id, int _lv)
	{
		return GetStatusByLevel (_character_id, _lv, "character_min_hp", "character_max_hp");
	}

	/// <summary>
	/// Interpolates linearly between the master minimum and maximum. For example, with min_lv 1,
	/// max_lv 11, min 100, max 200 and _lv 6, rate is 5 / 10 = 0.5 and the result is "150". A
	/// missing master row gives "0".
	/// </summary>
	string GetStatusByLevel (string _character_id, int _lv, string _min_key, string _max_key)
	{
		Hashtable master = GetMasterCharacterData (_character_id);
		if (master == null) {
			return "0";
		}
		float min_lv = float.Parse (master ["character_min_lv"].ToString ());
		float max_lv = float.Parse (master ["character_max_lv"].ToString ());
		float min = float.Parse (master [_min_key].ToString ());
		float max = float.Parse (master [_max_key].ToString ());
		// Levels below min_lv clamp to the minimum value and levels above max_lv clamp to the
		// maximum. When max_lv is not above min_lv, the division is skipped and the maximum is
		// used.
		float rate = max_lv > min_lv ? Mathf.Clamp01 ((_lv - min_lv) / (max_lv - min_lv)) : 1f;
		// FloorToInt drops any fraction, and the result is returned as text.
		return Mathf.FloorToInt (min + (max - min) * rate).ToString ();
	}

	/// <summary> アクティブスキルのマスター（無ければ null） </summary>
	public Hashtable GetCharacterAcitiveSkillDataByID (string _id, string _skill_lv)
	{
		return SelectOne ("SELECT * FROM m_character_active_skill WHERE character_active_skill_id = ?;", _id);
	}

	/// <summary> アクティブスキルの効果セット </summary>
	public List<Hashtable> GetCharacterAcitiveSkillEffectSetByID (string _id)
	{
		return Select ("SELECT * FROM m_character_active_skill_effect_set WHERE character_active_skill_effect_set_id = ? ORDER BY id;", _id);
	}

	/// <summary> スキルレベル以下で一番高いレベルのアクティブスキル効果（無ければ最低レベルのもの） </summary>
	public Hashtable GetCharacterAcitiveSkillEffectDataByID (string _id, string _skill_lv)
	{
		// The first sort key puts levels at or below the skill level first, because a true
		// comparison is 1 and sorts first under DESC. The second key sorts those rows by highest
		// level first and the rest by lowest level first. For example, with effect levels 1, 3 and
		// 5, skill level 4 picks 3 and skill level 0 picks 1. A non-numeric _skill_lv throws in
		// int.Parse.
		return SelectOne (@"
			SELECT * FROM m_character_active_skill_effect
			WHERE character_active_skill_effect_id = ?
			ORDER BY character_active_skill_effect_lv <= ? DESC,
				CASE WHEN character_active_skill_effect_lv <= ? THEN -character_active_skill_effect_lv ELSE character_active_skill_effect_lv END
			LIMIT 1;", _id, int.Parse (_skill_lv), int.Parse (_skill_lv));
	}

	/// <summary> キャラクターのアクティブスキルの表示エフェクトID一覧 </summary>
	public List<string> GetCharacterActiveskillDispIdByCharacterIdList (List<string> _character_id_list)
	{
		List<string> id_list = new List<string> ();
		// Runs one query per character. The first-seen order is kept across characters.
		foreach (string character_id in _character_id_list) {
			foreach (Hashtable record in Select (@"
				SELECT s.character_active_skill_disp_effect_id AS disp_id
				FROM m_character m JOIN m_character_active_skill s ON s.character_active_skill_id = m.character_active_skill_id
				WHERE m.character_id = ?;", character_id)) {
				string disp_id = record ["disp_id"] == null ? string.Empty : record ["disp_id"].ToString ();
				// Empty and "0" ids count as no effect, and repeats are dropped.
				if (disp_id != string.Empty && disp_id != "0" && !id_list.Contains (disp_id)) {
					id_list.Add (disp_id);
				}
			}
		}
		return id_list;
	}

	/// <summary> 味方（クエストに出るプレイヤー・助っ人、マルチの部屋ではまだ自分のデッキ）キャラクターの攻撃ヒットエフェクトID一覧 </summary>
	public static List<string> GetCharacterAttackHitEffectIDs ()
	{
		List<string> id_list = new List<string> ();
		// The static method queries dbManager directly because there is no instance to use. The
		// UNION gathers ids from quest players, support players and every deck entry.
		foreach (Hashtable record in DBTransfer.dbManager.Select (@"
			SELECT DISTINCT m.character_atk_hit_effect_id AS effect_id
			FROM m_character m
			WHERE m.character_id IN (SELECT character_id FROM t_quest_player_character UNION SELECT character_id FROM t_support_character
				UNION SELECT c.character_id FROM t_player_deck d JOIN t_player_character c ON c.player_character_id = d.player_character_id);")) {
			// Null and empty effect ids are skipped after DISTINCT.
			if (record ["effect_id"] != null && record ["effect_id"].ToString () != string.Empty) {
				id_list.Add (record ["effect_id"].ToString ());
			}
		}
		return id_list;
	}

	#endregion

	#region 進化

	/// <summary> 2体がユニーク進化の組み合わせか </summary>
	public bool CheckIfUniqueEvolution (string _a_character_id, string _b_character_id)
	{
		return GetUniqueEvolution (_a_character_id, _b_character_id) != null;
	}

	Hashtable GetUniqueEvolution (string _a_character_id, string _b_character_id)
	{
		// Checks both orders, so CheckIfUniqueEvolution and GetEvolutionCharacter give the same
		// answer whichever character comes first.
		return SelectOne (@"
			SELECT * FROM m_character_unique_evolution
			WHERE (unique_evolution_source_character_id_1 = ? AND unique_evolution_source_character_id_2 = ?)
			   OR (unique_evolution_source_character_id_1 = ? AND unique_evolution_source_character_id_2 = ?);",
			_a_character_id, _b_character_id, _b_character_id, _a_character_id);
	}

	/// <summary>
	/// 2体の進化結果のキャラクターマスター（ユニーク進化を優先、次に属性進化）。進化しなければ null
	/// </summary>
	public Hashtable GetEvolutionCharacter (string _a_character_id, string _b_character_id)
	{
		Hashtable unique = GetUniqueEvolution (_a_character_id, _b_character_id);
		if (unique != null) {
			// A unique match returns the result character's master row. If that id has no master
			// row, the result is null.
			return GetMasterCharacterData (unique ["unique_evolution_result_character_id"].ToString ());
		}
		Hashtable a = GetMasterCharacterData (_a_character_id);
		Hashtable b = GetMasterCharacterData (_b_character_id);
		if (a == null || b == null) {
			return null;
		}
		// Uses the 1–5 attribute ring. For example, base 1 with material 5 (one behind) gives 3,
		// base 1 with material 2 (one ahead) gives 4, and any other material gives -1.
		int attribute = Attribute.GetEvolutedAttribute (int.Parse (a ["character_attribute"].ToString ()), int.Parse (b ["character_attribute"].ToString ()));
		if (attribute == -1) {
			return null;
		}
		// Only the first character's next attribute group is used, so for attribute evolution the
		// argument order matters. The lowest attribute rank with that attribute wins, and no match
		// gives null.
		return SelectOne ("SELECT " + MASTER_COLUMNS + " FROM m_character m WHERE m.character_attribute_group = ? AND m.character_attribute = ? ORDER BY m.character_attribute_rank LIMIT 1;",
			a ["character_next_attribute_group"], attribute);
	}

	/// <summary> 進化後のスキルレベル（2体の高い方） </summary>
	public int GetEvolutedCharacterSkillLevel (CharacterData _a_character_data, CharacterData _b_character_data)
	{
		return Mathf.Max (_a_character_data.CharacterSkillLv, _b_character_data.CharacterSkillLv);
	}

	/// <summary>
	/// クエスト中に進化したキャラクターを quest_character_data に加え、そのレコードを返す
	/// </summary>
	public Hashtable SetEvolutionCharacter (PlayerData _player_data, string _player_character_id, string _character_id)
	{
		// Only these four player fields are set, so photon_id keeps the "0" default from
		// NewQuestCharacter.
		Hashtable player = new Hashtable ();
		player ["team_id"] = _player_data.TeamID;
		player ["player_id"] = _player_data.PlayerID;
		player ["player_type"] = _player_data.PlayerType;
		player ["player_no"] = _player_data.PlayerNo;
		Hashtable character = GetMasterCharacterData (_character_id);
		character ["player_character_id"] = _player_character_id;
		// The evolved character starts at the master maximum level, HP and attack rather than at
		// level-based values.
		character ["character_lv"] = character ["character_max_lv"];
		character ["character_hp"] = character ["character_max_hp"];
		character ["character_atk"] = character ["character_max_atk"];
		Hashtable record = NewQuestCharacter (player, character);
		return InsertQuestCharacter (record);
	}

	#endregion

	#region プレイヤーキャラクター

	/// <summary> 所持キャラクター数 </summary>
	public int UIGetUserCharacterNum ()
	{
		// Counts by fetching every id row.
		return Select ("SELECT id FROM t_player_character;").Count;
	}

	/// <summary> 所持キャラクター数（表示用） </summary>
	public string GetPlayerCharacterCount ()
	{
		return UIGetUserCharacterNum ().ToString ();
	}

	/// <summary> デッキのキャラクターID一覧（並び順） </summary>
	public List<string> GetActiveDeckCharacterIdList (string _deck_no)
	{
		List<string> id_list = new List<string> ();
		foreach (Hashtable record in Select (@"
			SELECT c.character_id FROM t_player_deck d JOIN t_player_character c ON c.player_character_id = d.player_character_id
			WHERE d.deck_no = ? ORDER BY d.deck_order;", _deck_no)) {
			id_list.Add (record ["character_id"].ToString ());
		}
		return id_list;
	}

	/// <summary> デッキの並び順 → プレイヤーキャラクターID </summary>
	public Dictionary<string, string> GetActiveDeckPlayerCharacterIdListWithOrder (string _deck_no)
	{
		Dictionary<string, string> list = new Dictionary<string, string> ();
		foreach (Hashtable record in Select ("SELECT deck_order, player_character_id FROM t_player_deck WHERE deck_no = ? ORDER BY deck_order;", _deck_no)) {
			// Keyed by deck_order as text; if two rows share an order, the later one overwrites
			// the earlier.
			list [record ["deck_order"].ToString ()] = record ["player_character_id"].ToString ();
		}
		return list;
	}

	/// <summary> マイページに表示するプレイヤーキャラクターの情報（無ければ null） </summary>
	public Hashtable GetMypageCharacterInformationByPlayerCharacterId (string _player_character_id)
	{
		return SelectOne (@"
			SELECT c.player_character_id, c.character_lv, c.character_hp, c.character_atk, " + MASTER_COLUMNS + @"
			FROM t_player_character c JOIN m_character m ON m.character_id = c.character_id
			WHERE c.player_character_id = ?;", _player_character_id);
	}

	/// <summary> 助っ人プレイヤーのキャラクター（無ければ null） </summary>
	public Hashtable GetSupportCharacterInformationByPlayerID (string _player_id)
	{
		return SelectOne ("SELECT * FROM t_support_character WHERE player_id = ?;", _player_id);
	}

	#endregion

	#region クエストキャラクター

	/// <summary> クエストのキャラクター全て </summary>
	public List<Hashtable> GetQuestCharacterDataAll ()
	{
		return Select ("SELECT * FROM quest_character_data ORDER BY id;");
	}

	/// <summary> チームのクエストキャラクター </summary>
	public List<Hashtable> GetQuestCharacterByTeamID (string _team_id)
	{
		return Select ("SELECT * FROM quest_character_data WHERE team_id = ? ORDER BY id;", _team_id);
	}

	/// <summary> プレイヤーのデッキのキャラクターをクエストキャラクターにする </summary>
	public void SetQuestCharacterData (string _player_id)
	{
		// Falls back to a built player row when quest_player has none for this id.
		Hashtable player = GetQuestPlayer (_player_id);
		string sql = @"
			SELECT DISTINCT d.deck_id, d.deck_no, d.deck_order, d.leader_flag, c.player_character_id, c.character_lv, c.character_exp,
				c.character_hp, c.character_atk, c.character_skill_lv, c.character_hp_addition, c.character_atk_addition,
				c.character_lv_exp, c.character_next_lv_exp, c.character_accessory_id, " + MASTER_COLUMNS + @"
			FROM quest_deck d
			JOIN t_quest_player_character c ON c.player_character_id = d.player_character_id
			JOIN m_character m ON m.character_id = c.character_id
			WHERE d.player_id = ?";
		// For the local player, only the active deck is loaded. For any other player, every deck
		// is loaded, ordered by deck number and then by position.
		List<Hashtable> characters = _player_id == GameManager.playerStatus.ID
			? Select (sql + " AND d.deck_no = ? ORDER BY d.deck_order;", _player_id, GameManager.playerStatus.ActiveDeckNo)
			: Select (sql + " ORDER BY d.deck_no, d.deck_order;", _player_id);
		foreach (Hashtable character in characters) {
			// Each deck row becomes its own quest_character_data row in query order.
			InsertQuestCharacter (NewQuestCharacter (player, character));
		}
	}

	/// <summary> 助っ人のキャラクターをプレイヤーのクエストキャラクターにする（デッキの最後） </summary>
	public void SetQuestSupportCharacterData (Hashtable _player, string _support_player_id)
	{
		Hashtable character = SelectOne (@"
			SELECT s.player_character_id, s.character_lv, s.character_exp, s.character_hp, s.character_atk, s.character_skill_lv,
				s.character_hp_addition, s.character_atk_addition, s.character_lv_exp, s.character_next_lv_exp, s.character_accessory_id, " + MASTER_COLUMNS + @"
			FROM t_support_character s JOIN m_character m ON m.character_id = s.character_id
			WHERE s.player_id = ?;", _support_player_id);
		// A player with no support row adds nothing.
		if (character == null) {
			return;
		}
		character ["deck_no"] = GameManager.playerStatus.ActiveDeckNo;
		// Puts the support character in the local player's active deck at order 6, so it sorts
		// after any lower deck_order.
		character ["deck_order"] = 6;
		InsertQuestCharacter (NewQuestCharacter (_player, character));
	}

	/// <summary> 敵プレイヤー（ec*）のキャラクターをクエストキャラクターにする </summary>
	public void SetQuestCharacterNPCPlayer (string _player_id)
	{
		Hashtable player = GetQuestPlayer (_player_id);
		// LEFT JOIN keeps enemies that have no master row. Their master columns come back null,
		// and NewQuestCharacter skips nulls, so those columns keep their defaults.
		List<Hashtable> enemies = Select (@"
			SELECT e.*, d.deck_no, d.deck_order, m.character_max_hp, m.character_max_atk, m.character_series_id, m.character_next_attribute_group
			FROM quest_deck d
			JOIN t_enemy_character e ON e.player_character_id = d.player_character_id
			LEFT JOIN m_character m ON m.character_id = e.character_id
			WHERE d.player_id = ? ORDER BY d.deck_order;", _player_id);
		foreach (Hashtable enemy in enemies) {
			// Drops t_enemy_character's own id so it is not carried into the quest record.
			enemy.Remove ("id");
			// The enemy table names this column leader_flg, while the quest record uses
			// leader_flag.
			enemy ["leader_flag"] = enemy ["leader_flg"];
			// A null prize would be skipped by NewQuestCharacter; this makes it an explicit empty
			// string.
			enemy ["prize_character_id"] = enemy ["prize_character_id"] ?? string.Empty;
			InsertQuestCharacter (NewQuestCharacter (player, enemy));
		}
	}

	Hashtable GetQuestPlayer (string _player_id)
	{
		Hashtable player = SelectOne ("SELECT * FROM quest_player WHERE player_id = ?;", _player_id);
		if (player == null) {
			player = new Hashtable ();
			// When there is no quest_player row, an id starting with "ec" becomes team "2" and
			// player_type 2, the enemy type PlayerModel filters on. Any other id becomes team "1"
			// and type 1. For example, "ec01" maps to team "2".
			player ["team_id"] = _player_id.StartsWith ("ec") ? "2" : "1";
			player ["player_id"] = _player_id;
			player ["player_type"] = _player_id.StartsWith ("ec") ? 2 : 1;
			player ["player_no"] = 0;
		}
		return player;
	}

	/// <summary>
	/// quest_character_data の全列を既定値で埋め、プレイヤーとキャラクターの値を重ねたレコード
	/// </summary>
	Hashtable NewQuestCharacter (Hashtable _player, Hashtable _character)
	{
		Hashtable record = new Hashtable ();
		// Defaults come from the table schema: each column whose declared type starts with INT
		// gets 0, and every other column gets an empty string. Columns added to the table get
		// defaults here without code changes.
		foreach (Hashtable column in Select ("PRAGMA table_info(quest_character_data);")) {
			string name = column ["name"].ToString ();
			string type = column ["type"] == null ? string.Empty : column ["type"].ToString ().ToUpper ();
			record [name] = type.StartsWith ("INT") ? (object)0 : string.Empty;
		}
		// Removing id lets the database assign it on insert; InsertQuestCharacter then reads it
		// back.
		record.Remove ("id");
		foreach (string name in new string[] { "character_search_list", "character_contact_list", "evoluted_character_list" }) {
			// These list columns start as the text [] rather than an empty string.
			record [name] = "[]";
		}
		record ["photon_id"] = "0";
		// Copies only keys that are table columns, and null values keep the default. Character
		// values go in before player values, so same-named player keys win.
		foreach (string key in _character.Keys) {
			if (record.ContainsKey (key) && _character [key] != null) {
				record [key] = _character [key];
			}
		}
		if (_character.ContainsKey ("character_atk_hit_effect_id")) {
			// The master column name differs from the quest column name, so it is copied across by
			// hand.
			record ["character_attack_hit_effect_id"] = _character ["character_atk_hit_effect_id"];
		}
		foreach (string key in new string[] { "team_id", "player_id", "player_type", "player_no", "photon_id" }) {
			if (_player.ContainsKey (key) && _player [key] != null) {
				record [key] = _player [key];
			}
		}
		// Takes the first attack range row by id for the set. A null set id skips the lookup and
		// leaves the range columns at their defaults.
		Hashtable range = _character ["character_atk_range_set_id"] == null ? null
			: SelectOne ("SELECT * FROM m_character_attack_range WHERE character_atk_range_set_id = ? ORDER BY id LIMIT 1;", _character ["character_atk_range_set_id"]);
		if (range != null) {
			record ["character_atk_range_type"] = range ["character_atk_range_type"];
			record ["character_attack_range_type"] = range ["character_atk_range_type"];
			record ["character_contact_angle"] = range ["character_contact_angle"];
			record ["character_contact_range"] = range ["character_contact_range"];
		}
		string player_id = record ["player_id"].ToString ();
		// Flags are derived from the merged record and compared as text, so int and string values
		// both work. For example, the fallback enemy player (team "2", type 2) gives ally 0, host
		// 0 and AI control.
		record ["ally_flag"] = record ["team_id"].ToString () == "1" ? 1 : 0;
		record ["self_flag"] = player_id == GameManager.playerStatus.ID ? 1 : 0;
		record ["host_flag"] = record ["player_type"].ToString () == "1" ? 1 : 0;
		record ["character_control_type"] = record ["player_type"].ToString () == "2" ? CharacterData.CONTROL_TYPE.AI : 0;
		record ["active_flag"] = 1;
		record ["subsistence_flag"] = 1;
		return record;
	}

	/// <summary> quest_character_data に挿入し、id の入ったレコードを返す </summary>
	Hashtable InsertQuestCharacter (Hashtable _record)
	{
		db.Insert ("quest_character_data", _record);
		// last_insert_rowid() refers to this connection's latest insert, so nothing may insert in
		// between.
		return SelectOne ("SELECT * FROM quest_character_data WHERE id = last_insert_rowid();");
	}

	#endregion

	#region クエスト中のオブジェクト

	/// <summary> IDのキャラクター（無ければ null） </summary>
	public static CharacterManager GetCharacterManagerById (QuestManager _quest_manager, string _id)
	{
		// Linear search that returns the first matching id.
		return _quest_manager.characterManagerList.FirstOrDefault (cm => cm.characterData.Id == _id);
	}

	/// <summary> IDの拠点（無ければ null） </summary>
	public static BaseManager GetBaseManagerById (QuestManager _quest_manager, string _id)
	{
		return _quest_manager.GetBaseManagerById (_id);
	}

	/// <summary> 表示用のキャラクターモデル </summary>
	public static GameObject GetSimpleCharacterModel (string _character_id)
	{
		// Loads with the default asset mode; AssetManager names the object after the id.
		return AssetManager.AssetLoad (ASSET_TYPE.CHARACTER, _character_id);
	}

	/// <summary> クエストキャラクターのモデル（CharacterManager とデータ付き） </summary>
	public static GameObject GetQuestCharacterModel (Hashtable _quest_character_data)
	{
		GameObject go_character = GetSimpleCharacterModel (_quest_character_data ["character_id"].ToString ());
		// Colliders and the layer are set before CharacterManager is added, and the data is
		// applied last.
		go_character.AddComponent<CapsuleCollider> ();
		go_character.AddComponent<Rigidbody> ();
		go_character.layer = LayerMask.NameToLayer ("Character");
		// タッチ判定（レイヤー14、親がキャラクター）
		GameObject go_touch = new GameObject ("Touch");
		go_touch.AddComponent<SphereCollider> ().radius = 1f;
		go_touch.layer = 14;
		// worldPositionStays false keeps the touch sphere at the character's origin.
		go_touch.transform.SetParent (go_character.transform, false);
		CharacterManager character_manager = go_character.AddComponent<CharacterManager> ();
		character_manager.characterData.SetQuestCharacterData (character_manager, _quest_character_data);
		return go_character;
	}

	#endregion
}
