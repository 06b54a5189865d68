/*
 * Shows one speech text on a UILabel, types it out a character at a time, and moves on to the next
 * speech when the player taps. All instances share the static scenario_speak_list and
 * scenarioManager; speak_order orders the pages, and next_order "one" and "two" pair an upper and
 * a lower text on the same page. InitializeScenarioSpeak sets the label and character array that
 * SetActiveTrue, AddText and SetAllText use, so it has to run first. Status 2 means typing and 3
 * means fully shown: a tap during typing completes the text, and a tap after that advances.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScenarioSpeak : MonoBehaviour
{
	public static ScenarioManager	scenarioManager;
	public static List<ScenarioSpeak> scenario_speak_list = new List<ScenarioSpeak>();
	
	public int			scenario_speak_status;				// どんなスピークか
	public GameObject	go_feather_pen;
	public UILabel		co_label_scenario_speak;			// テキスト表示Object
	public string		scenario_speak_text;				// しゃべる内容
	public char[]		scenario_speak_char;				// しゃべる内容(char)
	public int			scenario_speak_position;			// 何文字目を現在表示しているか
	public float		active_true_timer;					// 表示時間
	public float		active_false_timer;					// 非表示時間
	public int			speak_order;						// Speak の順番
	public string		next_order						= "0";	// 次に表示するSpeakの判別

	private bool		tap_done_flag;						// タップされたか判物
	private bool		activeStart;
	private float		activeTime;

	private void Start()
	{
		// In phase type 3, only the speech with order 1 starts out visible.
		if ( 3 == scenarioManager.phaseType && 1 != speak_order )
			gameObject.SetActive(false);
	}

	private void Update()
	{
		if ( activeStart )
			activeTime += Time.deltaTime;
		
		// Taps are ignored until the speech has been shown for one second; activeTime only grows
		// after SetActiveTrue sets activeStart.
		if ( 1.0f > activeTime )
			return; 

		if ( tap_done_flag )
			return;

		if ( 3 != scenarioManager.phaseType )
			return;

		// 画面をタップしたか判定するフラグ
		bool blnTaped = false;

		// タッチ情報
		if (Input.touchCount > 0) {

			// タッチした情報
			foreach (Touch touch in Input.touches) {

				// タッチの状態
				TouchPhase state = touch.phase;

				if (state == TouchPhase.Began) {
					blnTaped = true;
				}
			}
		}

		// タップで次のシナリオに進む。
		if ( blnTaped && gameObject.activeSelf )
		{
			switch( scenario_speak_status )
			{
				// テキストを表示する。
				case 0:
					SetAllText();
					break;
				// テキストを全て表示する。
				case 2:
					SetAllText();
					break;
				// テキストを全て表示、タップしたら次の ScenarioSpeak へ。
				case 3:
					SelectNextScenarioSpeak();
					break;
			}
		}
	}

	public void InitializeScenarioSpeak(UILabel _label, string _text, int _speak_order = 0, string _next_order = "0")
	{
		speak_order = _speak_order;
		next_order = _next_order;

		// text を取り出す。今回はUIText
		co_label_scenario_speak = _label;
		scenario_speak_text = _text;
		scenario_speak_char = _text.ToCharArray();

		// 画像を非表示にしておく。
		if ( 3 == scenarioManager.phaseType && 1 != speak_order )
			return;

		gameObject.SetActive(false);

		// 画像の表示、非表示の Timer を指定。
		Invoke( "SetActiveTrue", active_true_timer );

		// false が true より　後に表示されない場合、false の実表示はされない。
		if ( active_true_timer >= active_false_timer )
			return; 

		Invoke( "SetActiveFalse", active_false_timer );
	}

	/**
	 * 指定したシナリオに移動。
	 */
	private void SelectNextScenarioSpeak()
	{
		// Once set, Update also returns early, so each instance advances only once.
		if ( tap_done_flag )
			return;
		tap_done_flag = true;

		// An upper text reveals its paired lower text with the same speak_order and itself stays
		// on screen.
		if ( "one" == next_order )
		{
			foreach ( ScenarioSpeak scenario_speak in scenario_speak_list )
			{
				if ( "two" == scenario_speak.next_order && speak_order == scenario_speak.speak_order )
				{
					scenario_speak.SetActiveTrue();
					break;
				}
			}
		}
		else
		{
			// 今表示しているシナリオを非表示にする。
			this.gameObject.SetActive(false);

			bool next_page_chech_flag = false;
			foreach ( ScenarioSpeak scenario_speak in scenario_speak_list )
			{
				// Speak の順番が、自分より一つ大きいものを表示。but、下のテキストじゃないもの。
				if ( (speak_order + 1) == scenario_speak.speak_order && "two" != scenario_speak.next_order )
				{
					scenario_speak.SetActiveTrue();
					next_page_chech_flag = true;
				}
			}

			// 活性化しているシナリオ(上のテキスト)を非表示にする。
			if ( "two" == next_order )
			{
				foreach ( ScenarioSpeak scenario_speak in scenario_speak_list )
				{
					if ( "one" == scenario_speak.next_order && speak_order == scenario_speak.speak_order )
					{
						scenario_speak.gameObject.SetActive(false);
					}
				}
			}
			// 次のページが存在しない場合、次のフェーズに進める。
			if ( !next_page_chech_flag )
			{
				// No following page was found, so control passes back to the manager to advance
				// the phase.
				scenarioManager.CheckPhase();
			}
		}
	}

	public void SetActiveTrue()
	{
		// 表示する。
		this.gameObject.SetActive(true);

		// 初期化
		co_label_scenario_speak.text = string.Empty;
		scenario_speak_position = 0;
		
		// リピートさせることで、文字を表示するみたいな感じ。
		InvokeRepeating("AddText", 0.2f, 0.1f);
		scenario_speak_status = 2;

		activeStart = true;
	}

	private void SetActiveFalse()
	{	
		// 非表示にして終わり
		this.gameObject.SetActive(false);

		// 活性化しているシナリオ(上のテキスト)を非表示にする。
		if ( "two" == next_order )
		{
			foreach ( ScenarioSpeak scenario_speak in scenario_speak_list )
			{
				if ( "one" == scenario_speak.next_order && speak_order == scenario_speak.speak_order )
				{
					scenario_speak.SetActiveFalse();
				}
			}
		}
	}

	/**
	 * 文字を追加。
	 */
	private void AddText()
	{
		// scenario_speak_char と　scenario_speak_position が一致したら、全テキスト表示。
		if ( scenario_speak_char.Length == scenario_speak_position )
		{
			SetAllText();
			return;
		}

		// ＄記号の場合、改行。そうでない場合は、1文字ずつ表示する。
		if ( '$' == scenario_speak_char[scenario_speak_position] )
		{
			co_label_scenario_speak.text += "\n";
		}
		else
		{
			co_label_scenario_speak.text += scenario_speak_char[scenario_speak_position];
		}
		scenario_speak_position++;
	}

	/**
	 * 文全文を表示する。
	 */
	private void SetAllText()
	{
		// Stopping the repeat first keeps AddText from appending to the full text once it is set.
		CancelInvoke("AddText");
		co_label_scenario_speak.text = scenario_speak_text.Replace( "$", "\n" );
		scenario_speak_status = 3;

		go_feather_pen.SetActive(true);
	}

	/**
	 * Timerをキャンセル
	 */ 
	public void CancelSetTimer()
	{
		// Timer を止める。
		CancelInvoke( "SetActiveTrue" );
		CancelInvoke( "SetActiveFalse" );
	}
}
