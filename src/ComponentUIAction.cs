/*
 * Runs one tutorial UI step chosen by name. Start sends event_phase_name as a message to its own
 * GameObject, which calls the matching method on any component there and does nothing if none
 * matches. The steps place or move a TutorialFocus under the TutorialAnchor object, made from the
 * TutorialUIManager prefab. Several of them also schedule an auto tap on the sibling
 * ComponentUISpeak.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ComponentUIAction : MonoBehaviour {


	public string event_phase_name;
	private TutorialUIManager tutorialUIManager;

	// Use this for initialization
	void Start () {
		this.tutorialUIManager = UnityEngine.Object.FindObjectOfType<TutorialUIManager>();

		// The switch has only a default case, so every name goes to SendMessage.
		// DontRequireReceiver keeps an unknown name from raising an error.
		switch (event_phase_name) {
		default:
			this.gameObject.SendMessage(event_phase_name, SendMessageOptions.DontRequireReceiver);
			break;
		}
	}

	/// <summary>
	/// Needs a ComponentUISpeak on the same object, or GetComponent returns null.
	/// </summary>
	private void Event(){
		ComponentUISpeak cUIs = this.gameObject.GetComponent<ComponentUISpeak> ();
		cUIs.AutoEventAutoTapTimer (0.0f);
	}

	private void StartMyPageTutorial(){
		Transform anchor = GameObject.Find("TutorialAnchor").transform;
		TutorialFocus focus = UIUtils.MakeChildCell(tutorialUIManager.tutorial_focus, anchor).GetComponent<TutorialFocus>();
		focus.SetFocus(TUTORIAL_FOCUS.NONE);
		this.Event();
	}

	/// <summary>
	/// Reuses an existing focus, so the highlight moves instead of a second overlay being made.
	/// </summary>
	private void FocusOnGachaButton(){
		TutorialFocus focus = UnityEngine.Object.FindObjectOfType<TutorialFocus>();
		if(focus == null){
			Transform anchor = GameObject.Find("TutorialAnchor").transform;
			focus = UIUtils.MakeChildCell(tutorialUIManager.tutorial_focus, anchor).GetComponent<TutorialFocus>();
			focus.SetFocus(TUTORIAL_FOCUS.BTN_GACHA);
		}else{
			focus.SetNewFocus (TUTORIAL_FOCUS.BTN_GACHA);
		}
	}

	private void StartGachaMenuTutorial(){
		Transform anchor = GameObject.Find("TutorialAnchor").transform;
		TutorialFocus focus = UIUtils.MakeChildCell(tutorialUIManager.tutorial_focus, anchor).GetComponent<TutorialFocus>();
		focus.SetFocus(TUTORIAL_FOCUS.NONE);

		ComponentUISpeak cUIs = this.gameObject.GetComponent<ComponentUISpeak> ();
		cUIs.AutoEventAutoTapTimer (0.0f);
	}

	private void FocusOnCreateButton(){
		TutorialFocus focus = UnityEngine.Object.FindObjectOfType<TutorialFocus>();
		if(focus == null){
			Transform anchor = GameObject.Find("TutorialAnchor").transform;
			focus = UIUtils.MakeChildCell(tutorialUIManager.tutorial_focus, anchor).GetComponent<TutorialFocus>();
			focus.SetFocus(TUTORIAL_FOCUS.BTN_CREATE);
		}else{
			focus.SetNewFocus (TUTORIAL_FOCUS.BTN_CREATE);
		}

		ComponentUISpeak cUIs = this.gameObject.GetComponent<ComponentUISpeak> ();
		cUIs.AutoEventAutoTapTimer (0.0f);
	}

	private void GachaAniSkip(){
		ComponentUISpeak cUIs = this.gameObject.GetComponent<ComponentUISpeak> ();
		// Waits 5 s before the automatic tap.
		cUIs.AutoEventAutoTapTimer (5.0f);
	}

	/// <summary>
	/// Records tutorial state 5, shortens the loading fade to 0.3 s and moves to the QuestEnter
	/// scene.
	/// </summary>
	private void GachaAniEnd(){
		GameManager.TutorialState = 5;
		GameManager.staticManager.UpdateTutorialState ();
		GameManager.staticManager.loadingManager.fade.duration = 0.3f;
		GameManager.CurrentUiStateScene.GotoScene("QuestEnter", true);

	}

	private void FocusOnAchievement(){
		TutorialFocus focus = UnityEngine.Object.FindObjectOfType<TutorialFocus>();
		if(focus == null){
			Transform anchor = GameObject.Find("TutorialAnchor").transform;
			focus = UIUtils.MakeChildCell(tutorialUIManager.tutorial_focus, anchor).GetComponent<TutorialFocus>();
			focus.SetFocus(TUTORIAL_FOCUS.BTN_ACHIEVEMENT);
		}else{
			focus.SetNewFocus (TUTORIAL_FOCUS.BTN_ACHIEVEMENT);
		}
		// Blocking applies to whichever focus was found or made.
		focus.SetBlock(true);

		ComponentUISpeak cUIs = this.gameObject.GetComponent<ComponentUISpeak> ();
		cUIs.AutoEventAutoTapTimer (0.5f);
	}

	/// <summary>
	/// Shows the first tutorial image, then polls every 0.2 s until it is destroyed, which Unity
	/// reports as null. Only then does it advance the sibling speaker.
	/// </summary>
	IEnumerator ShowAchievementImage(){
		TutorialFocus focus = UnityEngine.Object.FindObjectOfType<TutorialFocus>();
		focus.SetNewFocus (TUTORIAL_FOCUS.NONE);

		Transform anchor = GameObject.Find("TutorialAnchor").transform;
		GameObject obj = UIUtils.MakeChildCell(tutorialUIManager.tutorial_images[0], anchor);

		while(obj != null){
			yield return new WaitForSeconds(0.2f);
		}

		ComponentUISpeak cUIs = this.gameObject.GetComponent<ComponentUISpeak> ();
		cUIs.SelectNextScenarioSpeak();
	}

	/// <summary>
	/// Notifies the current scene, then destroys the focus and main tutorial objects. Both must
	/// exist, or FindObjectOfType returns null.
	/// </summary>
	private void EndSubTutorial(){
		GameManager.CurrentUiStateScene.SendMessage("EndSubTutorial", SendMessageOptions.DontRequireReceiver);
		UnityEngine.Object.Destroy(UnityEngine.Object.FindObjectOfType<TutorialFocus>().gameObject);
		UnityEngine.Object.Destroy(UnityEngine.Object.FindObjectOfType<TutorialUIMain>().gameObject);
	}

}
