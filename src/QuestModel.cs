/*
 * Reads the quest master tables and the per-quest tables through the shared DBManager, and writes
 * the in-quest player, invoke position and character AI rows. Every query goes through Select or
 * SelectOne, which pass arguments as positional ? parameters. SelectOne yields an empty Hashtable
 * when nothing matches, so looking up a missing row gives null fields instead of throwing.
 * Position and angle columns are read with ToFloat, which falls back to 0. For AI, SetCharacterAi
 * must run first to rebuild t_character_ai, and SetTransactionCharacterAi then loads the chosen
 * change sets from it into the static QuestManager.characterAiList.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// クエストのマスター（quest_list / m_quest / m_quest_bonus）とクエスト中のデータ
/// （quest_floor_list / quest_player / quest_character_data / t_character_ai ほか）を扱うモデル
/// </summary>
public class QuestModel
{
	#region 定数

	/// <summary> チームの種別（quest_team.team_type） </summary>
	public enum TEAM_ATTRIBUTE
	{
		PLAYER = 1,
		NPC = 2,
	}

	/// <summary> チームID（quest_player.team_id） </summary>
	public enum QUEST_TEAM
	{
		ALLY = 1,
		ENEMY = 2,
	}

	/// <summary> プレイモード（GameManager.GamePlayMode の値） </summary>
	public static class QUEST_MODE
	{
		public const int EVENT = 3;
	}

	/// <summary> クエストの進行（QuestData.QuestStatus の値） </summary>
	public enum QUEST_STATUS
	{
		STORY_END = 3,	// ストーリーが終わりクエストが始まった（3:START 4:PLAY ...）
	}

	/// <summary> キャラクターの状態（CharacterManager.SetCharacterStatus の値） </summary>
	public enum CHARA_STATUS
	{
		INVOKING = 3,	// 召喚：READY（クエスト開始前は InitialCharacterAnimation で、開始後はすぐ AppearAnimation）
	}

	/// <summary> 進行度の種別 </summary>
	public enum QUEST_ADVANCE_RATIO_TYPE
	{
		PLAYER = 1,
		ENEMY = 2,
	}

	/// <summary> クエストの結果 </summary>
	public enum QUEST_RESULT_STATUS
	{
		SUCCESS = 1,
		FAILURE = 2,
	}

	#endregion

	#region データクラス

	/// <summary> クエストボーナス（m_quest_bonus） </summary>
	public class QuestBonusData
	{
		public int id;
		public int order;
		public int type;			// 1:ゴールド 2:ドロップ
		public int level;
		public int consume_crystal;
		public string multiplier;
		public string material_val;
		public string start_at;
		public string end_at;
	}

	/// <summary> クエストで使うキャラクターAI（t_character_ai の1レコード） </summary>
	public class TransactionCharacterAi
	{
		public string character_ai_change_set_id;
		public string character_ai_change_id;
		public string character_ai_change_event;
		public string character_ai_change_criterion;
		public string character_ai_change_priority;
		public string character_ai_set_id;
		public string character_ai_id;
		public string character_ai_value_1;
		public string character_ai_value_2;
		public string character_ai_value_3;
		public string character_ai_detail_id;
		public string character_ai_detail_sort_order;
		public string character_ai_detail_value_1;
		public string character_ai_detail_value_2;
		public string character_ai_detail_value_3;
		public string character_ai_detail_value_4;
		public string character_ai_detail_value_5;

		/// <summary>
		/// Copies every public field from the record key of the same name using reflection, so a
		/// field added here picks up the column of that name. A missing or null column becomes an
		/// empty string rather than null, and every value is stored as text whatever its column
		/// type.
		/// </summary>
		public TransactionCharacterAi (Hashtable _data)
		{
			foreach (System.Reflection.FieldInfo field in typeof(TransactionCharacterAi).GetFields ()) {
				field.SetValue (this, _data [field.Name] == null ? string.Empty : _data [field.Name].ToString ());
			}
		}
	}

	#endregion

	/// <summary>
	/// Fetched on each use rather than cached, so the model follows whatever DBTransfer.dbManager
	/// holds at the time of the call.
	/// </summary>
	DBManager db { get { return DBTransfer.dbManager; } }

	List<Hashtable> Select (string _sql, params object[] _argvs)
	{
		return db.Select (_sql, new ArrayList (_argvs));
	}

	Hashtable SelectOne (string _sql, params object[] _argvs)
	{
		List<Hashtable> records = Select (_sql, _argvs);
		// Takes the first row only; with no match, the new empty Hashtable makes callers' indexer
		// lookups return null, which the getters below turn into defaults.
		return records.Count > 0 ? records [0] : new Hashtable ();
	}

	#region クエストマスター

	/// <summary> クエスト一覧（quest_list）のレコード </summary>
	public Hashtable GetQuestInformationByQuestID (string _quest_id)
	{
		return SelectOne ("SELECT * FROM quest_list WHERE quest_id = ?;", _quest_id);
	}

	/// <summary> クエストマスター（m_quest）のレコード </summary>
	public Hashtable GetQuestDataByQuestID (string _quest_id)
	{
		return SelectOne ("SELECT * FROM m_quest WHERE quest_id = ?;", _quest_id);
	}

	/// <summary> クエストのフィールドモデルID </summary>
	public string GetFieldModelID (string _quest_id)
	{
		object map_id = GetQuestInformationByQuestID (_quest_id) ["map_id"];
		// No quest_list row, or a null map_id, yields an empty string.
		return map_id == null ? string.Empty : map_id.ToString ();
	}

	/// <summary> 勝利条件タイプのアイコン </summary>
	public string GetSpriteQuestWinConditionTypeName (string _type)
	{
		// Builds the sprite name by appending the type exactly as given, so type "2" gives
		// icon_quest_type_2.
		return "icon_quest_type_" + _type;
	}

	/// <summary> クエストボーナス一覧 </summary>
	public List<QuestBonusData> GetQuestBonusList ()
	{
		List<QuestBonusData> list = new List<QuestBonusData> ();
		foreach (Hashtable record in Select ("SELECT * FROM m_quest_bonus ORDER BY type, level;")) {
			QuestBonusData data = new QuestBonusData ();
			// id, type and level are parsed with int.Parse, so each row must hold integer text in
			// them or the whole call throws.
			data.id = int.Parse (record ["id"].ToString ());
			// order starts out equal to id; nothing here sets it to anything else.
			data.order = data.id;
			data.type = int.Parse (record ["type"].ToString ());
			data.level = int.Parse (record ["level"].ToString ());
			// A null crystal means no cost, and a null multiplier defaults to "1" so that
			// multiplying by it leaves a value unchanged.
			data.consume_crystal = record ["crystal"] == null ? 0 : int.Parse (record ["crystal"].ToString ());
			data.multiplier = record ["multiplier"] == null ? "1" : record ["multiplier"].ToString ();
			// The direct string casts keep null as null, but these columns must come back as
			// strings.
			data.material_val = (string)record ["material_val"];
			data.start_at = (string)record ["start_at"];
			data.end_at = (string)record ["end_at"];
			list.Add (data);
		}
		return list;
	}

	#endregion

	#region フロア（出現リスト）

	/// <summary> 出現リスト全て </summary>
	public List<Hashtable> GetQuestFloorList ()
	{
		return Select ("SELECT * FROM quest_floor_list ORDER BY floor_order;");
	}

	/// <summary> 出現番号の出現情報 </summary>
	public Hashtable GetInvokeDataByInvokeNO (int _invoke_no)
	{
		Hashtable record = SelectOne ("SELECT * FROM quest_floor_list WHERE floor_order = ?;", _invoke_no);
		// Defaults a null warning type to "0". Because SelectOne returns a fresh table, this also
		// happens for an invoke number with no row, which then holds only this key.
		if (record ["boss_warning_type"] == null) {
			record ["boss_warning_type"] = "0";
		}
		return record;
	}

	/// <summary> 出現番号の位置（pos_1, pos_2, pos_3） </summary>
	public Vector3 GetInvokePositionByInvokeNO (int _invoke_no)
	{
		Hashtable record = GetInvokeDataByInvokeNO (_invoke_no);
		// Missing or unparseable coordinates become 0, so an unknown invoke number places the
		// character at the origin.
		return new Vector3 (ToFloat (record ["pos_1"]), ToFloat (record ["pos_2"]), ToFloat (record ["pos_3"]));
	}

	/// <summary> 出現番号の向き（Y軸の角度） </summary>
	public float GetInvokeRotationByInvokeNO (int _invoke_no)
	{
		// The angle comes from the direction column and is 0 when the row or the value is missing.
		return ToFloat (GetInvokeDataByInvokeNO (_invoke_no) ["direction"]);
	}

	/// <summary> 配置テンプレートの並び順の位置 </summary>
	public Vector3 GetCharacterLocalPosition (string _position_template_id, int _deck_order)
	{
		Hashtable record = SelectOne (@"
			SELECT * FROM m_character_position_template
			WHERE character_position_template_id = ? AND character_position_set_order = ?;", _position_template_id, _deck_order);
		// Looks up one slot of the template by its set order; an unknown template or order gives
		// Vector3.zero.
		return new Vector3 (ToFloat (record ["character_position_x"]), ToFloat (record ["character_position_y"]), ToFloat (record ["character_position_z"]));
	}

	/// <summary> フィールドパーツ（floor_type 3）のモデルID一覧 </summary>
	public List<string> GetFieldPartsIdList ()
	{
		List<string> id_list = new List<string> ();
		// DISTINCT keeps each target_id once, even when several floors use the same part.
		foreach (Hashtable record in Select ("SELECT DISTINCT target_id FROM quest_floor_list WHERE floor_type = 3;")) {
			id_list.Add (record ["target_id"].ToString ());
		}
		return id_list;
	}

	/// <summary> ユニークパーツ（floor_type 6） </summary>
	public List<Hashtable> GetFieldUniquePartsList ()
	{
		return Select ("SELECT * FROM quest_floor_list WHERE floor_type = 6 ORDER BY floor_order;");
	}

	/// <summary> ギミックパーツ（floor_type 7） </summary>
	public List<Hashtable> GetFieldGimmickPartsList ()
	{
		return Select ("SELECT * FROM quest_floor_list WHERE floor_type = 7 ORDER BY floor_order;");
	}

	#endregion

	#region プレイヤー・キャラクター

	/// <summary> クエストに参加するプレイヤーを加える </summary>
	public void InsertQuestPlayer (Hashtable _data)
	{
		db.Insert ("quest_player", _data);
	}

	/// <summary>
	/// プレイヤーのキャラクターに出現番号（プレイヤーの出現位置 floor_type 2（QUEST_FLOOR_TYPE.PLAYER_CHARACTER）のフロア）を割り当てる
	/// </summary>
	public void SetPlayerCharacterInvokeInformation ()
	{
		// Floors and players are both sorted, so the i-th player (by player_no, then id) gets the
		// i-th player floor. Players whose id starts with ec are skipped.
		List<Hashtable> floors = Select ("SELECT floor_order, position_template_id FROM quest_floor_list WHERE floor_type = 2 ORDER BY floor_order;");
		List<Hashtable> players = Select ("SELECT player_id FROM quest_player WHERE player_id NOT LIKE 'ec%' ORDER BY player_no, id;");
		// Stops at the shorter list: with 3 players and 2 floors, the third player's characters
		// keep their current invoke_no.
		for (int i = 0; i < players.Count && i < floors.Count; i++) {
			ArrayList argvs = new ArrayList ();
			argvs.Add (floors [i] ["floor_order"]);
			// A null template ID is written as an empty string.
			argvs.Add (floors [i] ["position_template_id"] ?? string.Empty);
			argvs.Add (players [i] ["player_id"]);
			db.Update ("UPDATE quest_character_data SET invoke_no = ?, position_template_id = ? WHERE player_id = ?;", argvs);
		}
	}

	/// <summary> キャラクターのドロップ情報 </summary>
	public List<Hashtable> GetQuestCharacterDropTransactionListData (string _player_character_id)
	{
		return Select ("SELECT * FROM t_quest_character_drop WHERE quest_character_drop_player_character_id = ?;", _player_character_id);
	}

	#endregion

	#region キャラクターAI

	/// <summary>
	/// 作戦マスター（quest_tactics_change / quest_tactics / quest_tactics_detail）から t_character_ai を作る
	/// </summary>
	public void SetCharacterAi ()
	{
		// Clears the table first so that rebuilding does not duplicate rows. The inner joins then
		// keep only change rows whose tactics and detail both exist, giving one row per change,
		// tactics and detail combination.
		db.ClearTable ("t_character_ai");
		db.Insert (@"
			INSERT INTO t_character_ai (
				character_ai_change_set_id, character_ai_change_id, character_ai_change_event, character_ai_change_criterion,
				character_ai_change_priority, character_ai_set_id, character_ai_id, character_ai_value_1, character_ai_value_2,
				character_ai_value_3, character_ai_detail_id, character_ai_detail_sort_order, character_ai_detail_value_1,
				character_ai_detail_value_2, character_ai_detail_value_3, character_ai_detail_value_4, character_ai_detail_value_5)
			SELECT c.tactics_change_id, c.id, c.tb_name, c.search_text, c.priority, t.tactics_id, t.type, t.val_1, t.val_2,
				t.val_3, d.detail_id, d.sort_order, d.detail_val_1, d.detail_val_2, d.detail_val_3, d.detail_val_4, d.detail_val_5
			FROM quest_tactics_change c
			JOIN quest_tactics t ON t.tactics_id = c.tactics_type
			JOIN quest_tactics_detail d ON d.detail_id = t.detail_id;");
	}

	/// <summary> クエストで使う作戦変更セットのAIを QuestManager.characterAiList に読み込む </summary>
	public void SetTransactionCharacterAi (List<string> _ai_change_set_id_list)
	{
		// Replaces the shared list on every call, so sets loaded earlier are dropped; an empty ID
		// list leaves it empty.
		QuestManager.characterAiList = new List<TransactionCharacterAi> ();
		foreach (string ai_change_set_id in _ai_change_set_id_list) {
			// Rows come grouped in the order of the given IDs, and within a set by change
			// priority, then detail sort order. t_character_ai must already have been filled by
			// SetCharacterAi.
			foreach (Hashtable record in Select ("SELECT * FROM t_character_ai WHERE character_ai_change_set_id = ? ORDER BY character_ai_change_priority, character_ai_detail_sort_order;", ai_change_set_id)) {
				QuestManager.characterAiList.Add (new TransactionCharacterAi (record));
			}
		}
	}

	/// <summary> キャラクターの作戦変更（tb_name / search_text / tactics_type） </summary>
	public List<Hashtable> GetChangeCharacterAiByPlayerCharacterID (string _player_character_id)
	{
		// Links the character to its change set through character_change_ai_id and returns the
		// changes in priority order.
		return Select (@"
			SELECT c.* FROM quest_tactics_change c
			JOIN quest_character_data q ON q.character_change_ai_id = c.tactics_change_id
			WHERE q.player_character_id = ?
			ORDER BY c.priority;", _player_character_id);
	}

	#endregion

	static float ToFloat (object _value)
	{
		float value;
		// Parses with the invariant culture so that "1.5" reads as 1.5 on any device locale; null
		// or unparseable text gives 0.
		return _value != null && float.TryParse (_value.ToString (), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
	}
}
