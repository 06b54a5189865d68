/*
 * Runs the quest-scene tutorial: it loads the phase script from XML, finds the player and enemy
 * characters in QuestManager, and advances phases on taps or timers, creating speech bubbles for
 * each phase. Control enters through StartUpEventManager, called from
 * TutorialQuestMain.StartTutorial. It then runs CheckPhase, from taps or Invoke, which calls
 * PhaseProgress, then ReadEventPhaseList, then InitializeEventCharacter. checkphasesConfirm lets
 * each phase number advance only once, and tutorialStopFlag blocks advancing while it is true.
 * FixedUpdate shows the lose effect once when the player leader is no longer alive.
 */
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization; 
using UnityEngine;

public class TutorialQuestManager : TutorialBaseManager
{

	private XmlTagList eventList;
	private List<XmlTagList.Phase> event_phase_list;
	
	public TutorialQuestMain tutorialQuestMain;
	public QuestManager questManager;
	
	public Stopwatch event_phase_sw = new Stopwatch ();

	private bool startManager;

	public bool tutorialQuestBeforeFlag = true;
	public bool tutorialStopFlag = true;

	public GameObject as_dialogue_quest_l;
	public GameObject as_dialogue_quest_r;

	
	public GameObject hi_camera;

	[NonSerialized]
	public string questSecondEnemyLeader_attri;
	[NonSerialized]
	public string characterLeader_attri;
	[NonSerialized]
	public string questSecondEnemySub_attri;
	[NonSerialized]
	public string characterSub_attri;

	public CharacterManager p_leader;
	public CharacterManager p_sub;
	public CharacterManager p_gacha;
	public CharacterManager _e_leader;
	public CharacterManager e_sub1;
	public CharacterManager e_sub2;
	public GameObject[] tutorial_guide;
	public GameObject tutorial_ranges;
	public GameObject phase_object;
	public GameObject tutorial_focus;

	public static bool canEvolution = false;
	
	public static bool lineAppear = false;
	
	
	private static Dictionary<string,int> bba;
	/// <summary>
	/// One flag per phase number, covering numbers 0 to 29, indexed by event_phase_no.
	/// </summary>
	private bool[] checkphasesConfirm = new bool[30];
	
	void Start()
	{
		hi_camera = GameObject.Find("Camera");
	}
	
	/// <summary>
	/// Reading the enemy leader runs SetCharacters first if it has not been found yet.
	/// </summary>
	public CharacterManager e_leader
	{
		set{
			_e_leader = value;
		}
		get{
			if(_e_leader == null){
				SetCharacters();
			}
			return _e_leader;
		}
	}
	
	public void StartUpEventManager (string _path)
	{		
		//先にゲームオブジェクトが全部消えないようにフラグをリセットしておく
		for(int i = 0; i < checkphasesConfirm.Length;i++){
			checkphasesConfirm[i] = false;
		}
		// QuestManager must be found before SetCharacters, which walks its characterManagerList.
		questManager = GameObject.Find ("Sandbox").GetComponent<QuestManager> ();
		startManager = true;
		
		tutorialQuestBeforeFlag = true;	
		//xmlを読み込む
		eventList = XmlReaderLocal.LoadFromXml<XmlTagList> (_path);
		
		//phase読み込み
		event_phase_list = eventList.phase;
		
		phaseCount = event_phase_list.Count;
		
		SetCharacters();
		
	}	

	public void SetCharacters ()
	{
		// The enemy slots are cleared and rebuilt on every call. Player slots are not cleared, so
		// they keep their first assignment.
		e_leader = null;
		e_sub1 = null;
		e_sub2 = null;

		// On the player side, DeckOrder 1, 2 and 3 fill leader, sub and gacha, each only while its
		// slot is empty. On the enemy side only characters with SubsistenceFlag set count.
		// DeckOrder 1 becomes the leader, and the first two other characters fill e_sub1 and
		// e_sub2.
		foreach (var character in questManager.characterManagerList) {	
			if(character.playerManager.isPlayer == true){
				//リーダー
				if(character.characterData.DeckOrder == 1 && p_leader == null){
					p_leader = character;
				}else if(character.characterData.DeckOrder == 2 && p_sub == null){
				//サブ
					p_sub = character;
				}else if(character.characterData.DeckOrder == 3 && p_gacha == null){
				//助っ人
					p_gacha = character;
				}
			}else{
				
				if (character.characterData.SubsistenceFlag) {						
					if (character.characterData.DeckOrder == 1 && _e_leader == null) {
						_e_leader = character;
					}			
					// A character that has just become leader is excluded by reference, so it
					// never also fills a sub slot.
					if (character != _e_leader && e_sub1 == null) {
						e_sub1 = character;
					}
					if (character != _e_leader && character !=  e_sub1 && e_sub2 == null) {
						e_sub2 = character;
					}
				}	
			}
		
		}
	}	
	//　CheckPhase ()はすべてのタップでコールされるため、特定キャラのタップで処理が始まってしまったり、
	//  決められたタップ回数に至る前に二つ以上のタップで処理が始まってしまうケースがまれにある
	public void CheckPhase ()
	{
		// Setting touchFlag to false makes TutorialQuestMain wait about 0.1 s before it handles
		// touches again.
		tutorialQuestMain.touchFlag = false;
		//checkphasesConfirmチェック boolean配列チェック
		if (checkphasesConfirm[event_phase_no] == false) {
			checkphasesConfirm[event_phase_no] = true;
			// Progress stops after the last phase. With 5 phases, calls made while event_phase_no
			// is 5 do nothing.
			if (phaseCount > event_phase_no) {  
				Refresh ();
				PhaseProgress ();
			}
		}
	}

	//前評判のUIが残るのでリセット
	public void Refresh ()
	{
		ComponentQuestSpeak.event_speak_list = new List<ComponentQuestSpeak> ();
	}
	
	//必要なときのみ使用
	public void SetAutoPhaseProgress (int _delay)
	{
		// The delay is in seconds and re-enters through CheckPhase, so the same guards apply.
		Invoke ("CheckPhase", _delay);
	}
	
	
	
	
	public void PhaseProgress ()
	{
		// While the stop flag is set, nothing advances. The phase number is left unchanged and its
		// confirm flag stays set.
		if(tutorialStopFlag){	
			return;
		}
		event_phase_no++;
		ReadEventPhaseList ();	
		// Types 1 and 2 schedule the next CheckPhase after phaseDuration seconds. Type 3 waits for
		// another caller.
		if (phaseType == 1 || phaseType == 2) {
			Invoke ("CheckPhase", phaseDuration);
		}
	}


	
	public void ReadEventPhaseList ()
	{
		//演出リストのループ
		XmlTagList.Phase phase = new XmlTagList.Phase ();
		// Every entry whose "no" equals the current phase number is checked. When several match,
		// the last one wins.
		foreach (XmlTagList.Phase tagList in event_phase_list) {
			if (event_phase_no == int.Parse (tagList.no)) {
				//現在選択されているイベントフェーズ番号のフェーズリストを取得
				phase = tagList;
				phaseType = int.Parse (phase.phase_type);
			}
		}
		//演出用キャラクターのループ		
		foreach (XmlTagList.Character character in phase.characterList.character) {
			InitializeEventCharacter (character);			
		}	
		//共通の待ち条件（先読み）
		InitializeTapWait (phase.tap_wait);
		//タップ待ちフラグだったら再度処理を飛ばすため
		if (int.Parse(phase.phase_type) == 1) {
			InitializeTapWait (phase.duration);
		} 
		//待ち時間セット
		if (phase.duration != 0) {
			phaseDuration = phase.duration;
		}	
	
	}
	
	private void InitializeTapWait (int _duration)
	{
		phaseTapWait = _duration;
	}
	
	//演出開始。キャラのインスタンス、吹き出しのインスタンス
	private void InitializeEventCharacter (XmlTagList.Character _character)
	{
		if (_character.speakList != null) {
			ComponentQuestSpeak.tutorialQuestManager = this;
	
			//セリフのループ
			foreach (var speak in _character.speakList.speak) {
				// Lines with speak_type "0" produce no bubble.
				if(speak.speak_type != "0"){
				// dialogue_type chooses the left or right prefab and a high, low or event position
				// under ui_div_dialogues.
				switch (speak.dialogue_type) {
				case "event":
						event_dialogue = UIUtils.MakeChildCell(as_dialogue_quest_l, ui_div_dialogues.transform);
					event_dialogue.transform.localPosition = _dialogue_check_window;
					break;
				case "h_l":
						event_dialogue = UIUtils.MakeChildCell(as_dialogue_quest_l, ui_div_dialogues.transform);
					event_dialogue.transform.localPosition = _dialogue_hi_window;
					break;
				case "h_r":
						event_dialogue = UIUtils.MakeChildCell(as_dialogue_quest_r, ui_div_dialogues.transform);
					event_dialogue.transform.localPosition = _dialogue_hi_window;
					break;
				case "l_l":
						event_dialogue = UIUtils.MakeChildCell(as_dialogue_quest_l, ui_div_dialogues.transform);
					event_dialogue.transform.localPosition = _dialogue_lo_window;
					break;
				case "l_r":
						event_dialogue = UIUtils.MakeChildCell(as_dialogue_quest_r, ui_div_dialogues.transform);
					event_dialogue.transform.localPosition = _dialogue_lo_window;
					break;
				}
				
				event_dialogue.transform.localScale = _default_scale;
				// The name encodes the phase, the speak order and the next order, for example
				// "3_Dialogues_1_2".
				event_dialogue.name = event_phase_no + "_Dialogues_" + speak.speak_order + "_" + speak.next_order;
				ComponentQuestSpeak _eventspeak = event_dialogue.GetComponent<ComponentQuestSpeak> ();
				//そのキャラクタのデータを挿入
				_eventspeak._set_active_true_timer = float.Parse (speak.start_delay);
				_eventspeak._set_active_false_timer = float.Parse (speak.start_delay) + float.Parse (speak.active_time);

					ScenarioDialogIcon dImgObj = event_dialogue.transform.GetComponentInChildren<ScenarioDialogIcon>();
					dImgObj.SetIconID(_character.character_id, speak.speak_type, gameObject);
					
				//Phaseごとに見たいキャラクターの視覚読み込み
				event_dialogue.GetComponent<ComponentQuestSpeak> ().InitializeEventSpeak (speak.sentence, int.Parse (speak.speak_order));
					// The bubble joins the shared static list, which Refresh resets before each
					// new phase.
					ComponentQuestSpeak.event_speak_list.Add (_eventspeak); 
						
					_eventspeak.my_next_order = speak.next_order;

				// Lines that name an event phase also get an action component that carries that
				// name.
				if (speak.event_phase_name != null) {
						ComponentQuestAction questAction = event_dialogue.AddComponent<ComponentQuestAction>();
						questAction.event_phase_name = speak.event_phase_name;
				}
				}
			}
		}
	
	}

	private void FixedUpdate(){		
		// Clearing p_leader after showing the effect stops it from being triggered again on every
		// fixed step.
		if(p_leader != null && p_leader.characterData.SubsistenceFlag == false){
			FindObjectOfType<BattleUIMain>().ShowLoseEffect();
			p_leader = null;

		}
	}
}
