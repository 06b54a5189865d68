/*
 * Builds and upgrades the SQLite schema in an on-disk database, then copies that schema and its
 * rows into a second, in-memory connection. Open creates both DBManager connections. CreateTables
 * on a first run, or AlternateTables on a version upgrade, runs an ordered list of DROP TABLE IF
 * EXISTS and CREATE TABLE statements on the file connection in one transaction and records the
 * version through ApplicationModel. ExtractDBIntoMemory replays the file's schema in memory and
 * copies every table's rows. Close releases the file connection and hands the memory connection to
 * DBTransfer, so the calls depend on this order through the two shared static fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Create default tables.
/// 
/// https://www.sqlite.org/datatype3.html
/// Storage Classes and Datatypes
/// SQLite does not have a storage class set aside for storing dates and/or times.
/// </summary>
public static class CreateDefaultTables
{
	// DBManager
	static DBManager file_db_manager;
	/// <summary>
	/// In-memory connection. No filename is set on it. Unlike file_db_manager it outlives Close,
	/// which passes it to DBTransfer.dbManager without closing it.
	/// </summary>
	static DBManager memory_db_manager;

	/// <summary>
	/// Schema version of the table list below. It is written to the database as a string ("1") and
	/// compared as an integer against the stored value in AlternateTables. Raising it makes the
	/// next AlternateTables run drop and recreate every table outside the first-run group.
	/// </summary>
	public static int TableVersion = 1;

	/// <summary>
	/// Must run before every other method here, since CreateTables, AlternateTables and
	/// ExtractDBIntoMemory dereference both fields without checking them. Calling it again replaces
	/// both managers with new instances without closing the earlier ones.
	/// </summary>
	public static void Open ()
	{
		// データベースを作るために、利用するコンテキストを生成しているだけ
		file_db_manager = new DBManager ().SetType (1).SetFilename (GameManager.GetApplicationDBPath());

		// メモリコンテキスト生成
		memory_db_manager = new DBManager ().SetType (2);

		// データベース開く
		file_db_manager.OpenDB ();   
		// Both connections are open once this returns. The file one is used for schema work and
		// the memory one is filled later by ExtractDBIntoMemory.
		memory_db_manager.OpenDB ();
	}
	/// <summary>
	/// Call only after ExtractDBIntoMemory has finished, because that method reads its rows from
	/// the file connection and the database path that this method releases.
	/// </summary>
	public static void Close() {
		file_db_manager.CloseDB ();
		// After this, file_db_manager is null, so CreateTables, AlternateTables and
		// ExtractDBIntoMemory will throw a NullReferenceException until Open runs again.
		file_db_manager = null;

		// From here on, the rest of the program reaches the copied data through DBTransfer. The
		// memory connection stays open and its field still points to it.
		DBTransfer.dbManager = memory_db_manager;
	}

	/// <summary>
	/// Creates the tables.
	/// </summary>
	/// <returns>The tables.</returns>
	public static IEnumerator CreateTables()
	{
		// Builds the full list, with first_flag left at its default of true, so the eight
		// first-run tables are included along with every dropped-and-recreated table.
		List<string> statement_list = GetCreateStatementList ();
		// Ends the coroutine before any transaction is opened, so a null list leaves the database
		// untouched and no version is recorded.
		if (statement_list == null) 
		{
			yield break;
		}

		// トランザクション
		file_db_manager.BeginTransaction ();

		// Order matters: each DROP is paired with and placed just before its CREATE. By the time a
		// CREATE runs the old table is gone, so the CREATE IF NOT EXISTS always builds the current
		// column layout.
		foreach (string statement in statement_list)
		{
			// Create is used for every statement, including DROP TABLE, so it serves as the
			// general way of running DDL on this connection.
			file_db_manager.Create (statement);
		}

		// コミット
		file_db_manager.CommitTransaction ();

		// 初期値の設定
		ApplicationModel application_model = new ApplicationModel (file_db_manager);			
		// The initial rows are written only after the commit, because ApplicationModel needs
		// t_application_status and t_application_setting to exist before it can write to them.
		application_model.InitializeApplicationStatus ();
		application_model.InitializeApplicationSetting ();
		// With TableVersion at 1, this stores "1". A later AlternateTables call then reads "1",
		// finds 1 <= 1 and leaves the schema alone.
		application_model.UpdateTableVersion (TableVersion.ToString ());
		// This fixed timestamp text marks that no master data has been received yet, and it is
		// written into the status table.
		application_model.SetClientMasterUpdatedAt ("0000/00/00 00:00:00");	// 初期状態をセット
		// The in-memory copy of the master timestamp is cleared to match, so both the database and
		// GameManager show the fresh state.
		GameManager.MasterUpdatedTime = string.Empty;
	}

	/// <summary>
	/// 以前のテーブルを削除して、新しいデータを設定する.
	/// </summary>
	/// <returns>The tables.</returns>
	public static IEnumerator AlternateTables()
	{
		// バージョンの比較
		ApplicationModel application_model = new ApplicationModel (file_db_manager);			
		// Reads the version recorded by CreateTables or by an earlier AlternateTables call on this
		// same file connection.
		string current_table_version = application_model.GetTableVersion ();
		if (string.IsNullOrEmpty (current_table_version))
		{
			// A missing or empty version counts as 0. With TableVersion at 1, the check below
			// compares 1 <= 0, which is false, so the upgrade runs.
			current_table_version = "0";
		}
		// int.Parse throws a FormatException if the stored text is not an integer, so that case
		// ends the coroutine with an exception. Example: stored "1" and TableVersion 2 gives 2 <=
		// 1, which is false, so the upgrade runs. Stored "2" and TableVersion 2 returns early.
		if (CreateDefaultTables.TableVersion <= int.Parse(current_table_version))
		{
			// The schema is already at or above this build's version, so no table is dropped and
			// no data is lost.
			yield break;
		}

		// This list leaves out the eight first-run tables (settings, status, asset versions,
		// purchases, quest_stage, scenario list, tutorial progress and sub), so their rows survive
		// an upgrade. A table added to that first-run group never reaches an existing database
		// through this path.
		List<string> statement_list = GetAlternateStatementList ();
		if (statement_list == null) 
		{
			yield break;
		}

		// トランザクション
		file_db_manager.BeginTransaction ();

		// Every master, player and quest table is dropped and recreated here, so the rows in them
		// are discarded and must be filled again by other code after the upgrade.
		foreach (string statement in statement_list) 
		{
			file_db_manager.Create (statement);
		}

		// コミット
		file_db_manager.CommitTransaction ();

		// 初期値の設定
		application_model.UpdateTableVersion (TableVersion.ToString ());
		// Writing the version after the commit means a later run skips the upgrade only once all
		// the statements have been committed.
		application_model.SetClientMasterUpdatedAt ("0000/00/00 00:00:00");	// 初期状態をセット
		// The master timestamp is reset in both places, because the master tables were just
		// emptied by the DROP/CREATE pairs.
		GameManager.MasterUpdatedTime = string.Empty;
	}

	/// <summary>
	/// Copies the file database into the memory connection in two passes: first the schema, then
	/// the rows. The rows can only be inserted once the tables exist in memory. All the work
	/// happens in the first step of the coroutine.
	/// </summary>
	public static IEnumerator ExtractDBIntoMemory()
	{
		// DB to Mem
		DBManager load_db_manager = file_db_manager;
		// Reads the sql column of sqlite_master for every schema object whose name does not start
		// with "sqlite_". This covers tables and any indexes, views or triggers, while SQLite's
		// own internal objects, such as automatic indexes, are filtered out.
		List<Hashtable> table_structures = load_db_manager.Select ("SELECT sql FROM sqlite_master WHERE name NOT LIKE 'sqlite_%';");
		// Each row is one schema object, returned as a Hashtable that holds the single selected
		// column.
		foreach (Hashtable table_structure in table_structures)
		{
			// The loop goes over the keys instead of reading a fixed key, so it picks up the one
			// sql value whatever key name Select uses.
			foreach (string key in table_structure.Keys)
			{
				// Runs the original CREATE text on the memory connection, so the in-memory tables
				// get exactly the same column names and order as the file's tables.
				memory_db_manager.Create ((string)table_structure [key]);
			}
		}

		// Only type='table' rows are copied. Indexes created by the earlier pass are filled
		// automatically by SQLite as rows are inserted.
		List<Hashtable> table_list = load_db_manager.Select ("SELECT name FROM sqlite_master WHERE type='table' AND name NOT LIKE 'sqlite_%';");
		// The file database is attached to the memory connection under the schema name "file" so
		// that one statement can read from both. Single quotes in the path are doubled to keep the
		// SQL string literal intact, so a path containing O'Neil becomes O''Neil.
		memory_db_manager.NonQuery ("ATTACH DATABASE '" + GameManager.GetApplicationDBPath().Replace ("'", "''") + "' AS [file];");
		foreach (Hashtable table in table_list)
		{
			// Builds, for example, "INSERT INTO main.m_character SELECT * FROM file.m_character;".
			// SELECT * lines up only because the memory table was created from the file table's
			// own SQL, so the column order matches.
			string sql = "INSERT INTO main." + (string)table ["name"] + " SELECT * FROM file." + (string)table ["name"] + ";";
			// One INSERT...SELECT is run per table, with null passed as the second argument to
			// Insert.
			memory_db_manager.Insert (sql, null);
		}
		// The file database is detached once all tables are copied, so the memory connection no
		// longer holds the disk file before Close releases the file connection.
		memory_db_manager.NonQuery("DETACH DATABASE file;");

		// Nothing is yielded before this, so a single MoveNext call runs the whole copy.
		yield break;
	}

	/// <summary>
	/// Returns only the drop-and-recreate part of the table list, which is what an upgrade
	/// rebuilds.
	/// </summary>
	static List<string> GetAlternateStatementList()
	{
		// first_flag set to false skips the eight tables that are created only on a first run.
		List<string> statement_list = GetCreateStatementList(false);

		return statement_list;
	}

	/// <summary>
	/// Produces the ordered DDL for every table. When first_flag is true, it starts with eight
	/// CREATE IF NOT EXISTS statements that have no DROP. After that come DROP/CREATE pairs for the
	/// master, player and quest tables. The list is built fresh on every call and is never empty.
	/// </summary>
	static List<string> GetCreateStatementList(bool first_flag = true)
	{
		// 初回のみ作成するテーブル
		List<string> statement_list = new List<string>();
		// These tables have no DROP, so an existing table with data is kept as it is. A changed
		// column list here has no effect on a database where the table already exists.
		if(first_flag)
		{
			// The setting and status tables come first in the list. CreateTables writes initial
			// rows into them after the commit.
			statement_list.Add (Statement_T_Application_Setting ());
			statement_list.Add (Statement_T_Application_Status ());
			statement_list.Add (Statement_T_Asset_Version ());
			statement_list.Add (Statement_T_Player_Purchase ());
			statement_list.Add (Statement_Quest_Stage ());
			statement_list.Add (Statement_M_Scenario_List ());
			statement_list.Add (Statement_T_Tutorial_Progress ());
			statement_list.Add (Statement_T_Tutorial_Sub ());

		}


		//-----------------------------------------------------------
		// マスターデータ
		//-----------------------------------------------------------
		statement_list.Add (StatementDropTable ("basic_information"));
		// Pattern used from here on: StatementDropTable with the literal table name, then the
		// builder whose CREATE names that same table. The two names must be kept identical, or the
		// old table survives and the CREATE IF NOT EXISTS keeps its old layout.
		statement_list.Add (Statement_Basic_Information ());

		statement_list.Add (StatementDropTable ("m_application_language"));
		statement_list.Add (Statement_M_Application_Language ());

		statement_list.Add (StatementDropTable ("m_asset_version"));
		// m_asset_version is rebuilt on every run, while the similar t_asset_version in the
		// first-run group is kept.
		statement_list.Add (Statement_M_Asset_Version ());

		statement_list.Add (StatementDropTable ("m_character"));
		// m_character and the skill tables that follow are linked only by matching TEXT id
		// columns. No FOREIGN KEY clauses are declared, so the drop order between them does not
		// matter.
		statement_list.Add (Statement_M_Character ());

		statement_list.Add (StatementDropTable ("m_character_special"));
		statement_list.Add (Statement_M_Character_Special ());

		statement_list.Add (StatementDropTable ("m_tips"));
		statement_list.Add (Statement_M_Tips ());

		statement_list.Add (StatementDropTable ("m_series"));
		statement_list.Add (Statement_M_Series ());

		statement_list.Add (StatementDropTable ("m_character_active_skill"));
		statement_list.Add (Statement_M_Character_Active_Skill ());

		statement_list.Add (StatementDropTable ("m_character_active_skill_effect_set"));
		statement_list.Add (Statement_M_Character_Active_Skill_Effect_Set ());

		statement_list.Add (StatementDropTable ("m_character_active_skill_effect"));
		statement_list.Add (Statement_M_Character_Active_Skill_Effect ());

		statement_list.Add (StatementDropTable ("m_character_passive_skill"));
		statement_list.Add (Statement_M_Character_Passive_Skill ());

		statement_list.Add (StatementDropTable ("m_character_passive_skill_set"));
		statement_list.Add (Statement_M_Character_Passive_Skill_Set ());

		statement_list.Add (StatementDropTable ("m_character_passive_skill_effect"));
		statement_list.Add (Statement_M_Character_Passive_Skill_Effect ());

		statement_list.Add (StatementDropTable ("m_character_unique_evolution"));
		statement_list.Add (Statement_M_Character_Unique_Evolution ());

		statement_list.Add (StatementDropTable ("m_character_grow"));
		// m_character_grow is paired with the three grow-type columns of m_character by value
		// only, and nothing enforces the link.
		statement_list.Add (Statement_M_Character_Grow ());

		statement_list.Add (StatementDropTable ("m_character_attack_range"));
		statement_list.Add (Statement_M_Character_Attack_Range ());

		statement_list.Add (StatementDropTable ("m_character_position_template"));
		statement_list.Add (Statement_M_Character_Position_Template ());

		statement_list.Add (StatementDropTable ("m_accessory"));
		statement_list.Add (Statement_M_Accessory ());

		statement_list.Add (StatementDropTable ("m_ingredient"));
		statement_list.Add (Statement_M_Ingredient ());

		statement_list.Add (StatementDropTable ("m_recipe_set"));
		statement_list.Add (Statement_M_Recipe_Set ());

		statement_list.Add (StatementDropTable ("m_recipe_detail"));
		statement_list.Add (Statement_M_Recipe_Detail ());

		statement_list.Add (StatementDropTable ("m_common_set"));
		statement_list.Add (Statement_M_Common_Set ());

		statement_list.Add (StatementDropTable ("m_scenario"));
		statement_list.Add (Statement_M_Scenario ());

		statement_list.Add (StatementDropTable ("m_help_information"));
		// The drop name m_help_information matches the table created by Statement_M_Help, even
		// though the two names differ in form.
		statement_list.Add (Statement_M_Help ());
		
		
		
		
		//-----------------------------------------------------------
		// プレイヤーデータ
		//-----------------------------------------------------------
		statement_list.Add (StatementDropTable ("t_player"));
		// The player tables are also dropped and recreated, so an upgrade clears player,
		// owned-character, deck and item rows kept in this file.
		statement_list.Add (Statement_T_Player ());

		statement_list.Add (StatementDropTable ("t_player_character"));
		statement_list.Add (Statement_T_Player_Character ());

		statement_list.Add (StatementDropTable ("t_player_deck"));
		statement_list.Add (Statement_T_Player_Deck ());

		statement_list.Add (StatementDropTable ("t_player_item"));
		statement_list.Add (Statement_T_Player_Item ());		
		
		
		//-----------------------------------------------------------
		// クエストマスターデータ
		//-----------------------------------------------------------
		statement_list.Add (StatementDropTable ("quest_world"));
		// The quest world, area and list tables follow. Their start_at and end_at values are
		// stored as TEXT.
		statement_list.Add (Statement_Quest_World ());

		statement_list.Add (StatementDropTable ("quest_area"));
		statement_list.Add (Statement_Quest_Area ());

		statement_list.Add (StatementDropTable ("quest_list"));
		statement_list.Add (Statement_Quest_List ());        
		
		statement_list.Add (StatementDropTable ("m_quest_bonus"));
		statement_list.Add (Statement_M_Quest_Bonus ());
		
		statement_list.Add (StatementDropTable ("m_quest"));
		statement_list.Add (Statement_M_Quest ());

		statement_list.Add (StatementDropTable ("t_quest_player_character"));
		// t_quest_player_character is rebuilt with the same column list as t_player_character.
		statement_list.Add (Statement_T_Quest_Player_Character ());

		statement_list.Add (StatementDropTable ("t_support_character"));
		statement_list.Add (Statement_T_Support_Character ());

		statement_list.Add (StatementDropTable ("quest_floor_list"));
		// The builder named Statement_Quest_Invoke_List creates quest_floor_list, the name dropped
		// just above.
		statement_list.Add (Statement_Quest_Invoke_List ());

		statement_list.Add (StatementDropTable ("t_enemy_character"));
		statement_list.Add (Statement_T_Enemy_Character ());


		//-----------------------------------------------------------
		// クエストデータ
		//-----------------------------------------------------------

		// 進行ステータス ワールド毎
		statement_list.Add (StatementDropTable ("world_status"));
		// The progress-status tables form a chain: world_status, then area_status keyed by
		// world_id, then quest_status keyed by area_id. The link is by TEXT id values only.
		statement_list.Add (Statement_World_Status ());

		// 進行ステータス エリア毎
		statement_list.Add (StatementDropTable ("area_status"));
		statement_list.Add (Statement_Area_Status ());

		// 進行ステータス クエスト毎
		statement_list.Add (StatementDropTable ("quest_status"));
		statement_list.Add (Statement_Quest_Status ());

		// クエストのチーム毎
		statement_list.Add (StatementDropTable ("quest_team"));
		// quest_team, quest_player and quest_character are linked through team_id and player_id
		// columns.
		statement_list.Add (Statement_Quest_Team ());

		// クエストのプレイヤー毎
		statement_list.Add (StatementDropTable ("quest_player"));
		statement_list.Add (Statement_Quest_Player ());

		// クエストのキャラクター毎
		statement_list.Add (StatementDropTable ("quest_character"));
		statement_list.Add (Statement_Quest_Character ());

		// クエストチーム毎のデータ管理用
		statement_list.Add (StatementDropTable ("quest_team_data"));
		// quest_team_data holds team, player and character id triples. It has no constraints, so
		// duplicate rows are possible.
		statement_list.Add (Statement_Quest_Team_Data ());

		// 進行ステータス クエストチーム毎 | Teamモデル用
		statement_list.Add (StatementDropTable ("quest_team_status"));
		statement_list.Add (Statement_Quest_Team_Status ());

		// 進行ステータス プレイヤー毎 | Playerモデル用
		statement_list.Add (StatementDropTable ("quest_player_status"));
		// Statement_Player_Status creates quest_player_status, the name that is dropped here.
		statement_list.Add (Statement_Player_Status ());

		// キャラクター途中データ
		statement_list.Add (StatementDropTable ("quest_character_data"));
		// quest_character_data is the widest table in the list.
		statement_list.Add (Statement_Quest_Character_Data ());

		// クエストキャラクターの変形リスト | QuestTransform用
		statement_list.Add (StatementDropTable ("quest_transform_list"));
		statement_list.Add (Statement_Quest_Transform_List ());

		// クエストのデッキ情報 | DeckInformation用
		statement_list.Add (StatementDropTable ("quest_deck"));
		statement_list.Add (Statement_Quest_Deck ());

		// 作戦情報
		statement_list.Add (StatementDropTable ("quest_tactics"));
		statement_list.Add (Statement_Quest_Tactics ());

		// 作戦詳細情報
		statement_list.Add (StatementDropTable ("quest_tactics_detail"));
		statement_list.Add (Statement_Quest_Tactics_Detail ());

		// 作戦置き換え文
		statement_list.Add (StatementDropTable ("quest_tactics_change"));
		// The three quest_tactics tables are connected through detail_id and tactics_change_id
		// text values.
		statement_list.Add (Statement_Quest_Tactics_Change ());







		// 解析結果からのAI文字列
		statement_list.Add (StatementDropTable ("t_character_ai"));
		// The last three tables (AI, drops, book) are also in the drop-and-recreate group, so
		// t_player_book rows are cleared on an upgrade too.
		statement_list.Add (Statement_T_Character_Ai ());

		// キャラクタードロップ情報
		statement_list.Add (StatementDropTable ("t_quest_character_drop"));
		statement_list.Add (Statement_T_Quest_Character_Drop ());
		
		// 図鑑
		statement_list.Add (StatementDropTable ("t_player_book"));
		statement_list.Add (Statement_T_Player_Book ());

		// The returned order is the order in which the statements run inside the caller's
		// transaction.
		return statement_list;
	}

	/// <summary>
	/// Returns a DROP for the given name. IF EXISTS turns it into a no-op on a fresh database, so
	/// the first-run path can use the same pairs as an upgrade.
	/// </summary>
	static string StatementDropTable (string _table_name)
	{
		// The name is joined into the SQL without quoting. Each caller in this class passes a
		// fixed literal.
		string statement_delete = "DROP TABLE IF EXISTS " + _table_name + ";";
		return statement_delete;
	}

	//-----------------------------------------------------------
	static string Statement_T_Application_Setting (){
		// First-run table. INTEGER PRIMARY KEY makes id the rowid alias, so SQLite assigns it when
		// a row is inserted with id NULL. The three settings are stored as TEXT.
		string str_statement = @"
			CREATE TABLE IF NOT EXISTS t_application_setting
			(
				id           INTEGER PRIMARY KEY,
				bgm_setting  TEXT,
				se_setting   TEXT,
				push_setting TEXT
			);
		";

		return str_statement;
	}

	static string Statement_T_Application_Status (){
		// First-run status row store. It has columns for the table version, a device identifier
		// and master_data_last_updated_at, and it is never dropped by an upgrade.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS t_application_status
			(
				id                            INTEGER PRIMARY KEY,
                table_version                 TEXT,
                universally_unique_identifier TEXT,
				game_start_status             TEXT,
				multi_device_register_type    TEXT,
				confirm_user_policy_status    TEXT,
				confirm_prologue_status  	  TEXT,
				application_utc_time_stamp    TEXT,
				master_data_last_updated_at   TEXT
			);
		";

		// The verbatim string keeps its leading newlines and indentation, which SQLite ignores
		// when it parses the statement.
		return str_statement;
	}

	static string Statement_T_Asset_Version (){
		// First-run table that shares asset_type, asset_id and asset_version with m_asset_version,
		// but has asset_status instead of updated_at.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS t_asset_version
			(
				id                     INTEGER PRIMARY_KEY,
				asset_type             INTEGER,
				asset_id               TEXT,
				asset_version          INTEGER,
				asset_status           INTEGER
			);
		";

		return str_statement;
	}

	// 購入履歴テーブル
	static string Statement_T_Player_Purchase() {
		// Purchase history is in the first-run group, so its rows are kept across schema upgrades.
		// Receipt and signature data are stored as TEXT.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS t_player_purchase
			(
				id                          INTEGER PRIMARY KEY,
				history_id                  TEXT,
				type                        INTEGER,
				product_id                  TEXT,
				receipt                     TEXT,
				signeture                   TEXT,
				status                      INTEGER,
				state                       INTEGER,
				completion_flag             INTEGER,
				server_time                 TEXT,
				updated_at                  TEXT
			);		
		";

		return str_statement;
	}

	// クエストステージテーブル m_quest_stage とは別の管理テーブル
	static string Statement_Quest_Stage()
	{
		// quest_stage is created only on a first run and kept on upgrades. Both its stage_id and
		// status are TEXT.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS quest_stage
			(
				id INTEGER PRIMARY KEY,
				stage_id TEXT,
				status TEXT
			);
		";

		return str_statement;
	}

	// シナリオリスト
	static string Statement_M_Scenario_List()
	{
		// The scenario list is kept across upgrades, so read_status values stay, while m_scenario,
		// which holds the content, is rebuilt each time.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS m_scenario_list
			(
				id               INTEGER PRIMARY KEY,
				scenario_list_id TEXT,
				type             INTEGER,
				function_id      TEXT,
				target_id        TEXT,
				order_type       INTEGER,
				repeat_flg       INTEGER,
				name             TEXT,
				description      TEXT,
				read_status      INTEGER
			);
		";

		return str_statement;
	}

	// チュートリアルタイミング管理
	static string Statement_T_Tutorial_Progress()
	{
		// Here tutorial_id, not id, is the INTEGER PRIMARY KEY and rowid alias. The columns
		// declared as int get INTEGER affinity under SQLite's type rules, because the type name
		// contains "INT".
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS t_tutorial_progress
			(
				tutorial_id INTEGER PRIMARY KEY,
				tutorial_phase_id int,
				tutorial_scene_name TEXT,
				phase_end int,
				scene_end int,
				tutorial_data TEXT
			);
		";

		return str_statement;
	}

	// サブリスト サブのメッセージ管理
	static string Statement_T_Tutorial_Sub()
	{
		// Kept across upgrades along with t_tutorial_progress. The two tables share the
		// tutorial_scene_name column.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS t_tutorial_sub
			(
				id INTEGER PRIMARY KEY,
				tutorial_scene_name TEXT,
				tutorial_phase int
			);
		";

		return str_statement;
	}

	//-----------------------------------------------------------
	//-----------------------------------------------------------
	// マスターデータ

	// 基礎データ
	static string Statement_Basic_Information(){
		// A single-row style master table in which every value, including the version and limits,
		// is stored as TEXT.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS basic_information
			(
				id                         INTEGER PRIMARY KEY,
				character_expand_limit     TEXT,
				accessory_expand_limit     TEXT,
				evolution_need_gold        TEXT,
                judging_version            TEXT,
                evolution_status_up_attack TEXT,
                evolution_status_up_hp     TEXT,
                evolution_status_up_speed  TEXT,
                store_url                  TEXT
			);
		";

		return str_statement;
	}

	static string Statement_M_Application_Language (){
		// Language strings are keyed by application_language_key and application_language_type. No
		// uniqueness constraint is declared on them.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS m_application_language
			(
			    id                        INTEGER PRIMARY KEY,
			    application_language_id   TEXT,
			    application_language_type INTEGER,
			    application_language_key  TEXT,
			    application_language_text TEXT
			);
		";

		return str_statement;
	}
	static string Statement_M_Asset_Version (){
		// Rebuilt on every upgrade. It has an updated_at TEXT column where the first-run
		// t_asset_version has asset_status.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS m_asset_version
			(
				id                     INTEGER PRIMARY_KEY,
				asset_type             INTEGER,
				asset_id               TEXT,
				asset_version          INTEGER,
				updated_at             TEXT
			);
		";

		return str_statement;
	}

	// キャラクターテーブル
	static string Statement_M_Character()
	{
		// Declared column types give affinity only. The hp, atk, cost and sell values here are
		// TEXT, so numeric strings stored in them compare as text in SQL unless cast, for example
		// '9' > '10'.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS m_character
			(
				id                              INTEGER PRIMARY KEY,
				character_id                    TEXT,
				character_name                  TEXT,
				character_description           TEXT,
				character_attribute             INTEGER,
				character_attribute_rank        INTEGER,
				character_attribute_group       INTEGER,
				character_next_attribute_group  INTEGER,
				character_rarity                INTEGER,
				character_min_lv                INTEGER,
				character_max_lv                INTEGER,
				character_min_hp                TEXT,
				character_max_hp                TEXT,
				character_min_atk               TEXT,
				character_max_atk               TEXT,
				character_speed                 INTEGER,
				character_lv_grow_type          INTEGER,
				character_hp_grow_type          INTEGER,
				character_atk_grow_type         INTEGER,
				character_cost                  TEXT,
				character_active_skill_id       TEXT,
				character_passive_skill_id      TEXT,
				character_series_id             TEXT,
				character_atk_range_set_id      TEXT,
				character_evolute_tension       INTEGER,
				character_evolution_flg         TEXT,
				character_atk_hit_effect_id     TEXT,
				character_sell_base             TEXT,
				character_elaboration_base      TEXT,
				character_equip_max             INTEGER,
				created_at                      TEXT,
				updated_at                      TEXT
			);
		";

		return str_statement;
	}

	// キャラクター特殊情報
	static string Statement_M_Character_Special()
	{
		// val1 and val2 are generic TEXT slots for each character_type. What they mean depends on
		// the code that reads them.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS m_character_special
			(
				id                              INTEGER PRIMARY KEY,
				character_id                    TEXT,
                character_type                  TEXT,
                val1                            TEXT,
                val2                            TEXT
			);
		";

		return str_statement;
	}

	// TIPS 情報
	static string Statement_M_Tips()
	{
		// Two image columns are stored as TEXT, alongside the layout and type columns.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS m_tips
			(
				id                         INTEGER PRIMARY KEY,
				tips_id                    TEXT,
				tips_type                  TEXT,
                tips_name                  TEXT,
                tips_description           TEXT,
                tips_layout                TEXT,
                tips_img1                  TEXT,
                tips_img2                  TEXT
			);
		";

		return str_statement;
	}

	static string Statement_M_Series()
	{
		// Joined by value to character_series_id in m_character.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS m_series
			(
				id                         INTEGER PRIMARY KEY,
				series_id                  TEXT,
				series_name                TEXT,
                series_description         TEXT
			);
		";

		return str_statement;
	}

	// アクティブスキルテーブル
	static string Statement_M_Character_Active_Skill()
	{
		// Active skill master. character_active_skill_effect_set_id points into
		// m_character_active_skill_effect_set by value.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS m_character_active_skill
			(
                id                                        INTEGER PRIMARY KEY,
                character_active_skill_id                 TEXT,
                character_active_skill_name               TEXT,
                character_active_skill_description        TEXT,
                character_active_skill_lv_up_type         INTEGER,
                character_active_skill_need_tension       INTEGER,
                character_active_skill_disp_effect_id     TEXT,
                character_active_skill_sound_effect_id    TEXT,
                character_active_skill_effect_set_id      TEXT,
                character_active_skill_target_type        INTEGER,
                character_active_skill_atk_type           INTEGER,
                character_active_skill_range_radius       INTEGER,
                character_active_skill_range_radian       INTEGER,
                character_active_skill_effect_radius      INTEGER,
                character_active_skill_effect_value       INTEGER,
                character_active_skill_max_lv             INTEGER
			);
		";

		return str_statement;
	}
	
	// アクティブスキルエフェクトセットテーブル
	static string Statement_M_Character_Active_Skill_Effect_Set()
	{
		// A mapping table in which one set id can appear on many rows, each naming one effect id.
		// This gives a one-to-many link with no constraint on it.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS m_character_active_skill_effect_set
			(
                id                                        INTEGER PRIMARY KEY,
                character_active_skill_effect_set_id      TEXT,
                character_active_skill_effect_id          TEXT
			);
		";

		return str_statement;
	}

	// アクティブスキルエフェクトテーブル
	static string Statement_M_Character_Active_Skill_Effect()
	{
		// Numeric effect parameters are INTEGER here, unlike the passive effect table, where
		// condition_attribute is TEXT.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS m_character_active_skill_effect
			(
				id INTEGER PRIMARY KEY,
                character_active_skill_effect_id                   TEXT,
                character_active_skill_effect_type                 INTEGER,
                character_active_skill_effect_condition_type       INTEGER,
                character_active_skill_effect_condition_attribute  INTEGER,
                character_active_skill_effect_condition_bad_status INTEGER,
                character_active_skill_effect_condition_reserve    INTEGER,
                character_active_skill_effect_rate                 INTEGER,
                character_active_skill_effect_target_flg           INTEGER,
                character_active_skill_effect_target_status        INTEGER,
                character_active_skill_effect_target_bad_status    INTEGER,
                character_active_skill_effect_trun_num             INTEGER,
                character_active_skill_effect_val                  INTEGER,
                character_active_skill_effect_reserve1             INTEGER,
                character_active_skill_effect_reserve2             INTEGER,
                character_active_skill_effect_lv                   INTEGER
			);
		";

		return str_statement;
	}
	
	// パッシブスキルテーブル
	static string Statement_M_Character_Passive_Skill()
	{
		// The passive skill master links to its effect list through
		// character_passive_skill_set_id.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS m_character_passive_skill
			(
				id                                  INTEGER PRIMARY KEY,
				character_passive_skill_id          TEXT,
				character_passive_skill_name        TEXT,
				character_passive_skill_description TEXT,
				character_passive_skill_set_id      TEXT
			);
		";

		return str_statement;
	}
	
	// パッシブセットスキルテーブル
	static string Statement_M_Character_Passive_Skill_Set()
	{
		// Set-to-effect mapping for passive skills, with the same shape as the active effect set
		// table.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS m_character_passive_skill_set
			(
				id                                INTEGER PRIMARY KEY,
				character_passive_skill_set_id    TEXT,
				character_passive_skill_effect_id TEXT
			);
		";

		return str_statement;
	}
	
	// パッシブスキルエフェクトテーブル
	static string Statement_M_Character_Passive_Skill_Effect()
	{
		// character_passive_skill_effect_condition_attribute is TEXT, while its active counterpart
		// is INTEGER.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS m_character_passive_skill_effect
			(
				id INTEGER PRIMARY KEY,
                character_passive_skill_effect_id                   TEXT,
                character_passive_skill_effect_type                 INTEGER,
                character_passive_skill_effect_condition_type       INTEGER,
                character_passive_skill_effect_condition_attribute  TEXT,
                character_passive_skill_effect_condition_bad_status INTEGER,
                character_passive_skill_effect_condition_reserve    INTEGER,
                character_passive_skill_effect_target_type          INTEGER,
                character_passive_skill_effect_target_status        INTEGER,
                character_passive_skill_effect_target_bad_status    INTEGER,
                character_passive_skill_effect_on_stage_flg         INTEGER,
                character_passive_skill_effect_live_enable_flg      INTEGER,
                character_passive_skill_effect_rate                 INTEGER,
                character_passive_skill_effect_val                  INTEGER,
                character_passive_skill_effect_val_reserve1         INTEGER,
                character_passive_skill_effect_val_reserve2         INTEGER
			);
		";

		return str_statement;
	}
	
	// キャラクター進化テーブル
	static string Statement_M_Character_Unique_Evolution()
	{
		// The two source character ids are INTEGER here, while character ids elsewhere are TEXT.
		// Comparing them with TEXT ids in SQL depends on SQLite affinity conversion.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS m_character_unique_evolution
			(
				id INTEGER PRIMARY KEY,
				unique_evolution_id TEXT,
				unique_evolution_result_character_id TEXT,
				unique_evolution_source_character_id_1 INTEGER,
				unique_evolution_source_character_id_2 INTEGER,
				unique_evolution_need_gold INTEGER
			);
		";

		return str_statement;
	}

	// キャラクターの成長情報テーブル
	static string Statement_M_Character_Grow()
	{
		// The coefficients are stored as TEXT and the experience values as INTEGER.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS m_character_grow
			(
				id INTEGER PRIMARY KEY,
				character_grow_calculate_type INTEGER,
				character_grow_offset_exp INTEGER,
				character_grow_base_exp INTEGER,
				character_grow_coefficient_1 TEXT,
				character_grow_coefficient_2 TEXT
			);
		";

		return str_statement;
	}

	// キャラクター攻撃範囲テーブル
	static string Statement_M_Character_Attack_Range()
	{
		// Several rows can share one character_atk_range_set_id, which is the value m_character
		// refers to.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS m_character_attack_range
			(
				id                              INTEGER PRIMARY KEY,
				character_atk_range_set_id      TEXT,
				character_atk_range_type        INTEGER,
				character_contact_angle         INTEGER,
				character_contact_range         INTEGER,
				character_atk_range_target_type INTEGER
			);
		";

		return str_statement;
	}

	// キャラクター配置テンプレートテーブル
	static string Statement_M_Character_Position_Template()
	{
		// The x, y and z coordinates are INTEGER, and the rows are grouped by template id and
		// ordered by character_position_set_order.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS m_character_position_template
			(
				id INTEGER PRIMARY KEY,
				character_position_template_id TEXT,
				character_position_set_order INTEGER,
				character_position_x INTEGER,
				character_position_y INTEGER,
				character_position_z INTEGER
			);
		";

		return str_statement;
	}

	// アクセサリーテーブル
	static string Statement_M_Accessory()
	{
		// Accessories refer to the passive skill sets through accessory_passive_skill_set_id.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS m_accessory
			(
				id INTEGER PRIMARY KEY,
				accessory_id TEXT,
				accessory_name TEXT,
				accessory_description TEXT,
				accessory_rarity INTEGER,
				accessory_passive_skill_set_id TEXT,
				accessory_equip_element INTEGER,
				accessory_sell_val INTEGER
			);
		";

		return str_statement;
	}

	// 素材テーブル
	static string Statement_M_Ingredient()
	{
		// The ingredient master holds rarity and sell value as INTEGER.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS m_ingredient
			(
				id                     INTEGER PRIMARY KEY,
                ingredient_id          TEXT,
                ingredient_name        TEXT,
                ingredient_description TEXT,
                ingredient_rarity      INTEGER,
                ingredient_sell_val    INTEGER
			);
		";

		return str_statement;
	}

	// レシピ設定テーブル
	static string Statement_M_Recipe_Set()
	{
		// A recipe set row gives a result object and a gold cost. Its inputs are in
		// m_recipe_detail under the same recipe_set_id.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS m_recipe_set
			(
				id                                INTEGER PRIMARY KEY,
                recipe_set_id                     TEXT,
                recipe_set_lv                     INTEGER,
                recipe_set_result_object_category INTEGER,
                recipe_set_result_id              TEXT,
                recipe_set_cost_gold              INTEGER
			);
		";

		return str_statement;
	}

	// レシピ詳細テーブル
	static string Statement_M_Recipe_Detail()
	{
		// Each row is one source input of a recipe set, and the source count is an INTEGER.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS m_recipe_detail
			(
				id                                   INTEGER PRIMARY KEY,
				recipe_set_id                        TEXT,				 
				recipe_detail_source_object_category INTEGER,
				recipe_detail_source_id              TEXT,
				recipe_detail_source_num             INTEGER
			);
		";

		return str_statement;
	}

	// 共通セットテーブル
	static string Statement_M_Common_Set()
	{
		// A generic ordered set: rows with the same common_set_id are ordered by common_set_order.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS m_common_set
			(
                id                 INTEGER PRIMARY KEY,
                common_set_id      TEXT,
                common_set_order   INTEGER,
                common_set_item_id TEXT
			);
		";

		return str_statement;
	}

	// シナリオテーブル
	static string Statement_M_Scenario ()
	{
		// Scenario rows are grouped by scenario_list_id, the same id used in the first-run
		// m_scenario_list.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS m_scenario
			(
				id               INTEGER PRIMARY KEY,
				scenario_list_id TEXT,
				scenario_order   INTEGER,
				name             TEXT,
				content          TEXT
			);
		";

		return str_statement;
	}

	static string Statement_M_Help()
	{
		// The help entries are ordered within a category by sequence_no.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS m_help_information
			(
				id                             INTEGER PRIMARY KEY,
				help_information_category_id   INTEGER,
				help_information_category_name TEXT,
				sequence_no                    INTEGER,
				name                           TEXT,
				content                        TEXT
			);
		";

		return str_statement;
	}

	//-----------------------------------------------------------
	//-----------------------------------------------------------
	// プレイヤーデータ

	// プレイヤー情報テーブル
	static string Statement_T_Player()
	{
		// The player row, with currency, stamina and count fields as INTEGER. Because the table is
		// dropped on upgrade, its rows must be written again afterwards.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS t_player
			(
                id                               INTEGER PRIMARY KEY,
			    player_id                        TEXT,
                player_name                      TEXT,
                player_lv                        INTEGER,
                player_exp                       INTEGER,
                player_gold                      INTEGER,
                player_gacha_point               INTEGER,
                player_karma                     INTEGER,
                player_crystal                   INTEGER,
                player_crystal_charge            INTEGER,
                player_crystal_free              INTEGER,
                player_max_stamina               INTEGER,
                player_max_friend                INTEGER,
                player_max_item                  INTEGER,
                player_max_character             INTEGER,
                player_cost                      INTEGER,
                player_leader_character_id       TEXT,
                player_last_login_time           TEXT,
                player_comment                   TEXT,
                player_trophy_id                 TEXT,
                player_is_adult                  INTEGER,
                player_stamina_val               INTEGER,
                player_stamina_recovery_time     INTEGER,
                player_stamina_all_recovery_time INTEGER,
                player_gift_count                INTEGER,
                player_friend_gift_count         INTEGER,
                player_friend_requested_count    INTEGER,
                player_is_today_login            INTEGER,
                player_clone_character_id        TEXT
			);
		";

		return str_statement;
	}

	// プレイヤー所持キャラクターテーブル
	static string Statement_T_Player_Character()
	{
		// Owned characters. Level, exp, hp and atk are TEXT, while the additions and sell values
		// are INTEGER.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS t_player_character
			(
				id                        INTEGER PRIMARY KEY,
				player_id                 TEXT,
				player_character_id       TEXT,
				character_id              TEXT,
				character_attribute       INTEGER,
				character_lv              TEXT,
				character_exp             TEXT,
				character_hp              TEXT,
				character_atk             TEXT,
				character_skill_lv        INTEGER,
				character_hp_addition     INTEGER,
				character_atk_addition    INTEGER,
				character_lv_exp          INTEGER,
				character_next_lv_exp     INTEGER,
				character_sell_val        INTEGER,
				character_elaboration_val INTEGER,
				character_lock_flg        TEXT,
				character_clone_flg       TEXT,
				character_clone_src_cnt   INTEGER,
				character_accessory_id    TEXT
			);
		";

		return str_statement;
	}

	// プレイヤーデッキ
	static string Statement_T_Player_Deck() {
		// Deck rows are keyed by deck_no and deck_order. leader_flag is an INTEGER flag.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS t_player_deck
			(
				id INTEGER PRIMARY KEY,
				player_id TEXT,
				deck_no INTEGER,
				deck_order INTEGER,
				deck_id TEXT,
				player_character_id TEXT,
				leader_flag INTEGER
			);
		";

		return str_statement;
	}

	// プレイヤー所持アイテムテーブル
	static string Statement_T_Player_Item()
	{
		// Item counts for each player, keyed by item_type and item_id.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS t_player_item
			(
				id                        INTEGER PRIMARY KEY,
				player_id                 TEXT,
				item_type                 INTEGER,
				item_id                   TEXT,
				item_count                INTEGER
			);
		";

		return str_statement;
	}

	//-----------------------------------------------------------
	//-----------------------------------------------------------
	// クエストマスターデータ

	// ワールドテーブル
	static string Statement_Quest_World()
	{
		// World master with view_condition and exec_condition stored as TEXT.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS quest_world
			(
				id INTEGER PRIMARY KEY,
				world_id TEXT,
				name TEXT,
				description TEXT,
				start_at TEXT,
				end_at TEXT,
				view_condition TEXT,
				exec_condition TEXT
			);
		";

		return str_statement;
	}

	// エリアテーブル
	static string Statement_Quest_Area()
	{
		// Areas refer to their world through world_id, and the link is not enforced.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS quest_area
			(
				id INTEGER PRIMARY KEY,
				world_id TEXT,
				area_id TEXT,
				name TEXT,
				description TEXT,
				start_at TEXT,
				end_at TEXT,
				view_condition TEXT,
				exec_condition TEXT
			);
		";

		return str_statement;
	}

	// クエストテーブル
	static string Statement_Quest_List()
	{
		// Quest list rows keyed by stage_id and quest_id. Map size and time limit are INTEGER.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS quest_list
			(
				id INTEGER PRIMARY KEY,
				stage_id TEXT,
				quest_id TEXT,
				type INTEGER,
				name TEXT,
				description TEXT,
				start_at TEXT,
				end_at TEXT,
				stamina INTEGER,
				exp INTEGER,
				quest_lv INTEGER,
				map_id TEXT,
				clear_reward_flg INTEGER,
				bonus_need_char INTEGER,
				bonus_drop_set_id TEXT,
				clear_get_craft_set_id TEXT,
				bgm_name TEXT,
				boss_bgm_name TEXT,
				campaign TEXT,
				win_condition TEXT,
				lose_condition TEXT,
				view_condition TEXT,
				exec_condition TEXT,
				tips_id TEXT,
				size_w INTEGER,
				size_h INTEGER,
				time_limit INTEGER,
				user_clear_history INTEGER
			);
		";

		return str_statement;
	}
	
	// クエストボーナスマスタ
	static string Statement_M_Quest_Bonus()
	{
		// Keywords are case-insensitive in SQLite, so "INTEGER Primary Key" still makes id the
		// rowid alias.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS m_quest_bonus
			(
				id           INTEGER Primary Key,
				type         INTEGER,
				level        INTEGER,
				crystal      TEXT,
				multiplier   TEXT,
				material_val TEXT,
				start_at     TEXT,
				end_at       TEXT
			);		
		";

		return str_statement;
	}
		
	// クエストマスタ
	static string Statement_M_Quest()
	{
		// Unlike quest_list, every quest value column here is TEXT, including stamina, exp and
		// level.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS m_quest
			(
				id INTEGER Primary Key,
				stage_id TEXT,
				quest_id TEXT,
				quest_type INTEGER,
				quest_name TEXT,
				quest_description TEXT,
				quest_start_at TEXT,
				quest_end_at TEXT,
				quest_stamina TEXT,
				quest_exp TEXT,
				quest_lv TEXT,
				quest_map_id TEXT,
				quest_clear_reward_flg TEXT,
				quest_bonus_need_character TEXT,
				quest_bonus_drop_set_id TEXT,
				quest_clear_get_ingrediant_set_id TEXT,
				quest_bgm_name TEXT,
				quest_boss_bgm_name TEXT,
				quest_campaign TEXT,
				quest_win_condition TEXT,
				quest_lose_condition TEXT,
				quest_condition TEXT,
				quest_size_width TEXT,
				quest_size_height TEXT,
				quest_time_limit TEXT,
				quest_player_clear_history TEXT
			);
		";

		return str_statement;
	}

	// クエスト時使用プレイヤーキャラクター情報
	static string Statement_T_Quest_Player_Character()
	{
		// Same columns as t_player_character, kept as a separate table that is rebuilt on upgrade.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS t_quest_player_character
			(
				id                        INTEGER PRIMARY KEY,
				player_id                 TEXT,
				player_character_id       TEXT,
				character_id              TEXT,
				character_attribute       INTEGER,
				character_lv              TEXT,
				character_exp             TEXT,
				character_hp              TEXT,
				character_atk             TEXT,
				character_skill_lv        INTEGER,
				character_hp_addition     INTEGER,
				character_atk_addition    INTEGER,
				character_lv_exp          INTEGER,
				character_next_lv_exp     INTEGER,
				character_sell_val        INTEGER,
				character_elaboration_val INTEGER,
				character_lock_flg        TEXT,
				character_clone_flg       TEXT,
				character_clone_src_cnt   INTEGER,
				character_accessory_id    TEXT
			);
		";

		return str_statement;
	}

	// 助っ人テーブル
	static string Statement_T_Support_Character()
	{
		// The columns of t_player_character plus character_get_gacha_point.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS t_support_character
			(
				id                        INTEGER PRIMARY KEY,
				player_id                 TEXT,
				player_character_id       TEXT,
				character_id              TEXT,
				character_attribute       INTEGER,
				character_lv              TEXT,
				character_exp             TEXT,
				character_hp              TEXT,
				character_atk             TEXT,
				character_skill_lv        INTEGER,
				character_hp_addition     INTEGER,
				character_atk_addition    INTEGER,
				character_lv_exp          INTEGER,
				character_next_lv_exp     INTEGER,
				character_sell_val        INTEGER,
				character_elaboration_val INTEGER,
				character_lock_flg        TEXT,
				character_clone_flg       TEXT,
				character_clone_src_cnt   INTEGER,
				character_accessory_id 	  TEXT,
				character_get_gacha_point INTEGER
			);
		";

		return str_statement;
	}

	// 出現リストテーブル
	static string Statement_Quest_Invoke_List()
	{
		// Floor entries for each quest, ordered by floor_order. pos_1 to pos_3 and entry_val_1 to
		// entry_val_4 are TEXT slots.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS quest_floor_list
			(
				id INTEGER PRIMARY KEY,
				quest_id TEXT,
				floor_order INTEGER,
				entry_time INTEGER,
				entry_enemy_cnt INTEGER,
				pos_1 TEXT,
				pos_2 TEXT,
				pos_3 TEXT,
				direction TEXT,
				scale INTEGER,
				floor_type INTEGER,
				target_id TEXT,
				drop_set_id TEXT,
				position_template_id TEXT,
				boss_warning_type INTEGER,
				entry_type INTEGER,
				entry_val_1 TEXT,
				entry_val_2 TEXT,
				entry_val_3 TEXT,
				entry_val_4 TEXT,
				done_flag INTEGER
			);
		";

		return str_statement;
	}

	// 敵テーブル
	static string Statement_T_Enemy_Character()
	{
		// Enemy rows combine placement fields (invoke_no, set_order, position template) with a
		// full character stat block, all stored as INTEGER.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS t_enemy_character
			(
				id                            INTEGER PRIMARY KEY,
				enemy_id                      TEXT,
                invoke_no                     INTEGER,
                display_lv                    INTEGER,
				set_order                     INTEGER,
				prize_character_id            TEXT,
				drop_set_id                   TEXT,
				position_template_id          TEXT,
                character_change_ai_id        TEXT,
				character_search_range        INTEGER,
				character_search_angle        INTEGER,
                series_id                     TEXT,
                player_character_id           TEXT,
				character_id                  TEXT,
				character_name                TEXT,
				character_description         TEXT,
				character_attribute           INTEGER,
				character_attribute_group     INTEGER,
				character_attribute_rank      INTEGER,
				character_rarity              INTEGER,
				character_max_lv              INTEGER,
				character_cost                INTEGER,
				character_active_skill_id     TEXT,
				character_passive_skill_id    TEXT,
				character_atk_range_set_id    TEXT,
				character_atk_hit_effect_id   TEXT,
				character_lv                  INTEGER,				
				character_exp                 INTEGER,
				character_hp                  INTEGER,
				character_atk                 INTEGER,
				character_speed				  INTEGER,
				character_skill_lv            INTEGER,
				character_sell_val            INTEGER,
				character_elaboration_val     INTEGER,
				lock_flg                      INTEGER,
				clone_flg                     INTEGER,
				leader_flg                    INTEGER
			);
		";

		return str_statement;
	}


	//-----------------------------------------------------------
	//-----------------------------------------------------------
	// クエストデータ

	// ワールド進行ステータス
	static string Statement_World_Status()
	{
		// Per-world progress, with area_total_count and three partial counts.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS world_status
			(
				id INTEGER PRIMARY KEY,
				world_type INTEGER,
				world_id TEXT,
				world_status INTEGER,
				area_total_count INTEGER,
				area_invoke_count INTEGER,
				area_active_count INTEGER,
				area_inactive_count INTEGER
			);
		";

		return str_statement;
	}

	// エリア進行ステータス
	static string Statement_Area_Status()
	{
		// Per-area progress, with counts of the same shape as world_status.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS area_status
			(
				id INTEGER PRIMARY KEY,
				world_id TEXT,
				area_type INTEGER,
				area_id TEXT,
				area_status INTEGER,
				area_total_count INTEGER,
				area_invoke_count INTEGER,
				area_active_count INTEGER,
				area_inactive_count INTEGER
			);
		";

		return str_statement;
	}

	// クエスト進行ステータス | Questモデル用
	static string Statement_Quest_Status()
	{
		// Per-quest progress. The elapsed time and the start, stop and end times are TEXT, and the
		// team counts are INTEGER.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS quest_status
			(
				id INTEGER PRIMARY KEY,
				area_id TEXT,
				quest_type INTEGER,
				quest_id TEXT,
				quest_elapsed_time TEXT,
				quest_started_at TEXT,
				quest_stopped_at TEXT,
				quest_ended_at TEXT,
				quest_status INTEGER,
				team_total_count INTEGER,
				team_invoke_count INTEGER,
				team_active_count INTEGER,
				team_inactive_count INTEGER
			);
		";

		return str_statement;
	}

	// クエストに使われるチーム
	static string Statement_Quest_Team()
	{
		// team_type is TEXT here, while quest_team_status stores team_type as INTEGER.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS quest_team
			(
				id INTEGER PRIMARY KEY,
				team_id TEXT,
				team_type TEXT,
				team_name TEXT
			);
		";

		return str_statement;
	}

	// クエストに使われるプレイヤー
	static string Statement_Quest_Player()
	{
		// Players within a team, with photon_id and player_no stored next to the player id.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS quest_player
			(
				id INTEGER PRIMARY KEY,
				team_id TEXT,
				player_id TEXT,
				player_type INTEGER,
				player_name TEXT,
				photon_id TEXT,
				player_no INTEGER
			);
		";

		return str_statement;
	}

	// クエストに使われるキャラクター
	static string Statement_Quest_Character()
	{
		// Characters belonging to each player_id, with a TEXT quest_character_id.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS quest_character
			(
				id INTEGER PRIMARY KEY,
				player_id TEXT,
				quest_character_id TEXT,
				character_type INTEGER,
				character_name TEXT
			);
		";

		return str_statement;
	}

	// クエストのチーム情報管理
	static string Statement_Quest_Team_Data()
	{
		// Links a quest team, player and character by TEXT ids.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS quest_team_data
			(
                id INTEGER PRIMARY KEY,
                quest_team_id TEXT,
                quest_team_player_id TEXT,
                quest_team_character_id TEXT
			);
		";
	
		return str_statement;
	}

	// クエストチーム進行ステータス
	static string Statement_Quest_Team_Status()
	{
		// Per-team progress. Tension and tension stock are INTEGER, and the player counts follow
		// the same total, invoke, active and inactive pattern.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS quest_team_status
			(
				id INTEGER PRIMARY KEY,
				quest_id TEXT,
				team_type INTEGER,
				team_id TEXT,
				team_elapsed_time TEXT,
				team_started_at TEXT,
				team_stopped_at TEXT,
				team_ended_at TEXT,
				team_status INTEGER,
				team_tension INTEGER,
				team_tension_stock INTEGER,
				player_total_count INTEGER,
				player_invoke_count INTEGER,
				player_active_count INTEGER,
				player_inactive_count INTEGER
			);
		";

		return str_statement;
	}

	// プレイヤー進行ステータス プレイヤー毎のページなどで使用
	static string Statement_Player_Status()
	{
		// Per-player progress, with the same layout as quest_team_status and counts for
		// characters.
		string str_statement = @"
			
			CREATE TABLE IF NOT EXISTS quest_player_status
			(
				id INTEGER PRIMARY KEY,
				team_id TEXT,
				player_type INTEGER,
				player_id TEXT,
				player_elapsed_time TEXT,
				player_started_at TEXT,
				player_stopped_at TEXT,
				player_ended_at TEXT,
				player_status INTEGER,
				player_tension INTEGER,
				player_tension_stock INTEGER,
				character_total_count INTEGER,
				character_invoke_count INTEGER,
				character_active_count INTEGER,
				character_inactive_count INTEGER
			);
		";

		return str_statement;
	}

	// プレイヤーキャラクター途中データ
	static string Statement_Quest_Character_Data()
	{
		// The in-quest state of each character. It holds stats, position, rotation and scale as
		// TEXT, and many INTEGER flag and status columns.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS quest_character_data
			(
				id INTEGER PRIMARY KEY,
				photon_id TEXT,
				player_no INTEGER,
				invoke_no INTEGER,
				deck_id TEXT,
				deck_no INTEGER,
				deck_order INTEGER,
				team_id TEXT,
				team_type INTEGER,
				character_elapsed_time INTEGER,
				character_control_type INTEGER,
				position_template_id TEXT,
				player_id TEXT,
				player_type INTEGER,
				player_character_id TEXT,
				character_status INTEGER,
				character_started_at TEXT,
				character_stopped_at TEXT,
				character_ended_at TEXT,
				character_id TEXT,
				character_rarity INTEGER,
				character_max_lv INTEGER,
				character_cost INTEGER,
				character_skill_lv INTEGER,
				character_active_skill_id TEXT,
				character_passive_skill_id TEXT,
                character_series_id TEXT,
				character_accessory_id TEXT,
				character_attribute INTEGER,
				character_attribute_group INTEGER,
				character_attribute_rank INTEGER,
				character_name TEXT,
				character_description TEXT,
				character_lv INTEGER,
				character_exp INTEGER,
				character_hp INTEGER,
				character_atk INTEGER,
				character_speed INTEGER,
				character_search_range INTEGER,
				character_search_angle INTEGER,
				character_search_list TEXT,
				character_contact_range INTEGER,
				character_contact_angle INTEGER,
				character_attack_range_type INTEGER,
				character_contact_list TEXT,
				character_hp_addition INTEGER,
				character_atk_addition INTEGER,
				character_move_speed INTEGER,
				character_attack_control_type INTEGER,
				character_attack_time_span INTEGER,
				character_attack_hit_effect_id TEXT,
				character_first_position TEXT,
				character_quest_point INTEGER,
				evolution_base_character_id TEXT,
				evolution_material_character_id TEXT,
				evolution_elapsed_time INTEGER,
				current_hp INTEGER,
				current_atk INTEGER,
				character_action_type INTEGER,
				character_action_status INTEGER,
				character_animation_status INTEGER,
				character_new_animation_status INTEGER,
				character_evolution_status INTEGER,
				character_position TEXT,
				character_rotation TEXT,
				character_scale	TEXT,
				character_move_type	INTEGER,
				character_move_status INTEGER,
				character_move_pointer TEXT,
				character_new_move_pointer TEXT,
				character_move_positions TEXT,
				character_move_target_type INTEGER,
				character_move_target_id TEXT,
				character_attack_status INTEGER,
				contact_target_type INTEGER,
				contact_target_id TEXT,
				character_ai_type INTEGER,
				character_change_ai_id TEXT,
				character_ai_status INTEGER,
				offensive_strength_up_rate INTEGER,
				host_flag INTEGER,
				leader_flag INTEGER,
				self_flag INTEGER,
				ally_flag INTEGER,
				select_flag INTEGER,
				active_flag INTEGER,
				subsistence_flag INTEGER,
				invoke_flag INTEGER,
				clone_flag INTEGER,
				evolution_cool_time_flag INTEGER,
				evolution_reserved_flag INTEGER,
				evoluted_character_flag INTEGER,
				prize_character_id TEXT,
				drop_set_id TEXT,
				evoluted_character_list TEXT,
				character_select_status INTEGER,
				character_atk_range_type INTEGER
			);
		";

		return str_statement;
	}

	// クエストキャラクターの変形リスト
	static string Statement_Quest_Transform_List()
	{
		// Position, rotation and scale are stored as TEXT per quest_transform_id.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS quest_transform_list
			(
				id INTEGER PRIMARY KEY,
				quest_transform_id,
				position TEXT,
				rotation TEXT,
				scale TEXT
			);
		";

		return str_statement;
	}

	// クエストのデッキ情報
	static string Statement_Quest_Deck()
	{
		// Same columns as t_player_deck, kept separately for quest use.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS quest_deck
			(
				id INTEGER PRIMARY KEY,
				player_id TEXT,
				deck_no INTEGER,
				deck_order INTEGER,
				deck_id TEXT,
				player_character_id TEXT,
				leader_flag INTEGER
			);
		";

		return str_statement;
	}

	// 作戦情報
	static string Statement_Quest_Tactics()
	{
		// Tactics rows carry three TEXT values and a detail_id into quest_tactics_detail.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS quest_tactics
			(
				id INTEGER PRIMARY KEY,
				tactics_id TEXT,
				type INTEGER,
				val_1 TEXT,
				val_2 TEXT,
				val_3 TEXT,
				detail_id TEXT
			);		
		";

		return str_statement;
	}

	// 作戦詳細情報
	static string Statement_Quest_Tactics_Detail()
	{
		// Detail rows for each detail_id are ordered by sort_order and hold five TEXT values.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS quest_tactics_detail
			(
				id INTEGER PRIMARY KEY,
				detail_id TEXT,
				sort_order INTEGER,
				detail_val_1 TEXT,
				detail_val_2 TEXT,
				detail_val_3 TEXT,
				detail_val_4 TEXT,
				detail_val_5 TEXT
			);
		";

		return str_statement;
	}

	// 作戦置き換え文
	static string Statement_Quest_Tactics_Change()
	{
		// priority is TEXT, so ordering by it in SQL sorts as text, not as a number.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS quest_tactics_change
			(
				id INTEGER PRIMARY KEY,
				tactics_change_id TEXT,
				tb_name TEXT,
				search_text TEXT,
				tactics_type TEXT,
				priority TEXT
			);
		";

		return str_statement;
	}

	// -------------------------------------------------------


	// キャラクターAI
	static string Statement_T_Character_Ai()
	{
		// Puts AI change, AI set and AI detail fields in one row, with the change priority and
		// detail sort order as INTEGER.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS t_character_ai
			(
			    id                             INTEGER PRIMARY KEY,
			    character_ai_change_set_id     TEXT,
			    character_ai_change_id         TEXT,
			    character_ai_change_event      TEXT,
			    character_ai_change_criterion  TEXT,
			    character_ai_change_priority   INTEGER,
			    character_ai_set_id            TEXT,
			    character_ai_id                TEXT,
			    character_ai_value_1           TEXT,
			    character_ai_value_2           TEXT,
			    character_ai_value_3           TEXT,
			    character_ai_detail_id         TEXT,
			    character_ai_detail_sort_order INTEGER,
			    character_ai_detail_value_1    TEXT,
			    character_ai_detail_value_2    TEXT,
			    character_ai_detail_value_3    TEXT,
			    character_ai_detail_value_4    TEXT,
			    character_ai_detail_value_5    TEXT
            );
		";

		return str_statement;
	}

	// キャラクタードロップ情報
	static string Statement_T_Quest_Character_Drop()
	{
		// Drop records for each player character. The drop level is TEXT and the sum is INTEGER.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS t_quest_character_drop
			(
			    id                                             INTEGER PRIMARY KEY,
			    quest_character_drop_player_character_id       TEXT,
			    quest_character_drop_name                      TEXT,
			    quest_character_drop_description               TEXT,
			    quest_character_drop_type                      INTEGER,
			    quest_character_drop_target_id                 TEXT,
			    quest_character_drop_character_lv              TEXT,
			    quest_character_drop_disp_rare_flg             TEXT,
			    quest_character_drop_sum                       INTEGER
            );
		";

		return str_statement;
	}
	
	// 図鑑
	static string Statement_T_Player_Book()
	{
		// Book entries keyed by object category and id. player_book_date is TEXT, since SQLite has
		// no date storage class.
		string str_statement = @"

			CREATE TABLE IF NOT EXISTS t_player_book
			(
				id                          INTEGER PRIMARY KEY,
				player_book_object_category INTEGER,
				player_book_object_id       TEXT,
				player_book_max_flg         INTEGER,
				player_book_get_flg         INTEGER,
				player_book_date            TEXT
			);		
		";

		// The CREATE statement comes last in the list, after the DROP of t_player_book.
		return str_statement;
	}
}
