/*
 * Runs one tutorial dialogue window. The window is shown and hidden on Invoke timers, its speech
 * is typed into a label one character per repeating tick, and a tap either fills the text at once
 * or hands control to the next window. Windows find each other through the static event_speak_list
 * by speak_order and through child names under Div_Dialogues. event_speak_status carries state
 * from the typing methods to Update. When no next window exists, PhaseCount rises, the windows are
 * destroyed and the shared tutorialQuestManager either checks the phase or schedules automatic
 * progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ComponentQuestSpeak : MonoBehaviour {

	/// <summary>
	/// Shared by every instance. Start, Update and the typing methods read phaseType, the attribute
	/// strings and the phase stopwatch from it, so it must be assigned before any window's Start
	/// runs.
	/// </summary>
	public static TutorialQuestManager tutorialQuestManager;

	/// <summary>
	/// Read by Update when a tap arrives: 0 and 2 fill the whole text, 3 fills it through
	/// SetAllTextOne, 5 moves to the next window, and 1 or any other value ignores the tap.
	/// </summary>
	public int event_speak_status;
	/// <summary>
	/// Hidden while characters are being typed and shown again once a line is complete, either at
	/// once or after featherPenActiveTimer.
	/// </summary>
	public GameObject get_hc_feather_pen = null;
	public UILabel co_label_scenario_speak;

	// Feature: check the _speak message from the outside.
	public string event_speak_text;
	/// <summary>
	/// Built from the text as passed in, before monsterAttributeConvert, and read only by
	/// AddTextEvent.
	/// </summary>
	public char[] event_speak_char;
	/// <summary>
	/// Index of the next character to append. The typing methods compare it with the length of the
	/// fully replaced string to detect the end of the line.
	/// </summary>
	public int event_speak_position;

	/// <summary>
	/// Searched by SelectNextScenarioSpeak for the entry whose speak_order is one higher than the
	/// current window's.
	/// </summary>
	public static List<ComponentQuestSpeak> event_speak_list = new List<ComponentQuestSpeak>();

	// 何番目の台詞か

	public float _set_active_true_timer;
	public float _set_active_false_timer;
	/// <summary>
	/// Position in the dialogue sequence; the successor is the window with speak_order + 1. In
	/// phase 3 only order 1 stays visible at start.
	/// </summary>
	public int speak_order;

	// マーカーの挿入
	public string questSecondEnemyLeader_attri;
	public string characterLeader_attri;
	public string questSecondEnemySub_attri;
	public string characterSub_attri;
	/// <summary>
	/// Rebuilt on every typing tick: the first field holds the text after marker replacement, the
	/// second holds it after "$" is turned into a newline.
	/// </summary>
	private string scenario_speak_text_replace;
	private string scenario_speak_text_replace2;

	// 一文字づつ見る用
	private string oneText;

	// 次の処理
	public string my_next_order;

	// セリフ時の文字の待ち時間
	private float firstWaiteTime = 0.5f;
	/// <summary>
	/// A 0.5 s pause before the first character, then one character every 0.024 s, which is roughly
	/// 42 characters per second.
	/// </summary>
	private float nextWaiteTime = 0.024f;

	// 次の文字がテキスト末尾か
	public float next_time;

	// 二文目がすでに開かれているかどうか
	private int twoCount;

	// ダイアログWindow群の親
	private GameObject dvi_dialogues;

	// 変換文字列
	private string newline = "$";
	/// <summary>
	/// Single-character markers in the speech: "$" becomes a line break, and the other four are
	/// replaced by the leader and sub attribute strings of the second enemy and of the character.
	/// </summary>
	private string eneW = "%";
	private string chaS = "#";
	private string eneS = "*";
	private string chaW = "/";

	private float featherPenActiveTimer = 0.2f;

	public static bool nextDouble;
	/// <summary>
	/// Once true, typing ticks append nothing, and AddTextOne ticks only reset the status to 1.
	/// </summary>
	private bool textFinished;

	/// <summary>
	/// 1, 2 or 3 for "one", "two" or "event" windows. It is set from the object name in Start and
	/// overwritten again in SelectNextScenarioSpeak.
	/// </summary>
	public int dialogu_type = 0;
	/// <summary>
	/// Set when the paired "two" window finishes its text. Update uses it to put a type 1 window
	/// into status 5.
	/// </summary>
	private bool twoEndFlag;

	/// <summary>
	/// The "one" window that shares this window's third name segment. "two" windows notify it when
	/// their text ends.
	/// </summary>
	public GameObject targetOneDialogue = null;
	char[] delimiterChar = { '_' };

	/// <summary>
	/// Static, so it counts across all windows. It rises by one each time a window finds no
	/// successor.
	/// </summary>
	public static int PhaseCount = 1;

	private bool action_flag = false;

	/// <summary>
	/// Set by AutoEventAutoTap and treated by Update as a tap on every frame until the status 5
	/// branch clears it.
	/// </summary>
	private bool event_auto_tap = false;

	// モンスター属性が渡されてくるので変更が必要
	private const string Attribute_Fly = "飛行種族"; // 土
	private const string Attribute_Matter = "物質種族"; // 水
	private const string Attribute_Aquatic = "水棲種族"; // 風
	private const string Attribute_Beast = "獣種族"; // 光
	private const string Attribute_Nature = "自然種族"; // 闇

	// Use this for initialization
	void Start () {
		// Must be found before SearchOneDialogue runs below, because that method walks this
		// object's children.
		dvi_dialogues = GameObject.Find ("Div_Dialogues");

		// The checks run in order, so a name containing both "one" and "two" ends as type 2, and
		// "event" overrides either. Types 2 and 3 look up their "one" partner.
		if (0 <= this.gameObject.name.IndexOf ("one")) {
			dialogu_type = 1;
			twoEndFlag = false;
		}

		if (0 <= this.gameObject.name.IndexOf ("two")) {
			dialogu_type = 2;
			SearchOneDialogue (this.gameObject.name);
		}

		if (0 <= this.gameObject.name.IndexOf ("event")) {
			dialogu_type = 3;
			SearchOneDialogue (this.gameObject.name);
			twoEndFlag = false;
		}

		// In phase 3 every window except the first waits hidden until SelectNextScenarioSpeak
		// activates it.
		if (tutorialQuestManager.phaseType == 3 && speak_order != 1) {
			this.gameObject.SetActive(false);
		}

		// Phase 1 windows hide now, then show and hide again on their own timers, both counted
		// from Start.
		if (tutorialQuestManager.phaseType == 1) {
			this.gameObject.SetActive(false);
			Invoke ("SetActiveTrueStart", _set_active_true_timer);
			Invoke ("SetActiveFalse", _set_active_false_timer);
		}
	}

	/// <summary>
	/// The two-letter keys are converted once here; the single-character markers are replaced
	/// later, on every typing tick. Example: with a show timer of 1 and a hide timer of 3,
	/// SetActiveTrueStart runs at 1 s and schedules SetActiveTrue for 1 s later, so the window
	/// appears at 2 s and is hidden at 3 s.
	/// </summary>
	public void InitializeEventSpeak(string _text, int _speak_order = 0){
		speak_order = _speak_order;
		event_speak_text = monsterAttributeConvert (_text);
		event_speak_char = _text.ToCharArray ();


		// Phase 3 windows other than the first return before hiding, so their visibility is left
		// as it is.
		if (tutorialQuestManager.phaseType == 3 && speak_order != 1) {
			return;
		}


		this.gameObject.SetActive(false);
		Invoke ("SetActiveTrueStart", _set_active_true_timer);
		// Example: show timer 3 and hide timer 2 schedules no hide, so the window stays up once
		// shown.
		if (_set_active_true_timer >= _set_active_false_timer) {
			return;
		}
		Invoke ("SetActiveFalse", _set_active_false_timer);
	}


	private void SelectNextScenarioSpeak(){
		// The first entry whose speak_order is one higher wins, and its my_next_order decides how
		// the hand-off is done.
		foreach (ComponentQuestSpeak _cqs in ComponentQuestSpeak.event_speak_list) {
			if (speak_order + 1 == _cqs.speak_order) {
				if ("0" != _cqs.my_next_order) {
					// For "one" the successor starts typing on the next Invoke tick. For "two"
					// this window is not faded, so both stay on screen.
					if ("one" == _cqs.my_next_order || "two" == _cqs.my_next_order) {
						if ("one" == _cqs.my_next_order) {
							dialogu_type = 1;
							InvokeSetActiveFalse ();
							_cqs.InvokeSetActiveTrueStartOne ();
							return;
						}
						else if ("two" == _cqs.my_next_order) {
							dialogu_type = 2;
							_cqs.InvokeSetActiveTrueStart ();
							return;
						}
						
						else {
							dialogu_type = 3;
							_cqs.InvokeSetActiveTrueStartEvent ();
							return;
						}
					}
					else {
						// Any other value fades this window and shows the successor after 1 s,
						// with status 1 and no typing.
						dialogu_type = 3;
						InvokeSetActiveFalse ();
						_cqs.InvokeSetActiveTrueStartEvent ();
						return;
					}
				} else {
					// "0": this window fades out and the successor starts plain AddText typing
					// right away.
					InvokeSetActiveFalse ();
					_cqs.InvokeSetActiveTrueStart ();
					return;
				}
			}
		}
		// 終わりだったら

		PhaseCount++;
		// No successor means the sequence has ended: this window fades out and the other active
		// windows are destroyed.
		InvokeSetActiveFalse ();
		DestroyOldWindow (this.gameObject.name);

		// Elapsed time is cut to whole seconds. Example: duration 10 and 7.8 s elapsed gives 7, so
		// auto progress is scheduled with 3 s left. Past the duration, the phase is checked at
		// once.
		if ((int)tutorialQuestManager.event_phase_sw.Elapsed.TotalSeconds > tutorialQuestManager.phaseDuration) {
			DestroyOldWindowAll ();
			tutorialQuestManager.CheckPhase ();
		}
		else {
			tutorialQuestManager.SetAutoPhaseProgress(tutorialQuestManager.phaseDuration - (int)tutorialQuestManager.event_phase_sw.Elapsed.TotalSeconds);
			DestroyOldWindowAll ();
		}
	}

	/// <summary>
	/// Fresh tweens are added on each call: alpha fades from 1 to 0 and scale shrinks to 0.9 over
	/// 0.05 s. Deactivation waits 0.1 s so both tweens can finish first.
	/// </summary>
	public void InvokeSetActiveFalse(){
		// トゥイーン追加 ////
		var tp = this.gameObject.AddComponent<TweenAlpha>();
		tp.from = 1.0f;
		tp.to = 0.0f;
		tp.duration = 0.05f;
		// サイズ
		var tp2 = this.gameObject.AddComponent<TweenScale>();
		tp2.from = new Vector3(1.0f, 1.0f, 1.0f);
		tp2.to = new Vector3(0.9f, 0.9f, 0.9f);
		tp2.duration = 0.05f;
		// トゥイーン追加 ////
		Invoke ("SetActiveFalse", 0.1f);
	}

	private void SetActiveFalse(){
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Starts typing with no delay, unlike SetActiveTrueStart.
	/// </summary>
	public void InvokeSetActiveTrueStart(){
		SetActiveTrue ();
	}

	public void InvokeSetActiveTrueStartOne(){
		Invoke ("SetActiveTrueOne", 0.0f);
	}

	/// <summary>
	/// Event windows appear after a fixed 1 s, whatever _set_active_true_timer is.
	/// </summary>
	public void InvokeSetActiveTrueStartEvent(){
		Invoke ("SetActiveTrueEvent", 1.0f);
	}

	/// <summary>
	/// Often invoked itself after _set_active_true_timer, which then doubles the total delay.
	/// </summary>
	public void SetActiveTrueStart(){
		Invoke ("SetActiveTrue", _set_active_true_timer);
	}

	public void SetActiveTrueStartOne(){
		Invoke ("SetActiveTrueOne", _set_active_true_timer);
	}

	public void SetActiveTrueStartEvent(){
		Invoke ("SetActiveTrueEvent", _set_active_true_timer);
	}

	/// <summary>
	/// Typing starts after firstWaiteTime and repeats until AddText cancels it. The status is not
	/// changed here, so a tap during typing uses whatever value it already had, 0 by default.
	/// </summary>
	public void SetActiveTrue(){
		this.gameObject.SetActive(true);
		this.gameObject.SendMessage("Resize", SendMessageOptions.DontRequireReceiver);
		InvokeRepeating("AddText", firstWaiteTime, nextWaiteTime);
	}

	public void SetActiveTrueOne(){
		this.gameObject.SetActive(true);
		InvokeRepeating("AddTextOne", firstWaiteTime, nextWaiteTime);
	}

	/// <summary>
	/// No typing for event windows; status 1 makes Update ignore taps.
	/// </summary>
	public void SetActiveTrueEvent(){
		this.gameObject.SetActive(true);
		event_speak_status = 1;
	}

	private void AddText(){
		if (!textFinished) {
			// 主人公のモンスターは属性テキストは全部置き換える
			if (0 <= event_speak_text.IndexOf (eneW)) {
				scenario_speak_text_replace = event_speak_text.Replace (eneW, tutorialQuestManager.questSecondEnemyLeader_attri);
				scenario_speak_text_replace2 = scenario_speak_text_replace.Replace (newline, "\n");
				// Finishing stops the repeat, notifies the "one" partner for type 2, and sets
				// status 5 so the next tap moves on. The pen reappears after 0.2 s.
				if (scenario_speak_text_replace2.Length == event_speak_position) {
					// 不要になったら止める
					CancelInvoke("AddText");
					get_hc_feather_pen.SetActive(false);

					// 続きが続くダイアログ
					if (2 == dialogu_type) {
						// Needs targetOneDialogue, which Start found for "two" windows.
						targetOneDialogue.SendMessage ("TwoEndFlagTrue");
					}

					// 自動で()
					event_speak_status = 5;
					textFinished = true;
					Invoke ("FeatherPenActive", featherPenActiveTimer);
				} else {
					// 一文字ずつ確認して、置き換えをする
					oneText = scenario_speak_text_replace2[event_speak_position].ToString();

					co_label_scenario_speak.text += scenario_speak_text_replace2[event_speak_position];
					event_speak_position++;
				}
			} else if (0 <= event_speak_text.IndexOf (chaS)) {
				scenario_speak_text_replace = event_speak_text.Replace (chaS, tutorialQuestManager.characterLeader_attri);
				scenario_speak_text_replace2 = scenario_speak_text_replace.Replace (newline, "\n");
				if (scenario_speak_text_replace2.Length == event_speak_position) {
					// 不要になったら止める
					CancelInvoke("AddText");
					get_hc_feather_pen.SetActive(false);


					// 続きが続くダイアログ
					if (2 == dialogu_type) {
						targetOneDialogue.SendMessage ("TwoEndFlagTrue");
					}

					// 自動で()
					event_speak_status = 5;
					textFinished = true;
					Invoke ("FeatherPenActive", featherPenActiveTimer);
				} else {
					// 一文字ずつ確認して、置き換えをする
					oneText = scenario_speak_text_replace2[event_speak_position].ToString();

					co_label_scenario_speak.text += scenario_speak_text_replace2[event_speak_position];
					event_speak_position++;
				}
			} else if (0 <= event_speak_text.IndexOf (eneS)) {
				scenario_speak_text_replace = event_speak_text.Replace (eneS, tutorialQuestManager.questSecondEnemySub_attri);
				scenario_speak_text_replace2 = scenario_speak_text_replace.Replace (newline, "\n");
				if (scenario_speak_text_replace2.Length == event_speak_position) {
					// 不要になったら止める
					CancelInvoke("AddText");
					get_hc_feather_pen.SetActive(false);


					// 続きが続くダイアログ
					if (2 == dialogu_type) {
						targetOneDialogue.SendMessage ("TwoEndFlagTrue");
					}

					// 自動で()
					event_speak_status = 5;
					textFinished = true;
					Invoke ("FeatherPenActive", featherPenActiveTimer);
				} else {
					// 一文字ずつ確認して、置き換えをする
					oneText = scenario_speak_text_replace2[event_speak_position].ToString();

					co_label_scenario_speak.text += scenario_speak_text_replace2[event_speak_position];
					event_speak_position++;
				}
			} else if (0 <= event_speak_text.IndexOf (chaW)) {
				scenario_speak_text_replace = event_speak_text.Replace (chaW, tutorialQuestManager.characterSub_attri);
				scenario_speak_text_replace2 = scenario_speak_text_replace.Replace (newline, "\n");
				if (scenario_speak_text_replace2.Length == event_speak_position) {
					// 不要になったら止める
					CancelInvoke("AddText");
					get_hc_feather_pen.SetActive(false);

					// 続きが続くダイアログ
					if (2 == dialogu_type) {
						targetOneDialogue.SendMessage ("TwoEndFlagTrue");
					}

					// 自動で()
					event_speak_status = 5;
					textFinished = true;
					Invoke ("FeatherPenActive", featherPenActiveTimer);
				} else {
					// 一文字ずつ確認して、置き換えをする
					oneText = scenario_speak_text_replace2[event_speak_position].ToString();

					co_label_scenario_speak.text += scenario_speak_text_replace2[event_speak_position];
					event_speak_position++;
				}
			}
			// マーカーが入ってない場合は友好属性を通す
			else {
				// With no marker present, the "%" replace changes nothing and only "$" is
				// converted.
				scenario_speak_text_replace = event_speak_text.Replace (eneW, tutorialQuestManager.questSecondEnemyLeader_attri);
				scenario_speak_text_replace2 = scenario_speak_text_replace.Replace (newline, "\n");
				if (scenario_speak_text_replace2.Length == event_speak_position) {
					// 不要になったら止める
					CancelInvoke("AddText");
					get_hc_feather_pen.SetActive(false);

					// 続きが続くダイアログ
					if (2 == dialogu_type) {
						targetOneDialogue.SendMessage ("TwoEndFlagTrue");
					}

					// 自動で()
					event_speak_status = 5;
					textFinished = true;
					Invoke ("FeatherPenActive", featherPenActiveTimer);
				} else {
					// 一文字ずつ確認して、置き換えをする
					oneText = scenario_speak_text_replace2[event_speak_position].ToString();

					co_label_scenario_speak.text += scenario_speak_text_replace2[event_speak_position];
					event_speak_position++;
				}
			}
		}
	}

	/// <summary>
	/// After the given number of seconds, Update acts as if the screen had been tapped.
	/// </summary>
	public void AutoEventAutoTapTimer(float time){
		Invoke ("AutoEventAutoTap", time);
	}

	public void AutoEventAutoTap(){
		event_auto_tap = true;
	}

	private void AddTextOne(){
		if (!textFinished) {
			// 主人公のモンスターと友好のモンスターは属性テキストの置き換えをしない
			if (0 <= event_speak_text.IndexOf (eneW)) {
				// All four markers are replaced together here. Each marker check only tests
				// whether typing is done; an unfinished line falls through to the shared code
				// below.
				scenario_speak_text_replace = event_speak_text.Replace (eneW, tutorialQuestManager.questSecondEnemyLeader_attri).Replace (chaS, tutorialQuestManager.characterLeader_attri).Replace (eneS, tutorialQuestManager.questSecondEnemySub_attri).Replace (chaW, tutorialQuestManager.characterSub_attri);
				scenario_speak_text_replace2 = scenario_speak_text_replace.Replace (newline, "\n");
				if (scenario_speak_text_replace2.Length == event_speak_position) {
					textFinished = true;
					// 不要になったら止める
					CancelInvoke("AddTextOne");
					get_hc_feather_pen.SetActive(false);

					// シーン進める
					event_speak_status = 1;

					Invoke ("FeatherPenActive", featherPenActiveTimer);
					return;
				}
			}
			if (0 <= event_speak_text.IndexOf (chaS)) {
				scenario_speak_text_replace = event_speak_text.Replace (eneW, tutorialQuestManager.questSecondEnemyLeader_attri).Replace (chaS, tutorialQuestManager.characterLeader_attri).Replace (eneS, tutorialQuestManager.questSecondEnemySub_attri).Replace (chaW, tutorialQuestManager.characterSub_attri);
				scenario_speak_text_replace2 = scenario_speak_text_replace.Replace (newline, "\n");
				if (scenario_speak_text_replace2.Length == event_speak_position) {
					textFinished = true;
					// 不要になったら止める
					CancelInvoke("AddTextOne");
					get_hc_feather_pen.SetActive(false);

					// シーン進める
					event_speak_status = 1;

					Invoke ("FeatherPenActive", featherPenActiveTimer);
					return;
				}
			}
			if (0 <= event_speak_text.IndexOf (eneS)) {
				scenario_speak_text_replace = event_speak_text.Replace (eneW, tutorialQuestManager.questSecondEnemyLeader_attri).Replace (chaS, tutorialQuestManager.characterLeader_attri).Replace (eneS, tutorialQuestManager.questSecondEnemySub_attri).Replace (chaW, tutorialQuestManager.characterSub_attri);
				scenario_speak_text_replace2 = scenario_speak_text_replace.Replace (newline, "\n");
				if (scenario_speak_text_replace2.Length == event_speak_position) {
					textFinished = true;
					// 不要になったら止める
					CancelInvoke("AddTextOne");
					get_hc_feather_pen.SetActive(false);

					// シーン進める
					event_speak_status = 1;

					Invoke ("FeatherPenActive", featherPenActiveTimer);
					return;
				}
			}
			if (0 <= event_speak_text.IndexOf (chaW)) {
				scenario_speak_text_replace = event_speak_text.Replace (eneW, tutorialQuestManager.questSecondEnemyLeader_attri).Replace (chaS, tutorialQuestManager.characterLeader_attri).Replace (eneS, tutorialQuestManager.questSecondEnemySub_attri).Replace (chaW, tutorialQuestManager.characterSub_attri);
				scenario_speak_text_replace2 = scenario_speak_text_replace.Replace (newline, "\n");
				if (scenario_speak_text_replace2.Length == event_speak_position) {
					textFinished = true;
					// 不要になったら止める
					CancelInvoke("AddTextOne");
					get_hc_feather_pen.SetActive(false);

					// シーン進める
					event_speak_status = 1;

					Invoke ("FeatherPenActive", featherPenActiveTimer);
					return;
				}
			}

			scenario_speak_text_replace = event_speak_text.Replace (eneW, tutorialQuestManager.questSecondEnemyLeader_attri).Replace (chaS, tutorialQuestManager.characterLeader_attri).Replace (eneS, tutorialQuestManager.questSecondEnemySub_attri).Replace (chaW, tutorialQuestManager.characterSub_attri);
			scenario_speak_text_replace2 = scenario_speak_text_replace.Replace (newline, "\n");
			// Only text without markers, or an unfinished line, reaches here. At the end it
			// behaves like AddText and sets status 5.
			if (scenario_speak_text_replace2.Length == event_speak_position) {

				// 不要になったら止める
				CancelInvoke("AddTextOne");
				get_hc_feather_pen.SetActive(false);

				// 続きが続くダイアログ
				if (2 == dialogu_type) {
					targetOneDialogue.SendMessage ("TwoEndFlagTrue");
				}

				// 自動で()
				event_speak_status = 5;
				textFinished = true;
				Invoke ("FeatherPenActive", featherPenActiveTimer);

			} else {
				// 一文字ずつ確認して、置き換えをする
				string oneText = scenario_speak_text_replace2[event_speak_position].ToString();

				co_label_scenario_speak.text += scenario_speak_text_replace2[event_speak_position];

				// 次の分へ
				event_speak_position++;

				// シーン進める
				event_speak_status = 1;
			}
		} else {
			// シーン進める
			event_speak_status = 1;
		}
	}

	private void AddTextEvent(){
		if (!textFinished) {
			// Works on the raw character array rather than the replaced string. Each call that
			// does not finish appends two entries and advances event_speak_position twice.
			if (event_speak_char.Length == event_speak_position) {
				textFinished = true;
				// 不要になったら止める
				CancelInvoke("AddTextOne");
				get_hc_feather_pen.SetActive(false);

				// シーン進める
				event_speak_status = 1;

				Invoke ("FeatherPenActive", featherPenActiveTimer);
			} else {
				string oneText = event_speak_char[event_speak_position].ToString ();
				if (oneText == newline) {
					co_label_scenario_speak.text += "\n";
					oneText = string.Empty;
					co_label_scenario_speak.text += oneText;
					event_speak_position++;
				} else {
					co_label_scenario_speak.text += event_speak_char [event_speak_position];
					event_speak_position++;
				}

				if (oneText == eneW) {
					co_label_scenario_speak.text += questSecondEnemyLeader_attri;
					oneText = string.Empty;
					co_label_scenario_speak.text += oneText;
					event_speak_position++;
				} else {
					co_label_scenario_speak.text += event_speak_char [event_speak_position];
					event_speak_position++;
				}

				// シーン進める
				event_speak_status = 1;
			}
		} else {
			// シーン進める
			event_speak_status = 1;
		}
	}

	private void SetAllText(){
		// Fills the label at once, using the same choice of a single marker kind as AddText.
		// textFinished makes any AddText ticks still scheduled do nothing, which matters for
		// status 2, where Update does not cancel the repeat.
		if (0 <= event_speak_text.IndexOf (eneW)) {
			scenario_speak_text_replace = event_speak_text.Replace (eneW, tutorialQuestManager.questSecondEnemyLeader_attri);
			scenario_speak_text_replace2 = scenario_speak_text_replace.Replace (newline, "\n");
			co_label_scenario_speak.text = scenario_speak_text_replace2;
			FeatherPenActive ();

			// 続きが続くダイアログ
			if (2 == dialogu_type) {
				targetOneDialogue.SendMessage ("TwoEndFlagTrue");
			}

			event_speak_status = 5;
			textFinished = true;
		} else if (0 <= event_speak_text.IndexOf (chaS)) {
			scenario_speak_text_replace = event_speak_text.Replace (chaS, tutorialQuestManager.characterLeader_attri);
			scenario_speak_text_replace2 = scenario_speak_text_replace.Replace (newline, "\n");
			co_label_scenario_speak.text = scenario_speak_text_replace2;
			FeatherPenActive ();

			// 続きが続くダイアログ
			if (2 == dialogu_type) {
				targetOneDialogue.SendMessage ("TwoEndFlagTrue");
			}

			event_speak_status = 5;
			textFinished = true;
		} else if (0 <= event_speak_text.IndexOf (eneS)) {
			scenario_speak_text_replace = event_speak_text.Replace (eneS, tutorialQuestManager.questSecondEnemySub_attri);
			scenario_speak_text_replace2 = scenario_speak_text_replace.Replace (newline, "\n");
			co_label_scenario_speak.text = scenario_speak_text_replace2;
			FeatherPenActive ();

			// 続きが続くダイアログ
			if (2 == dialogu_type) {
				targetOneDialogue.SendMessage ("TwoEndFlagTrue");
			}

			event_speak_status = 5;
			textFinished = true;
		} else if (0 <= event_speak_text.IndexOf (chaW)) {
			scenario_speak_text_replace = event_speak_text.Replace (chaW, tutorialQuestManager.characterSub_attri);
			scenario_speak_text_replace2 = scenario_speak_text_replace.Replace (newline, "\n");
			co_label_scenario_speak.text = scenario_speak_text_replace2;
			FeatherPenActive ();

			// 続きが続くダイアログ
			if (2 == dialogu_type) {
				targetOneDialogue.SendMessage ("TwoEndFlagTrue");
			}

			event_speak_status = 5;
			textFinished = true;
		}
		// マーカーが入ってない場合は友好属性を通す
		else {
			// With no marker present, the "/" replace changes nothing and only "$" is converted.
			scenario_speak_text_replace = event_speak_text.Replace (chaW, tutorialQuestManager.characterSub_attri);
			scenario_speak_text_replace2 = scenario_speak_text_replace.Replace (newline, "\n");
			co_label_scenario_speak.text = scenario_speak_text_replace2;
			FeatherPenActive ();

			// 続きが続くダイアログ
			if (2 == dialogu_type) {
				targetOneDialogue.SendMessage ("TwoEndFlagTrue");
			}

			event_speak_status = 5;
			textFinished = true;
		}
	}

	private void SetAllTextOne(){
		// Sets the whole text and status 1, but does not cancel AddTextOne. A repeat still running
		// then only resets status to 1 on each tick.
		if (!textFinished) {
			if (0 <= event_speak_text.IndexOf (eneW)) {
				scenario_speak_text_replace = event_speak_text.Replace (eneW, tutorialQuestManager.questSecondEnemyLeader_attri);
				scenario_speak_text_replace2 = scenario_speak_text_replace.Replace (newline, "\n");
				co_label_scenario_speak.text = scenario_speak_text_replace2;
				textFinished = true;

				event_speak_status = 1;
			} else if (0 <= event_speak_text.IndexOf (chaS)) {
				scenario_speak_text_replace = event_speak_text.Replace (chaS, tutorialQuestManager.characterLeader_attri);
				scenario_speak_text_replace2 = scenario_speak_text_replace.Replace (newline, "\n");
				co_label_scenario_speak.text = scenario_speak_text_replace2;
				textFinished = true;

				event_speak_status = 1;
			} else if (0 <= event_speak_text.IndexOf (eneS)) {
				scenario_speak_text_replace = event_speak_text.Replace (eneS, tutorialQuestManager.questSecondEnemySub_attri);
				scenario_speak_text_replace2 = scenario_speak_text_replace.Replace (newline, "\n");
				co_label_scenario_speak.text = scenario_speak_text_replace2;
				textFinished = true;

				event_speak_status = 1;
			} else if (0 <= event_speak_text.IndexOf (chaW)) {
				scenario_speak_text_replace = event_speak_text.Replace (chaW, tutorialQuestManager.characterSub_attri);
				scenario_speak_text_replace2 = scenario_speak_text_replace.Replace (newline, "\n");
				co_label_scenario_speak.text = scenario_speak_text_replace2;
				textFinished = true;

				event_speak_status = 1;
			}
			// マーカーが入ってない場合は友好属性を通す
			else {
				co_label_scenario_speak.text = scenario_speak_text_replace;
				FeatherPenActive ();
				textFinished = true;

				event_speak_status = 1;
			}			
		} else {
			event_speak_status = 1;
		}
	}

	private void CheckOldWindow(string my_name){
		// Destroys each child whose name equals my_name. Unity defers the destruction to the end
		// of the frame, so the loop can keep iterating.
		if(null != dvi_dialogues.transform){
			foreach (Transform ob_node in dvi_dialogues.transform) {
				if (my_name == ob_node.gameObject.name) {
					Destroy (ob_node.gameObject);
				}
			}
		}
	}

	private void DestroyOldWindow(string my_name){
		if(null != dvi_dialogues.transform){
			// The two checks together cover every child, so each active child is destroyed
			// whatever its name, and inactive ones remain.
			foreach (Transform ob_node in dvi_dialogues.transform) {
				if (my_name == ob_node.gameObject.name) {
					bool oldSpeakIsActive = ob_node.gameObject.GetActive ();
					if (oldSpeakIsActive) {
						Destroy (ob_node.gameObject);
					}
				}
				if (my_name != ob_node.gameObject.name) {
					bool oldSpeakIsActive = ob_node.gameObject.GetActive ();
					if (oldSpeakIsActive) {
						Destroy (ob_node.gameObject);
					}
				}
			}
		}
	}

	private void DestroyOldWindowAll(){
		// Removes every child, active or inactive, including this window when it is one of them.
		if(null != dvi_dialogues.transform){
			foreach (Transform ob_node in dvi_dialogues.transform) {
				Destroy (ob_node.gameObject);
			}
		}
	}

	private void FeatherPenActive(){
		get_hc_feather_pen.SetActive (true);
	}


	// Update is called once per frame
	void Update(){
		// Taps are handled only in phase 3, and not while tutorialStopFlag is set, unless
		// tutorialQuestBeforeFlag is also true.
		if (tutorialQuestManager.phaseType != 3 || (!tutorialQuestManager.tutorialQuestBeforeFlag && tutorialQuestManager.tutorialStopFlag)) {
			return;
		}

		bool flag = false;

		// ()外部から自動で()
		if (event_auto_tap) {
			flag = true;
		}

		// タップ確認
		if (0 < Input.touchCount) {
			// Any touch beginning this frame counts; several touches still give a single tap.
			foreach (Touch t in Input.touches) {
				TouchPhase phase = t.phase;
				switch (phase) {
				case TouchPhase.Began:
					flag = true;
					break;
				}
			}
		}

		if (flag) {
			switch(event_speak_status){
			case 0:
				// The whole text is set first, then the repeat is cancelled so AddText stops
				// appending.
				SetAllText();
				// 自身の事を止めてから修了
				CancelInvoke ("AddText");
				break;
			case 1:
				break;
			case 2:
				SetAllText ();
				break;
			case 3:
				SetAllTextOne();
				break;
			case 5:
				// check the next element in the array
				event_auto_tap = false;
				SelectNextScenarioSpeak();
				break;
			}
		}

		// Runs every frame after the tap is handled, so a "one" window reaches status 5 only after
		// its "two" partner finished. The next frame's tap then moves it on.
		if (1 == dialogu_type) {
			if (twoEndFlag) {
				event_speak_status = 5;
			}
			else {
				// action_flag を待つ
				event_speak_status = 1;
			}
		}

		flag = false;
	}

	/// <summary>
	/// Reached through SendMessage from the paired "two" window.
	/// </summary>
	public void TwoEndFlagTrue(){
		twoEndFlag = true;
	}

	/// <summary>
	/// Also moves on at once instead of waiting for a tap.
	/// </summary>
	public void TwoEndFlagTrueAndNextRead(){
		twoEndFlag = true;
		SelectNextScenarioSpeak();
	}

	public void SearchOneDialogue(string _name){
		// The name must have at least four underscore-separated parts. Example: "a_b_5_two" gives
		// key "5", which matches a child named "a_b_5_one". The last matching child wins.
		string[] one_list = _name.ToString().Split (delimiterChar);
		string target_name = one_list [2];

		if(null != dvi_dialogues.transform){
			foreach (Transform ob_node in dvi_dialogues.transform) {
				string[] this_list = ob_node.gameObject.name.ToString().Split (delimiterChar);
				string node_name = this_list [2];
				if (node_name == target_name  && "one" == this_list[3]) {
					targetOneDialogue = ob_node.gameObject;
				}
			}
		}
	}

	/// <summary>
	/// BaseStatus引数と属性表示の字面が暫定的に変更されたのでここで変換する
	/// </summary>
	private string monsterAttributeConvert(string _speak){
		// Each key found in the text is replaced everywhere by its attribute string. Hashtable key
		// order is not defined, so keys are applied in no fixed order.
		Hashtable convert = new Hashtable();
		string convert_speak = _speak;
		if (convert.Count == 0) {
			convert = getConvertWord();
		}

		foreach(string _s in convert.Keys) {
			if (0 <= convert_speak.IndexOf(_s)) {
				convert_speak = convert_speak.Replace (_s, convert[_s] as string);
			}
		}

		return convert_speak;
	}

	private Hashtable getConvertWord(){
		Hashtable conv = new Hashtable();

		// Each pattern from 0 to 4 gives the five keys a different arrangement of the attribute
		// constants. Any other pattern returns an empty table and leaves the text unchanged.
		switch (GameManager.TutorialPattern) {
		case 0: // 全て初期位置 水棲>飛行>獣>自然>物質>水棲
			conv["oo"] = Attribute_Fly;
			conv["xx"] = Attribute_Matter;
			conv["aa"] = Attribute_Aquatic;
			conv["bb"] = Attribute_Beast;
			conv["cc"] = Attribute_Nature;
			break;
		case 1: // 水棲>自然>飛行>獣>物質>水棲
			conv["oo"] = Attribute_Aquatic;
			conv["xx"] = Attribute_Fly;
			conv["aa"] = Attribute_Beast;
			conv["bb"] = Attribute_Nature;
			conv["cc"] = Attribute_Matter;
			break;
		case 2: // 水棲>飛行>獣>物質>自然>水棲
			conv["oo"] = Attribute_Beast;
			conv["xx"] = Attribute_Aquatic;
			conv["aa"] = Attribute_Nature;
			conv["bb"] = Attribute_Matter;
			conv["cc"] = Attribute_Fly;
			break;
		case 3: // 水棲>獣>物質>飛行>自然>水棲
			conv["oo"] = Attribute_Nature;
			conv["xx"] = Attribute_Beast;
			conv["aa"] = Attribute_Matter;
			conv["bb"] = Attribute_Fly;
			conv["cc"] = Attribute_Aquatic;
			break;
		case 4: // 水棲>自然>飛行>物質>獣>水棲
			conv["oo"] = Attribute_Matter;
			conv["xx"] = Attribute_Nature;
			conv["aa"] = Attribute_Fly;
			conv["bb"] = Attribute_Aquatic;
			conv["cc"] = Attribute_Beast;
			break;
		}

		return conv;
	}
}
