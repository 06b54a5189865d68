/*
 * Drives tutorial speech bubbles that type their text one character at a time through
 * InvokeRepeating. In tutorial phase 3, a tap either shows the whole text or, once the text is
 * finished, hands over to the next bubble. All bubbles share a static list ordered by speak_order,
 * and SelectNextScenarioSpeak finds the bubble with the next order and opens it in the way its
 * my_next_order asks. When no bubble follows, the windows under "Div_Dialogues" are cleared and
 * the phase ends. The static tutorialUIManager must be assigned before any bubble runs Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComponentUISpeak : MonoBehaviour
{
	private float firstWaiteTime = 0.5f;
	/// <summary>
	/// Typing starts 0.5 s after showing and then adds one character every 0.024 s, about 42
	/// characters per second.
	/// </summary>
	private float nextWaiteTime = 0.024f;

	// 改行コード
	private string newline = "$";

	/// <summary>
	/// Shared by every bubble; its phaseType decides the behaviour of Start, Update and
	/// InitializeEventSpeak.
	/// </summary>
	public static TutorialUIManager tutorialUIManager;

	//チュートリアルのステップコード格納用
	public int event_speak_status = 0;

	//いろんなオブジェクト
	public GameObject		get_hc_feather_pen;
	public UILabel			co_label_scenario_speak;
	public string			event_speak_text;
	public char[]			event_speak_char;
	/// <summary>
	/// Index of the next character to append; the text is finished when it reaches the text length.
	/// </summary>
	public int				event_speak_position;

	//吹き出しの表示タイマー
	public float _set_active_true_timer = 0.0f;
	/// <summary>
	/// InitializeEventSpeak schedules the hide only when this is later than the show timer.
	/// </summary>
	public float _set_active_false_timer = 0.0f;

	//会話順を決めるOrder
	public int speak_order =0;
	//会話読み終わったら次のOrder
	public string my_next_order = string.Empty;
	public float next_time =0;

	/// <summary>
	/// SelectNextScenarioSpeak searches this static list for the bubble whose speak_order is one
	/// higher.
	/// </summary>
	public static List<ComponentUISpeak> event_UI_speak_list = new List<ComponentUISpeak>();

	//読んだ順をカウントするフェーズ
	public static int PhaseCount = 1; 

	private string scenario_speak_text_replace;
	private string oneText = string.Empty;

	//フェザーペンのアクティブまでの時間
	private float featherPenActiveTimer = 0.2f;

	//二会話でしか使わない
	private int twoCount =0;

	/// <summary>
	/// The parent whose children are the bubble windows that the Destroy helpers remove.
	/// </summary>
	private GameObject dvi_dialogues;

	public static bool nextDouble;

	//会話が終わったときに呼ばれる
	private bool textFinished;

	//１か２か３か
	public int dialogu_type = 0;

	/// <summary>
	/// Set by a two-person bubble through TwoEndFlagTrue; Update turns it into status 5 for
	/// one-person bubbles.
	/// </summary>
	private bool twoEndFlag = false;
	public GameObject targetOneDialogue;

	private char[] delimiterChar = {'_'};

	private bool action_flag = false;

	/// <summary>
	/// When set, Update treats the next frame as a tap.
	/// </summary>
	private bool event_auto_tap = false;

	void Start(){
		dvi_dialogues = GameObject.Find("Div_Dialogues");

		// A name containing both "one" and "event" ends up as type 3, because the second test runs
		// last.
		if(0 <= gameObject.name.IndexOf("one")){
			dialogu_type = 1;
			twoEndFlag = false;
		}
		if(0 <= gameObject.name.IndexOf("event")){
			dialogu_type = 3;
			twoEndFlag = false;
		}
		if(tutorialUIManager.phaseType == 3){
			if(speak_order != 1) gameObject.SetActive(false);
		}
		// SetActiveTrueStart waits the true timer again before calling SetActiveTrue, so a timer
		// of 0.5 s puts SetActiveTrue at 1.0 s.
		if(tutorialUIManager.phaseType == 1){
			gameObject.SetActive(false);
			//吹き出しの初期化タイマー
			this.Invoke ("SetActiveTrueStart",_set_active_true_timer);
			this.Invoke ("SetActiveFalse",_set_active_false_timer);
		}
	}

	void Update (){

		// Any touch that began this frame counts as a tap, as does a pending auto tap.
		if(tutorialUIManager.phaseType != 3) return;
		bool is_touch = false;
		if(event_auto_tap) is_touch = true;
		//タッチ処理
		if( 0 < Input.touchCount ){
			foreach( Touch curTouch in Input.touches){
				switch( curTouch.phase ){
				case TouchPhase.Began:
					is_touch = true;
					break;
				}
			}
		}

		if(is_touch){
			// Status 0 or 2 reveals the full text and status 3 reveals it for one-person bubbles.
			// Status 1 ignores the tap, and status 5 (text finished) moves to the next bubble.
			switch (event_speak_status) {
			 	case 0:
				SetAllText();
				this.CancelInvoke ("AddText");
				break;
			 	case 1:
				break;
				case 2:
				SetAllText();
				break;
			 	case 3:
				SetAllTextOne ();
				break;
			 	case 5:
				event_auto_tap = false;
				SelectNextScenarioSpeak();
				break;
			}
		}

		// This runs after the tap is handled on every frame, so a one-person bubble can only
		// advance once twoEndFlag is set.
		if(dialogu_type == 1){
			if(twoEndFlag){
				event_speak_status = 5;
			}else{
				event_speak_status = 1;
			}
		}
		is_touch = false;
	}

	/// <summary>
	/// 会話時の吹き出しを初期化する.
	/// </summary>
			
	//二人会話の初期化
	public void InitializeEventSpeak ( UILabel _label , string _text ,int _speak_order = 0 ){
		// In phase 3, only the bubble with order 1 goes on to hide and schedule itself; the others
		// wait for SelectNextScenarioSpeak.
		speak_order = _speak_order;
		co_label_scenario_speak = _label;

		event_speak_text = _text;
		event_speak_char = _text.ToCharArray();

		if(tutorialUIManager.phaseType == 3){
			if(speak_order != 1) return;
		}

		//吹き出しを閉じる
		gameObject.SetActive ( false );
		
		//吹き出しの初期化タイマー
		this.Invoke ("SetActiveTrueStart",_set_active_true_timer);

		if(_set_active_true_timer < _set_active_false_timer){
		this.Invoke ("SetActiveFalse",_set_active_false_timer);
		}
		
	}

	//次の行が存在するのか調べて表示
	public void SelectNextScenarioSpeak(){

		//順表示
		foreach(ComponentUISpeak each in event_UI_speak_list){
			if ((each.speak_order == (speak_order + 1))){
				// A value of "0" hides this bubble and types the next one. "one" hides this bubble
				// and types the next in one-person mode, "two" keeps this bubble open beside the
				// next, and any other value hides this bubble and shows the next without typing
				// after 1 s.
				if("0" != each.my_next_order){
					if("one" == each.my_next_order || "two" == each.my_next_order){
						if("one" == each.my_next_order){
							dialogu_type = 1;
							InvokeSetActiveFalse ();
							each.InvokeSetActiveTrueStartOne();
							return;
						}else if("two" ==  each.my_next_order){
							dialogu_type = 2;
							each.InvokeSetActiveTrueStart();
							return;
						}else{
							dialogu_type = 3;
							each.InvokeSetActiveTrueStartEvent();
							return;
						}
					}else{
						dialogu_type = 3;
						InvokeSetActiveFalse();
						each.InvokeSetActiveTrueStartEvent();
						return;
					}
				}else{
					InvokeSetActiveFalse();
					each.InvokeSetActiveTrueStart();
					return;
				}
			}
		}

		// No successor exists, so the phase counter moves on and the windows are cleared.
		PhaseCount++;
		InvokeSetActiveFalse();
		DestroyOldWindow( this.gameObject.name );
		// Elapsed time is cut to whole seconds: with a duration of 10 and 7.8 s elapsed, 7 is used
		// and auto progress is set for 3 s.
		if((int)tutorialUIManager.event_phase_sw.Elapsed.TotalSeconds > tutorialUIManager.phaseDuration){
			DestroyOldWindowAll();
			tutorialUIManager.CheckPhase();
		}else{
			tutorialUIManager.SetAutoPhaseProgress( tutorialUIManager.phaseDuration - (int)tutorialUIManager.event_phase_sw.Elapsed.TotalSeconds);
			DestroyOldWindowAll();
		}

	}

	/// <summary>
	/// 吹き出しを非表示にして指定の秒数経過したあと再表示する.
	/// </summary>
	public void InvokeSetActiveFalse(){
		// Each call adds new tween components that fade the bubble out and shrink it to 90% over
		// 0.05 s; the object is then deactivated at 0.1 s.
		TweenAlpha tweenAlpha = gameObject.AddComponent<TweenAlpha>();
		tweenAlpha.from = 1.0f;
		tweenAlpha.to = 0.0f;
		tweenAlpha.duration = 0.05f;

		TweenScale tweenScale = gameObject.AddComponent<TweenScale>();
		tweenScale.from = new Vector3(1.0f,1.0f,1.0f);
		tweenScale.to = new Vector3(0.9f,0.9f,0.9f);
		tweenScale.duration = 0.05f;
			
		this.Invoke ("SetActiveFalse",0.1f);
	}

	private void SetActiveFalse (){
		gameObject.SetActive ( false );
	}

	/// <summary>
	/// Shows the bubble and starts typing at once, unlike SetActiveTrueStart, which waits the show
	/// timer first.
	/// </summary>
	public void InvokeSetActiveTrueStart(){
		SetActiveTrue();
	}

	//1人会話で使用
	public void InvokeSetActiveTrueStartOne(){
		SetActiveTrueOne();
	}

	public void InvokeSetActiveTrueStartEvent(){
		this.Invoke ("SetActiveTrueEvent",1.0f);
	}
	
	//吹き出しの表示タイマー
	public void SetActiveTrueStart (){
		this.Invoke ("SetActiveTrue",_set_active_true_timer);
	}

	public void SetActiveTrueStartOne (){
		this.Invoke ("SetActiveTrueOne",_set_active_true_timer);
	}
	
	public void SetActiveTrueStartEvent (){
		this.Invoke ("SetActiveTrueEvent",_set_active_true_timer);
	}
	
	public void SetActiveTrue (){
		gameObject.SetActive ( true );
		//吹き出しを一文字ずつ表示する
		InvokeRepeating ( "AddText", firstWaiteTime, nextWaiteTime );
	}

	public void SetActiveTrueOne (){
		gameObject.SetActive ( true );
		//吹き出しを一文字ずつ表示する
		InvokeRepeating ( "AddTextOne", firstWaiteTime, nextWaiteTime );
	}
	
	/// <summary>
	/// Typing is not started here, and status 1 makes Update ignore taps.
	/// </summary>
	public void SetActiveTrueEvent (){
		gameObject.SetActive ( true );
		event_speak_status = 1;
	}

	//一文字ずつ表示
	private void AddText(){

		// The "$" marker is replaced on every tick; it is one character swapped for one character,
		// so positions match the raw text. For "ab$c", four ticks append and the fifth finishes.
		if(!textFinished) {

			// コメント内の改行を置換
			scenario_speak_text_replace = event_speak_text.Replace( newline, "\n" );
			if (scenario_speak_text_replace.Length == event_speak_position){
				this.CancelInvoke ("AddText");
				get_hc_feather_pen.SetActive(false);
				// A two-person bubble tells its paired one-person bubble that it may now advance.
				if(dialogu_type == 2){
					targetOneDialogue.SendMessage("TwoEndFlagTrue");
				}
				event_speak_status = 5;
				textFinished = true;

				//最後の文字を表示させた後に時間差でフェザーペンを表示する
				this.Invoke ("FeatherPenActive",featherPenActiveTimer);
				return;
			}
			oneText = scenario_speak_text_replace[event_speak_position].ToString();
			co_label_scenario_speak.text += scenario_speak_text_replace[event_speak_position];
			event_speak_position ++ ;
		}else{
			return;
		}
	}

	private void AddTextOne(){
		// Each appended character sets status 1, so taps during typing do nothing.
		if(!textFinished && event_speak_status != 5) {

			// コメント内の改行を置換
			scenario_speak_text_replace = event_speak_text;
			scenario_speak_text_replace = scenario_speak_text_replace.Replace( newline, "\n" );
			if(event_speak_position < scenario_speak_text_replace.ToCharArray().Length){
				oneText = scenario_speak_text_replace[event_speak_position].ToString();
			}else{
				textFinished = true;
				this.CancelInvoke ("AddTextOne");
				get_hc_feather_pen.SetActive(false);
				//最後の文字を表示させた後に時間差でフェザーペンを表示する
				this.Invoke ("FeatherPenActive",featherPenActiveTimer);
				event_speak_status = 5;
				return;
			}
			co_label_scenario_speak.text += scenario_speak_text_replace[event_speak_position];
			event_speak_position ++ ;
			event_speak_status = 1;
		}else{
			return;
		}
	}

	private void AddTextEvent(){
		if(!textFinished) {

			// Walks the raw character array and converts "$" to a line break as it goes, instead
			// of replacing it in the string.
			if (event_speak_char.Length == event_speak_position){
				textFinished = true;
				this.CancelInvoke ("AddTextOne");
				get_hc_feather_pen.SetActive(false);
				//最後の文字を表示させた後に時間差でフェザーペンを表示する
				this.Invoke ("FeatherPenActive",featherPenActiveTimer);
				event_speak_status = 1;
				return;
			}
			oneText = event_speak_char[event_speak_position].ToString();
			if(oneText == newline) {
				co_label_scenario_speak.text += "\n";
				oneText = string.Empty;
				co_label_scenario_speak.text += oneText;
				event_speak_position ++ ;
			}else{
				co_label_scenario_speak.text += event_speak_char[event_speak_position];
				event_speak_position ++ ;
			}
				event_speak_status = 1;
		}else{
			return;
		}
	}

	//テキストの全開表示
	private void SetAllText(){
		// Once textFinished is set, any AddText tick still running returns without appending.
		co_label_scenario_speak.text = event_speak_text.Replace( newline, "\n" );
		if(base.gameObject.transform.Find("Event_featherPen")){
			get_hc_feather_pen = base.gameObject.transform.Find("Event_featherPen").gameObject ;
			FeatherPenActive();
		}
		if(dialogu_type == 2){
			targetOneDialogue.SendMessage("TwoEndFlagTrue");
		}
		event_speak_status = 5;
		textFinished = true;
	}

	private void SetAllTextOne(){
		// Leaves status at 1 whether or not the text was already finished.
		if(!textFinished) {
		co_label_scenario_speak.text = event_speak_text.Replace( newline, "\n" );
			FeatherPenActive();
		textFinished = true;
		event_speak_status = 1;
		}else{
			event_speak_status = 1;
		}
	}

	//二人会話で前に表示したものがあるか調べる

	/// <summary>
	/// 古いウィンドウチェック.
	/// </summary>
	
	private void CheckOldWindow(string my_name){
		if (null != dvi_dialogues.transform){
			foreach(Transform childChild in dvi_dialogues.transform){
				if(my_name == childChild.gameObject.name.ToString()){
					Destroy(childChild.gameObject);
				}
			}
		}
	}

	//自分じゃない名前のオブジェクトは全部消す
	private void DestroyOldWindow(string my_name){
		// The two name tests together cover every child, so every active child is destroyed
		// whatever its name.
		if (null != dvi_dialogues.transform){
			foreach(Transform childChild in dvi_dialogues.transform){
				if(my_name == childChild.gameObject.name.ToString()){
					bool dis = childChild.gameObject.GetActive ();
					if(dis) Destroy( childChild.gameObject );
				}
				if(my_name != childChild.gameObject.name.ToString()){
					bool dis = childChild.gameObject.GetActive ();
					if(dis) Destroy( childChild.gameObject );
				}
			}
		}
	}

	//全部消す
	private void DestroyOldWindowAll(){
		if (null != dvi_dialogues.transform){
			foreach(Transform childChild in dvi_dialogues.transform){
				Destroy( childChild.gameObject );
			}
		}
	}

	private void FeatherPenActive(){
		get_hc_feather_pen.SetActive(true);
	}

	public void TwoEndFlagTrue(){
		twoEndFlag = true;
	}
	
	//二人会話で再開したときに出たら消える
	public void TwoEndFlagTrueAndNextRead(){
		twoEndFlag = true;
		SelectNextScenarioSpeak();
	}

	public void SearchOneDialogue(string _name){
		// Compares the third '_'-separated field of the names and picks the child whose fourth
		// field is "one". A child name with fewer than three fields throws.
		string[] split_my = _name.ToString().Split(delimiterChar);
		string my_split_name = split_my[2];
		if (null != dvi_dialogues.transform){
			foreach(Transform childChild in dvi_dialogues.transform){
				string[] split_one = childChild.name.ToString().Split(delimiterChar);
				string one_split_name = split_one[2];
				if((one_split_name == my_split_name)&&(split_one[3] == "one")) targetOneDialogue = childChild.gameObject;
			}
		}
	}

	public void AutoEventAutoTapTimer(float time){
		// A time of zero or less sets the auto tap at once.
		if(time > 0){
			this.Invoke("AutoEventAutoTap",time);
		}else{
			AutoEventAutoTap();
		}
	}

	public void AutoEventAutoTap(){
		event_auto_tap = true;
	}
}
