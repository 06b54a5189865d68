/*
 * Loads a scenario described in XML and plays it back phase by phase, building characters, props,
 * dialogue windows, fades, camera moves, effects and audio for each phase. Initialization runs as
 * a callback chain: each Initialize* step gathers the ids it needs from every phase, subscribes
 * the next step to the matching AssetBundleManager finish event and starts a download, or calls
 * the next step directly when there is nothing to fetch. When the chain ends, OnReady starts
 * playback. PhaseProgress then advances scenario_phase_no and calls ReadScenario. Timers through
 * Invoke call CheckPhase, which either moves on to the next phase or ends the scenario on the
 * owning UI. Fields such as go_lase_fade, phaseType, phaseDuration and the static ScenarioSpeak
 * list carry state from one phase to the next.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Random = System.Random;

public class ScenarioManager : MonoBehaviour
{
	// phaseType の値（SCENARIO_PHASE_TYPE: 1:待機秒数 2:タップ 3:グループ）
	public static class PHASE_TYPE { public const int SPECIFIED = 1, NO_SPECIFIED = 2, GROUPING = 3; }

	/// <summary>
	/// Owning UI state. It is cast to FirstDownloadMain or QuestScenarioMain to decide how loading
	/// and scenario end are reported, and its staticObject.audioController plays BGM and SE.
	/// </summary>
	public UIStateScene uiScenario;

	private AssetBundleManager assetBundleManager;

	/// <summary>
	/// シナリオのXML情報を閲覧する際に使用する
	/// </summary>
	public ScenarioList scenarioList;

	/// <summary>
	/// コントローラの親
	/// </summary>
	public GameObject go_camera_operator;

	/// <summary>
	/// カメラシステムのカメラ
	/// </summary>
	public GameObject go_camera;
	/// <summary>
	/// フェーズのディレクトリ
	/// </summary>
	public GameObject go_div_stages;
	/// <summary>
	/// キャラクターのディレクトリ
	/// </summary>
	public GameObject go_div_characters;
	/// <summary>
	/// 汎用オブジェクトのディレクトリ
	/// </summary>
	public GameObject go_div_uniques;
	/// <summary>
	/// エフェクトのディレクトリ
	/// </summary>
	public GameObject go_div_effects;
	/// <summary>
	/// ダイアログーのディレクトリ
	/// </summary>
	public GameObject go_div_dialogues;
	/// <summary>
	/// フェードのディレクトリ
	/// </summary>
	public GameObject go_div_fades;

	public GameObject go_dialogue_ic_l;
	public GameObject go_dialogue_ic_r;
	public GameObject go_dialogue_if_l;
	public GameObject go_dialogue_if_r;
	public GameObject go_dialogue_n;

	public GameObject go_fade_black_in;
	public GameObject go_fade_black_out;
	public GameObject go_fade_white_in;
	public GameObject go_fade_white_out;

	public GameObject go_stage;

	/// <summary>
	/// These hold the component most recently added to a character or unique object. They are
	/// overwritten on every move, look, show or animate entry, so they never refer to more than the
	/// last one.
	/// </summary>
	private ScenarioMove _character_move_component;
	private TweenRotation _character_look_component;
	private ScenarioShow _character_show_component;
	private ScenarioAnimate _character_animate_component;

	/// <summary>
	/// go_emote_type persists between calls. A "recollection" emote reads its local position to
	/// place the new icon where the previous icon sat, even if that icon belonged to an earlier
	/// character or phase.
	/// </summary>
	private GameObject go_emote_base;
	private GameObject go_emote_type;
	private ScenarioEmoteBase _emote_base_component;

	/// <summary>
	/// Working references for the dialogue window being built inside the speak loop. Each speak
	/// entry replaces them.
	/// </summary>
	private GameObject go_dialogue_character;
	private UILabel _dialogue_character_label;
	private ScenarioDialogIcon _dialogue_character_texture;
	private ScenarioSpeak _dialogue_character_component;

	private GameObject go_dialogue_narrator;
	private ScenarioSpeak _dialogue_narrator_component;
	private UILabel _dialogue_narrator_label;

	/// <summary>
	/// フェードアウト用
	/// </summary>
	public GameObject go_fade;

	/// <summary>
	/// Set only by a "bl" or "wl" fade entry. While it is non-null, PhaseProgress and
	/// CheckPhaseLastFade delay reading the next phase by this fade's tween duration instead of
	/// reading it at once.
	/// </summary>
	private GameObject go_lase_fade;

	private ScenarioFade _fade_component;
	private TweenAlpha _fade_alpha;

	/// <summary>
	/// Last effect object and its components built by InitializeScenarioEffectList. Every effect
	/// entry replaces them.
	/// </summary>
	private GameObject go_effect;
	private ScenarioEffect _effect_componen;
	private TweenPosition _effect_position;
	private TweenRotation _effect_rotation;

	/// <summary>
	/// Last camera components added by InitializeScenarioCameraWorker. Each camera work or
	/// field-view entry adds a new component and overwrites these references.
	/// </summary>
	private ScenarioCamera _scenarioCamera;
	private TweenPosition _camera_position;
	private TweenRotation _camera_rotation;

	/// <summary>
	/// 再生中フェーズの再生時間
	/// </summary>
	public int phaseDuration;
	/// <summary>
	/// 全フェーズ数
	/// </summary>
	public int phaseCount;
	/// <summary>
	/// 再生する際のタップ待機時間
	/// </summary>
	public int phaseTapWait;
	/// <summary>
	/// フェーズを再生する際にフェードアウト/フェードインを行うフェーズ数
	/// </summary>
	public int fadePhaseCount;
	/// <summary>
	/// 再生フェーズの管理
	/// </summary>
	public int scenario_phase_no;
	//フェーズ内のオブジェクトのディレクトリ
	public List<GameObject> divList;

	private int old_pase;
	/// <summary>
	/// シナリオのID
	/// </summary>
	private string scenario_id;
	/// <summary>
	/// シナリオのタイトル
	/// </summary>
	private string scenario_title;
	/// <summary>
	/// シナリオの本文
	/// </summary>
	private string scenario_sentence;

	/// <summary>
	/// シナリオのステージ区別
	/// </summary>
	private string scenario_stage_type;
	/// <summary>
	/// シナリオのステージID
	/// </summary>
	private string scenario_stage_id;
	/// <summary>
	/// フェーズ配列
	/// </summary>
	private List<ScenarioList.Phase> scenario_phase_list;

	/// <summary>
	/// タイマー
	/// </summary>
	public Stopwatch scenario_phase_sw = new Stopwatch();

	/// <summary>
	/// シナリオの区別
	/// フェーズの中で タップ:2 待機秒数:1
	/// </summary>
	public int phaseType = 1;
	/// <summary>
	/// シナリオフラグ (false, true)
	/// </summary>
	public bool scenarioFlag = false;

	/// <summary>
	/// 画面中央の台座 ベース円
	/// </summary>
	public GameObject Base_circle;
	/// <summary>
	/// 画面中央の台座 上部に伸びていく ベースかこみ線
	/// </summary>
	public GameObject Base_circleUp;
	/// <summary>
	/// 画面中央の台座 切り欠き
	/// </summary>
	public GameObject Base_notches;
	/// <summary>
	/// 画面中央の台座 追憶などの演出
	/// </summary>
	public GameObject Base_recollection;
	/// <summary>
	/// 画面中央の台座 対キャラクターベース
	/// </summary>
	public GameObject Base_square;

	/// <summary>
	/// 画面中央の演出アイコン 肯定
	/// </summary>
	public GameObject Type_affirmation;
	/// <summary>
	/// 画面中央の演出アイコン 怒り
	/// </summary>
	public GameObject Type_anger;
	/// <summary>
	/// 画面中央の演出アイコン 戸惑い
	/// </summary>
	public GameObject Type_confusion;
	/// <summary>
	/// 画面中央の演出アイコン 否定
	/// </summary>
	public GameObject Type_denial;
	/// <summary>
	/// 画面中央の演出アイコン 焦り
	/// </summary>
	public GameObject Type_impatience;
	/// <summary>
	/// 画面中央の演出アイコン 喜び
	/// </summary>
	public GameObject Type_joy;
	/// <summary>
	/// 画面中央の演出アイコン 疑問
	/// </summary>
	public GameObject Type_question;
	/// <summary>
	/// 画面中央の演出アイコン 哀しみ
	/// </summary>
	public GameObject Type_sadness;
	/// <summary>
	/// 画面中央の演出アイコン 睡眠
	/// </summary>
	public GameObject Type_sleep;
	/// <summary>
	/// 画面中央の演出アイコン 困惑
	/// </summary>
	public GameObject Type_surprise;
	/// <summary>
	/// 画面中央の演出アイコン 思考
	/// </summary>
	public GameObject Type_thought;
	/// <summary>
	/// 画面中央の演出アイコン 不安
	/// </summary>
	public GameObject Type_uneasy;

    public ScenarioModel scenario_model = new ScenarioModel();

    /// <summary>
    /// XML取得クラス
    /// </summary>
    public ScenarioData scenarioData = new ScenarioData();
    
	/// <summary>
	/// ダイアログ上部
	/// </summary>
	private Vector3 _dialogue_hi_window = new Vector3 (0f, 200f, 0f);
	/// <summary>
	/// ダイアログ下部
	/// </summary>
	private Vector3 _dialogue_lo_window = new Vector3 (0f, -200f, 0f);
	/// <summary>
	/// ダイアログの拡大率
	/// </summary>
	private Vector3 _dialogue_scale_window = new Vector3 (1f, 1f, 1f);

	private Vector3 _fade_position = new Vector3 (0f, 0f, 0f);
	private Vector3 _fade_scale = new Vector3 (2f, 1f, 0f);

	/// <summary>
	/// Helper that clears or renames the previous phase's objects under the div containers before
	/// the next phase reuses or replaces them.
	/// </summary>
	private ScenarioNextPhaseCheck scenarioNextPhaseCheck = new ScenarioNextPhaseCheck ();

	/// <summary>
	/// Distinct character ids from every phase. The character bundle download uses this list first,
	/// then InitializeCharacterCircleIcon prunes it in place, so the order of those two steps
	/// matters.
	/// </summary>
	private List<string> _character_id_list = new List<string>();
	/// <summary>
	/// Effect ids sorted by effect_type, all filled in one pass by InitializeActiveEffect. The
	/// attack, drop and direction steps only read these lists, so they must run after that pass.
	/// </summary>
	private List<string> activeEffectIds = new List<string>();
	private List<string> attackEffectIds = new List<string>();
	private List<string> dropEffectIds = new List<string>();
	private List<string> directionEffectIds = new List<string>();
	
	/// <summary>
	/// シナリオを初期化する
	/// @param ScenarioInfo シナリオのデータ
	/// </summary>
	public void InitializeScenarioManager(Hashtable scenario_info)
	{
		// With no info supplied, the bundled resource "XmlFiles/1_FirstDownload" is used as the
		// XML content. Otherwise ScenarioData supplies it.
		if (scenario_info == null) {
			scenarioData.content = ((TextAsset)Resources.Load ("XmlFiles/1_FirstDownload", typeof(TextAsset))).text;
		} else {
			scenarioData.SetData(scenario_info);
		}
		
		//利用するシナリオのXMLを読み込みましょう
		scenarioList = ScenarioXmlDeserializer.DeserializeXml<ScenarioList> (scenarioData.content);
		
		// Initialize and AssetBundle
		assetBundleManager = gameObject.AddComponent <AssetBundleManager>();
		
		// Header values are copied from the parsed list. scenario_stage_id and scenario_stage_type
		// later change whenever a phase names a different stage.
		scenario_id = scenarioList.id;
		scenario_title = scenarioList.title;
		scenario_sentence = scenarioList.sentence;
		scenario_stage_id = scenarioList.stage_id;
		scenario_stage_type = scenarioList.stage_type;
		scenario_phase_list = scenarioList.phase;
		// phaseCount is the number of phase entries, not the largest phase "no". CheckPhase
		// compares it with scenario_phase_no, so phase numbers are expected to run 1..phaseCount.
		phaseCount = scenario_phase_list.Count;
		
		// Starts the download chain. Everything after this point happens in callbacks, so this
		// method returns before any asset is loaded.
		InitializeStageModel();
	}
	
	/// <summary>
	/// First link of the chain. It collects distinct stage ids of phases whose stage_type equals
	/// STAGE_TYPE.FIELD and downloads them, then continues with InitializeBackgroundModel.
	/// </summary>
	private void InitializeStageModel()
	{
		// The Contains check in the loop skips ids that are already listed, so a stage used by
		// several phases is requested once. For example, phases with stage ids "10", "10", "12"
		// give ["10", "12"].
		List<string> cacheStageIds = new List<string>();
		
		foreach (ScenarioList.Phase phase in scenario_phase_list)
		{
			if (cacheStageIds.Contains(phase.stage_id))
			{
				continue;
			}
			
			// stage_type is a string from the XML, so the enum value is compared in its decimal
			// string form.
			if (phase.stage_type == ((int)STAGE_TYPE.FIELD).ToString())
			{
				cacheStageIds.Add(phase.stage_id);
			}
		}
		
		if (cacheStageIds != null && cacheStageIds.Count != 0)
		{
			// The handler is added with += and is never removed here, so calling
			// InitializeScenarioManager again on the same object adds another subscription to this
			// event.
			assetBundleManager.OnFinishDownloadFieldAssetBundles += InitializeBackgroundModel;
			assetBundleManager.DownloadFieldAssetBundlesFromLocal(cacheStageIds);
		}
		else
		{
			InitializeBackgroundModel();
		}
	}
	
	/// <summary>
	/// Same pattern as InitializeStageModel, but for phases whose stage_type is
	/// STAGE_TYPE.DIRECTION. The next step is InitializeBGM.
	/// </summary>
	private void InitializeBackgroundModel()
	{
		List<string> cacheStageIds = new List<string>();
		
		foreach (ScenarioList.Phase phase in scenario_phase_list)
		{
			if (cacheStageIds.Contains(phase.stage_id))
			{
				continue;
			}
			
			if (phase.stage_type == ((int)STAGE_TYPE.DIRECTION).ToString())
			{
				cacheStageIds.Add(phase.stage_id);
			}
		}
		
		if (cacheStageIds != null && cacheStageIds.Count != 0)
		{
			assetBundleManager.OnFinishDownloadDirectionBackgroundAssetBundles += InitializeBGM;
			assetBundleManager.DownloadDirectionBackgroundAssetBundlesFromLocal(cacheStageIds);
		}
		else
		{
			InitializeBGM();
		}
	}
	
	/// <summary>
	/// Collects distinct BGM type names across every phase, skipping phases without an audio list
	/// or BGM list and BGM lists without entries. Those names are downloaded before characters.
	/// </summary>
	private void InitializeBGM()
	{
		List<string> cacheBgmTypes = new List<string>();
		
		foreach (ScenarioList.Phase phase in scenario_phase_list)
		{
			if (phase.audioList == null || phase.audioList.bgmList == null)
			{
				continue;
			}
			
			foreach (ScenarioList.BgmList item in phase.audioList.bgmList)
			{
				if (item.bgm == null)
				{
					continue;
				}
				
				foreach(ScenarioList.Bgm child in item.bgm)
				{
					if (!cacheBgmTypes.Contains(child.type) )
					{
						cacheBgmTypes.Add(child.type);
					}
				}
			}
		}
		
		// With no BGM in any phase, the step is skipped and InitializeCharacterModel runs at once.
		if (cacheBgmTypes != null && cacheBgmTypes.Count != 0)
		{
			assetBundleManager.OnFinishDownloadBackGroundMusicAssetBundles += InitializeCharacterModel;
			assetBundleManager.DownloadBackGroundMusicAssetBundlesFromLocal(cacheBgmTypes);
		}
		else
		{
			InitializeCharacterModel();
		}
	}
	
	/// <summary>
	/// Gathers distinct character ids from every phase into the shared _character_id_list. Unlike
	/// the other steps, it starts the download even when the list is empty and relies on the finish
	/// event to continue.
	/// </summary>
	private void InitializeCharacterModel()
	{
		foreach (ScenarioList.Phase phase in scenario_phase_list)
		{
			if (phase.characterList == null )
			{
				continue;
			}
			
			foreach (ScenarioList.Character character in phase.characterList.character )
			{
				if (_character_id_list.Contains (character.character_id))
				{
					continue;
				}
				
				_character_id_list.Add (character.character_id);
			}
		}
		
		// The finish event leads to InitializeCharacterCircleIcon, which reuses the same list
		// after pruning it.
		assetBundleManager.OnFinishDownloadCharacterAssetBundles += InitializeCharacterCircleIcon;
		assetBundleManager.DownloadCharacterAssetBundlesFromLocal(_character_id_list);
	}
	
	private void InitializeCharacterCircleIcon()
	{
		// 斗郎さん、シズル、ハルトの力天イベントシナリオで使うので除く
		_character_id_list.Remove("99990001");
		_character_id_list.Remove("99990002");
		_character_id_list.Remove("99990003");
		
		// The three ids removed above are excluded from the circle icon download only. Their
		// character bundles have already been requested by the previous step. If they were the
		// only characters, no icon download runs and the chain continues directly.
		if (_character_id_list.Count != 0)
		{
			assetBundleManager.OnFinishDownloadIconCharacterCircleAssetBundles += InitializeActiveEffect;
			assetBundleManager.DownloadIconCharacterCircleAssetBundlesFromLocal(_character_id_list);
		}
		else
		{
			InitializeActiveEffect();
		}
	}
	
	/// <summary>
	/// One pass over every phase's effects sorts each effect id into the list for its effect_type,
	/// skipping duplicates. Types that match none of the four are not downloaded. Only the
	/// active-skill list is downloaded here; the other lists wait for the next three steps.
	/// </summary>
	private void InitializeActiveEffect()
	{
		foreach (ScenarioList.Phase phase in scenario_phase_list)
		{
			if (phase.effectList == null )
			{
				continue;
			}
			
			foreach (ScenarioList.Effect effect in phase.effectList.effect )
			{
				// The same id can land in more than one list only if it appears with different
				// effect_type values, since each check compares both the type and that list's
				// contents.
				if (effect.effect_type == ((int)SCENARIO_ASSET_TYPE.EFFECT).ToString() && !activeEffectIds.Contains(effect.effect_id))
				{
					activeEffectIds.Add(effect.effect_id);
				}
				
				if (effect.effect_type == ((int)SCENARIO_ASSET_TYPE.ATTACK_HIT_EFFECT).ToString() && !attackEffectIds.Contains(effect.effect_id))
				{
					attackEffectIds.Add(effect.effect_id);
				}
				
				if (effect.effect_type == ((int)SCENARIO_ASSET_TYPE.DROP_EFFECT).ToString() && !dropEffectIds.Contains(effect.effect_id))
				{
					dropEffectIds.Add(effect.effect_id);
				}
				
				if (effect.effect_type == ((int)SCENARIO_ASSET_TYPE.DIRECTION_EFFECT).ToString() && !directionEffectIds.Contains(effect.effect_id))
				{
					directionEffectIds.Add(effect.effect_id);
				}
			}
		}
		
		// An empty list skips straight to the attack-hit step, so the effect steps always run in
		// the order active, attack, drop, direction.
		if (activeEffectIds.Count != 0)
		{
			assetBundleManager.OnFinishDownloadActiveSkillEffectAssetBundles += InitializeAttackEffect;
			assetBundleManager.DownloadActiveSkillEffectAssetBundlesFromLocal (activeEffectIds);
		}
		else
		{
			InitializeAttackEffect();
		}
	}
	
	/// <summary>
	/// Downloads attack-hit effects gathered earlier, then continues with InitializeDropEffect.
	/// </summary>
	private void InitializeAttackEffect()
	{
		if (attackEffectIds.Count != 0)
		{
			assetBundleManager.OnFinishDownloadAttackHitEffectAssetBundles += InitializeDropEffect;
			assetBundleManager.DownloadAttackHitEffectAssetBundlesFromLocal (attackEffectIds);
		}
		else
		{
			InitializeDropEffect();
		}
	}
	
	/// <summary>
	/// Downloads drop effects gathered earlier, then continues with InitializeDirectionffect.
	/// </summary>
	private void InitializeDropEffect()
	{
		if (dropEffectIds.Count != 0)
		{
			assetBundleManager.OnFinishDownloadDropEffectAssetBundles += InitializeDirectionffect;
			assetBundleManager.DownloadDropEffectAssetBundlesFromLocal (dropEffectIds);
		}
		else
		{
			InitializeDirectionffect();
		}
	}
	
	/// <summary>
	/// Downloads direction effects gathered earlier, then continues with InitializeUniqueModel.
	/// </summary>
	private void InitializeDirectionffect()
	{
		if (directionEffectIds.Count != 0)
		{
			assetBundleManager.OnFinishDownloadDirectionEffectAssetBundles += InitializeUniqueModel;
			assetBundleManager.DownloadDirectionEffectAssetBundlesFromLocal (directionEffectIds);
		}
		else
		{
			InitializeUniqueModel();
		}
	}
	
	/// <summary>
	/// Last download step. It gathers distinct unique-object ids across phases and ends the chain
	/// in InitializeScenario.
	/// </summary>
	private void InitializeUniqueModel()
	{
		List<string> uniqueIdList = new List<string>();
		
		foreach (ScenarioList.Phase phase in scenario_phase_list)
		{
			if (phase.uniqueList == null )
			{
				continue;
			}
			
			foreach (ScenarioList.Unique unique in phase.uniqueList.unique )
			{
				if (uniqueIdList.Contains (unique.unique_id))
				{
					continue;
				}
				
				uniqueIdList.Add (unique.unique_id);
			}
		}
		
		// The branch order here is reversed compared with the earlier steps, but the effect is the
		// same: no ids means continue at once.
		if (uniqueIdList.Count == 0)
		{
			InitializeScenario();
		}
		else
		{
			assetBundleManager.OnFinishDownloadFieldUniquePartsAssetBundles += InitializeScenario;
			assetBundleManager.DownloadFieldUniquePartsAssetBundlesFromLocal(uniqueIdList);
		}
	}
	
	/// <summary>
	/// End of the download chain: every requested bundle has finished, or was skipped.
	/// </summary>
	private void InitializeScenario()
	{
		// The flag must be true before any CheckPhase call, or CheckPhase returns without doing
		// anything.
		scenarioFlag = true;
		// Builds the stage named in the XML header before the first phase is read. ReadScenario
		// only rebuilds the stage when a phase names a different id.
		InitializeScenarioStage ();
		
		// For the first-download screen, that UI's ScenarioLoad is called and OnReady is not
		// called here. Any other UI is loaded with argument 1 and playback starts at once through
		// OnReady.
		FirstDownloadMain _firstDlAc = uiScenario as FirstDownloadMain;

		if (_firstDlAc != null) {
			_firstDlAc.ScenarioLoad();
		} else {
			uiScenario.Load (1);
			OnReady();
		}
	}

	/// <summary>
	/// Entry point for starting playback. It is public so an owning UI can trigger it after its own
	/// loading.
	/// </summary>
	public void OnReady() {
		PhaseProgress ();
	}
	
	/// <summary>
	/// フェーズの再生完了の確認 
	/// </summary>
	public void CheckPhase()
	{
		// Once the scenario has ended, or before initialization finishes, pending Invoke calls
		// land here and do nothing.
		if (scenarioFlag == false)
		{
			return;
		}
		
		// Phases remain while scenario_phase_no is below phaseCount. With 3 phases: at phase 2 the
		// player moves to phase 3; at phase 3 the scenario ends.
		if (phaseCount > scenario_phase_no) {
			Refresh();
			PhaseProgress();
		} else {

			// Scenario end is reported to whichever of the two UI types uiScenario actually is. If
			// it is neither, only the flag is cleared.
			QuestScenarioMain qestScenario=uiScenario as QuestScenarioMain;
			if(qestScenario!=null) qestScenario.ScenarioEnd ();

			FirstDownloadMain firstScenario=uiScenario as FirstDownloadMain;
			if(firstScenario!=null) firstScenario.ScenarioEnd();

			scenarioFlag = false;
		}
	}
	
	/// <summary>
	/// スピーク内容を一度リフレッシュするだけ
	/// </summary>
	public void Refresh() {
			// Replaces the static list that collects every ScenarioSpeak built for the current
			// phase, so the windows from the previous phase are no longer in it when the next
			// phase adds its own.
			ScenarioSpeak.scenario_speak_list = new List<ScenarioSpeak>();
	}

	/// <summary>
	/// フェーズの再生完了を自動で判断する
	/// @param 
	/// １回目：再生を開始 _delay秒後に再度Invoke2回目
	/// ２回目：フェーズの再生が完了したか判断 
	/// </summary>
	public void SetAutoPhaseProgress(int _delay) {
		// Schedules CheckPhase after _delay seconds. It is the same timer that PhaseProgress sets,
		// for callers that drive the timing themselves.
		Invoke("CheckPhase", _delay);
	}
	
	/// <summary>
	/// フェードアウトのフェーズ再生
	/// </summary>
	public void PhaseProgress() {

		// Whether a closing fade exists is read before CheckPhaseLastFade runs. If it exists, the
		// deferred ReadScenarioAndSchedule sets the timer instead, so the timer is not scheduled
		// twice.
		bool _delayed = null != go_lase_fade;
		CheckPhaseLastFade ();
        // When there is no closing fade, ReadScenario has already run, so phaseType and
        // phaseDuration here are the new phase's values. phaseDuration is in whole seconds.
        if (!_delayed && (phaseType == 1 || phaseType == 2)) {
            Invoke("CheckPhase", phaseDuration);
        } 
	}

	/// <summary>
	/// Invoked after a closing fade's duration. It reads the already incremented phase and then
	/// sets the same CheckPhase timer that PhaseProgress would have set.
	/// </summary>
	private void ReadScenarioAndSchedule() {
		ReadScenario();
		if (phaseType == 1 || phaseType == 2) {
			Invoke("CheckPhase", phaseDuration);
		}
	}
	
	/// <summary>
	/// シナリオを読み込む
	/// フェーズ番号は scenario_phase_no に格納される
	/// </summary>
	public void ReadScenario() {
		
        // The top-of-scenario fade is applied only while reading phase 1 (or 0).
        if(1 >= scenario_phase_no) {
            InitializeScenarioTopFade(scenarioList);
        }

		// Finds the phase whose "no" parses to the current number. If several match, the last one
		// wins. If none matches, an empty Phase is used and only the blocks whose data is present
		// take effect. A non-numeric "no" makes int.Parse throw.
		ScenarioList.Phase new_scenario = new ScenarioList.Phase();

		foreach (ScenarioList.Phase phase in scenario_phase_list) {
			if (scenario_phase_no == int.Parse(phase.no)) {
				new_scenario = phase;
			}
		}

		#region characterList
		// Characters. In phase 1, every character is loaded new. In later phases, the previous
		// phase's dialogues, fades and camera components are cleared first, then matching
		// characters are reused. This cleanup happens only when the new phase has a character list
		// and is past the first.
		if (new_scenario.characterList != null) {
			string new_phase_name = string.Empty;
			if (scenario_phase_no > 1) {
				//  aパターン : フェーズ前のフェードアウト終了で フェードは削除 / ダイアログ / カメラコンポーネント この順番で動いています。
				scenarioNextPhaseCheck.DivDialogusDestroy(scenario_phase_no, go_div_dialogues);
				scenarioNextPhaseCheck.FadeObjectsDestroy(go_div_fades);
				scenarioNextPhaseCheck.CameraComponentsDestroy(go_camera_operator);
				
				// Returns the container whose children are checked below. Children whose names
				// match a character of this phase are reused instead of loaded again.
				GameObject new_object = scenarioNextPhaseCheck.ObjectDestroyAndRename(scenario_phase_no, go_div_characters);
				
				foreach (ScenarioList.Character character in new_scenario.characterList.character) {
					string new_phase_childs = string.Empty;
					// The key is "<no>_<character_id>_<primary_id>_". For example, phase "3",
					// character "1001", primary "2" gives "3_1001_2_". A child whose name equals
					// it is reused with type 1.
					string new_phase_name_id = new_scenario.no + "_";
					new_phase_name_id = new_phase_name_id + character.character_id + "_";
					new_phase_name_id = new_phase_name_id + character.primary_id + "_";

					// Every child whose name equals the key is reused, so two matching children
					// both get this entry's settings.
					foreach (Transform child in new_object.transform) {
						if (child.name == new_phase_name_id) {
							GameObject go_chara = null;
							go_chara = child.gameObject;
							InitializeScenarioCharacterList(new_scenario, character, 1, go_chara);
							string child_name = go_chara.name + "__";
							new_phase_childs = new_phase_childs + child_name;
						}
					}
					// new_phase_childs holds the names of the reused children joined with "__". If
					// it does not contain the key, nothing was reused, and the character is loaded
					// new with type 0.
					if (new_phase_childs.IndexOf(new_phase_name_id) < 0) {
						GameObject go_chara = null;
						InitializeScenarioCharacterList(new_scenario, character, 0, go_chara);
					}
				}
			} else {
				// Phase 1 has nothing to reuse, so each character is loaded with type 0 and a null
				// object.
				GameObject _go = null;
				foreach (ScenarioList.Character character in new_scenario.characterList.character) {
					InitializeScenarioCharacterList(new_scenario, character, 0, _go);
				}
			}
		}
		#endregion

		#region uniqueList
		if (new_scenario.uniqueList != null) {
			string new_phase_name = string.Empty;
			// Unique objects follow the same reuse-or-load rule as characters, keyed as
			// "<no>_<unique_id>_<primary_id>_". Their container is the only thing cleaned up
			// first.
			if (scenario_phase_no > 1) {
				GameObject new_object = scenarioNextPhaseCheck.ObjectDestroyAndRename(scenario_phase_no, go_div_uniques);

				foreach (ScenarioList.Unique unique in new_scenario.uniqueList.unique) {
					string new_phase_childs = string.Empty;
					string new_phase_name_id = new_scenario.no + "_";
					new_phase_name_id = new_phase_name_id + unique.unique_id + "_";
					new_phase_name_id = new_phase_name_id + unique.primary_id + "_";
					
					foreach (Transform child in new_object.transform) {
						if (child.name == new_phase_name_id) {
							GameObject go_unique = null;
							go_unique = child.gameObject;
							InitializeScenarioUniqueList(unique, 1, go_unique);
							string child_name = go_unique.name + "__";
							new_phase_childs = new_phase_childs + child_name;
						}
					}
					if (new_phase_childs.IndexOf(new_phase_name_id) < 0) {
						GameObject go_unique = null;
						InitializeScenarioUniqueList(unique, 0, go_unique);
					}
				}
			} else {
				GameObject _go = null;
				foreach (ScenarioList.Unique unique in new_scenario.uniqueList.unique) {
					InitializeScenarioUniqueList(unique, 0, _go);
				}
			}
		}
		#endregion


		// A phase without phase_type keeps the previous phase's type. Because the field starts at
		// 1, a scenario that never sets it is timed by duration.
		if (new_scenario.phase_type != null) {
			phaseType = int.Parse (new_scenario.phase_type);
		}

		// A duration of 0 means "not given": the previous phaseDuration is kept.
		if (new_scenario.duration != 0) {
			phaseDuration=new_scenario.duration;
		}

		// phaseTapWait starts as tap_wait. For a type 1 phase it is then replaced by duration, so
		// a timed phase with duration 5 ends with phaseTapWait 5 whatever tap_wait says.
		InitializeTapWait (new_scenario.tap_wait);
		
		if (new_scenario.phase_type != null && int.Parse (new_scenario.phase_type) == 1) {
			InitializeTapWait (new_scenario.duration);
		}

		#region narrationList
		if (new_scenario.narrationList != null) {
			ScenarioList.NarrationList narrationList = new_scenario.narrationList;
			InitializeScenarioNarrator(narrationList);
		}
		#endregion

		#region cameraWorker
		if (new_scenario.cameraWorker != null) {
			ScenarioList.CameraWorker cameraWorker = new_scenario.cameraWorker;
			InitializeScenarioCameraWorker(cameraWorker);
		}
		#endregion
		
		#region fadeList
		if (new_scenario.fadeList != null) {
            ScenarioList.FadeList fadeList = new_scenario.fadeList;
			InitializeScenarioFade(fadeList);
		}
		#endregion

		#region stage
		// The stage is rebuilt only when a phase names a stage id different from the current one.
		// A phase without a stage id keeps the current stage.
		if (new_scenario.stage_id != null && scenario_stage_id != new_scenario.stage_id) {
            scenario_stage_type = new_scenario.stage_type;
            scenario_stage_id = new_scenario.stage_id;
			InitializeScenarioStage();
		}
		#endregion

		#region effectList
		// Each effect entry loads its own object. None is reused between phases.
		if (new_scenario.effectList != null) {
			foreach (ScenarioList.Effect effect in new_scenario.effectList.effect)
			{
				InitializeScenarioEffectList (effect);
			}
		}
		#endregion

		#region AudioList
		// BGM and SE entries are scheduled as coroutines that fire after their start delay and
		// only if the phase has not changed by then.
		if (new_scenario.audioList != null ) {
			if (new_scenario.audioList.bgmList != null) {
				foreach (ScenarioList.BgmList item in  new_scenario.audioList.bgmList ) {
					InitializeScenarioBgmList (item);
				}
			}
			if (new_scenario.audioList.seList != null) {
				foreach (ScenarioList.SeList item in  new_scenario.audioList.seList ) {
					InitializeScenarioSeList (item);
				}
			}
		}
		#endregion

	}
	
	/// <summary>
	/// Stores the wait value as is; no range check is made.
	/// </summary>
	public void InitializeTapWait(int _duration) {
		phaseTapWait = _duration;
	}

	/// <summary>
	/// Swaps the stage under go_div_stages. The last existing child is remembered first and
	/// destroyed only after the new stage is in place.
	/// </summary>
	public void InitializeScenarioStage() {
		// The loop leaves before_ground at the last child, so with several children only that one
		// is destroyed.
		GameObject before_ground = null;
		foreach (Transform child in go_div_stages.transform) {
			before_ground = child.gameObject;
		}

		// scenario_stage_type is parsed as the asset type for AssetLoad and must be numeric. The
		// rotation is then reset so the stage ignores the container's rotation.
		go_stage = AssetManager.AssetLoad(int.Parse(scenario_stage_type), scenario_stage_id, (int)QUEST_ASSET_TYPE.NORMAL );
		UIUtils.MoveChildCell(go_stage, go_div_stages.transform);
		go_stage.gameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
		go_stage.name = scenario_stage_id;
		// For the stage id "5003", every child of "3D_Bg" other than the one named "5003" is
		// destroyed, and a directional light is parented to the stage.
		if (scenario_stage_id == "5003") {
			foreach (Transform child_background in go_stage.transform) {
				if (child_background.name == "3D_Bg") {
					foreach (Transform child in child_background) {
						if (child.name != "5003") {
							Destroy (child.gameObject);
						}
					}
				}
			}
			// new GameObject() creates the light at scene root. Its position and rotation are set
			// before it is parented, so they are taken in world space and kept when the parent
			// changes.
			Light _light = new GameObject().AddComponent<Light>();
			_light.transform.localPosition = new Vector3(0, +10, 0);
			_light.transform.localRotation = Quaternion.Euler(50, -30, 0);
			_light.transform.parent = go_stage.transform;
			_light.GetComponent<Light>().type = LightType.Directional;
			_light.GetComponent<Light>().intensity = 1.0f;
		}
		// The old stage is destroyed last so there is never a frame without a stage.
		if (before_ground != null) {
			Destroy (before_ground);
		}
	}

	/// <summary>
	/// Builds or updates one character for the current phase. With _type 0 it loads the character
	/// asset; with any other value it reuses _obj from the previous phase. It then adds one
	/// component per move, look, show, animate, emote and speak entry. _obj may be null when _type
	/// is 0. _obj must be non-null when _type is not 0. phase is used only to find the timing of
	/// paired speeches.
	/// </summary>
	public void InitializeScenarioCharacterList(ScenarioList.Phase phase, ScenarioList.Character _scenario_character, int _type, GameObject _obj) {
		string _character_id = _scenario_character.character_id;

		GameObject _character;

		// A new character is named "<phase no>_<id>_<primary id>_<next_use>". The reuse check in
		// ReadScenario compares children against the first three parts, so changing this format
		// breaks reuse.
		if (_type == 0) {
			_character = AssetManager.AssetLoad(1, _character_id, (int)QUEST_ASSET_TYPE.NORMAL  );
			
			_character.transform.parent = go_div_characters.transform;
			_character.transform.position = Utils.StringToVector3 (_scenario_character.default_position);
			_character.transform.eulerAngles = Utils.StringToVector3 (_scenario_character.default_rotation);
			_character.transform.localScale = Utils.StringToVector3(_scenario_character.default_scale);
			// For example, phase 2, id "1001", primary "1", next_use "1" gives "2_1001_1_1".
			_character.name = scenario_phase_no + "_" + _character_id + "_" + _scenario_character.primary_id + "_" + _scenario_character.next_use;
			_character.animation.Play("idle");
		} else {
			// A reused object keeps its existing parent and animation. Only its transform is reset
			// from the XML.
			_character = _obj;
			
			_character.transform.position = Utils.StringToVector3 (_scenario_character.default_position);
			_character.transform.eulerAngles = Utils.StringToVector3 (_scenario_character.default_rotation);
			_character.transform.localScale = Utils.StringToVector3(_scenario_character.default_scale);
			// Appending next_use assumes the previous name ends with "_", as the key built in
			// ReadScenario does. This restores the four-part name.
			_character.name += _scenario_character.next_use;
		}

		// Each move entry adds a separate ScenarioMove, so several moves run as parallel
		// components. Every numeric field is parsed with float.Parse and throws on a missing or
		// malformed value.
		if (_scenario_character.moveList != null) {
			foreach (ScenarioList.Move _move in _scenario_character.moveList.move) {
				_character_move_component = _character.AddComponent<ScenarioMove>();
				_character_move_component.wrap_mode = UITweenerUtils.StringToWrapMode(_move.wrap_mode);
				_character_move_component.start_delay = float.Parse(_move.start_delay);
				_character_move_component.duration = float.Parse(_move.duration);
				_character_move_component.move_duration = float.Parse(_move.move_duration);
				_character_move_component.from_position = Utils.StringToVector3(_move.from_position);
				_character_move_component.to_position = Utils.StringToVector3(_move.to_position);
				_character_move_component.type = _move.type;
				_character_move_component.InitializeScenarioMove();
			}
		}

		// Each look entry adds a TweenRotation from from_position to to_position, with its delay
		// and duration taken from the entry.
		if (_scenario_character.lookList != null) {
			foreach (ScenarioList.Look _look in _scenario_character.lookList.look) {
				_character_look_component = _character.AddComponent<TweenRotation>();				
				_character_look_component.style = UITweenerUtils.StringToUITweenerStyle(_look.wrap_mode);
				_character_look_component.duration = float.Parse(_look.duration);
				_character_look_component.delay = float.Parse(_look.start_delay);
				_character_look_component.from = Utils.StringToVector3(_look.from_position);
				_character_look_component.to = Utils.StringToVector3(_look.to_position);
			}
		}

		// A "show" entry is visible from start_delay to start_delay + active_time. For example,
		// start 1.5 and active 2 give a 1.5–3.5 window.
		if (_scenario_character.showList != null) {
			foreach (ScenarioList.Show _show in _scenario_character.showList.show) {
				switch (_show.show_type) {
				case "show":
					_character_show_component = _character.AddComponent<ScenarioShow>();
					_character_show_component.active_true_timer = float.Parse(_show.start_delay);
					_character_show_component.active_false_timer = float.Parse(_show.start_delay) + float.Parse(_show.active_time);
					break;
				// A "hide" entry adds a ScenarioShow with default timers. Any other show_type adds
				// nothing.
				case "hide":
					_character_show_component = _character.AddComponent<ScenarioShow>();
					break;
				}
			}
		}

		// Animate entries use the same start/active window as show entries. The animation name and
		// wrap mode are passed as strings.
		if (_scenario_character.animateList != null) {
			foreach (ScenarioList.Animate _animate in _scenario_character.animateList.animate) {
				ScenarioAnimate _animate_component = _character.AddComponent<ScenarioAnimate>();
				_animate_component.animate_type = _animate.animate_type;
				_animate_component.wrap_mode = _animate.wrap_mode;
				_animate_component.active_true_timer = float.Parse(_animate.start_delay);
				_animate_component.active_false_timer = float.Parse(_animate.start_delay) + float.Parse(_animate.active_time);
			}
		}

		#region emoteList
		// Each emote gets a base marker parented to the character, with an icon under the base.
		// The base is placed 1.2 units above the character's origin in the character's local
		// space.
		if (_scenario_character.emoteList != null) {
			foreach (ScenarioList.Emote _emote in _scenario_character.emoteList.emote) {
				go_emote_base = (GameObject)Instantiate (GetEmoteBase(_emote.emote_base_type));
				go_emote_base.transform.parent = _character.gameObject.transform;
				go_emote_base.transform.position = _character.gameObject.transform.position;
				// localPosition overrides the world position set just above, so the final
				// placement is always (0, 1.2, 0) relative to the character.
				go_emote_base.transform.localPosition = new Vector3 (0, 1.2f, 0);

				// For example, phase 3 with "circle" and "joy" is named "(3)circle_joy".
				go_emote_base.name = "(" + scenario_phase_no + ")" + _emote.emote_base_type + "_" + _emote.emote_type;
				_emote_base_component = go_emote_base.AddComponent<ScenarioEmoteBase>();
				_emote_base_component._default_position = Utils.StringToVector3(_scenario_character.emoteList.default_position);
				_emote_base_component._set_active_true_timer = float.Parse(_emote.start_delay);
				_emote_base_component._set_active_false_timer = float.Parse(_emote.start_delay) + float.Parse(_emote.active_time);

				// Normal emotes place the icon at the base's position. A "recollection" base
				// instead keeps the previous icon's local offset, or zero if no icon has been
				// created yet.
				if (_emote.emote_base_type != "recollection") {
					go_emote_type = (GameObject)Instantiate(GetEmoteType(_emote.emote_type));
					go_emote_type.transform.parent = go_emote_base.gameObject.transform;
					go_emote_type.transform.position = go_emote_base.gameObject.transform.position;
				} else {
					// The previous offset is read before go_emote_type is replaced by the new
					// instance.
					Vector3 memory_position = go_emote_type != null ? go_emote_type.transform.localPosition : Vector3.zero;
					go_emote_type = (GameObject)Instantiate(GetEmoteType(_emote.emote_type));
					go_emote_type.transform.parent = go_emote_base.gameObject.transform;
					go_emote_type.transform.position = go_emote_base.gameObject.transform.position;
					go_emote_type.transform.localPosition = memory_position;
				}
			}
		}
		#endregion

		#region speakList
		// The manager registers itself on ScenarioSpeak before any window is built.
		if (_scenario_character.speakList != null) {
			ScenarioSpeak.scenarioManager = this;
            foreach (ScenarioList.Speak _speak in _scenario_character.speakList.speak) {
				// dialogue_type picks the side prefab (_l or _r) and the height (h_ is upper, l_
				// is lower). Other values match no case and create no new window in this entry.
				switch (_speak.dialogue_type) {
				case "h_l":
					go_dialogue_character = (GameObject)Instantiate(go_dialogue_if_l);
					go_dialogue_character.transform.parent = go_div_dialogues.transform;
					go_dialogue_character.transform.localPosition = _dialogue_hi_window;
					break;
				case "h_r":
					go_dialogue_character = (GameObject)Instantiate(go_dialogue_if_r);
					go_dialogue_character.transform.parent = go_div_dialogues.transform;
					go_dialogue_character.transform.localPosition = _dialogue_hi_window;
					break;
				case "l_l":
					go_dialogue_character = (GameObject)Instantiate(go_dialogue_if_l);
					go_dialogue_character.transform.parent = go_div_dialogues.transform;
					go_dialogue_character.transform.localPosition = _dialogue_lo_window;
					break;
				case "l_r":
					go_dialogue_character = (GameObject)Instantiate(go_dialogue_if_r);
					go_dialogue_character.transform.parent = go_div_dialogues.transform;
					go_dialogue_character.transform.localPosition = _dialogue_lo_window;
					break;
				}

				// The window is named "<phase no>_ScenarioWindow_<speak_order>".
				// ScenarioNextPhaseCheck.DivDialogusDestroy receives the phase number when the
				// next phase clears these windows.
				go_dialogue_character.transform.localScale = _dialogue_scale_window;
				go_dialogue_character.name = scenario_phase_no + "_ScenarioWindow_" + _speak.speak_order;

				_dialogue_character_component = go_dialogue_character.GetComponent<ScenarioSpeak>();

				float timeDelay = float.Parse(_speak.start_delay);
				// A speech marked "two" starts after its paired "one" speech. The start_delay of
				// each "one" speech with the same speak_order in this phase is added. For example,
				// one = 1.0 s and two = 0.5 s give an on time of 1.5 s, and with active_time 2 an
				// off time of 3.5 s.
				if (_speak.next_order == "two")
				{
					foreach (ScenarioList.Character character in phase.characterList.character) {
						if (character.speakList == null)
						{
							continue;
						}

						foreach (ScenarioList.Speak speak in character.speakList.speak) {
							if (speak.speak_order == _speak.speak_order && speak.next_order == "one")
							{
								timeDelay += float.Parse(speak.start_delay);
							}
						}
					}
				}

				// With no matching "one" speech, timeDelay stays at the speech's own start_delay.
				_dialogue_character_component.active_true_timer = timeDelay;
				_dialogue_character_component.active_false_timer = timeDelay + float.Parse(_speak.active_time);
				
				// GameObject.Find returns an active object named "LabelScenario". Renaming it
				// right away stops the next Find in this loop from returning the same label again.
				// The same holds for "TextureCharacter" below.
				_dialogue_character_label = GameObject.Find("LabelScenario").GetComponent<UILabel>();
				_dialogue_character_label.name = "ScenarioSpeak_"+_character_id;

				// The icon receives the character id, speak_type and this manager's GameObject.
				_dialogue_character_texture = GameObject.Find ("TextureCharacter").GetComponent<ScenarioDialogIcon>();
				_dialogue_character_texture.SetIconID(_character_id, _speak.speak_type, gameObject);
				_dialogue_character_texture.name = "ScenarioTexture_"+_character_id;
				
				// speak_order must be an integer string. Each configured speak component is added
				// to the static list that Refresh resets between phases.
				go_dialogue_character.GetComponent<ScenarioSpeak>().InitializeScenarioSpeak(_dialogue_character_label, _speak.sentence, int.Parse(_speak.speak_order), _speak.next_order);
                ScenarioSpeak.scenario_speak_list.Add(_dialogue_character_component);
			}
		}
		#endregion
	}
	
	/// <summary>
	/// Builds or reuses one unique prop the same way InitializeScenarioCharacterList builds
	/// characters. Only transform setup and move entries are applied, with no idle animation, looks
	/// or speech.
	/// </summary>
	public void InitializeScenarioUniqueList(ScenarioList.Unique _scenario_unique, int _type, GameObject _obj) {
		string _unique_id = _scenario_unique.unique_id;

		GameObject _unique;
		
		// With _type 0 the asset is loaded with asset type 13 and parented to go_div_uniques.
		// Otherwise _obj is reused.
		if (_type == 0) {
			_unique = AssetManager.AssetLoad(13, _unique_id, (int)QUEST_ASSET_TYPE.NORMAL);
			_unique.transform.parent = go_div_uniques.transform;
			
			_unique.transform.position = Utils.StringToVector3 (_scenario_unique.default_position);
			_unique.transform.eulerAngles = Utils.StringToVector3 (_scenario_unique.default_rotation);
			_unique.transform.localScale = Utils.StringToVector3(_scenario_unique.default_scale);
			// The name format matches characters, "<phase no>_<id>_<primary id>_<next_use>", so
			// the reuse key in ReadScenario works for uniques too.
			_unique.name = scenario_phase_no + "_" + _unique_id + "_" + _scenario_unique.primary_id + "_" + _scenario_unique.next_use;
		} else {
			_unique = _obj;
			
			_unique.transform.position = Utils.StringToVector3 (_scenario_unique.default_position);
			_unique.transform.eulerAngles = Utils.StringToVector3 (_scenario_unique.default_rotation);
			_unique.transform.localScale = Utils.StringToVector3(_scenario_unique.default_scale);
			_unique.name += _scenario_unique.next_use;
		}

		if (_scenario_unique.moveList != null) {
			foreach (ScenarioList.Move _move in _scenario_unique.moveList.move) {
				_character_move_component = _unique.AddComponent<ScenarioMove>();
				_character_move_component.wrap_mode = UITweenerUtils.StringToWrapMode(_move.wrap_mode);
				_character_move_component.start_delay = float.Parse(_move.start_delay);
				_character_move_component.duration = float.Parse(_move.duration);
				_character_move_component.move_duration = float.Parse(_move.move_duration);
				_character_move_component.from_position = Utils.StringToVector3(_move.from_position);
				_character_move_component.to_position = Utils.StringToVector3(_move.to_position);
				_character_move_component.type = _move.type;
				_character_move_component.InitializeScenarioMove();
			}
		}
	}
	
	/// <summary>
	/// Builds one narration window per entry. The manager is registered on ScenarioSpeak even when
	/// the list is null.
	/// </summary>
	public void InitializeScenarioNarrator(ScenarioList.NarrationList _scenario_narrator) {
		ScenarioSpeak.scenarioManager= this;
		if (_scenario_narrator == null) {
			return;
		}
		foreach (ScenarioList.Narration _narration in _scenario_narrator.narration) {
            go_dialogue_narrator = (GameObject)Instantiate(go_dialogue_n);
            go_dialogue_narrator.transform.parent = go_div_dialogues.transform;
			// "hi" and "lo" place the window at +200 or -200 on y. Any other value leaves the
			// window where Instantiate put it.
			switch (_narration.dialogue_type) {
			case "hi":
				go_dialogue_narrator.transform.localPosition = _dialogue_hi_window;
				break;
			case "lo":
				go_dialogue_narrator.transform.localPosition = _dialogue_lo_window;
				break;
			}
			go_dialogue_narrator.transform.localScale = _dialogue_scale_window;
			
			_dialogue_narrator_component = go_dialogue_narrator.GetComponent<ScenarioSpeak>();
			_dialogue_narrator_component.active_true_timer = float.Parse(_narration.start_delay);
			_dialogue_narrator_component.active_false_timer = float.Parse(_narration.start_delay) + float.Parse(_narration.active_time);
			
			_dialogue_narrator_label = GameObject.Find("LabelScenario").GetComponent<UILabel>();
			_dialogue_narrator_label.name = "ScenarioNarration";
			
			// Narration passes "0" as next_order, so it never joins the "one"/"two" pairing used
			// by character speech.
			go_dialogue_narrator.GetComponent<ScenarioSpeak>().InitializeScenarioSpeak(_dialogue_narrator_label, _narration.sentence, int.Parse(_narration.speak_order), "0");
            ScenarioSpeak.scenario_speak_list.Add(_dialogue_narrator_component);

			go_dialogue_narrator.name = scenario_phase_no + "_ScenarioNarration";
		}
	}
	
	/// <summary>
	/// Applies the camera's starting pose and field of view at once, then adds tweens. Several
	/// entries of the same type add several components that run in parallel.
	/// </summary>
	public void InitializeScenarioCameraWorker(ScenarioList.CameraWorker _scenario_camera_worker) {
		go_camera_operator.transform.position = Utils.StringToVector3 (_scenario_camera_worker.default_position);
		go_camera_operator.transform.eulerAngles = Utils.StringToVector3 (_scenario_camera_worker.default_rotation);
		// default_field_of_view must be a numeric string; float.Parse throws otherwise.
		go_camera.camera.fieldOfView = float.Parse(_scenario_camera_worker.default_field_of_view);

		
		// Position and rotation tweens go on the operator, the camera's parent, so they move the
		// rig as a whole. Types other than "position" and "rotation" are ignored.
		if (_scenario_camera_worker.cameraWorkList !=  null) {
			foreach (ScenarioList.CameraWork _camera_work in _scenario_camera_worker.cameraWorkList.cameraWork) {
				switch (_camera_work.type) {
				case "position":
					_camera_position = go_camera_operator.AddComponent<TweenPosition>();
					_camera_position.delay = float.Parse(_camera_work.start_delay);
					_camera_position.duration = float.Parse(_camera_work.duration);
					_camera_position.from = Utils.StringToVector3(_camera_work.from_vector);
					_camera_position.to = Utils.StringToVector3(_camera_work.to_vector);
					break;
				case "rotation":
					_camera_rotation = go_camera_operator.AddComponent<TweenRotation>();
					_camera_rotation.delay = float.Parse(_camera_work.start_delay);
					_camera_rotation.duration = float.Parse(_camera_work.duration);
					_camera_rotation.from = Utils.StringToVector3(_camera_work.from_vector);
					_camera_rotation.to = Utils.StringToVector3(_camera_work.to_vector);
					break;
				}
			}
		}

		// Field-of-view changes go on the camera itself. For example, start_delay 1 and duration 2
		// give startTime 1, endTime 3 and sliderTime 2.
		if (_scenario_camera_worker.cameraFieldViewList != null) {
			foreach (ScenarioList.CameraFieldView _camera_field_view in _scenario_camera_worker.cameraFieldViewList.cameraFieldView) {
				_scenarioCamera = go_camera.AddComponent<ScenarioCamera>();
				_scenarioCamera.startTime = float.Parse(_camera_field_view.start_delay);
				_scenarioCamera.endTime = float.Parse(_camera_field_view.start_delay) + float.Parse(_camera_field_view.duration);
				_scenarioCamera.sliderTime = float.Parse(_camera_field_view.duration);
				_scenarioCamera.sliderFromParams = float.Parse(_camera_field_view.from_params);
				_scenarioCamera.sliderToParams = float.Parse(_camera_field_view.to_params);
			}
		}
	}

	/// <summary>
	/// Builds the fade overlays for a phase from each entry's type: "bi"/"wi" fade in, "bo"/"wo"
	/// fade out, "bl"/"wl" closing fade and "bf"/"wf" flash. Unknown types create nothing.
	/// </summary>
	public void InitializeScenarioFade(ScenarioList.FadeList _scenario_fade_list) {
		if (_scenario_fade_list.fade == null) {
			return;
		}
		
		foreach (ScenarioList.Fade _fade in _scenario_fade_list.fade ) {
			// Flash types take the else branch at the bottom. Every other type is checked against
			// the three groups below.
			if (_fade.type != "bf" && _fade.type != "wf") {
				// Fade in: the overlay starts opaque (alpha 1) and tweens to 0 over duration after
				// start_delay. Its active window runs from start_delay to start_delay + duration.
				if (_fade.type == "bi" ||  _fade.type == "wi") {
					switch (_fade.type) {
					case "bi":
						go_fade = (GameObject)Instantiate(go_fade_black_in);
						break;
					case "wi":
						go_fade = (GameObject)Instantiate(go_fade_white_in);
						break;
					}

					// Each overlay gets its own TweenAlpha and ScenarioFade. The shared fields
					// only point at the last one built.
					_fade_alpha = go_fade.AddComponent<TweenAlpha>();
					_fade_alpha.delay = float.Parse(_fade.start_delay);
					
					_fade_component = go_fade.AddComponent <ScenarioFade>();
					_fade_component._set_active_true_timer = float.Parse(_fade.start_delay);
					_fade_component._set_active_false_timer = float.Parse(_fade.start_delay) + float.Parse(_fade.duration);
					go_fade.GetComponent<UIWidget>().alpha = 1;
					_fade_alpha.from = 1.0f;
					_fade_alpha.to = 0.0f;
					_fade_alpha.duration = float.Parse(_fade.duration);
					go_fade.name = "fade_" + _fade.type + "_" + scenario_phase_no;
					go_fade.transform.parent = go_div_fades.transform;
				}
				// Fade out: the overlay starts transparent and tweens to opaque. Its active window
				// lasts 0.2 s beyond start_delay + duration, so it is still showing when the tween
				// ends.
				if (_fade.type == "bo" || _fade.type == "wo") {
					switch (_fade.type) {
					case "bo":
						go_fade = (GameObject)Instantiate(go_fade_black_out);
						break;
					case "wo":
						go_fade = (GameObject)Instantiate(go_fade_white_out);
						break;
					}

					_fade_alpha = go_fade.AddComponent<TweenAlpha>();
					_fade_alpha.delay = float.Parse(_fade.start_delay) - float.Parse(_fade.start_delay);

					_fade_component = go_fade.AddComponent <ScenarioFade>();
					_fade_component._set_active_true_timer = float.Parse(_fade.start_delay);
					// For example, start_delay 1 and duration 0.5 keep it active until 1.7 s.
					_fade_component._set_active_false_timer = float.Parse(_fade.start_delay) + float.Parse(_fade.duration) + 0.2f;
					go_fade.GetComponent<UIWidget>().alpha = 0;
					_fade_alpha.from = 0.0f;
					_fade_alpha.to = 1.0f;
					_fade_alpha.duration = float.Parse(_fade.duration);
					go_fade.name = "fade_" + _fade.type + "_" + scenario_phase_no;
					go_fade.transform.parent = go_div_fades.transform;
				}
				// Closing fade: stored in go_lase_fade, which makes the next PhaseProgress wait
				// for this tween's duration before reading the next phase. The tween goes from 0
				// to 1 with no delay.
				if (_fade.type == "bl" || _fade.type == "wl") {
					switch (_fade.type) {
					case "bl":
						go_lase_fade = (GameObject)Instantiate(go_fade_black_out);
						break;
					case "wl":
						go_lase_fade = (GameObject)Instantiate(go_fade_white_out);
						break;
					}
					
					// The fade's active time ends 0.1 s after its tween duration. For example, a 1
					// s fade stays active until 1.1 s.
					_fade_alpha = go_lase_fade.AddComponent<TweenAlpha>();
					_fade_alpha.delay = 0.0f;
					
					_fade_component = go_lase_fade.AddComponent <ScenarioFade>();
					_fade_component._set_active_true_timer = 13;
					_fade_component._set_active_true_timer = -1;
					// フェーズの終わりにフェードを表示されつのでFADEが終わったらフェーズを切り替える
					_fade_component._set_active_false_timer = float.Parse(_fade.duration) + 0.1f;
					go_lase_fade.GetComponent<UIWidget>().alpha = 0;
					_fade_alpha.from = 0.0f;
					_fade_alpha.to = 1.0f;
					_fade_alpha.duration = float.Parse(_fade.duration);
					go_lase_fade.name = "fade_" + _fade.type + "_" + scenario_phase_no;
					go_lase_fade.transform.parent = go_div_fades.transform;
				}
			} else {
				// Flash: the overlay is faded up and back down by two TweenAlpha components on the
				// same object.
				switch (_fade.type) {
				case "bf":
					go_fade = (GameObject)Instantiate(go_fade_black_out);
					break;
				case "wf":
					go_fade = (GameObject)Instantiate(go_fade_white_out);
					break;
				}
				
				go_fade.transform.parent = go_div_fades.transform;
				go_fade.name = "fade_" + _fade.type + "_" + scenario_phase_no;
				
				// First tween: 0 to 1 over half the duration, starting at once. With duration 2 it
				// is fully opaque at 1 s.
				_fade_alpha = go_fade.AddComponent<TweenAlpha>();
				_fade_alpha.delay = 0.0f;
				_fade_alpha.duration = float.Parse(_fade.duration) / 2;
				go_fade.GetComponent<UIWidget>().alpha = 0;
				_fade_alpha.from = 0.0f;
				_fade_alpha.to = 1.0f;
				
				// Second tween: 1 to 0 over half the duration, starting after the full duration.
				// With duration 2 it runs from 2 s to 3 s.
				_fade_alpha = go_fade.AddComponent<TweenAlpha>();
				_fade_alpha.delay = float.Parse(_fade.duration);
				_fade_alpha.duration = float.Parse(_fade.duration) / 2;
				_fade_alpha.from = 1.0f;
				_fade_alpha.to = 0.0f;
				
				// The active window starts at start_delay and its end is set to the duration value
				// alone.
				_fade_component = go_fade.AddComponent <ScenarioFade>();
				_fade_component._set_active_true_timer = float.Parse(_fade.start_delay);
				_fade_component._set_active_false_timer = float.Parse(_fade.duration);
			}
		}
	}

	/// <summary>
	/// エフェクトのデータを初期化する
	/// カメラ効果用のエフェクト以外は シナリオ一行に一つのエフェクトしか配置していないという前提のもと作成
	/// </summary>
	public void InitializeScenarioEffectList(ScenarioList.Effect _scenario_effect) {
		// effect_type is parsed as the asset type for AssetLoad, so it must be numeric. This
		// matches the string compare against SCENARIO_ASSET_TYPE values in InitializeActiveEffect.
		go_effect = AssetManager.AssetLoad(int.Parse(_scenario_effect.effect_type), _scenario_effect.effect_id, (int)QUEST_ASSET_TYPE.NORMAL);
		go_effect.transform.parent = go_div_effects.transform;
		go_effect.transform.position = Utils.StringToVector3 (_scenario_effect.default_position);
		go_effect.transform.eulerAngles = Utils.StringToVector3 (_scenario_effect.default_rotation);
		go_effect.transform.localScale = Utils.StringToVector3 (_scenario_effect.default_scale);
		// For example, phase 2, type "5", id "300" gives "(2)5_300".
		go_effect.name = "(" + scenario_phase_no + ")" + _scenario_effect.effect_type + "_" + _scenario_effect.effect_id;

		// Show entries give the effect visibility windows, from start_delay to start_delay +
		// active_time, one component per entry.
		if (_scenario_effect.showList != null) {
			foreach (ScenarioList.Show _show in _scenario_effect.showList.show) {
				_effect_componen = go_effect.AddComponent<ScenarioEffect>();
				_effect_componen.active_true_timer = float.Parse(_show.start_delay);
				_effect_componen.active_false_timer = float.Parse(_show.start_delay) + float.Parse(_show.active_time);
			}
		}
		// Move entries become plain TweenPosition components here, not ScenarioMove as they are
		// for characters.
		if (_scenario_effect.moveList != null) {
				foreach (ScenarioList.Move _move in _scenario_effect.moveList.move) {
					_effect_position = go_effect.AddComponent<TweenPosition>();
					_effect_position.delay = float.Parse(_move.start_delay);
					_effect_position.duration = float.Parse(_move.duration);
					_effect_position.from = Utils.StringToVector3(_move.from_position);
					_effect_position.to = Utils.StringToVector3(_move.to_position);
			}
		}
		// Look entries add TweenRotation components that use the entry's delay and duration.
		if (_scenario_effect.lookList != null) {
			foreach (ScenarioList.Look _look in _scenario_effect.lookList.look) {
				_effect_rotation = go_effect.AddComponent<TweenRotation>();
				_effect_rotation.delay = float.Parse(_look.start_delay);
				_effect_rotation.duration = float.Parse(_look.duration);
				_effect_rotation.from = Utils.StringToVector3(_look.from_position);
				_effect_rotation.to = Utils.StringToVector3(_look.to_position);
			}
		}
	}
	/// <summary>
	/// BGMのデータを初期化する
	/// </summary>
	public void InitializeScenarioBgmList(ScenarioList.BgmList _scenario_bgm_list) {
		// A BGM list without entries schedules nothing.
		if (_scenario_bgm_list.bgm == null) {
			return;
		}
		
		// The phase number is captured at call time so each coroutine can tell whether the
		// scenario has moved on before it fires.
		foreach (ScenarioList.Bgm _bgm in _scenario_bgm_list.bgm ) {
			StartCoroutine(BgmReserve(_bgm, scenario_phase_no));
		}
	}

	
	/// <summary>
	/// Waits start_delay seconds, then plays the BGM only if the scenario is still in phaseNum.
	/// Volume tweens left from earlier BGM are removed first, then one TweenVolume is added per
	/// volume entry.
	/// </summary>
	public IEnumerator BgmReserve (ScenarioList.Bgm item, int phaseNum ) {
		yield return new WaitForSeconds (float.Parse (item.start_delay));
		// If the phase changed during the wait, the cue is dropped silently.
		if (phaseNum == this.scenario_phase_no ) {
			GameObject go_audio_bgm = this.uiScenario.staticObject.audioController.audio_source_bgm.gameObject;
			//Ex:[f2.base] 前BGMが再生されている場合（複数ある場合は、全部強制停止）
			TweenVolume[] tvs = go_audio_bgm.GetComponents<TweenVolume>();
			// Destroy is deferred to the end of the frame, so the old tweens may still update once
			// while the new ones are added.
			foreach(TweenVolume tv in tvs) {
				Destroy(tv);
			}
			// BgmPlay is called even when the cue has no volume entries, in which case no volume
			// tween is added.
			uiScenario.staticObject.audioController.BgmPlay (item.type);
			if (item.audioVolumeList != null) {
				foreach ( ScenarioList.AudioVolume volume_item in  item.audioVolumeList.audioVolume ) {
					TweenVolume _au_audio_bgm_volume = go_audio_bgm.AddComponent<TweenVolume>();
					_au_audio_bgm_volume.delay = float.Parse(volume_item.start_delay);
					_au_audio_bgm_volume.duration = float.Parse(volume_item.duration);
					// Target volumes are the XML factor times the player's BGM volume, floored at
					// 0.01. For example, 0.5 × 0.8 = 0.4, while a factor of 0 becomes 0.01.
					_au_audio_bgm_volume.from = Mathf.Max (0.01f, float.Parse(volume_item.from_volume) * uiScenario.staticObject.audioController.bgmVolume);
					_au_audio_bgm_volume.to = Mathf.Max (0.01f, float.Parse(volume_item.to_volume) * uiScenario.staticObject.audioController.bgmVolume);
				}
			}
		}
	}



	/// <summary>
	/// SEのデータを初期化する
	/// </summary>
	public void InitializeScenarioSeList(ScenarioList.SeList _scenario_se_list) {
		// An SE list without entries schedules nothing.
		if (_scenario_se_list.se == null) {
			return;
		}
		
		foreach (ScenarioList.Se _se in _scenario_se_list.se ) {
			StartCoroutine(SeReserve(_se, scenario_phase_no));
		}
	}
	
	/// <summary>
	/// Mirrors BgmReserve on the SE audio source: wait, check the phase, clear old volume tweens,
	/// play the SE and add scaled volume tweens.
	/// </summary>
	private IEnumerator SeReserve (ScenarioList.Se item, int phaseNum) {
		yield return new WaitForSeconds (float.Parse (item.start_delay));
		if (phaseNum == this.scenario_phase_no) {
			GameObject go_audio_se = this.uiScenario.staticObject.audioController.audio_source_se.gameObject;
			//Ex:[f2.base] 前SEが再生されている場合（複数ある場合は、全部強制停止）
			TweenVolume[] tvs = go_audio_se.GetComponents<TweenVolume>();
			foreach(TweenVolume tv in tvs) {
				Destroy(tv);
			}
			// The SE plays by its type name through the shared audio controller.
			this.uiScenario.staticObject.audioController.SePlay (item.type);
			if (item.audioVolumeList != null) {
				foreach ( ScenarioList.AudioVolume volume_item in  item.audioVolumeList.audioVolume ) {
					TweenVolume _au_audio_se_volume = go_audio_se.AddComponent<TweenVolume>();
					_au_audio_se_volume.delay = float.Parse(volume_item.start_delay);
					_au_audio_se_volume.duration = float.Parse(volume_item.duration);
					// Scaled by the player's SE volume and floored at 0.01. For example, factors
					// 1.0 → 0.2 with seVolume 0.5 give 0.5 → 0.1.
					_au_audio_se_volume.from = Mathf.Max (0.01f, float.Parse(volume_item.from_volume) * uiScenario.staticObject.audioController.seVolume);
					_au_audio_se_volume.to = Mathf.Max (0.01f, float.Parse(volume_item.to_volume) * uiScenario.staticObject.audioController.seVolume);
				}
			}
		}
	}

    /// <summary>
    /// Fades the whole screen in at the start of the scenario. It uses the go_fade overlay, which
    /// must already refer to a UIWidget object.
    /// </summary>
    public void InitializeScenarioTopFade(ScenarioList _scenarioList){

        // topFadeDuration is optional. Without it no opening fade is added.
        if(_scenarioList.topFadeDuration == null){
            return;
        }

            _fade_alpha = go_fade.AddComponent<TweenAlpha>();
            _fade_alpha.delay = 0.0f;

            _fade_alpha = go_fade.AddComponent<TweenAlpha>();
            _fade_alpha.delay = 0.0f;
            // The overlay starts opaque and clears over topFadeDuration seconds with no delay.
            _fade_alpha.duration = float.Parse(_scenarioList.topFadeDuration);
            go_fade.GetComponent<UIWidget>().alpha = 1;
            _fade_alpha.from = 1.0f;
            _fade_alpha.to = 0.0f; 
            
            go_fade.transform.parent = go_div_fades.transform;
            _fade_component = go_fade.AddComponent <ScenarioFade>();
            _fade_component._set_active_true_timer = 0.0f;
            // Active from 0 until the fade duration, so the overlay is shown only while it fades.
            _fade_component._set_active_false_timer =  float.Parse(_scenarioList.topFadeDuration);
    }

	/// <summary>
	/// Advances scenario_phase_no by one and reads that phase. It reads at once, or defers reading
	/// by the closing fade's duration when one exists.
	/// </summary>
	public void CheckPhaseLastFade() {

        // Without a closing fade the next phase is read in the same call.
        if (null == go_lase_fade) {
			scenario_phase_no = scenario_phase_no + 1;
			ReadScenario();
		} else {
			// With a closing fade, the phase number is advanced and the fade container cleared
			// right away, but reading waits through Invoke, which then also sets the CheckPhase
			// timer.
			scenario_phase_no = scenario_phase_no + 1;
			scenarioNextPhaseCheck.FadeObjectsDestroy(go_div_fades);
			// The wait equals the closing fade's TweenAlpha duration. For example, a "bl" fade of
			// 1.5 s delays the next phase by 1.5 s.
			float _wait_sec = go_lase_fade.GetComponent<TweenAlpha>().duration;
			Invoke ("ReadScenarioAndSchedule", _wait_sec);
		}
	}

	/// <summary>
	/// シナリオのアセットを配置する情報取得
	/// ベースの円
	/// </summary>
	public GameObject GetEmoteBase(string _base) {
  		// Maps an emote_base_type string to its inspector prefab.
  		switch (_base) {
		case "circle":
			return Base_circle;
		case "circle_up":
			return Base_circleUp;
		case "notches":
			return Base_notches;
		case "recollection":
			return Base_recollection;
		// Unknown base types fall back to the plain circle.
		default:
			return Base_circle;
		}
	}
	
	/// <summary>
	/// シナリオのアセットを配置する情報取得
	/// 演出アイコン
	/// </summary>
	public GameObject GetEmoteType(string _type) {
  		// Maps an emote_type string to its icon prefab. The strings are the ones the XML uses.
  		switch (_type) {
		case "affirmation":
			return Type_affirmation;
		case "anger":
			return Type_anger;
		case "confusion":
			return Type_confusion;
		case "denial":
			return Type_denial;
		case "impatience":
			return Type_impatience;
		case "joy":
			return Type_joy;
		case "question":
			return Type_question;
		case "sadness":
			return Type_sadness;
		case "sleep":
			return Type_sleep;
		case "surprise":
			return Type_surprise;
		case "thought":
			return Type_thought;
		case "uneasy":
			return Type_uneasy;
		// Unknown emote types fall back to the affirmation icon, so a misspelled type still shows
		// an icon instead of failing.
		default:
			return Type_affirmation;
		}
	}
}
