/*
 * Pauses and resumes the numbered spotlight clips on this object's Animation component by setting
 * their speed to 0 or 1. Each pause also sends FINISHED to the FSM after 0.1 seconds. ani is
 * cached in Awake, so every pause or resume needs Awake to have run first.
 */
using UnityEngine;

public class StopAni : MonoBehaviour {
	public MyPageMain main;
	public PlayMakerFSM fsm;
	Animation ani;

	void Awake () {
		ani = this.gameObject.GetComponent<Animation>();
	}

	public void PauseAnimation1 () {
		ani["MyPageSpotLightAni1"].speed = 0;
		Invoke("End", 0.1f);
	}
	public void PauseAnimation2 () {
		ani["MyPageSpotLightAni2"].speed = 0;
		Invoke("End", 0.1f);
	}
	public void PauseAnimation3 () {
		ani["MyPageSpotLightAni3"].speed = 0;
		Invoke("End", 0.1f);
	}
	public void PauseAnimation4 () {
		ani["MyPageSpotLightAni4"].speed = 0;
		Invoke("End", 0.1f);
	}
	public void PauseAnimation5 () {
		ani["MyPageSpotLightAni5"].speed = 0;
		Invoke("End", 0.1f);

	}

	public void PauseAnimation (int i) {
		// The clip name is built from i, so i = 3 targets MyPageSpotLightAni3, the same clip as
		// PauseAnimation3.
		ani["MyPageSpotLightAni"+i].speed = 0;
		Invoke("End", 0.1f);
	}
	void End(){
		fsm.SendEvent("FINISHED");
	}

	public void ResumeAnimation1 () {
		ani["MyPageSpotLightAni1"].speed = 1;
	}
	public void ResumeAnimation2 () {
		ani["MyPageSpotLightAni2"].speed = 1;
	}
	public void ResumeAnimation3 () {
		ani["MyPageSpotLightAni3"].speed = 1;
	}
	public void ResumeAnimation4 () {
		ani["MyPageSpotLightAni4"].speed = 1;
	}
	public void ResumeAnimation5 () {
		ani["MyPageSpotLightAni5"].speed = 1;
	}
}
