/*
 * Moves a camera between five monster positions by playing one of five clips forward or in
 * reverse. The button handlers play a sound, send LeftClick or RightClick to the FSM, and record
 * the direction in left. Each PlayAnimation method updates presentMonster, which forwards the new
 * value to controller as a ChangePresentMonster message. EndAnimation then sends EndAnimation to
 * the FSM once the clip length has elapsed.
 */
using UnityEngine;

public class PlayCameraAnimation : MonoBehaviour {

	public PlayMakerFSM fsm;
	public Animation animation;
	public UIStateScene controller;
	private int _presentMonster = 1;
	public int presentMonster {
		get { return _presentMonster; }
		// Every assignment notifies controller, so controller must be assigned before any clip
		// plays.
		set {
			_presentMonster = value;
			controller.SendMessage("ChangePresentMonster", value);
		}
	}

	public bool left = true;

	void ButtonLeftClick () {
		GameManager.staticManager.audioController.SePlay(SE_TYPE.COMMON_SWITCH_TAB);
		fsm.SendEvent("LeftClick");
		left = true;
	}

	void ButtonRightClick () {
		GameManager.staticManager.audioController.SePlay(SE_TYPE.COMMON_SWITCH_TAB);
		fsm.SendEvent("RightClick");
		left = false;
	}
	
	void PlayAnimation1 (bool foward) {
		// Clip N connects positions N and N+1: forward lands on N+1 and reverse on N, and clip 5
		// wraps forward from 5 to 1.
		presentMonster = (foward) ? 2 : 1;
		// Reverse runs at speed -1 and starts from the clip's end time, so the same clip plays
		// backward.
		animation["MyPage3DCamAni1"].speed = (foward) ? 1 : -1;
		animation["MyPage3DCamAni1"].time = (foward) ? 0 : animation["MyPage3DCamAni1"].length;
		animation.Play("MyPage3DCamAni1");
		// Speed magnitude is 1 in both directions, so the clip length is also the time until the
		// clip finishes.
		Invoke("EndAnimation", animation["MyPage3DCamAni1"].length);
	}

	void PlayAnimation2 (bool foward) {
		presentMonster = (foward) ? 3 : 2;
		animation["MyPage3DCamAni2"].speed = (foward) ? 1 : -1;
		animation["MyPage3DCamAni2"].time = (foward) ? 0 : animation["MyPage3DCamAni2"].length;
		animation.Play("MyPage3DCamAni2");
		Invoke("EndAnimation", animation["MyPage3DCamAni2"].length);
	}

	void PlayAnimation3 (bool foward) {
		presentMonster = (foward) ? 4 : 3;
		animation["MyPage3DCamAni3"].speed = (foward) ? 1 : -1;
		animation["MyPage3DCamAni3"].time = (foward) ? 0 : animation["MyPage3DCamAni3"].length;
		animation.Play("MyPage3DCamAni3");
		Invoke("EndAnimation", animation["MyPage3DCamAni3"].length);
	}

	void PlayAnimation4 (bool foward) {
		presentMonster = (foward) ? 5 : 4;
		animation["MyPage3DCamAni4"].speed = (foward) ? 1 : -1;
		animation["MyPage3DCamAni4"].time = (foward) ? 0 : animation["MyPage3DCamAni4"].length;
		animation.Play("MyPage3DCamAni4");
		Invoke("EndAnimation", animation["MyPage3DCamAni4"].length);
	}

	void PlayAnimation5 (bool foward) {
		presentMonster = (foward) ? 1 : 5;
		animation["MyPage3DCamAni5"].speed = (foward) ? 1 : -1;
		animation["MyPage3DCamAni5"].time = (foward) ? 0 : animation["MyPage3DCamAni5"].length;
		animation.Play("MyPage3DCamAni5");
		Invoke("EndAnimation", animation["MyPage3DCamAni5"].length);

	}

	void EndAnimation () {
		fsm.SendEvent("EndAnimation");
	}
}
