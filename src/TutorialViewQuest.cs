/*
 * TuorialBaseMain holds the XML folder prefix and the path that was last loaded. TutorialQuestMain
 * drives input for the quest tutorial. It registers itself with the manager in Awake and debounces
 * taps with touchFlag and a 0.1 s timer. It also gates taps by phase type and forwards touch-began
 * events to CheckPhase after the tap-wait check.
 */
using System.Xml.Serialization; 
using UnityEngine;

public class TuorialBaseMain : MonoBehaviour
{
	//使用するxmlファイルのpath
	public const string PATH_XML = "XmlFiles/";
	public GameObject anchorTutorialDivs;
	public string read_path;
}

public class TutorialQuestMain : TuorialBaseMain
{
	public TutorialQuestManager tutorialQuestManager;

	  
	private bool firstDialogue = true;

	//タップの反応を若干遅らせる
	private bool _touchFlag;
	/// <summary>
	/// Only a change from true to false restarts the debounce timer, so repeated false writes do
	/// not extend the wait.
	/// </summary>
	public bool touchFlag{
		set{
			if(value == false){
				if(_touchFlag == true){
					time = 0;
				}
			}
			_touchFlag = value;
		}
		get{
			return _touchFlag;
		}
	}
	private float time;

	void Awake(){
		tutorialQuestManager.tutorialQuestMain = this;
		touchFlag = false;
	}
	
	void Update(){	
		// Touches are handled only while touchFlag is set and the manager's stop flag is clear.
		// While touchFlag is false, time accumulates until it passes 0.1 s.
		if(touchFlag == true && !tutorialQuestManager.tutorialStopFlag){
			Touch();	
		}else if(touchFlag == false){
			time += Time.deltaTime;
			if(time > 0.1f){
				touchFlag = true;
			}
		}
	}
	
	public void Touch ()
	{
		switch (tutorialQuestManager.phaseType) {
		//一定時間待って次へ行く('0'非表示(初期値)、'1'タップ待ち、'2'二連タップ待ち、'3'イベント待ち)
		case 1:
			// Tap-wait phases accept touches only at phase 0 or the last phase, and type 3 only at
			// phase 0.
			if (tutorialQuestManager.event_phase_no != 0 && tutorialQuestManager.phaseCount != tutorialQuestManager.event_phase_no) {
				return;
			}
			break;
		case 2:
			;
			break;
		case 3:
			if (tutorialQuestManager.event_phase_no != 0) {
				return;
			}
			break;
		}

		if (0 < Input.touchCount) {
			if (!CheckTapWait ()) {
					return;						  
			}
			foreach (Touch t in Input.touches) {
				switch (t.phase) {
				case TouchPhase.Began:
					tutorialQuestManager.CheckPhase ();
					break;
				}
			}
		}
	}

	bool CheckTapWait ()
	{
		if (!tutorialQuestManager.event_phase_sw.IsRunning) {
			tutorialQuestManager.event_phase_sw.Reset ();
			tutorialQuestManager.event_phase_sw.Start ();
		}
		//'0'のままなら即反応
		if (tutorialQuestManager.phaseTapWait != 0) {
			// With a tap wait of 3, a tap 2 s after the last accepted one is ignored.
			if (tutorialQuestManager.phaseTapWait > tutorialQuestManager.event_phase_sw.Elapsed.TotalSeconds) {
				return false;			
			}
		}
		tutorialQuestManager.event_phase_sw.Reset ();
		tutorialQuestManager.event_phase_sw.Start ();

		return true;
	}
	
	public void StartTutorial ()
	{
		// Touches become eligible at once, without the 0.1 s delay.
		touchFlag = true;
		
		string scene = Application.loadedLevelName;
		//xmlファイルのパスを記載
		read_path = PATH_XML + GameManager.TutorialState + "_" + scene;
		tutorialQuestManager.StartUpEventManager (read_path);
	}
}
