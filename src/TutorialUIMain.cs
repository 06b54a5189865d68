/*
 * Drives input for the UI-scene tutorial. On Awake it builds the phase XML path and loads it
 * through TutorialUIManager. Each frame, Touch gates input by phase type, starts the first phase
 * once without a tap, and forwards touch-began events to CheckPhase once the tap-wait stopwatch
 * allows.
 */
using System.Net.Sockets;
using System.Xml.Serialization; 
using UnityEngine;

public class TutorialUIMain : TuorialBaseMain
{
	public TutorialUIManager tutorialUIManager;

	  
	private bool firstDialogue = true;

	
	void Awake(){
		StartTutorial ();

	}
	
	void Update(){
		Touch();	
	}
	
	void Touch ()
	{
		switch (tutorialUIManager.phaseType) {
		//一定時間待って次へ行く('0'非表示(初期値)、'1'タップ待ち、'2'二連タップ待ち、'3'イベント待ち)
		case 1:
			// In tap-wait phases, touches are taken only at phase 0 or the last phase. Otherwise
			// the timer scheduled by PhaseProgress advances the phase.
			if (tutorialUIManager.event_phase_no != 0 && tutorialUIManager.phaseCount != tutorialUIManager.event_phase_no) {
				return;
			}
			break;
		case 2:
			;
			break;
		case 3:
			if (tutorialUIManager.event_phase_no != 0) {
				return;
			}
			break;
		}
		
		// The first phase starts on the first eligible frame without waiting for a touch.
		if (firstDialogue) {
			tutorialUIManager.CheckPhase ();
			firstDialogue = false;
		}
		
		if (0 < Input.touchCount) {
			if (!CheckTapWait ()) {
				return;						  
			}
			foreach (Touch t in Input.touches) {
				switch (t.phase) {
				case TouchPhase.Began:
					tutorialUIManager.CheckPhase ();
					break;
				}
			}
		}
	}
	
	bool CheckTapWait ()
	{
		if (!tutorialUIManager.event_phase_sw.IsRunning) {
			tutorialUIManager.event_phase_sw.Reset ();
			tutorialUIManager.event_phase_sw.Start ();
		}
		//'0'のままなら即反応
		if (tutorialUIManager.phaseTapWait != 0) {
			// Taps arriving before phaseTapWait seconds have passed are ignored. For example, with
			// a wait of 2 and 1.5 s elapsed the tap is rejected, while an accepted tap restarts
			// the stopwatch.
			if (tutorialUIManager.phaseTapWait > tutorialUIManager.event_phase_sw.Elapsed.TotalSeconds) {
				return false;			
			}
		}
		tutorialUIManager.event_phase_sw.Reset ();
		tutorialUIManager.event_phase_sw.Start ();

		return true;
	}
	
	public void StartTutorial ()
	{
		string scene = Application.loadedLevelName;

		// Play mode 2 uses the main tutorial state, and other modes use the scene's sub-tutorial
		// state. For example, state 3 in MyPage loads "XmlFiles/3_MyPage", and sub state 0 loads
		// "XmlFiles/sub_0_MyPage".
		if(GameManager.GamePlayMode == 2){
			//xmlファイルのパスを記載
			read_path = PATH_XML + GameManager.TutorialState + "_" + scene;
			tutorialUIManager.StartUpEventManager (read_path);
		}else{
			int wkSubTutorialState = FindObjectOfType<UIStateScene>().subTutorialState;
			read_path = PATH_XML + "sub_" + wkSubTutorialState + "_" + scene; 

			tutorialUIManager.StartUpEventManager (read_path);
		}
	}
}
