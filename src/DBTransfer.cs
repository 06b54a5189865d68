/*
 * Keeps one shared database manager and moves table contents between an in-memory database and the
 * application's database file. SetDBManager must run first, because every other method uses
 * dbManager; with type 2 it fills memory from storage at once through Load. The Save overloads
 * empty each target table in storage, then attach the file as schema "file" and copy the rows over
 * from main, so storage matches memory for those tables.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public static class DBTransfer
{
    public static DBManager dbManager;

    /// <summary>
    /// DBとの通信インスタンスを作成し、SQLを発行できる状態にする。当スクリプト利用時には一番初めに実行してください。
    /// _type 1：ストレージ上DB　2：メモリ上DB
    /// </summary>
    public static DBManager SetDBManager(int _type = 1)
    {
        // インスタンス生成
        dbManager = new DBManager();

        // Any value other than 1 or 2 creates the manager but sets neither its type nor its
        // filename.
        switch (_type) {
            // MEMORY DB
            case 2:
                dbManager.SetType(2);
                // Load works through the dbManager assigned just above, so it must come after the
                // assignment.
                Load();
                break;
            // HDD DB
            case 1:
                dbManager.SetType(1);
                // DBファイル名設定
                dbManager.SetFilename(GameManager.GetApplicationDBPath());
                break;
        }
        return dbManager;
    }
    /// <summary>
    /// DBとの通信インスタンスを破棄します。
    /// </summary>
    public static void ClearDBManager()
    {
        // Later calls that use dbManager need SetDBManager to run again first.
        dbManager = null;
    }
    /// <summary> メモリ上データベースをストレージ上データベースに保存する </summary>
    public static void Save()
    {
        // Lists every user table of the in-memory database; names starting with sqlite_ are
        // SQLite's internal tables and are left out.
        List<Hashtable> table_name_list = dbManager.Select("SELECT name FROM sqlite_master WHERE type='table' AND name NOT LIKE 'sqlite_%';");

        // A separate storage-type manager deletes the old rows first, so the inserts below replace
        // the data rather than add to it.
        DBManager save_db_manager = new DBManager();
        save_db_manager.SetType(1);
        foreach (var table_name in table_name_list) {
            string delete_sql_text = "DELETE FROM " + table_name["name"] + ";";
            save_db_manager.Delete(delete_sql_text);
        }

        // Single quotes in the path are doubled so it stays valid inside the SQL string literal.
        // Attaching the file lets one statement copy rows across both databases.
        dbManager.NonQuery("ATTACH DATABASE '" + GameManager.GetApplicationDBPath().Replace("'", "''") + "' AS [file];");
        foreach (var table_name in table_name_list) {
            string attache_sql_text = "INSERT INTO file." + (string)table_name["name"] + " SELECT * FROM main." + (string)table_name["name"] + ";";
            dbManager.Insert(attache_sql_text);
        }
        // SQLite rejects attaching a second database under an alias already in use, so detaching
        // lets later calls reuse the name file.
        dbManager.NonQuery("DETACH DATABASE file;");
    }
    /// <summary> メモリ上データベースをストレージ上データベースに保存する </summary>
    public static void Save(DBManager save_db_manager, List<string> table_name_list)
    {
        // The supplied manager only runs the deletes; the rows are always copied through the
        // shared dbManager into the application database file.
        foreach (var table_name in table_name_list) {
            string delete_sql_text = "DELETE FROM " + table_name + ";";
            save_db_manager.Delete(delete_sql_text);
        }

        dbManager.NonQuery("ATTACH DATABASE '" + GameManager.GetApplicationDBPath().Replace("'", "''") + "' AS [file];");
        foreach (var table_name in table_name_list) {
            string attache_sql_text = "INSERT INTO file." + table_name + " SELECT * FROM main." + table_name + ";";
            dbManager.Insert(attache_sql_text);
        }
        dbManager.NonQuery("DETACH DATABASE file;");
    }
    /// <summary> メモリ上データベースをストレージ上データベースに保存する（複数テーブル対応版）</summary>
    public static void Save(List<string> table_name_list)
    {
        // 保存先のデータベースの情報を削除するため
        DBManager save_db_manager = new DBManager();
        save_db_manager.SetType(1);
        foreach (var table_name in table_name_list) {
            string delete_sql_text = "DELETE FROM " + table_name + ";";
            save_db_manager.Delete(delete_sql_text);
        }

        // メモリ上データベースをストレージ上のデータベースにattachで複製
        dbManager.NonQuery("ATTACH DATABASE '" + GameManager.GetApplicationDBPath().Replace("'", "''") + "' AS [file];");
        foreach (var table_name in table_name_list) {
            string attache_sql_text = "INSERT INTO file." + table_name + " SELECT * FROM main." + table_name + ";";
            dbManager.Insert(attache_sql_text);
        }
        dbManager.NonQuery("DETACH DATABASE file;");
    }
    /// <summary> メモリ上データベースをストレージ上データベースに保存する（単数テーブル対応版）</summary>
    public static void Save(DBManager save_db_manager, string table_name)
    {
        // As in the list version, save_db_manager only runs the delete, and the copy goes through
        // dbManager.
        string delete_sql_text = "DELETE FROM " + table_name + ";";
        save_db_manager.Delete(delete_sql_text);

        dbManager.NonQuery("ATTACH DATABASE '" + GameManager.GetApplicationDBPath().Replace("'", "''") + "' AS [file];");
        string attache_sql_text = "INSERT INTO file." + table_name + " SELECT * FROM main." + table_name + ";";
        dbManager.Insert(attache_sql_text);
        dbManager.NonQuery("DETACH DATABASE file;");
    }
    /// <summary> メモリ上データベースをストレージ上データベースに保存する（単数テーブル対応版）</summary>
    public static void Save(string table_name)
    {
        // 保存先のデータベースの情報を削除するため
        DBManager save_db_manager = new DBManager();
        save_db_manager.SetType(1);
        string delete_sql_text = "DELETE FROM " + table_name + ";";
        save_db_manager.Delete(delete_sql_text);

        // メモリ上データベースをストレージ上のデータベースにattachで複製
        dbManager.NonQuery("ATTACH DATABASE '" + GameManager.GetApplicationDBPath().Replace("'", "''") + "' AS [file];");
        string attache_sql_text = "INSERT INTO file." + table_name + " SELECT * FROM main." + table_name + ";";
        dbManager.Insert(attache_sql_text);
        dbManager.NonQuery("DETACH DATABASE file;");
    }
    /// <summary> ストレージ上データベースをメモリ上データベースに保存する </summary>
    public static void Load()
    {
        DBManager hdd_db_manager = new DBManager();
        hdd_db_manager.SetType(1);

        // Replays each stored schema statement into memory so the tables exist before any rows are
        // copied into them.
        List<Hashtable> create_sql_text_list = hdd_db_manager.Select("SELECT sql FROM sqlite_master WHERE name NOT LIKE 'sqlite_%';");
        foreach (var create_sql_text in create_sql_text_list) {
            foreach (string key in create_sql_text.Keys) {
                dbManager.Create((string)create_sql_text[key]);
            }
        }

        List<Hashtable> insert_name_list = hdd_db_manager.Select("SELECT name FROM sqlite_master WHERE type='table' AND name NOT LIKE 'sqlite_%';");
        // ストレージ上のデータベースをメモリ上のデータベースにattachで複製
        dbManager.NonQuery("ATTACH DATABASE '" + GameManager.GetApplicationDBPath().Replace("'", "''") + "' AS [file];");
        foreach (var insert_name in insert_name_list) {
            // Rows flow the other way here, from the attached file into main.
            string attache_sql_text = "INSERT INTO main." + (string)insert_name["name"] + " SELECT * FROM file." + (string)insert_name["name"] + ";";
            dbManager.Insert(attache_sql_text); 
        }
        dbManager.NonQuery("DETACH DATABASE file;");
    }
}
