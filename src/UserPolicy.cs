/*
 * Runs the user-policy agreement scene. On start it hides anchor_C and shows popup 128 with the
 * back button turned off. Btn_Yes records the agreement through ApplicationModel and goes to
 * Title2. Btn_User_Policy closes the popup and shows anchor_C, Btn_No switches to popup 129, and
 * Btn_Close brings popup 128 back. The back button is turned on again only when the scene closes.
 */
using UnityEngine;

public class UserPolicy : UIStateScene
{
    public GameObject anchor_C;

    private SessionData.UserPlicySceneParam scene_param;

	protected override void SetSessionDataScene()
	{
	}

	protected override void SetSessionDataDebugScene()
	{
	}

	protected override void CloseSessionDataScene(string nextSceneName)
	{
		UIPopupManager.showBackbutton = true;
	}

	protected override void AwakeScene() {
		Load(1);
	}

	public void GotoTitlePage()
	{
		GotoScene("Title2", false);
	}

	protected override void StartScene()
	{
		UIPopupManager.showBackbutton = false;
		anchor_C.SetActive(false);
		ShowPopup(128, "s3_p128_title_constitution", string.Empty);
	}

	protected override void UpdateScene()
	{
	}

	protected override void StateChange(int changedState)
	{
	}

	protected override void ButtonAction(GameObject btn)
	{
		string name = btn.name;
		switch (name)
		{
		case "Btn_Yes":
			ClosePopup();
			// The popup is closed before the agreement is saved, because SetUserPolicyAgreement
			// leaves for Title2.
			SetUserPolicyAgreement();
			break;
		case "Btn_No":
			CloseConstitutionNoPopup();
			break;
		case "Btn_User_Policy":
			CloseConstitutionPopup();
			break;
		case "Btn_Close":
			// This restores exactly the state StartScene sets up.
			anchor_C.SetActive(false);
			UIPopupManager.showBackbutton = false;
			ShowPopup(128, "s3_p128_title_constitution", string.Empty);
			break;
		}
	}

	public void SetUserPolicyAgreement()
	{
		ApplicationModel applicationModel = new ApplicationModel();
		applicationModel.SetConfirmUserPolicy();
		GotoScene("Title2", false);
	}

	public void CloseConstitutionPopup()
	{
		ClosePopup();
		anchor_C.SetActive(true);
	}

	public void CloseConstitutionNoPopup()
	{
		// CloseConstitutionPopup shows anchor_C for a moment, and the last line hides it again, so
		// the anchor ends up hidden under popup 129.
		CloseConstitutionPopup();
		UIPopupManager.showBackbutton = false;
		ShowPopup(129, "s3_p129_title_constitution", string.Empty);
		anchor_C.SetActive(false);
	}

	public void ShowConstitutionPopup128()
	{
		// Unlike Btn_Close, this first closes whatever popup is open before showing 128 again.
		CloseConstitutionPopup();
		UIPopupManager.showBackbutton = false;
		ShowPopup(128, "s3_p128_title_constitution", string.Empty);
		anchor_C.SetActive(false);
	}

	protected override void PopupAction(string flag, string action)
	{
	}
}
