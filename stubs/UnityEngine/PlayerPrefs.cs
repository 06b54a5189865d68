// Part of the stand-in for the Unity engine: PlayerPrefs kept in a file under GAME_DATA_DIR.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> cache;
		static string cacheDir;

		static string FilePath { get { return Path.Combine(Application.DataDir, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Prefs
		{
			get
			{
				string dir = Application.DataDir;
				if (cache != null && cacheDir == dir) return cache;
				cache = new Dictionary<string, object>();
				cacheDir = dir;
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string key = Encoding.UTF8.GetString(Convert.FromBase64String(p[1]));
						if (p[0] == "i") cache[key] = int.Parse(p[2], CultureInfo.InvariantCulture);
						else if (p[0] == "f") cache[key] = float.Parse(p[2], CultureInfo.InvariantCulture);
						else cache[key] = Encoding.UTF8.GetString(Convert.FromBase64String(p[2]));
					}
				return cache;
			}
		}

		static T Get<T>(string key, T def) { return Prefs.TryGetValue(key, out object v) && v is T t ? t : def; }
		/// <summary>
		/// Every change writes the whole file at once through Save, and DeleteKey and DeleteAll do
		/// the same. Unity keeps changes in memory until Save is called or the application quits.
		/// </summary>
		static void Set(string key, object value) { Prefs[key] = value; Save(); }

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Prefs.Remove(key)) Save(); }
		public static void DeleteAll() { Prefs.Clear(); Save(); }

		public static void Save()
		{
			var sb = new StringBuilder();
			foreach (var p in Prefs)
			{
				string k = Convert.ToBase64String(Encoding.UTF8.GetBytes(p.Key));
				if (p.Value is int i) sb.Append("i\t").Append(k).Append('\t').Append(i.ToString(CultureInfo.InvariantCulture));
				else if (p.Value is float f) sb.Append("f\t").Append(k).Append('\t').Append(f.ToString("R", CultureInfo.InvariantCulture));
				else sb.Append("s\t").Append(k).Append('\t').Append(Convert.ToBase64String(Encoding.UTF8.GetBytes((string)p.Value)));
				sb.Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString());
		}
	}
}
