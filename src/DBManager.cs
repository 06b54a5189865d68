/*
 * Wraps a Microsoft.Data.Sqlite connection to a database file or a shared in-memory database,
 * chosen through SetType and SetFilename before opening. Every statement builds its command
 * through Command, which opens the connection on demand, joins any active transaction and turns ?
 * placeholders into numbered parameters. Select turns each row into a Hashtable keyed by column
 * name. If a call opened the connection itself, a file database is closed again afterwards.
 * Callers that need several statements or a transaction on one connection should call OpenDB or
 * BeginTransaction first and CloseDB last.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using Microsoft.Data.Sqlite;

/// <summary>
/// SQLiteデータベースとの通信クラス
/// type 1：ストレージ上DB（SetFilenameのファイル、既定はGameManager.GetApplicationDBPath()）
/// type 2：メモリ上DB（接続を開いている間だけ存在する）
/// </summary>
public class DBManager
{
	/// <summary>
	/// Shared by all instances and incremented atomically, so each opened memory database gets its
	/// own name and starts empty.
	/// </summary>
	static int memory_db_count = 0;

	int type = 1;
	string filename;
	SqliteConnection connection;
	SqliteTransaction transaction;

	public DBManager SetType (int _type)
	{
		type = _type;
		return this;
	}

	public DBManager SetFilename (string _filename)
	{
		filename = _filename;
		return this;
	}

	#region 接続

	public DBManager OpenDB ()
	{
		// A repeated OpenDB keeps the existing connection, even if the type or filename has
		// changed since.
		if (connection != null) {
			return this;
		}
		string source;
		if (type == 2) {
			// Mode=Memory だと ATTACH したファイルもメモリで開かれるため URI で指定する
			source = "Data Source=file:memory_db_" + Interlocked.Increment (ref memory_db_count) + "?mode=memory&cache=shared";
		} else {
			// Pooling is off so that closing releases the file instead of keeping the connection
			// in a pool.
			source = "Data Source=" + (filename ?? GameManager.GetApplicationDBPath ()) + ";Pooling=False";
		}
		connection = new SqliteConnection (source);
		connection.Open ();
		return this;
	}

	public void CloseDB ()
	{
		if (connection == null) {
			return;
		}
		connection.Close ();
		connection.Dispose ();
		connection = null;
		transaction = null;
	}

	public void BeginTransaction ()
	{
		OpenDB ();
		transaction = connection.BeginTransaction ();
	}

	public void CommitTransaction ()
	{
		transaction.Commit ();
		transaction = null;
	}

	public void RollbackTransaction ()
	{
		transaction.Rollback ();
		transaction = null;
	}

	#endregion

	#region SQL発行

	SqliteCommand Command (string _sql, ArrayList _argvs)
	{
		OpenDB ();
		SqliteCommand command = connection.CreateCommand ();
		command.Transaction = transaction;
		command.CommandText = _sql;
		if (_argvs != null) {
			// ? を順番に名前付きパラメータへ置き換える
			int index = 0;
			System.Text.StringBuilder sql = new System.Text.StringBuilder ();
			bool quote = false;
			// Example: "WHERE a = ? AND b = '?'" becomes "WHERE a = @p0 AND b = '?'", because a ?
			// inside single quotes is left as text.
			foreach (char c in _sql) {
				if (c == '\'') {
					quote = !quote;
				}
				if (c == '?' && !quote) {
					sql.Append ("@p" + index++);
				} else {
					sql.Append (c);
				}
			}
			command.CommandText = sql.ToString ();
			// Argument i binds to the i-th ? outside quotes.
			for (int i = 0; i < _argvs.Count; i++) {
				command.Parameters.AddWithValue ("@p" + i, ToDBValue (_argvs [i]));
			}
		}
		return command;
	}

	static object ToDBValue (object _value)
	{
		if (_value == null) {
			return DBNull.Value;
		}
		if (_value is bool) {
			// Booleans are stored as 1 or 0; types not listed here are stored as their ToString
			// text.
			return (bool)_value ? 1 : 0;
		}
		if (_value is string || _value is int || _value is long || _value is float || _value is double || _value is byte[] || _value is short || _value is decimal) {
			return _value;
		}
		return _value.ToString ();
	}

	/// <summary> 取得した値（NULLはnull、範囲内の整数はint） </summary>
	static object ToValue (object _value)
	{
		if (_value is DBNull) {
			return null;
		}
		// SQLite integers arrive as long; values within int range become int so callers can cast
		// to int, while larger ones stay long.
		if (_value is long && (long)_value >= int.MinValue && (long)_value <= int.MaxValue) {
			return (int)(long)_value;
		}
		return _value;
	}

	public int NonQuery (string _sql, ArrayList _argvs = null)
	{
		// Read before Command opens the connection, so only a connection opened by this call is
		// closed again.
		bool auto_open = connection == null;
		try {
			using (SqliteCommand command = Command (_sql, _argvs)) {
				return command.ExecuteNonQuery ();
			}
		} finally {
			AutoClose (auto_open);
		}
	}

	/// <summary> OpenDBせずに使ったファイルDBは1回ごとに閉じる（メモリDBは閉じると消えるので開いたまま） </summary>
	void AutoClose (bool _auto_open)
	{
		if (_auto_open && type == 1) {
			CloseDB ();
		}
	}

	public void Create (string _sql)
	{
		NonQuery (_sql);
	}

	public void Delete (string _sql, ArrayList _argvs = null)
	{
		NonQuery (_sql, _argvs);
	}

	/// <summary>
	/// The priority makes a call such as Insert(sql, null) pick this overload over the Hashtable
	/// and List versions; Update(sql, null) resolves the same way.
	/// </summary>
	[OverloadResolutionPriority (1)]
	public void Insert (string _sql, ArrayList _argvs = null)
	{
		NonQuery (_sql, _argvs);
	}

	[OverloadResolutionPriority (1)]
	public void Update (string _sql, ArrayList _argvs)
	{
		NonQuery (_sql, _argvs);
	}

	public List<Hashtable> Select (string _sql, ArrayList _argvs = null)
	{
		List<Hashtable> result = new List<Hashtable> ();
		bool auto_open = connection == null;
		try {
			using (SqliteCommand command = Command (_sql, _argvs))
			using (SqliteDataReader reader = command.ExecuteReader ()) {
				while (reader.Read ()) {
					Hashtable record = new Hashtable ();
					for (int i = 0; i < reader.FieldCount; i++) {
						record [reader.GetName (i)] = ToValue (reader.GetValue (i));
					}
					result.Add (record);
				}
			}
		} finally {
			AutoClose (auto_open);
		}
		return result;
	}

	#endregion

	#region テーブル操作

	/// <summary> テーブルのレコードを全て削除する </summary>
	public void ClearTable (string _table_name)
	{
		NonQuery ("DELETE FROM " + _table_name + ";");
	}

	/// <summary> テーブルの列名一覧（主キーの列名をprimary_keyに返す） </summary>
	List<string> Columns (string _table_name, out string _primary_key)
	{
		List<string> columns = new List<string> ();
		_primary_key = null;
		foreach (Hashtable column in Select ("PRAGMA table_info(" + _table_name + ");")) {
			columns.Add ((string)column ["name"]);
			// table_info lists columns in table order; the first column with a nonzero pk, meaning
			// the first key column in that order, is taken as the key.
			if (_primary_key == null && Convert.ToInt64 (column ["pk"]) > 0) {
				_primary_key = (string)column ["name"];
			}
		}
		return columns;
	}

	/// <summary> レコードを1件挿入する（テーブルにない列は無視） </summary>
	public void Insert (string _table_name, Hashtable _record)
	{
		Insert (_table_name, new List<Hashtable> { _record });
	}

	/// <summary> レコードを挿入する（テーブルにない列は無視） </summary>
	public void Insert (string _table_name, List<Hashtable> _record_list)
	{
		string primary_key;
		List<string> columns = Columns (_table_name, out primary_key);
		foreach (Hashtable record in _record_list) {
			List<string> names = new List<string> ();
			ArrayList argvs = new ArrayList ();
			foreach (string column in columns) {
				// A record key that is not a column is skipped, and a column missing from the
				// record is left to its default.
				if (record.ContainsKey (column)) {
					names.Add (column);
					argvs.Add (record [column]);
				}
			}
			// A record with none of the table's columns still inserts one row of default values.
			if (names.Count == 0) {
				NonQuery ("INSERT INTO " + _table_name + " DEFAULT VALUES;");
				continue;
			}
			// Example: a record with id and name gives INSERT INTO t (id,name) VALUES (?,?); each
			// record runs as its own statement.
			NonQuery ("INSERT INTO " + _table_name + " (" + string.Join (",", names) + ") VALUES (" + string.Join (",", System.Linq.Enumerable.Repeat ("?", names.Count)) + ");", argvs);
		}
	}

	/// <summary> 主キーが一致するレコードを更新する </summary>
	public void Update (string _table_name, Hashtable _record)
	{
		string primary_key;
		List<string> columns = Columns (_table_name, out primary_key);
		List<string> sets = new List<string> ();
		ArrayList argvs = new ArrayList ();
		foreach (string column in columns) {
			// The key column is left out of SET and bound last for WHERE; example: UPDATE t SET
			// name = ? WHERE id = ?.
			if (column != primary_key && _record.ContainsKey (column)) {
				sets.Add (column + " = ?");
				argvs.Add (_record [column]);
			}
		}
		argvs.Add (_record [primary_key]);
		NonQuery ("UPDATE " + _table_name + " SET " + string.Join (",", sets) + " WHERE " + primary_key + " = ?;", argvs);
	}

	#endregion
}
