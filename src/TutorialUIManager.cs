/*
 * The UI-scene counterpart of the quest tutorial manager. It loads a phase list from XML and, on
 * each CheckPhase, advances event_phase_no and builds the dialogue bubbles for that phase from
 * left or right prefabs. Unlike the quest manager, there is no once-per-phase guard, and
 * tutorial_lock blocks progress while it is set. Each character in a phase also gets an empty
 * named GameObject under hi_div_characters.
 */
using System.Net.Sockets;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization; 
using UnityEngine;

public class TutorialUIManager : TutorialBaseManager
{

	private XmlTagList eventList;
	private List<XmlTagList.Phase> event_phase_list;
	public GameObject as_dialogue_ui_l;
	public GameObject as_dialogue_ui_r;

	public GameObject tutorial_focus;
	public Stopwatch event_phase_sw = new Stopwatch ();
	public bool tutorial_lock;
	private static Dictionary<string,int> bbb;
	
	public void StartUpEventManager (string _path)
	{
		eventList = XmlReaderLocal.LoadFromXml<XmlTagList> (_path);
		event_phase_list = eventList.phase;		
		phaseCount = event_phase_list.Count;
	}	

	public void CheckPhase ()
	{
		// Progress stops after the last phase. A phase count of 4 stops when event_phase_no
		// reaches 4.
		if (phaseCount > event_phase_no) {  
			Refresh();
			PhaseProgress ();						
		}
	}

	//前評判のUIが残るのでリセット
	public void Refresh(){
		ComponentUISpeak.event_UI_speak_list = new List<ComponentUISpeak>();
	}

	//必要なときのみ使用
	public void SetAutoPhaseProgress (int _delay)
	{
		Invoke ("CheckPhase", _delay);
	}

	/// <summary>
	/// Forwards a button press to the first ComponentUISpeak found in the scene.
	/// </summary>
	void OnButtonL(GameObject btn){
		FindObjectOfType<ComponentUISpeak>().TwoEndFlagTrueAndNextRead();
	}

	public void PhaseProgress ()
	{	
		// While the lock is set, neither the phase number nor the display changes.
		if(tutorial_lock){
			return;
		}

		event_phase_no++;
		ReadEventPhaseList ();
		
		// Types 1 and 2 chain the next CheckPhase after phaseDuration seconds.
		if (phaseType == 1 || phaseType == 2) {
			Invoke ("CheckPhase", phaseDuration);
		}
		
	}

	public void ReadEventPhaseList ()
	{
		//演出リストのループ
		XmlTagList.Phase phase = new XmlTagList.Phase ();
		foreach (XmlTagList.Phase tagList in event_phase_list) {
			if (event_phase_no == int.Parse (tagList.no)) {	  
				phase = tagList;	//現在選択されているイベントフェーズ番号のフェーズリストを取得
				phaseType = int.Parse (phase.phase_type);
			}
		}
		
		foreach (XmlTagList.Character character in phase.characterList.character) {
			InitializeEventCharacter (character);			
		}		
		InitializeTapWait (phase.tap_wait);		//共通の待ち条件（先読み）
		// In tap-wait phases the duration replaces tap_wait as the tap delay.
		if (int.Parse (phase.phase_type) == 1) {
			InitializeTapWait (phase.duration);		//タップ待ちフラグだったら再度読み込む。
		}
		if (phase.duration != 0) {
			phaseDuration = phase.duration;
		}
	}
	
	public void InitializeTapWait (int _duration)
	{
		phaseTapWait = _duration;
	}

	public void InitializeEventCharacter (XmlTagList.Character _character)
	{
		//↑thisだと、UITutorialに該当⇒↓ゲームオブジェクトを親としてアタッチ
		GameObject gm = new GameObject ();//メッセージ送るだけ
		string characterId = _character.character_id;//ここで取得したcharacterIDで配置配置語の処理を行う
		string moveAttri = "test"; //キャラの動かし方属性
		gm.transform.parent = hi_div_characters.transform;
		gm.name = event_phase_no + "_" + moveAttri + "_" + _character.primary_id + "_" + _character.next_use;
		
		List<string> fillNos = new List<string> ();
		List<string> full2Nos = new List<string> ();
	
		//セリフのループ
		if (_character.speakList != null) {
			ComponentUISpeak.tutorialUIManager = this;
			
			foreach (var speak in _character.speakList.speak) {
				if(speak.speak_type != "0"){
				switch (speak.dialogue_type) {
				
				case "event":				
					event_dialogue = (GameObject)Instantiate (as_dialogue_ui_l);
					// The parent is set before the position, so localPosition is measured inside
					// ui_div_dialogues.
					event_dialogue.transform.parent = ui_div_dialogues.transform;
					event_dialogue.transform.localPosition = _dialogue_check_window;
					break;
				
				case "h_l":				
					event_dialogue = (GameObject)Instantiate (as_dialogue_ui_l);
					event_dialogue.transform.parent = ui_div_dialogues.transform;
					event_dialogue.transform.localPosition = _dialogue_hi_window;
					break;
				
				case "h_r":	
					event_dialogue = (GameObject)Instantiate (as_dialogue_ui_r);
					event_dialogue.transform.parent = ui_div_dialogues.transform;
					event_dialogue.transform.localPosition = _dialogue_hi_window;
					break;
				
				case "l_l":				
					event_dialogue = (GameObject)Instantiate (as_dialogue_ui_l);
					event_dialogue.transform.parent = ui_div_dialogues.transform;
					event_dialogue.transform.localPosition = _dialogue_lo_window;
					break;
				
				case "l_r":
					event_dialogue = (GameObject)Instantiate (as_dialogue_ui_r);
					event_dialogue.transform.parent = ui_div_dialogues.transform;
					event_dialogue.transform.localPosition = _dialogue_lo_window;
					break;
				}
				
					event_dialogue.transform.localScale = _default_scale;
					event_dialogue.name = event_phase_no + "_Dialogues_" + speak.speak_order + "_" + speak.next_order;
					ComponentUISpeak _eventspeak = event_dialogue.GetComponent<ComponentUISpeak> ();
					_eventspeak._set_active_true_timer = float.Parse (speak.start_delay);
					_eventspeak._set_active_false_timer = float.Parse (speak.start_delay) + float.Parse (speak.active_time);
					// The child UILabel is handed to InitializeEventSpeak, which writes the
					// sentence into it.
					UILabel uilabel = event_dialogue.transform.GetComponentInChildren<UILabel>().GetComponent<UILabel>();
				ScenarioDialogIcon dImgObj = event_dialogue.transform.GetComponentInChildren<ScenarioDialogIcon>();
					// The icon is chosen from the XML character id and the speak type.
					dImgObj.SetIconID(characterId, speak.speak_type, gameObject);
				event_dialogue.GetComponent<ComponentUISpeak> ().InitializeEventSpeak (uilabel, speak.sentence, int.Parse (speak.speak_order));

				// The bubble joins the shared static list that Refresh clears before the next
				// phase.
				ComponentUISpeak.event_UI_speak_list.Add (_eventspeak);
				_eventspeak.my_next_order = speak.next_order;

				if (speak.event_phase_name != null) {
						ComponentUIAction questAction = event_dialogue.AddComponent<ComponentUIAction>();
						questAction.event_phase_name = speak.event_phase_name;
					
				}
				
				}
			}	
		}
	}

}
