/*
 * Builds UICharacterData from the local database through two list builders. MakeMasterList reads
 * master characters and fills in their minimum stats. MakePlayerList joins a player-owned table
 * with the master, skills, series and accessory, then attaches the deck slots. Each row goes
 * through MakeData, which also loads the special-data rows, and every query goes through Select,
 * which turns non-null values into strings. Only SetPlayerCharacterData stores its result in Data.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 画面に表示するキャラの情報 (UICharacterData) をローカルDBから作る
/// </summary>
public class UICharacterManager
{
	/// <summary>
	/// 最後に SetPlayerCharacterData で作ったキャラ
	/// </summary>
	public UICharacterData Data = new UICharacterData();

	// キャラマスターに付くスキル・シリーズの列
	const string MASTER_COLUMNS = "ask.*, psk.*, s.series_name, c.*";

	/// <summary>
	/// These are LEFT JOINs, so a character with no matching series or skill still yields a row;
	/// those columns come back NULL and Select drops them.
	/// </summary>
	const string MASTER_JOINS = @"
			LEFT JOIN m_series s ON s.series_id = c.character_series_id
			LEFT JOIN m_character_active_skill ask ON ask.character_active_skill_id = c.character_active_skill_id
			LEFT JOIN m_character_passive_skill psk ON psk.character_passive_skill_id = c.character_passive_skill_id";

	/// <summary>
	/// キャラを一体作る
	/// </summary>
	/// <param name="type">1: キャラマスターID、2: プレイヤーキャラID、3: サポートキャラのプレイヤーキャラID (UIMonsterType)</param>
	/// <param name="id">ID</param>
	public UICharacterData SetPlayerCharacterData(int type, string id)
	{
		List<UICharacterData> list;
		// Any type other than CHARACTER or SUPPORT reads t_player_character by player character
		// ID.
		switch (type)
		{
		case UIMonsterType.CHARACTER:
			list = MakeMasterList("WHERE c.character_id = ?", id);
			break;
		case UIMonsterType.SUPPORT:
			list = MakePlayerList("t_support_character", "WHERE pc.player_character_id = ?", id);
			break;
		default:
			list = MakePlayerList("t_player_character", "WHERE pc.player_character_id = ?", id);
			break;
		}
		// No match gives a fresh empty UICharacterData, never null, and that empty object replaces
		// Data.
		Data = list.Count > 0 ? list[0] : new UICharacterData();
		return Data;
	}

	/// <summary>
	/// キャラをすべて作る
	/// </summary>
	/// <param name="type">1: キャラマスターすべて、2: プレイヤーの所持キャラすべて</param>
	public List<UICharacterData> SetCharacterDataAll(int type)
	{
		if (type == UIMonsterType.CHARACTER)
		{
			return MakeMasterList("ORDER BY c.character_id", null);
		}
		return MakePlayerList("t_player_character", "ORDER BY pc.id", null);
	}

	/// <summary>
	/// 図鑑用: キャラマスターすべて
	/// </summary>
	public List<UICharacterData> SetSimpleCharacterMasterDataAll()
	{
		return MakeMasterList("ORDER BY c.character_id", null);
	}

	/// <summary>
	/// デッキに入っているプレイヤーキャラすべて (playerDeckDataList 付き)
	/// </summary>
	public List<UICharacterData> SetPlayerDeckCharacterDataAll()
	{
		return MakePlayerList("t_player_character",
			"WHERE pc.player_character_id IN (SELECT player_character_id FROM t_player_deck) ORDER BY pc.id", null);
	}

	List<UICharacterData> MakeMasterList(string condition, string id)
	{
		List<UICharacterData> list = new List<UICharacterData>();
		// condition is appended as-is after the joins, so it must be a WHERE or ORDER BY clause;
		// id binds its single ? or is null when the clause has none.
		foreach (Hashtable row in Select("SELECT " + MASTER_COLUMNS + " FROM m_character c " + MASTER_JOINS + " " + condition, id))
		{
			// マスターだけのキャラは最低レベルの値で表示する
			row["character_lv"] = row["character_min_lv"];
			row["character_hp"] = row["character_min_hp"];
			row["character_atk"] = row["character_min_atk"];
			// Master rows have no player progress, so these fields get fixed starting values.
			row["character_exp"] = "0";
			row["character_next_lv_exp"] = "0";
			row["character_skill_lv"] = "1";
			row["character_hp_addition"] = "0";
			row["character_atk_addition"] = "0";
			row["character_lock_flg"] = "0";
			row["character_clone_flg"] = "0";
			list.Add(MakeData(row));
		}
		return list;
	}

	List<UICharacterData> MakePlayerList(string table, string condition, string id)
	{
		// table is placed directly into the SQL text, so callers pass only the fixed table names
		// used in this class.
		string sql = "SELECT " + MASTER_COLUMNS + @", acc.*, pc.*
			FROM " + table + @" pc
			LEFT JOIN m_character c ON c.character_id = pc.character_id " + MASTER_JOINS + @"
			LEFT JOIN m_accessory acc ON acc.accessory_id = pc.character_accessory_id " + condition;

		// All deck slots are read once per call, in deck_no then deck_order order, and matched in
		// memory against each character.
		List<Hashtable> decks = Select("SELECT player_character_id, deck_no, deck_order FROM t_player_deck ORDER BY deck_no, deck_order", null);
		List<UICharacterData> list = new List<UICharacterData>();
		foreach (Hashtable row in Select(sql, id))
		{
			// An absent or empty accessory ID becomes "0" and is copied to accessory_id, so
			// UICharacterData.SetData always finds that key and runs Accessory.SetData.
			if (!row.ContainsKey("character_accessory_id") || (string)row["character_accessory_id"] == string.Empty)
			{
				row["character_accessory_id"] = "0";
			}
			row["accessory_id"] = row["character_accessory_id"];
			UICharacterData data = MakeData(row);
			foreach (Hashtable deck in decks)
			{
				// A character in two decks gets two UIPlayerDeckData entries; a character in no
				// deck gets an empty list.
				if ((string)deck["player_character_id"] == (string)row["player_character_id"])
				{
					UIPlayerDeckData deck_data = new UIPlayerDeckData();
					deck_data.PlayerCharacterId = (string)deck["player_character_id"];
					deck_data.No = (string)deck["deck_no"];
					deck_data.Order = (string)deck["deck_order"];
					data.Character.playerDeckDataList.Add(deck_data);
				}
			}
			list.Add(data);
		}
		return list;
	}

	UICharacterData MakeData(Hashtable row)
	{
		UICharacterData data = new UICharacterData();
		data.SetData(row);
		// Runs one extra query per character to load its special-data rows.
		data.SetCharacterSpecialDataList(Select("SELECT character_id, character_type, val1, val2 FROM m_character_special WHERE character_id = ?", data.Character.CharacterID));
		return data;
	}

	/// <summary>
	/// DBから読む: 値はすべて文字列、NULL の列は入れない
	/// </summary>
	static List<Hashtable> Select(string sql, params string[] args)
	{
		// args is a params array: passing a null id gives either a null array or {null}, and both
		// leave argvs null, so queries with no ? run without parameters.
		ArrayList argvs = null;
		if (args != null && args.Length > 0 && args[0] != null)
		{
			argvs = new ArrayList(args);
		}
		List<Hashtable> rows = new List<Hashtable>();
		foreach (Hashtable record in DBTransfer.dbManager.Select(sql, argvs))
		{
			Hashtable row = new Hashtable();
			foreach (DictionaryEntry column in record)
			{
				// NULL columns are left out rather than stored, so callers check ContainsKey; each
				// value that is present is stored as its ToString text.
				if (column.Value != null)
				{
					row[column.Key] = column.Value.ToString();
				}
			}
			rows.Add(row);
		}
		return rows;
	}
}
