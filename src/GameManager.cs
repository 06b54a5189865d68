/*
 * Holds process-wide game state in static fields and offers startup helpers. They detect whether
 * the local database exists, cache file paths, start the game timer, and load or save audio and
 * push settings through ApplicationModel. IntializeGame checks for the database first, which also
 * caches its path, then starts GameTimer and caches the data path. The settings methods need
 * staticManager assigned beforehand. Reads that use the database run only when that check set
 * GameInitializedDBFlag.
 */
using System.Diagnostics;
using System.Collections;
using System.IO;
using UnityEngine;

public static class GameManager
{
	public static string CheckVersion;

	public static int debug_error_code = 0;

	public static Stopwatch GameTimer = new Stopwatch ();
    
	public static PlayerStatus playerStatus = new PlayerStatus ();
	
	public static string GameCenterPlayerId = string.Empty;
	public static StaticManager staticManager;
	
	public static string MasterUpdatedTime = string.Empty;
	
	public static int GamePlayMode = 1;
	public static int MultiDeviceRegisterType = (int)MULTI_DEVICE_REGISTER_TYPE.NONE;
	
	public static int MaxExpandBoxNum = 0;
	public static int MaxExpandItemNum = 0;

	public static bool CheckMasterUpdatedTimeFlag = false;
	public static bool Game_Initialized_flag = false;
	public static bool GameFirstDownLoadFlag = false;
	public static bool GameInitializedDBFlag = false;

	public static bool isEventQuest = false;
	public static bool selectEventQuest = false;
	
	public static string StoreURL = string.Empty;
    
	public static int QuestOpenStatus = 0;
	
	public static int PrologueState = 0;
	public static int TutorialState = 999;
	public static int TutorialPattern = 0;
	
	public static int pushSetting = 1;
	
	public static UIStateScene CurrentUiStateScene;
	public static ApiBase CurrentApi;
	
	public static string previousSceneName = string.Empty;
	public static string currentSceneName = string.Empty;
    
	public static bool contentsDownloadErrorFlag = false;
	
	public static bool tutorialStopFlag = false;

	private static string applicationDataPath;
	private static string applicationDBPath;

	public static void IntializeGame ()
	{
		CheckIfInitialized ();
		StartTimer ();
        CacheApplicationDataPath();
	}

	/// <summary>
	/// The argument becomes currentSceneName, and the value it replaces moves into
	/// previousSceneName.
	/// </summary>
	public static void SetPreviousSceneName (string previous_scene_name)
	{
		GameManager.previousSceneName = GameManager.currentSceneName;
		GameManager.currentSceneName = previous_scene_name;
	}

	public static void StartClock ()
	{
		GameClock.StartClock ();
	}

	public static void StartTimer ()
	{
		GameTimer.Start ();
	}

	public static void SetMasterUpdatedTime ()
	{
		if (GameManager.GameInitializedDBFlag) {
			ApplicationModel applicationModel = new ApplicationModel ();
			GameManager.MasterUpdatedTime = applicationModel.GetClientMasterUpdatedAt ();
		}
	}
	
	/// <summary>
	/// True when the stored CheckVersion equals the running application version.
	/// </summary>
	public static bool CheckIgnoreVersion ()
	{
		if (GameManager.CheckVersion == SystemInformation.GetApplicationVersion ()) {
			return true;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// With a database, reads the three settings and maps any push_setting above 0 to 1, else 0.
	/// Without one, the volumes fall back to 0.5 and 0.8 and pushSetting keeps its value. A missing
	/// key or unparsable value throws.
	/// </summary>
	public static void SetApplicationSetting ()
	{
		if (GameInitializedDBFlag) {
			ApplicationModel applicationModel = new ApplicationModel ();
			Hashtable set_resultdata = applicationModel.GetApplicationSetting ();
			staticManager.audioController.bgmVolume = float.Parse (set_resultdata ["bgm_setting"].ToString ());
			staticManager.audioController.seVolume = float.Parse (set_resultdata ["se_setting"].ToString ());
			GameManager.pushSetting = float.Parse (set_resultdata ["push_setting"].ToString ()) > 0.0F ? 1 : 0;
		} else {
			staticManager.audioController.bgmVolume = 0.5F;
			staticManager.audioController.seVolume = 0.8F;
		}
	}
	
	/// <summary>
	/// Saves the current values and then reloads them; if GameInitializedDBFlag is false, the
	/// reload resets both volumes to their defaults.
	/// </summary>
	public static void UpdateApplicationSetting ()
	{
		ApplicationModel applicationModel = new ApplicationModel ();
		applicationModel.SetBgmVolume (staticManager.audioController.bgmVolume);
		applicationModel.SetSeVolume (staticManager.audioController.seVolume);
		applicationModel.SetPushSetting (pushSetting);
		GameManager.SetApplicationSetting ();
	}
	
	/// <summary>
	/// Computed on the first request and served from the static field afterwards.
	/// </summary>
	public static string GetApplicationDataPath ()
	{
		if (GameManager.applicationDataPath == null) {
			applicationDataPath = CacheApplicationDataPath();
		}
		return GameManager.applicationDataPath;
	}

	public static string GetApplicationDBPath ()
	{
		if (GameManager. applicationDBPath == null) {
			applicationDBPath = CacheApplicationDBPath();
		}
		return GameManager. applicationDBPath;
	}

    private static string CacheApplicationDataPath()
    {
        applicationDataPath = Application.persistentDataPath;
        return applicationDataPath; 
    }

	private static string CacheApplicationDBPath ()
	{
        // The database sits under persistentDataPath with a fixed file name; CheckIfInitialized
        // treats its presence as a finished first setup.
        applicationDBPath = Application.persistentDataPath + "/crossspirits.db";
		return applicationDBPath;
	}
	
	public static void CheckIfInitialized ()
	{
		if (File.Exists (GetApplicationDBPath ())) {
			GameManager.Game_Initialized_flag = true;
			GameManager.GameInitializedDBFlag = true;
		} else {
			GameManager.GameFirstDownLoadFlag = true;
		}
	}

	/// <summary>
	/// Runs only after setup and compares the file count in temporaryCachePath with the number of
	/// downloaded asset versions recorded in the database. Fewer files, such as 80 against 120, is
	/// treated as a cleared cache, and CacheDataManager.Clear(false) runs.
	/// </summary>
	public static void CheckIfCacheCleared ()
	{
		if (GameManager.Game_Initialized_flag && GameManager.GameInitializedDBFlag) {
			string[] file_list = Directory.GetFiles (Application.temporaryCachePath);
			int file_count = 0;
			if (file_list != null) {
				file_count = file_list.Length;
			}
			AssetVersionModel asset_version_model = new AssetVersionModel ();
			int asset_download_transaction_count = asset_version_model.GetTransactionAssetVersionDownloadedCount ();
			if (file_count < asset_download_transaction_count) {
				CacheDataManager cache_data_manager = new CacheDataManager ();
				cache_data_manager.Clear (false);
			} 
		}
	}
	
	public static int GetGamePlayMode ()
	{
		return GameManager.GamePlayMode;
	}

	/// <summary>
	/// Persists the value through a fresh ApplicationModel; GetGameStartStatus reads it back the
	/// same way.
	/// </summary>
	public static void SetGameStartStatus (int _game_start_status)
	{
		ApplicationModel applicationModel = new ApplicationModel ();
		applicationModel.SetGameStartStatus (_game_start_status);
		applicationModel = null;
	}

	public static int GetGameStartStatus ()
	{
		ApplicationModel applicationModel = new ApplicationModel ();
		int _game_start_status = applicationModel.GetGameStartStatus ();
		applicationModel = null;
		return _game_start_status;
	}
}
