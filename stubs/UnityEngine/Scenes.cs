// Part of the stand-in for the Unity engine: Application and scene loading.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		internal static string DataDir
		{
			get
			{
				string d = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(d)) d = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".crossspirits");
				Directory.CreateDirectory(d);
				return d;
			}
		}
		public static string persistentDataPath { get { return DataDir; } }
		public static string temporaryCachePath { get { string d = Path.Combine(DataDir, "cache"); Directory.CreateDirectory(d); return d; } }
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/'); } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return false; } }
		public static string version { get; set; } = "1.0.0";
		public static string unityVersion { get { return "4.6.9f1"; } }
		public static string bundleIdentifier { get; set; } = "jp.example.crossspirits";
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage systemLanguage { get { return SystemLanguage.Japanese; } }
		public static bool isQuitting { get; private set; }
		/// <summary>
		/// Quit only sets isQuitting and logs, so the process keeps running, unlike Unity's player,
		/// which shuts down.
		/// </summary>
		public static void Quit() { isQuitting = true; Debug.Log("Application.Quit"); }
		/// <summary>
		/// No browser is opened and the address is only written to the log.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

		public static string loadedLevelName { get { return Engine.SceneName; } }
		public static int loadedLevel { get { return Engine.LoadedIndex; } }
		/// <summary>
		/// This is always false, even while a load requested through Engine is pending.
		/// </summary>
		public static bool isLoadingLevel { get { return false; } }
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		public static void LoadLevel(int index) { LoadIndex(index); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoadAsync(name); }
		public static AsyncOperation LoadLevelAsync(int index) { return Engine.RequestLoadAsync(Engine.SceneAt(index)); }
		static void LoadIndex(int index)
		{
			string s = Engine.SceneAt(index);
			if (s == null) Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
			else Engine.RequestLoad(s);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
		/// <summary>
		/// Every Scene reports itself as loaded, including a default one with no name.
		/// </summary>
		public bool isLoaded { get { return true; } }
	}

	public static class SceneManager
	{
		public static void LoadScene(string name) { Application.LoadLevel(name); }
		public static void LoadScene(int index) { Application.LoadLevel(index); }
		public static AsyncOperation LoadSceneAsync(string name) { return Application.LoadLevelAsync(name); }
		public static Scene GetActiveScene() { return new Scene { name = Engine.SceneName, buildIndex = Engine.LoadedIndex }; }
	}
}
