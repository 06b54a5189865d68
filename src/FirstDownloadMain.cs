/*
 * Runs the first-download scene, which decides whether to play a prologue scenario, download asset
 * bundles, do both at once, or go straight to the next scene. AwakeScene picks a situation type
 * from the scene parameter and prologue state, and ScenarioStart or ScenarioLoad starts the
 * download for the types that need one. InitializeData sorts the server's asset entries into
 * per-category dictionaries. A chain of Load...Asset methods then sends them to DownloadManager in
 * batches of up to 40, each method registering itself as the finish callback until its category is
 * empty and then calling the next. The last category ends in AutomaticTransition, which writes the
 * downloaded versions to the t_asset_version table. The shared scenarioEnd and downloadEnd flags
 * let whichever of the scenario or the download finishes second move on to MyPage or the tutorial
 * flow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FirstDownloadMain : UIStateScene {
	/// <summary>
	/// Read from SessionManager in AwakeScene before anything else. It supplies the
	/// is_asset_bundle_to_down_load flag, the asset entries to sort and the transaction list handed
	/// to DownloadManager.
	/// </summary>
	public SessionData.FirstDownloadSceneParam	scene_param;
	/// <summary>
	/// Passed to DownloadManager as progress_bar_all so it can advance the bar during downloads;
	/// set to 1.0 when nothing remains.
	/// </summary>
	public UIProgressBar						progress_bar;
	/// <summary>
	/// Passed to DownloadManager as progress_percent; its text is forced to "100" once downloads
	/// finish or when none are needed.
	/// </summary>
	public UILabel								progress_counter;
	/// <summary>
	/// Initialize is called in ScenarioStart, and its scenarioManager's OnReady in ScenarioLoad.
	/// The skip button moves its manager to the last phase.
	/// </summary>
	public QuestScenario scenarioMain;
	public TipsManager tips;
	/// <summary>
	/// Its TweenAlpha is enabled only once the download is complete (or was never needed), so
	/// skipping becomes visible at that point.
	/// </summary>
	public GameObject skipButton;

	/// <summary>
	/// Added as a component in InitializeData and null until then. It is only used from paths
	/// reached after that call, including OnApplicationQuit, which checks asset_download_status
	/// first.
	/// </summary>
	private DownloadManager						download_manager;
	private ApplicationModel					application_model = new ApplicationModel();
	/// <summary>
	/// One of the DOWNLOAD_TYPE constants, computed once in AwakeScene. ScenarioStart and
	/// ScenarioLoad both branch on it.
	/// </summary>
	private int									download_situation_type;
	/// <summary>
	/// Total of entries given to GetInformation, handed to DownloadManager as download_count. It
	/// counts every entry, including any whose asset_type matched no category.
	/// </summary>
	private int									download_asset_count;
	private List<TransactionAssetVersion>		master_asset_bundle_list = new List<TransactionAssetVersion>();
	/// <summary>
	/// Starts as the scene parameter's list given to StartTransaction. It is then replaced by
	/// whatever EndTransaction returns, and that list becomes the rows of t_asset_version.
	/// </summary>
	private List<TransactionAssetVersion>		transaction_asset_bundle_list = new List<TransactionAssetVersion>();
	/// <summary>
	/// ASSET_DOWNLOADING from InitializeData until AutomaticTransition sets OFF. OnApplicationQuit
	/// uses it to decide whether a transaction is still open.
	/// </summary>
	private int									asset_download_status;
	/// <summary>
	/// True means no scenario is still playing. It is cleared when a scenario is initialized and
	/// set again in ScenarioEnd, so the asset-only and menu paths never wait on it.
	/// </summary>
	private bool								scenarioEnd = true;
	/// <summary>
	/// Set once all downloads are stored, or immediately for SCENARIO_NORMAL where nothing
	/// downloads. ScenarioEnd reads it to choose between leaving now and waiting.
	/// </summary>
	private bool								downloadEnd;

	private delegate void						DelegateOnDownloadFinished();
	private DelegateOnDownloadFinished			OnDownloadFinished;

	/// <summary>
	/// Batch size for each DownloadAssetBundles call. For example, 95 pending entries in one
	/// category go out as 40, 40 and 15 before the chain moves to the next category.
	/// </summary>
	private int									max_coroutine_count = 40;

	/// <summary>
	/// Each category dictionary maps asset_id to asset_version. GetInformation fills them, and the
	/// matching Load...Asset method drains them batch by batch. Dictionary.Add means a repeated id
	/// within one category throws ArgumentException during GetInformation.
	/// </summary>
	private Dictionary<string, int>				download_accessory_list = new Dictionary<string, int>();
	private Dictionary<string, int>				download_character_list = new Dictionary<string, int>();
	private Dictionary<string, int>				download_effect_list = new Dictionary<string, int>();
	private Dictionary<string, int>				download_item_list = new Dictionary<string, int>();
	private Dictionary<string, int>				download_area_list = new Dictionary<string, int>();
	private Dictionary<string, int>				download_stage_list = new Dictionary<string, int>();
	private Dictionary<string, int>				download_field_list = new Dictionary<string, int>();
	private Dictionary<string, int>				download_active_skill_effect_list = new Dictionary<string, int>();
	private Dictionary<string, int>				download_direction_background_list = new Dictionary<string, int>();
	private Dictionary<string, int>				download_direction_effect_list = new Dictionary<string, int>();
	private Dictionary<string, int>				download_attack_hit_effect_list = new Dictionary<string, int>();
	private Dictionary<string, int>				download_drop_effect_list = new Dictionary<string, int>();
	private Dictionary<string, int>				download_field_parts_list = new Dictionary<string, int>();
	private Dictionary<string, int>				download_field_unique_parts_list = new Dictionary<string, int>();
	private Dictionary<string, int>				download_field_gimmick_parts_list = new Dictionary<string, int>();
	private Dictionary<string, int>				download_background_music_list = new Dictionary<string, int>();
	private Dictionary<string, int>				download_sound_effect_list = new Dictionary<string, int>();
	private Dictionary<string, int>				download_icon_character_circle_list = new Dictionary<string, int>();
	private Dictionary<string, int>				download_icon_character_square_list = new Dictionary<string, int>();
	private Dictionary<string, int>				download_thumbnail_accessory_list = new Dictionary<string, int>();
	private Dictionary<string, int>				download_thumbnail_ingredient_list = new Dictionary<string, int>();
	private Dictionary<string, int>				download_texture_field_parts_list = new Dictionary<string, int>();
	private Dictionary<string, int>				download_icon_character_scenario_list = new Dictionary<string, int>();
	private Dictionary<string, int>				download_thumbnail_recipe_list = new Dictionary<string, int>();
	private Dictionary<string, int>				download_texture_world_list = new Dictionary<string, int>();
	private Dictionary<string, int>				download_texture_area_list = new Dictionary<string, int>();
	private Dictionary<string, int>				download_texture_area_map_list = new Dictionary<string, int>();
	private Dictionary<string, int>				download_texture_stage_list = new Dictionary<string, int>();
	/// <summary>
	/// Note the doubled suffix: this holds the TEXTURE_WORLD_LIST entries, distinct from
	/// download_texture_world_list above. The same applies to download_texture_area_list_list.
	/// </summary>
	private Dictionary<string, int>				download_texture_world_list_list = new Dictionary<string, int>();
	private Dictionary<string, int>				download_texture_area_list_list = new Dictionary<string, int>();
	private Dictionary<string, int>				download_texture_quest_list = new Dictionary<string, int>();
	private Dictionary<string, int>				download_texture_gacha_list = new Dictionary<string, int>();
	private Dictionary<string, int>				download_texture_tips_list = new Dictionary<string, int>();

	/// <summary>
	/// The device's sleep timeout from before the scene changed it. AutomaticTransition restores it
	/// when downloads end.
	/// </summary>
	private	int									sleep_timeout;


	/// <summary>
	/// No session data is prepared here; scene_param is fetched directly in AwakeScene instead.
	/// </summary>
	protected override void SetSessionDataScene()
	{
	}
	
	protected override void SetSessionDataDebugScene()
	{
	}
	
	protected override void CloseSessionDataScene( string nextSceneName)
	{
	}

	protected override void AwakeScene()
	{
		// Saved before being overwritten so AutomaticTransition can put it back.
		sleep_timeout = Screen.sleepTimeout;
		// Unity's sleepTimeout is in seconds, so 60 * 10 keeps the screen awake for ten minutes of
		// inactivity during the long download.
		Screen.sleepTimeout = 60 * 10;


		
		// Drops bundles loaded by earlier scenes before new versions are fetched.
		AssetBundleManager.ClearAllLoadedAssetBundles ();
		// Must come before CheckDownloadSituationType, which reads
		// scene_param.is_asset_bundle_to_down_load.
		scene_param = SessionManager.GetFirstDownloadSceneParam ();
		
		// Must come before ScenarioStart, which branches on the stored type.
		download_situation_type = CheckDownloadSituationType ();

		ScenarioStart();

		return;
	}

	protected override void StartScene()
	{

	}

	protected override void UpdateScene()
	{
	}

	protected override void StateChange( int changedState )
	{
		
	}

	/// <summary>
	/// Combines three inputs into six situation types. First: are there bundles to download?
	/// Second: is this the first download (NEW) or not (COPY)? Third: should the prologue scenario
	/// play, per IsScenario? Example: bundles pending, GameFirstDownLoadFlag false, IsScenario
	/// false gives ASSETBUNDLE_COPY. No bundles and no scenario gives LOADMENU. IsScenario can call
	/// SetPrologueState as a side effect, so this method is not free of side effects.
	/// </summary>
	int CheckDownloadSituationType()
	{
		if (scene_param.is_asset_bundle_to_down_load) 
		{
			if (GameManager.GameFirstDownLoadFlag)
			{
				if (!IsScenario())
					return DOWNLOAD_TYPE.ASSETBUNDLE_NEW;
				return DOWNLOAD_TYPE.SCENARIO_NEW;			
			}
			else
			{
				if (!IsScenario())
					return DOWNLOAD_TYPE.ASSETBUNDLE_COPY;
				return DOWNLOAD_TYPE.SCENARIO_COPY;
			}
		}
		else
		{
			if (IsScenario())
				return DOWNLOAD_TYPE.SCENARIO_NORMAL;
			return DOWNLOAD_TYPE.LOADMENU;
		}
	}

	void ScenarioStart()
	{
		// For scenario types, only the scenario is set up here and the download waits for
		// ScenarioLoad. Asset-only types start the download at once. NEW and COPY variants run
		// identical steps in this switch.
		switch (download_situation_type) 
		{
		case DOWNLOAD_TYPE.SCENARIO_NEW:
			scenarioMain.Initialize();
			// Marks a scenario as pending so AutomaticTransition will not leave the scene before
			// ScenarioEnd runs.
			scenarioEnd = false;
			return;
		case DOWNLOAD_TYPE.ASSETBUNDLE_NEW:	
			// Asset-only paths have no scenario, so the title music and download tips fill the
			// wait.
			GameManager.staticManager.audioController.BgmPlay(BGM_TYPE.TITLE_LOOP);
			tips.SetTips(TipsManager.TYPE.DOWNLOAD, 0);
			// The Wait state is entered before InitializeData so the UI is in place when
			// DownloadManager starts updating the progress widgets.
			Load(DOWNLOAD_STATUS.Wait);
			InitializeData ();
			return;
		case DOWNLOAD_TYPE.SCENARIO_COPY:
			scenarioMain.Initialize();
			scenarioEnd = false;
			return;
		case DOWNLOAD_TYPE.ASSETBUNDLE_COPY:
			GameManager.staticManager.audioController.BgmPlay(BGM_TYPE.TITLE_LOOP);
			tips.SetTips(TipsManager.TYPE.DOWNLOAD, 0);
			Load(DOWNLOAD_STATUS.Wait);
			InitializeData();
			return;
		case DOWNLOAD_TYPE.SCENARIO_NORMAL:
			scenarioMain.Initialize();
			scenarioEnd = false;
			return;
		case DOWNLOAD_TYPE.LOADMENU:
			// Nothing to download and no prologue, so the scene goes straight to MyPage or the
			// tutorial flow.
			LoadLevelMyPageScene();
			return;
		}
	}

	/// <summary>
	/// For NEW and COPY scenario types, marks the scenario ready, opens the Open state and starts
	/// the download so both run side by side. Asset-only types return at once because their
	/// download already began in ScenarioStart. For SCENARIO_NORMAL nothing downloads, so
	/// completion is faked up front. LOADMENU has no case and does nothing.
	/// </summary>
	public void ScenarioLoad()
	{
		switch (download_situation_type) 
		{
		case DOWNLOAD_TYPE.SCENARIO_NEW:
			scenarioMain.scenarioManager.OnReady();
			Load(DOWNLOAD_STATUS.Open);
			InitializeData();
			return;
		case DOWNLOAD_TYPE.ASSETBUNDLE_NEW:	
			return;
		case DOWNLOAD_TYPE.SCENARIO_COPY:
			scenarioMain.scenarioManager.OnReady();	
			Load(DOWNLOAD_STATUS.Open);
			InitializeData();
			return;
		case DOWNLOAD_TYPE.ASSETBUNDLE_COPY:
			return;
		case DOWNLOAD_TYPE.SCENARIO_NORMAL:
			// With downloadEnd already true, ScenarioEnd for this type goes straight to
			// LoadLevelMyPageScene instead of waiting.
			downloadEnd = true;
			skipButton.GetComponent<TweenAlpha>().enabled = true;
			progress_bar.value = 1.0f;
			progress_counter.text = "100";
			scenarioMain.scenarioManager.OnReady();
			Load(DOWNLOAD_STATUS.Open);
			return;
		}
	}

	/// <summary>
	/// Records the prologue as done and mirrors it into GameManager.PrologueState, so IsScenario
	/// returns false from then on. If the download has already finished, the scene leaves now.
	/// Otherwise it falls back to the Wait screen, and AutomaticTransition leaves later because
	/// scenarioEnd is now true.
	/// </summary>
	public void ScenarioEnd()
	{
		scenarioEnd = true;
		application_model.SetPrologueState ();
		GameManager.PrologueState = application_model.GetPrologueState ();

		if (downloadEnd)
		{
			LoadLevelMyPageScene();
		}
		else
		{
			tips.SetTips(TipsManager.TYPE.DOWNLOAD, 0);
			MoveToState(DOWNLOAD_STATUS.Wait);
		}
	}


	/// <summary>
	/// The order matters here. GetInformation must fill the dictionaries and download_asset_count
	/// before DownloadAssetData reads the count. StartTransaction must receive the transaction list
	/// before any batch is downloaded, because AutomaticTransition later calls EndTransaction on
	/// the same manager.
	/// </summary>
	void InitializeData()
	{
		// A fresh DownloadManager component is attached to this scene's GameObject for each call.
		// It lives only as long as this scene object.
		download_manager = gameObject.AddComponent<DownloadManager> ();

		List<Hashtable> asset_bundle_list = scene_param.asset_bundle_list;
		transaction_asset_bundle_list = scene_param.transaction_asset_bundle_list;

		GetInformation (asset_bundle_list);

		asset_download_status = ASSET_DOWNLOAD_STATUS.ASSETBUNDLE_DOWNLOADING;
		// From here until AutomaticTransition, a quit triggers OnApplicationQuit to close the
		// transaction and save versions.
		asset_download_status = ASSET_DOWNLOAD_STATUS.ASSET_DOWNLOADING;

		download_manager.StartTransaction (transaction_asset_bundle_list);

		DownloadAssetData ();
	}

	void DownloadAssetData()
	{
		// Hands over the total entry count and the two progress widgets so DownloadManager can
		// drive the progress display itself.
		download_manager.download_count = download_asset_count;
		download_manager.progress_percent = progress_counter;
		download_manager.progress_bar_all = progress_bar;
		LoadAsset ();
	}

	/// <summary>
	/// Entry to the download chain. Categories always run in a fixed order, from accessory first to
	/// texture tips last, and only one batch is in flight at a time.
	/// </summary>
	void LoadAsset()
	{
		LoadAccessoryAsset ();
	}

	/// <summary>
	/// Takes up to max_coroutine_count entries from the pending accessory dictionary, removes them
	/// so each pass makes progress, and starts one download coroutine for the batch. It then
	/// registers itself as the finish callback, so the next pass takes the next batch. When the
	/// dictionary is empty, including on the first call, control moves to LoadCharacterAsset.
	/// Example: 45 entries go out as 40, then 5, then the third call finds 0 and moves on.
	/// </summary>
	void LoadAccessoryAsset()
	{
		if (0 < download_accessory_list.Count) 
		{
			Dictionary<string, int> load_dictionary = new Dictionary<string, int> ();
			int count = 0;
			// The IDictionary cast yields DictionaryEntry pairs. Parsing the value's string form
			// gives back the same int version.
			foreach( DictionaryEntry map in (IDictionary)download_accessory_list)
			{
				load_dictionary.Add(map.Key.ToString() , int.Parse(map.Value.ToString()));
				++count;
				if(max_coroutine_count <= count)
				{break;}
			}
			// Removal happens in a second loop because changing a Dictionary while enumerating it
			// throws InvalidOperationException.
			foreach( DictionaryEntry map in (IDictionary)load_dictionary)
			{
				download_accessory_list.Remove(map.Key.ToString());
			}

			// Clearing before adding leaves exactly one handler. Without it, each pass would add
			// another copy of the callback, and one finished batch would start several overlapping
			// passes.
			download_manager.OnFinishDownloadAccessoryAssetBundles = null;
			download_manager.OnFinishDownloadAccessoryAssetBundles += LoadAccessoryAsset;
			// The coroutine runs on this scene's MonoBehaviour. When DownloadManager raises the
			// accessory finish callback, the cycle repeats.
			StartCoroutine(download_manager.DownloadAssetBundles( DOWNLOAD_ASSET_BUNDLE_TYPE.ACCESSORY, load_dictionary));
		} 
		else 
		{
			LoadCharacterAsset();
		}
	}

	/// <summary>
	/// Same batching and self-callback cycle as LoadAccessoryAsset for character bundles. When none
	/// remain, it hands off to LoadEffectAsset.
	/// </summary>
	void LoadCharacterAsset()
	{
		if (0 < download_character_list.Count) 
		{
			Dictionary<string, int> load_dictionary = new Dictionary<string, int> ();
			int count = 0;
			foreach( DictionaryEntry map in (IDictionary)download_character_list)
			{
				load_dictionary.Add(map.Key.ToString() , int.Parse(map.Value.ToString()));
				++count;
				if(max_coroutine_count <= count)
				{break;}
			}
			foreach( DictionaryEntry map in (IDictionary)load_dictionary)
			{
				download_character_list.Remove(map.Key.ToString());
			}

			download_manager.OnFinishDownloadCharacterAssetBundles = null;
			download_manager.OnFinishDownloadCharacterAssetBundles += LoadCharacterAsset;
			StartCoroutine(download_manager.DownloadAssetBundles( DOWNLOAD_ASSET_BUNDLE_TYPE.CHARACTER, load_dictionary));
		} 
		else 
		{
			LoadEffectAsset();
		}
	}

	/// <summary>
	/// Batches effect bundles through the same cycle; the next category is items.
	/// </summary>
	void LoadEffectAsset()
	{
		if (0 < download_effect_list.Count) 
		{
			Dictionary<string, int> load_dictionary = new Dictionary<string, int> ();
			int count = 0;
			foreach( DictionaryEntry map in (IDictionary)download_effect_list)
			{
				load_dictionary.Add(map.Key.ToString() , int.Parse(map.Value.ToString()));
				++count;
				if(max_coroutine_count <= count)
				{break;}
			}
			foreach( DictionaryEntry map in (IDictionary)load_dictionary)
			{
				download_effect_list.Remove(map.Key.ToString());
			}

			download_manager.OnFinishDownloadEffectAssetBundles = null;
			download_manager.OnFinishDownloadEffectAssetBundles += LoadEffectAsset;
			StartCoroutine(download_manager.DownloadAssetBundles( DOWNLOAD_ASSET_BUNDLE_TYPE.EFFECT, load_dictionary));
		} 
		else 
		{
			LoadItemAsset();
		}
	}

	/// <summary>
	/// Batches item bundles; once drained, the chain continues with areas.
	/// </summary>
	void LoadItemAsset()
	{
		if (0 < download_item_list.Count) 
		{
			Dictionary<string, int> load_dictionary = new Dictionary<string, int> ();
			int count = 0;
			foreach( DictionaryEntry map in (IDictionary)download_item_list)
			{
				load_dictionary.Add(map.Key.ToString() , int.Parse(map.Value.ToString()));
				++count;
				if(max_coroutine_count <= count)
				{break;}
			}
			foreach( DictionaryEntry map in (IDictionary)load_dictionary)
			{
				download_item_list.Remove(map.Key.ToString());
			}

			download_manager.OnFinishDownloadItemAssetBundles = null;
			download_manager.OnFinishDownloadItemAssetBundles += LoadItemAsset;
			StartCoroutine(download_manager.DownloadAssetBundles( DOWNLOAD_ASSET_BUNDLE_TYPE.ITEM, load_dictionary));
		} 
		else 
		{
			LoadAreaAsset();
		}
	}

	/// <summary>
	/// Batches area bundles up to max_coroutine_count at a time, then hands off to LoadStageAsset.
	/// </summary>
	void LoadAreaAsset()
	{
		if (0 < download_area_list.Count) 
		{
			Dictionary<string, int> load_dictionary = new Dictionary<string, int> ();
			int count = 0;
			foreach( DictionaryEntry map in (IDictionary)download_area_list)
			{
				load_dictionary.Add(map.Key.ToString() , int.Parse(map.Value.ToString()));
				++count;
				if(max_coroutine_count <= count)
				{break;}
			}
			foreach( DictionaryEntry map in (IDictionary)load_dictionary)
			{
				download_area_list.Remove(map.Key.ToString());
			}

			download_manager.OnFinishDownloadAreaAssetBundles = null;
			download_manager.OnFinishDownloadAreaAssetBundles += LoadAreaAsset;
			StartCoroutine(download_manager.DownloadAssetBundles( DOWNLOAD_ASSET_BUNDLE_TYPE.AREA, load_dictionary));
		} 
		else 
		{
			LoadStageAsset();
		}
	}

	/// <summary>
	/// Batches stage bundles; when empty, moves on to field bundles.
	/// </summary>
	void LoadStageAsset()
	{
		if (0 < download_stage_list.Count) 
		{
			Dictionary<string, int> load_dictionary = new Dictionary<string, int> ();
			int count = 0;
			foreach( DictionaryEntry map in (IDictionary)download_stage_list)
			{
				load_dictionary.Add(map.Key.ToString() , int.Parse(map.Value.ToString()));
				++count;
				if(max_coroutine_count <= count)
				{break;}
			}
			foreach( DictionaryEntry map in (IDictionary)load_dictionary)
			{
				download_stage_list.Remove(map.Key.ToString());
			}

			download_manager.OnFinishDownloadStageAssetBundles = null;
			download_manager.OnFinishDownloadStageAssetBundles += LoadStageAsset;
			StartCoroutine(download_manager.DownloadAssetBundles( DOWNLOAD_ASSET_BUNDLE_TYPE.STAGE, load_dictionary));
		} 
		else 
		{
			LoadFieldAsset();
		}
	}

	/// <summary>
	/// Batches field bundles; the next link is active skill effects.
	/// </summary>
	void LoadFieldAsset()
	{
		if (0 < download_field_list.Count) 
		{
			Dictionary<string, int> load_dictionary = new Dictionary<string, int> ();
			int count = 0;
			foreach( DictionaryEntry map in (IDictionary)download_field_list)
			{
				load_dictionary.Add(map.Key.ToString() , int.Parse(map.Value.ToString()));
				++count;
				if(max_coroutine_count <= count)
				{break;}
			}
			foreach( DictionaryEntry map in (IDictionary)load_dictionary)
			{
				download_field_list.Remove(map.Key.ToString());
			}

			download_manager.OnFinishDownloadFieldAssetBundles = null;
			download_manager.OnFinishDownloadFieldAssetBundles += LoadFieldAsset;
			StartCoroutine(download_manager.DownloadAssetBundles( DOWNLOAD_ASSET_BUNDLE_TYPE.FIELD, load_dictionary));
		} 
		else 
		{
			LoadActiveSkillEffectAsset();
		}
	}

	/// <summary>
	/// Batches active skill effect bundles, then continues with direction backgrounds.
	/// </summary>
	void LoadActiveSkillEffectAsset()
	{
		if (0 < download_active_skill_effect_list.Count) 
		{
			Dictionary<string, int> load_dictionary = new Dictionary<string, int> ();
			int count = 0;
			foreach( DictionaryEntry map in (IDictionary)download_active_skill_effect_list)
			{
				load_dictionary.Add(map.Key.ToString() , int.Parse(map.Value.ToString()));
				++count;
				if(max_coroutine_count <= count)
				{break;}
			}
			foreach( DictionaryEntry map in (IDictionary)load_dictionary)
			{
				download_active_skill_effect_list.Remove(map.Key.ToString());
			}

			download_manager.OnFinishDownloadActiveSkillEffectAssetBundles = null;
			download_manager.OnFinishDownloadActiveSkillEffectAssetBundles += LoadActiveSkillEffectAsset;
			StartCoroutine(download_manager.DownloadAssetBundles( DOWNLOAD_ASSET_BUNDLE_TYPE.ACTIVE_SKILL_EFFECT, load_dictionary));
		} 
		else 
		{
			LoadDirectionBackgroundAsset();
		}
	}

	/// <summary>
	/// Batches direction background bundles; when empty, moves to direction effects.
	/// </summary>
	void LoadDirectionBackgroundAsset()
	{
		if (0 < download_direction_background_list.Count) 
		{
			Dictionary<string, int> load_dictionary = new Dictionary<string, int> ();
			int count = 0;
			foreach( DictionaryEntry map in (IDictionary)download_direction_background_list)
			{
				load_dictionary.Add(map.Key.ToString() , int.Parse(map.Value.ToString()));
				++count;
				if(max_coroutine_count <= count)
				{break;}
			}
			foreach( DictionaryEntry map in (IDictionary)load_dictionary)
			{
				download_direction_background_list.Remove(map.Key.ToString());
			}

			download_manager.OnFinishDownloadDirectionBackgroundAssetBundles = null;
			download_manager.OnFinishDownloadDirectionBackgroundAssetBundles += LoadDirectionBackgroundAsset;
			StartCoroutine(download_manager.DownloadAssetBundles( DOWNLOAD_ASSET_BUNDLE_TYPE.DIRECTION_BACKGROUND, load_dictionary));
		} 
		else 
		{
			LoadDirectionEffectAsset();
		}
	}

	/// <summary>
	/// Batches direction effect bundles, then continues with attack hit effects.
	/// </summary>
	void LoadDirectionEffectAsset()
	{
		if (0 < download_direction_effect_list.Count) 
		{
			Dictionary<string, int> load_dictionary = new Dictionary<string, int> ();
			int count = 0;
			foreach( DictionaryEntry map in (IDictionary)download_direction_effect_list)
			{
				load_dictionary.Add(map.Key.ToString() , int.Parse(map.Value.ToString()));
				++count;
				if(max_coroutine_count <= count)
				{break;}
			}
			foreach( DictionaryEntry map in (IDictionary)load_dictionary)
			{
				download_direction_effect_list.Remove(map.Key.ToString());
			}

			download_manager.OnFinishDownloadDirectionEffectAssetBundles = null;
			download_manager.OnFinishDownloadDirectionEffectAssetBundles += LoadDirectionEffectAsset;
			StartCoroutine(download_manager.DownloadAssetBundles( DOWNLOAD_ASSET_BUNDLE_TYPE.DIRECTION_EFFECT, load_dictionary));
		} 
		else 
		{
			LoadAttackHitEffectAsset();
		}
	}

	/// <summary>
	/// Batches attack hit effect bundles; the next category is drop effects.
	/// </summary>
	void LoadAttackHitEffectAsset()
	{
		if (0 < download_attack_hit_effect_list.Count) 
		{
			Dictionary<string, int> load_dictionary = new Dictionary<string, int> ();
			int count = 0;
			foreach( DictionaryEntry map in (IDictionary)download_attack_hit_effect_list)
			{
				load_dictionary.Add(map.Key.ToString() , int.Parse(map.Value.ToString()));
				++count;
				if(max_coroutine_count <= count)
				{break;}
			}
			foreach( DictionaryEntry map in (IDictionary)load_dictionary)
			{
				download_attack_hit_effect_list.Remove(map.Key.ToString());
			}

			download_manager.OnFinishDownloadAttackHitEffectAssetBundles = null;
			download_manager.OnFinishDownloadAttackHitEffectAssetBundles += LoadAttackHitEffectAsset;
			StartCoroutine(download_manager.DownloadAssetBundles( DOWNLOAD_ASSET_BUNDLE_TYPE.ATTACK_HIT_EFFECT, load_dictionary));
		} 
		else 
		{
			LoadDropEffectAsset();
		}
	}

	/// <summary>
	/// Batches drop effect bundles, then continues with field parts.
	/// </summary>
	void LoadDropEffectAsset()
	{
		if (0 < download_drop_effect_list.Count) 
		{
			Dictionary<string, int> load_dictionary = new Dictionary<string, int> ();
			int count = 0;
			foreach( DictionaryEntry map in (IDictionary)download_drop_effect_list)
			{
				load_dictionary.Add(map.Key.ToString() , int.Parse(map.Value.ToString()));
				++count;
				if(max_coroutine_count <= count)
				{break;}
			}
			foreach( DictionaryEntry map in (IDictionary)load_dictionary)
			{
				download_drop_effect_list.Remove(map.Key.ToString());
			}

			download_manager.OnFinishDownloadDropEffectAssetBundles = null;
			download_manager.OnFinishDownloadDropEffectAssetBundles += LoadDropEffectAsset;
			StartCoroutine(download_manager.DownloadAssetBundles( DOWNLOAD_ASSET_BUNDLE_TYPE.DROP_EFFECT, load_dictionary));
		} 
		else 
		{
			LoadFieldPartsAsset();
		}
	}

	/// <summary>
	/// Batches field parts bundles; once drained, moves to unique field parts.
	/// </summary>
	void LoadFieldPartsAsset()
	{
		if (0 < download_field_parts_list.Count) 
		{
			Dictionary<string, int> load_dictionary = new Dictionary<string, int> ();
			int count = 0;
			foreach( DictionaryEntry map in (IDictionary)download_field_parts_list)
			{
				load_dictionary.Add(map.Key.ToString() , int.Parse(map.Value.ToString()));
				++count;
				if(max_coroutine_count <= count)
				{break;}
			}
			foreach( DictionaryEntry map in (IDictionary)load_dictionary)
			{
				download_field_parts_list.Remove(map.Key.ToString());
			}

			download_manager.OnFinishDownloadFieldPartsAssetBundles = null;
			download_manager.OnFinishDownloadFieldPartsAssetBundles += LoadFieldPartsAsset;
			StartCoroutine(download_manager.DownloadAssetBundles( DOWNLOAD_ASSET_BUNDLE_TYPE.FIELD_PARTS, load_dictionary));
		} 
		else 
		{
			LoadFieldUniquePartsAsset();
		}
	}

	/// <summary>
	/// Batches unique field parts bundles, then continues with gimmick field parts.
	/// </summary>
	void LoadFieldUniquePartsAsset()
	{
		if (0 < download_field_unique_parts_list.Count) 
		{
			Dictionary<string, int> load_dictionary = new Dictionary<string, int> ();
			int count = 0;
			foreach( DictionaryEntry map in (IDictionary)download_field_unique_parts_list)
			{
				load_dictionary.Add(map.Key.ToString() , int.Parse(map.Value.ToString()));
				++count;
				if(max_coroutine_count <= count)
				{break;}
			}
			foreach( DictionaryEntry map in (IDictionary)load_dictionary)
			{
				download_field_unique_parts_list.Remove(map.Key.ToString());
			}

			download_manager.OnFinishDownloadFieldUniquePartsAssetBundles = null;
			download_manager.OnFinishDownloadFieldUniquePartsAssetBundles += LoadFieldUniquePartsAsset;
			StartCoroutine(download_manager.DownloadAssetBundles( DOWNLOAD_ASSET_BUNDLE_TYPE.FIELD_UNIQUE_PARTS, load_dictionary));
		} 
		else 
		{
			LoadFieldGimmickPartsAsset();
		}
	}

	/// <summary>
	/// Batches gimmick field parts bundles; the next link is background music.
	/// </summary>
	void LoadFieldGimmickPartsAsset()
	{
		if (0 < download_field_gimmick_parts_list.Count) 
		{
			Dictionary<string, int> load_dictionary = new Dictionary<string, int> ();
			int count = 0;
			foreach( DictionaryEntry map in (IDictionary)download_field_gimmick_parts_list)
			{
				load_dictionary.Add(map.Key.ToString() , int.Parse(map.Value.ToString()));
				++count;
				if(max_coroutine_count <= count)
				{break;}
			}
			foreach( DictionaryEntry map in (IDictionary)load_dictionary)
			{
				download_field_gimmick_parts_list.Remove(map.Key.ToString());
			}

			download_manager.OnFinishDownloadFieldGimmickPartsAssetBundles = null;
			download_manager.OnFinishDownloadFieldGimmickPartsAssetBundles += LoadFieldGimmickPartsAsset;
			StartCoroutine(download_manager.DownloadAssetBundles( DOWNLOAD_ASSET_BUNDLE_TYPE.FIELD_GIMMICK_PARTS, load_dictionary));
		} 
		else 
		{
			LoadBackGroundMusicAsset();
		}
	}

	/// <summary>
	/// Batches background music bundles, then continues with sound effects.
	/// </summary>
	void LoadBackGroundMusicAsset()
	{
		if (0 < download_background_music_list.Count) 
		{
			Dictionary<string, int> load_dictionary = new Dictionary<string, int> ();
			int count = 0;
			foreach( DictionaryEntry map in (IDictionary)download_background_music_list)
			{
				load_dictionary.Add(map.Key.ToString() , int.Parse(map.Value.ToString()));
				++count;
				if(max_coroutine_count <= count)
				{break;}
			}
			foreach( DictionaryEntry map in (IDictionary)load_dictionary)
			{
				download_background_music_list.Remove(map.Key.ToString());
			}

			download_manager.OnFinishDownloadBackGroundMusicAssetBundles = null;
			download_manager.OnFinishDownloadBackGroundMusicAssetBundles += LoadBackGroundMusicAsset;
			StartCoroutine(download_manager.DownloadAssetBundles( DOWNLOAD_ASSET_BUNDLE_TYPE.BACKGROUND_MUSIC, load_dictionary));
		} 
		else 
		{
			LoadSoundEffectAsset();
		}
	}

	/// <summary>
	/// Batches sound effect bundles, sent to DownloadManager under the SE type. When empty, moves
	/// to circular character icons.
	/// </summary>
	void LoadSoundEffectAsset()
	{
		if (0 < download_sound_effect_list.Count) 
		{
			Dictionary<string, int> load_dictionary = new Dictionary<string, int> ();
			int count = 0;
			foreach( DictionaryEntry map in (IDictionary)download_sound_effect_list)
			{
				load_dictionary.Add(map.Key.ToString() , int.Parse(map.Value.ToString()));
				++count;
				if(max_coroutine_count <= count)
				{break;}
			}
			foreach( DictionaryEntry map in (IDictionary)load_dictionary)
			{
				download_sound_effect_list.Remove(map.Key.ToString());
			}

			download_manager.OnFinishDownloadSoundEffectAssetBundles = null;
			download_manager.OnFinishDownloadSoundEffectAssetBundles += LoadSoundEffectAsset;
			StartCoroutine(download_manager.DownloadAssetBundles( DOWNLOAD_ASSET_BUNDLE_TYPE.SE, load_dictionary));
		} 
		else 
		{
			LoadIconCharacterCircleAsset();
		}
	}

	/// <summary>
	/// Batches circular character icon bundles, then continues with square icons.
	/// </summary>
	void LoadIconCharacterCircleAsset()
	{
		if (0 < download_icon_character_circle_list.Count) 
		{
			Dictionary<string, int> load_dictionary = new Dictionary<string, int> ();
			int count = 0;
			foreach( DictionaryEntry map in (IDictionary)download_icon_character_circle_list)
			{
				load_dictionary.Add(map.Key.ToString() , int.Parse(map.Value.ToString()));
				++count;
				if(max_coroutine_count <= count)
				{break;}
			}
			foreach( DictionaryEntry map in (IDictionary)load_dictionary)
			{
				download_icon_character_circle_list.Remove(map.Key.ToString());
			}

			download_manager.OnFinishDownloadIconCharacterCircleAssetBundles = null;
			download_manager.OnFinishDownloadIconCharacterCircleAssetBundles += LoadIconCharacterCircleAsset;
			StartCoroutine(download_manager.DownloadAssetBundles( DOWNLOAD_ASSET_BUNDLE_TYPE.ICON_CHARACTER_CIRCLE, load_dictionary));
		} 
		else 
		{
			LoadIconCharacterSquareAsset();
		}
	}

	/// <summary>
	/// Batches square character icon bundles; the next category is accessory thumbnails.
	/// </summary>
	void LoadIconCharacterSquareAsset()
	{
		if (0 < download_icon_character_square_list.Count) 
		{
			Dictionary<string, int> load_dictionary = new Dictionary<string, int> ();
			int count = 0;
			foreach( DictionaryEntry map in (IDictionary)download_icon_character_square_list)
			{
				load_dictionary.Add(map.Key.ToString() , int.Parse(map.Value.ToString()));
				++count;
				if(max_coroutine_count <= count)
				{break;}
			}
			foreach( DictionaryEntry map in (IDictionary)load_dictionary)
			{
				download_icon_character_square_list.Remove(map.Key.ToString());
			}

			download_manager.OnFinishDownloadIconCharacterSquareAssetBundles = null;
			download_manager.OnFinishDownloadIconCharacterSquareAssetBundles += LoadIconCharacterSquareAsset;
			StartCoroutine(download_manager.DownloadAssetBundles( DOWNLOAD_ASSET_BUNDLE_TYPE.ICON_CHARACTER_SQUARE, load_dictionary));
		} 
		else 
		{
			LoadThumbnailAccessoryAsset();
		}
	}

	/// <summary>
	/// Batches accessory thumbnail bundles, then continues with ingredient thumbnails.
	/// </summary>
	void LoadThumbnailAccessoryAsset()
	{
		if (0 < download_thumbnail_accessory_list.Count) 
		{
			Dictionary<string, int> load_dictionary = new Dictionary<string, int> ();
			int count = 0;
			foreach( DictionaryEntry map in (IDictionary)download_thumbnail_accessory_list)
			{
				load_dictionary.Add(map.Key.ToString() , int.Parse(map.Value.ToString()));
				++count;
				if(max_coroutine_count <= count)
				{break;}
			}
			foreach( DictionaryEntry map in (IDictionary)load_dictionary)
			{
				download_thumbnail_accessory_list.Remove(map.Key.ToString());
			}

			download_manager.OnFinishDownloadThumbnailAccessoryAssetBundles = null;
			download_manager.OnFinishDownloadThumbnailAccessoryAssetBundles += LoadThumbnailAccessoryAsset;
			StartCoroutine(download_manager.DownloadAssetBundles( DOWNLOAD_ASSET_BUNDLE_TYPE.THUMBNAIL_ACCESSORY, load_dictionary));
		} 
		else 
		{
			LoadThumbnailIngredientAsset();
		}
	}

	/// <summary>
	/// Batches ingredient thumbnail bundles; once drained, moves to field parts textures.
	/// </summary>
	void LoadThumbnailIngredientAsset()
	{
		if (0 < download_thumbnail_ingredient_list.Count) 
		{
			Dictionary<string, int> load_dictionary = new Dictionary<string, int> ();
			int count = 0;
			foreach( DictionaryEntry map in (IDictionary)download_thumbnail_ingredient_list)
			{
				load_dictionary.Add(map.Key.ToString() , int.Parse(map.Value.ToString()));
				++count;
				if(max_coroutine_count <= count)
				{break;}
			}
			foreach( DictionaryEntry map in (IDictionary)load_dictionary)
			{
				download_thumbnail_ingredient_list.Remove(map.Key.ToString());
			}

			download_manager.OnFinishDownloadThumbnailIngredientAssetBundles = null;
			download_manager.OnFinishDownloadThumbnailIngredientAssetBundles += LoadThumbnailIngredientAsset;
			StartCoroutine(download_manager.DownloadAssetBundles( DOWNLOAD_ASSET_BUNDLE_TYPE.THUMBNAIL_INGREDIENT, load_dictionary));
		} 
		else 
		{
			LoadTextureFieldPartsAsset();
		}
	}

	/// <summary>
	/// Batches field parts texture bundles, then continues with scenario character icons.
	/// </summary>
	void LoadTextureFieldPartsAsset()
	{
		if (0 < download_texture_field_parts_list.Count) 
		{
			Dictionary<string, int> load_dictionary = new Dictionary<string, int> ();
			int count = 0;
			foreach( DictionaryEntry map in (IDictionary)download_texture_field_parts_list)
			{
				load_dictionary.Add(map.Key.ToString() , int.Parse(map.Value.ToString()));
				++count;
				if(max_coroutine_count <= count)
				{break;}
			}
			foreach( DictionaryEntry map in (IDictionary)load_dictionary)
			{
				download_texture_field_parts_list.Remove(map.Key.ToString());
			}

			download_manager.OnFinishDownloadTextureFieldPartsAssetBundles = null;
			download_manager.OnFinishDownloadTextureFieldPartsAssetBundles += LoadTextureFieldPartsAsset;
			StartCoroutine(download_manager.DownloadAssetBundles( DOWNLOAD_ASSET_BUNDLE_TYPE.TEXTURE_FIELD_PARTS, load_dictionary));
		} 
		else 
		{
			LoadIconCharacterScenarioAsset();
		}
	}

	/// <summary>
	/// Batches scenario character icon bundles; the next link is recipe thumbnails.
	/// </summary>
	void LoadIconCharacterScenarioAsset()
	{
		if (0 < download_icon_character_scenario_list.Count) 
		{
			Dictionary<string, int> load_dictionary = new Dictionary<string, int> ();
			int count = 0;
			foreach( DictionaryEntry map in (IDictionary)download_icon_character_scenario_list)
			{
				load_dictionary.Add(map.Key.ToString() , int.Parse(map.Value.ToString()));
				++count;
				if(max_coroutine_count <= count)
				{break;}
			}
			foreach( DictionaryEntry map in (IDictionary)load_dictionary)
			{
				download_icon_character_scenario_list.Remove(map.Key.ToString());
			}

			download_manager.OnFinishDownloadIconCharacterScenarioAssetBundles = null;
			download_manager.OnFinishDownloadIconCharacterScenarioAssetBundles += LoadIconCharacterScenarioAsset;
			StartCoroutine(download_manager.DownloadAssetBundles( DOWNLOAD_ASSET_BUNDLE_TYPE.ICON_CHARACTER_SCENARIO, load_dictionary));
		} 
		else 
		{
			LoadThumbnailRecipeAsset();
		}
	}

	/// <summary>
	/// Batches recipe thumbnail bundles, then continues with world textures.
	/// </summary>
	void LoadThumbnailRecipeAsset()
	{
		if (0 < download_thumbnail_recipe_list.Count) 
		{
			Dictionary<string, int> load_dictionary = new Dictionary<string, int> ();
			int count = 0;
			foreach( DictionaryEntry map in (IDictionary)download_thumbnail_recipe_list)
			{
				load_dictionary.Add(map.Key.ToString() , int.Parse(map.Value.ToString()));
				++count;
				if(max_coroutine_count <= count)
				{break;}
			}
			foreach( DictionaryEntry map in (IDictionary)load_dictionary)
			{
				download_thumbnail_recipe_list.Remove(map.Key.ToString());
			}

			download_manager.OnFinishDownloadThumbnailRecipeAssetBundles = null;
			download_manager.OnFinishDownloadThumbnailRecipeAssetBundles += LoadThumbnailRecipeAsset;
			StartCoroutine(download_manager.DownloadAssetBundles( DOWNLOAD_ASSET_BUNDLE_TYPE.THUMBNAIL_RECIPE, load_dictionary));
		} 
		else 
		{
			LoadTextureWorldAsset();
		}
	}

	/// <summary>
	/// Batches world texture bundles; when empty, moves to area textures.
	/// </summary>
	void LoadTextureWorldAsset()
	{
		if (0 < download_texture_world_list.Count) 
		{
			Dictionary<string, int> load_dictionary = new Dictionary<string, int> ();
			int count = 0;
			foreach( DictionaryEntry map in (IDictionary)download_texture_world_list)
			{
				load_dictionary.Add(map.Key.ToString() , int.Parse(map.Value.ToString()));
				++count;
				if(max_coroutine_count <= count)
				{break;}
			}
			foreach( DictionaryEntry map in (IDictionary)load_dictionary)
			{
				download_texture_world_list.Remove(map.Key.ToString());
			}

			download_manager.OnFinishDownloadTextureWorldAssetBundles = null;
			download_manager.OnFinishDownloadTextureWorldAssetBundles += LoadTextureWorldAsset;
			StartCoroutine(download_manager.DownloadAssetBundles( DOWNLOAD_ASSET_BUNDLE_TYPE.TEXTURE_WORLD, load_dictionary));
		} 
		else 
		{
			LoadTextureAreaAsset();
		}
	}

	/// <summary>
	/// Batches area texture bundles, then continues with area map textures.
	/// </summary>
	void LoadTextureAreaAsset()
	{
		if (0 < download_texture_area_list.Count) 
		{
			Dictionary<string, int> load_dictionary = new Dictionary<string, int> ();
			int count = 0;
			foreach( DictionaryEntry map in (IDictionary)download_texture_area_list)
			{
				load_dictionary.Add(map.Key.ToString() , int.Parse(map.Value.ToString()));
				++count;
				if(max_coroutine_count <= count)
				{break;}
			}
			foreach( DictionaryEntry map in (IDictionary)load_dictionary)
			{
				download_texture_area_list.Remove(map.Key.ToString());
			}

			download_manager.OnFinishDownloadTextureAreaAssetBundles = null;
			download_manager.OnFinishDownloadTextureAreaAssetBundles += LoadTextureAreaAsset;
			StartCoroutine(download_manager.DownloadAssetBundles( DOWNLOAD_ASSET_BUNDLE_TYPE.TEXTURE_AREA, load_dictionary));
		} 
		else 
		{
			LoadTextureAreaMapAsset();
		}
	}

	/// <summary>
	/// Batches area map texture bundles; the next category is stage textures.
	/// </summary>
	void LoadTextureAreaMapAsset()
	{
		if (0 < download_texture_area_map_list.Count) 
		{
			Dictionary<string, int> load_dictionary = new Dictionary<string, int> ();
			int count = 0;
			foreach( DictionaryEntry map in (IDictionary)download_texture_area_map_list)
			{
				load_dictionary.Add(map.Key.ToString() , int.Parse(map.Value.ToString()));
				++count;
				if(max_coroutine_count <= count)
				{break;}
			}
			foreach( DictionaryEntry map in (IDictionary)load_dictionary)
			{
				download_texture_area_map_list.Remove(map.Key.ToString());
			}

			download_manager.OnFinishDownloadTextureAreaMapAssetBundles = null;
			download_manager.OnFinishDownloadTextureAreaMapAssetBundles += LoadTextureAreaMapAsset;
			StartCoroutine(download_manager.DownloadAssetBundles( DOWNLOAD_ASSET_BUNDLE_TYPE.TEXTURE_AREA_MAP, load_dictionary));
		} 
		else 
		{
			LoadTextureStageAsset();
		}
	}

	/// <summary>
	/// Batches stage texture bundles, then continues with world list textures.
	/// </summary>
	void LoadTextureStageAsset()
	{
		if (0 < download_texture_stage_list.Count) 
		{
			Dictionary<string, int> load_dictionary = new Dictionary<string, int> ();
			int count = 0;
			foreach( DictionaryEntry map in (IDictionary)download_texture_stage_list)
			{
				load_dictionary.Add(map.Key.ToString() , int.Parse(map.Value.ToString()));
				++count;
				if(max_coroutine_count <= count)
				{break;}
			}
			foreach( DictionaryEntry map in (IDictionary)load_dictionary)
			{
				download_texture_stage_list.Remove(map.Key.ToString());
			}

			download_manager.OnFinishDownloadTextureStageAssetBundles = null;
			download_manager.OnFinishDownloadTextureStageAssetBundles += LoadTextureStageAsset;
			StartCoroutine(download_manager.DownloadAssetBundles( DOWNLOAD_ASSET_BUNDLE_TYPE.TEXTURE_STAGE, load_dictionary));
		} 
		else 
		{
			LoadTextureWorldListAsset();
		}
	}

	/// <summary>
	/// Drains download_texture_world_list_list, not download_texture_world_list, under
	/// TEXTURE_WORLD_LIST. When empty, moves to area list textures.
	/// </summary>
	void LoadTextureWorldListAsset()
	{
		if (0 < download_texture_world_list_list.Count) 
		{
			Dictionary<string, int> load_dictionary = new Dictionary<string, int> ();
			int count = 0;
			foreach( DictionaryEntry map in (IDictionary)download_texture_world_list_list)
			{
				load_dictionary.Add(map.Key.ToString() , int.Parse(map.Value.ToString()));
				++count;
				if(max_coroutine_count <= count)
				{break;}
			}
			foreach( DictionaryEntry map in (IDictionary)load_dictionary)
			{
				download_texture_world_list_list.Remove(map.Key.ToString());
			}

			download_manager.OnFinishDownloadTextureWorldListAssetBundles = null;
			download_manager.OnFinishDownloadTextureWorldListAssetBundles += LoadTextureWorldListAsset;
			StartCoroutine(download_manager.DownloadAssetBundles( DOWNLOAD_ASSET_BUNDLE_TYPE.TEXTURE_WORLD_LIST, load_dictionary));
		} 
		else 
		{
			LoadTextureAreaListAsset();
		}
	}

	/// <summary>
	/// Drains download_texture_area_list_list under TEXTURE_AREA_LIST, then continues with quest
	/// textures.
	/// </summary>
	void LoadTextureAreaListAsset()
	{
		if (0 < download_texture_area_list_list.Count) 
		{
			Dictionary<string, int> load_dictionary = new Dictionary<string, int> ();
			int count = 0;
			foreach( DictionaryEntry map in (IDictionary)download_texture_area_list_list)
			{
				load_dictionary.Add(map.Key.ToString() , int.Parse(map.Value.ToString()));
				++count;
				if(max_coroutine_count <= count)
				{break;}
			}
			foreach( DictionaryEntry map in (IDictionary)load_dictionary)
			{
				download_texture_area_list_list.Remove(map.Key.ToString());
			}

			download_manager.OnFinishDownloadTextureAreaListAssetBundles = null;
			download_manager.OnFinishDownloadTextureAreaListAssetBundles += LoadTextureAreaListAsset;
			StartCoroutine(download_manager.DownloadAssetBundles( DOWNLOAD_ASSET_BUNDLE_TYPE.TEXTURE_AREA_LIST, load_dictionary));
		} 
		else 
		{
			LoadTextureQuestAsset();
		}
	}

	/// <summary>
	/// Batches quest texture bundles; the next link is gacha textures.
	/// </summary>
	void LoadTextureQuestAsset()
	{
		if (0 < download_texture_quest_list.Count) 
		{
			Dictionary<string, int> load_dictionary = new Dictionary<string, int> ();
			int count = 0;
			foreach( DictionaryEntry map in (IDictionary)download_texture_quest_list)
			{
				load_dictionary.Add(map.Key.ToString() , int.Parse(map.Value.ToString()));
				++count;
				if(max_coroutine_count <= count)
				{break;}
			}
			foreach( DictionaryEntry map in (IDictionary)load_dictionary)
			{
				download_texture_quest_list.Remove(map.Key.ToString());
			}

			download_manager.OnFinishDownloadTextureQuestAssetBundles = null;
			download_manager.OnFinishDownloadTextureQuestAssetBundles += LoadTextureQuestAsset;
			StartCoroutine(download_manager.DownloadAssetBundles( DOWNLOAD_ASSET_BUNDLE_TYPE.TEXTURE_QUEST, load_dictionary));
		} 
		else 
		{
			LoadTextureGachaAsset();
		}
	}

	/// <summary>
	/// Batches gacha texture bundles, then continues with tips textures, the last category.
	/// </summary>
	void LoadTextureGachaAsset()
	{
		if (0 < download_texture_gacha_list.Count) 
		{
			Dictionary<string, int> load_dictionary = new Dictionary<string, int> ();
			int count = 0;
			foreach( DictionaryEntry map in (IDictionary)download_texture_gacha_list)
			{
				load_dictionary.Add(map.Key.ToString() , int.Parse(map.Value.ToString()));
				++count;
				if(max_coroutine_count <= count)
				{break;}
			}
			foreach( DictionaryEntry map in (IDictionary)load_dictionary)
			{
				download_texture_gacha_list.Remove(map.Key.ToString());
			}

			download_manager.OnFinishDownloadTextureGachaAssetBundles = null;
			download_manager.OnFinishDownloadTextureGachaAssetBundles += LoadTextureGachaAsset;
			StartCoroutine(download_manager.DownloadAssetBundles( DOWNLOAD_ASSET_BUNDLE_TYPE.TEXTURE_GACHA, load_dictionary));
		} 
		else 
		{
			LoadTextureTipsAsset();
		}
	}

	/// <summary>
	/// Last link in the chain. Once its dictionary is empty, every category has been downloaded,
	/// and control passes to AutomaticTransition.
	/// </summary>
	void LoadTextureTipsAsset()
	{
		if (0 < download_texture_tips_list.Count) 
		{
			Dictionary<string, int> load_dictionary = new Dictionary<string, int> ();
			int count = 0;
			foreach( DictionaryEntry map in (IDictionary)download_texture_tips_list)
			{
				load_dictionary.Add(map.Key.ToString() , int.Parse(map.Value.ToString()));
				++count;
				if(max_coroutine_count <= count)
				{break;}
			}
			foreach( DictionaryEntry map in (IDictionary)load_dictionary)
			{
				download_texture_tips_list.Remove(map.Key.ToString());
			}

			download_manager.OnFinishDownloadTextureTipsAssetBundles = null;
			download_manager.OnFinishDownloadTextureTipsAssetBundles += LoadTextureTipsAsset;
			StartCoroutine(download_manager.DownloadAssetBundles( DOWNLOAD_ASSET_BUNDLE_TYPE.TEXTURE_TIPS, load_dictionary));
		} 
		else 
		{
			AutomaticTransition();
		}
	}

	/// <summary>
	/// Routes each server entry into the dictionary for its asset_type, keyed by asset_id with the
	/// parsed asset_version. For example, an entry with asset_id "105" and asset_version "3" is
	/// stored as key "105", value 3. Every value goes through ToString, so a missing key throws
	/// NullReferenceException, and a non-numeric type or version throws FormatException. Types
	/// matching no case are skipped silently.
	/// </summary>
	void GetInformation( List<Hashtable> _asset_bundle_list )
	{
		foreach (Hashtable parameter in _asset_bundle_list) 
		{
			string type = parameter["asset_type"].ToString ();
			string id = parameter["asset_id"].ToString();
			int version = int.Parse(parameter["asset_version"].ToString());

			switch(int.Parse(type)) 
			{
			case ASSET_TYPE.ACCESSORY:
				download_accessory_list.Add(id, version);
				break;
			case ASSET_TYPE.CHARACTER:
				download_character_list.Add(id, version);
				break;
			case ASSET_TYPE.EFFECT:
				download_effect_list.Add(id, version);
				break;
			case ASSET_TYPE.ITEM:
				download_item_list.Add(id, version);
				break;
			case ASSET_TYPE.AREA:
				download_area_list.Add(id, version);
				break;
			case ASSET_TYPE.STAGE:
				download_stage_list.Add(id, version);
				break;
			case ASSET_TYPE.FIELD:
				download_field_list.Add(id, version);
				break;
			case ASSET_TYPE.ACTIVE_SKILL_EFFECT:
				download_active_skill_effect_list.Add(id, version);
				break;
			case ASSET_TYPE.DERECTION_BACKGROUND:
				download_direction_background_list.Add(id, version);
				break;
			case ASSET_TYPE.DERECTION_EFFECT:
				download_direction_effect_list.Add(id, version);
				break;
			case ASSET_TYPE.ATTACK_HIT_EFFECT:
				download_attack_hit_effect_list.Add(id, version);
				break;
			case ASSET_TYPE.DROP_EFFECT:
				download_drop_effect_list.Add(id, version);
				break;
			case ASSET_TYPE.FIELD_PARTS:
				download_field_parts_list.Add(id, version);
				break;
			case ASSET_TYPE.FIELD_UNIQUE_PARTS:
				download_field_unique_parts_list.Add(id, version);
				break;
			case ASSET_TYPE.FIELD_GIMMICK_PARTS:
				download_field_gimmick_parts_list.Add(id, version);
				break;
			case ASSET_TYPE.BACKGROUND_MUSIC:
				download_background_music_list.Add(id, version);
				break;
			case ASSET_TYPE.SOUND_EFFECT:
				download_sound_effect_list.Add(id, version);
				break;
			case ASSET_TYPE.ICON_CHARACTER_CIRCLE:
				download_icon_character_circle_list.Add(id, version);
				break;
			case ASSET_TYPE.ICON_CHARACTER_SQUARE:
				download_icon_character_square_list.Add(id, version);
				break;
			case ASSET_TYPE.THUMBNAIL_ACCESSORY:
				download_thumbnail_accessory_list.Add(id, version);
				break;
			case ASSET_TYPE.THUMBNAIL_INGREDIENT:
				download_thumbnail_ingredient_list.Add(id, version);
				break;
			case ASSET_TYPE.TEXTURE_FIELD_PARTS:
				download_texture_field_parts_list.Add(id, version);
				break;
			case ASSET_TYPE.ICON_CHARACTER_SCENARIO:
				download_icon_character_scenario_list.Add(id, version);
				break;
			case ASSET_TYPE.THUMBNAIL_RECIPE:
				download_thumbnail_recipe_list.Add(id, version);
				break;
			case ASSET_TYPE.TEXTURE_WORLD:
				download_texture_world_list.Add(id, version);
				break;
			case ASSET_TYPE.TEXTURE_AREA:
				download_texture_area_list.Add(id, version);
				break;
			case ASSET_TYPE.TEXTURE_AREA_MAP:
				download_texture_area_map_list.Add(id, version);
				break;
			case ASSET_TYPE.TEXTURE_STAGE:
				download_texture_stage_list.Add(id, version);
				break;
			case ASSET_TYPE.TEXTURE_WORLD_LIST:
				download_texture_world_list_list.Add(id, version);
				break;
			case ASSET_TYPE.TEXTURE_AREA_LIST:
				download_texture_area_list_list.Add(id, version);
				break;
			case ASSET_TYPE.TEXTURE_QUEST:
				download_texture_quest_list.Add(id, version);
				break;
			case ASSET_TYPE.TEXTURE_GACHA:
				download_texture_gacha_list.Add(id, version);
				break;
			case ASSET_TYPE.TEXTURE_TIPS:
				download_texture_tips_list.Add(id, version);
				break;
			}
		}
		// Adds rather than assigns, and counts the whole list, so skipped entries still raise the
		// total given to DownloadManager.
		download_asset_count += _asset_bundle_list.Count;
	}

	/// <summary>
	/// Closes the download transaction and rewrites the version table from the list it returns. It
	/// then marks the download finished, fills the progress UI and restores the sleep timeout. It
	/// runs at the end of the chain and also from OnApplicationQuit while downloading, writing
	/// whatever EndTransaction returns at that moment.
	/// </summary>
	void AutomaticTransition()
	{
		transaction_asset_bundle_list = download_manager.EndTransaction ();

		var dbManager = DBTransfer.dbManager;
		// Clearing first leaves t_asset_version holding exactly this transaction's rows, with no
		// stale or duplicate entries from earlier runs.
		dbManager.ClearTable("t_asset_version");
		List<Hashtable> records = new List<Hashtable> ();

		foreach (TransactionAssetVersion transaction in transaction_asset_bundle_list) 
		{
			records.Add (transaction.GetHashtable ());
		}

		dbManager.Insert("t_asset_version", records);
		
		// Persists the table after the insert; without this, the new versions would not be saved.
		DBTransfer.Save("t_asset_version");

		// Switching to OFF stops OnApplicationQuit from running this method a second time.
		asset_download_status = ASSET_DOWNLOAD_STATUS.OFF;
		downloadEnd = true;
	
		progress_bar.value = 1.0f;
		progress_counter.text = "100";
		skipButton.GetComponent<TweenAlpha>().enabled = true;

		// Sleep behavior is restored before any scene change so later scenes are not left with the
		// ten-minute setting.
		Screen.sleepTimeout = sleep_timeout;
		// Leaves only when no scenario is still playing. When a scenario is running, ScenarioEnd
		// does the transition instead, because downloadEnd is already true. IsScenario is
		// evaluated again here and may call SetPrologueState.
		if (scenarioEnd || !IsScenario()) 
		{
			LoadLevelMyPageScene();
		}
	}

	/// <summary>
	/// The skip button moves the scenario manager's phase index to its phase count and lets
	/// CheckPhase act on it. The scenario ends through the manager's own phase handling rather than
	/// by leaving the scene directly.
	/// </summary>
	protected override void ButtonAction( GameObject btn )
	{
		if (btn.name == "Btn_Skip")
		{
			scenarioMain.scenarioManager.scenario_phase_no = scenarioMain.scenarioManager.phaseCount;
			scenarioMain.scenarioManager.CheckPhase();
		}
	}

	protected override void PopupAction( string flag, string action )
	{
	}


	/// <summary>
	/// Returns true only when all three hold: the prologue has not been marked done in GameManager,
	/// the game start status is not INCOMPLETE, and the device is not REGISTED for multi-device
	/// use. In the two cases that skip the prologue after the first check, it also records the
	/// prologue as set through application_model, so later checks see that state.
	/// </summary>
	bool IsScenario()
	{
		int GameStartStatus = application_model.GetGameStartStatus ();
		int MultiDevice = application_model.GetMultiDeviceRegisterType ();
		if (GameManager.PrologueState == APPLICATION_PROLOGUE_STATE.TRUE)
		{
			return false;
		}
		if (APPLICATION_GAMESTART_STATUS.INCOMPLETE == GameStartStatus)
		{
			application_model.SetPrologueState();
			return false;
		}
		if (MULTI_DEVICE_REGISTER_TYPE.REGISTED == MultiDevice)
		{
			application_model.SetPrologueState();
			return false;
		}
		else
		{
			return true;
		}
	}

	/// <summary>
	/// Marks the prologue done in GameManager before leaving, so IsScenario returns false if this
	/// scene runs again. NORMAL play goes to MyPage and TUTORIAL play goes through the tutorial
	/// routing. Any other play mode causes no scene change.
	/// </summary>
	void LoadLevelMyPageScene()
	{
		GameManager.PrologueState = APPLICATION_PROLOGUE_STATE.TRUE;

		if (GAME_PLAY_MODE.NORMAL == GameManager.GamePlayMode)
		{
			// Resets the master update status before entering MyPage, matching what
			// LoadLevelTutorialScene does for its targets.
			ApiController.MasterUpdateStatus = MASTER_UPDATE.NO_UPDATE;
			GotoScene ("MyPage", true);
		} 
		else if (GAME_PLAY_MODE.TUTORIAL == GameManager.GamePlayMode)
		{
			LoadLevelTutorialScene ();
		}
	}

	/// <summary>
	/// Sends the player to the scene matching the saved tutorial step. All target scenes are
	/// entered with the master update status reset to NO_UPDATE.
	/// </summary>
	void LoadLevelTutorialScene()
	{
		ApiController.MasterUpdateStatus = MASTER_UPDATE.NO_UPDATE;

		switch (GameManager.TutorialState )
		{
		// These four cases share one body. The first three are advanced to CONFIRM_MENU and saved
		// through staticObject.UpdateTutorialState before MyPage opens. CONFIRM_MENU itself skips
		// the write.
		case TUTORIAL_STATUS.BASIC:
		case TUTORIAL_STATUS.CFT_ATTACK:
		case TUTORIAL_STATUS.FITTING_READY:
		case TUTORIAL_STATUS.CONFIRM_MENU:
			if (GameManager.TutorialState != TUTORIAL_STATUS.CONFIRM_MENU)
			{
				GameManager.TutorialState = TUTORIAL_STATUS.CONFIRM_MENU;
				staticObject.UpdateTutorialState();
			}
			GotoScene("MyPage", true);
			break;
		case TUTORIAL_STATUS.GACHA:
			GotoScene("GachaMenu", true);
			break;
		case TUTORIAL_STATUS.NORMAL_QUEST:
			// Quest tutorials always enter in single-play mode.
			QuestData.QuestPlayMode = (int)QUEST_PLAY_MODE.SINGLE;
			GotoScene("QuestEnter", true);
			break;
		case TUTORIAL_STATUS.POINT_QUEST:
			QuestData.QuestPlayMode = (int)QUEST_PLAY_MODE.SINGLE;
			GotoScene("QuestEnter", true);
			break;
		case TUTORIAL_STATUS.SCENARIO:
			// The tutorial scenario is not taken from the server. Its id, order and name fields
			// are fixed to "0", and its content is the text of a bundled Resources XML file,
			// stored in QuestScenario.scenarioData before the scene change.
			Hashtable scenario_data = new Hashtable ();
			scenario_data.Add("scenario_list_id", "0");
			scenario_data.Add("scenario_order", "0");
			scenario_data.Add("name", "0");
			
			TextAsset xmlFile = Resources.Load ("XmlFiles/7_Scenario", typeof(TextAsset)) as TextAsset;		//	xml
			scenario_data.Add("content", xmlFile.text);
			QuestScenario.scenarioData = scenario_data;
			GotoScene("QuestScenario", true);
			break;

		case TUTORIAL_STATUS.COMPLETE:
			// Switching to NORMAL first makes the recursive LoadLevelMyPageScene take its MyPage
			// branch instead of returning here.
			GameManager.GamePlayMode = GAME_PLAY_MODE.NORMAL;
			LoadLevelMyPageScene();
			break;
		// Tutorial states not listed leave the player in this scene.
		default:
			break;
		}
	}

	/// <summary>
	/// Unity calls this when the application quits. If a download is still running, the open
	/// transaction is closed and the table written through AutomaticTransition. The
	/// ASSET_DOWNLOADING check also guarantees download_manager has already been created.
	/// </summary>
	void OnApplicationQuit()
	{
		if (asset_download_status == ASSET_DOWNLOAD_STATUS.ASSET_DOWNLOADING) 
		{
			AutomaticTransition ();
		}
	}
}
