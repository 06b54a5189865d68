// Stand-in for SQLiteKit (Unity asset): SQLiteManager and ThreadQueue as the PlayMaker actions call them, over Microsoft.Data.Sqlite.
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Data.Sqlite;

namespace SQLiteKit
{
	/// Runs queued work items one after another on a pool thread.
	public static class ThreadQueue
	{
		public class TaskControl
		{
			volatile bool mCancelled;
			public bool Cancelled { get { return mCancelled; } }
			public void Cancel() { mCancelled = true; }
		}

		static readonly object sLock = new object();
		static System.Threading.Tasks.Task sLast = System.Threading.Tasks.Task.CompletedTask;

		public static TaskControl QueueUserWorkItem(Action<TaskControl> work)
		{
			TaskControl ctrl = new TaskControl();
			lock (sLock) sLast = sLast.ContinueWith(_ => { if (!ctrl.Cancelled) work(ctrl); });
			return ctrl;
		}
	}

	/// One database opened under a shortcut name; its calls run on the ThreadQueue.
	public class SQLiteAsync
	{
		public delegate void CloseCallback(object state);

		readonly SqliteConnection mConnection;

		public SQLiteAsync(string path)
		{
			mConnection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path }.ToString());
			mConnection.Open();
		}

		public SqliteConnection Connection { get { return mConnection; } }

		public ThreadQueue.TaskControl Close(CloseCallback callback, object state)
		{
			return ThreadQueue.QueueUserWorkItem(ctrl =>
			{
				mConnection.Close();
				if (callback != null && !ctrl.Cancelled) callback(state);
			});
		}
	}

	/// The databases by shortcut name.
	public class SQLiteManager
	{
		static SQLiteManager sInstance;
		readonly Dictionary<string, SQLiteAsync> mDatabases = new Dictionary<string, SQLiteAsync>();

		public static SQLiteManager Instance { get { return sInstance ?? (sInstance = new SQLiteManager()); } }

		public SQLiteAsync RegisterSqlite(string shortcutName, string path)
		{
			lock (mDatabases) return mDatabases[shortcutName] = new SQLiteAsync(path);
		}

		public SQLiteAsync GetSQLiteAsync(string shortcutName)
		{
			lock (mDatabases) return mDatabases[shortcutName];
		}
	}
}
