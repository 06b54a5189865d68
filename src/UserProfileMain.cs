/*
 * Shows the profile of the user named in the session parameters. The edit buttons are visible only
 * when that id equals the player's own id. The profile is fetched in a coroutine through
 * ApiSearchById, then kept in apiResult and drawn into status. Name and comment edits each run a
 * coroutine that checks the input, calls its API, updates the cached apiResult and shows an OK
 * dialog. Closing any popup redraws status from apiResult, so a successful edit shows up once its
 * dialog is closed.
 */
using System.Collections;
using UnityEngine;

public class UserProfileMain : UIStateScene
{
	public UIProfileStatus status;

	public ApiSearchByIdResult apiResult;

	public GameObject[] edit_btns;

	protected override void SetSessionDataScene()
    {
		SessionData.ProfileSceneParam profileSceneParam = SessionManager.GetProfileSceneParam();
		if (profileSceneParam.userid == GameManager.playerStatus.ID)
		{
			for (int i = 0; i < this.edit_btns.Length; i++)
			{
				this.edit_btns[i].SetActive(true);
			}
		}
		else
		{
			for (int j = 0; j < this.edit_btns.Length; j++)
			{
				this.edit_btns[j].SetActive(false);
			}
		}
		// The fetch is asynchronous, so status stays as it was until the response arrives.
		base.StartCoroutine(this.GetProfile(profileSceneParam.userid));
	}

	protected override void SetSessionDataDebugScene()
    {
	}

	private IEnumerator GetProfile(string id)
	{
		ApiSearchById api_id = base.gameObject.AddComponent<ApiSearchById>();
		api_id.SetPostData(id, GameManager.playerStatus.ActiveDeckNo);
		yield return base.StartCoroutine(api_id.Request());
		// When the status check fails, the coroutine ends here, so Load and the component's
		// Destroy are skipped.
		if (!api_id.CheckResponseStatus())
		{
			yield break;
		}
		this.apiResult = api_id.apiResult;
		this.status.SetByProfileData(api_id.apiResult);
		Load(1);
		Object.Destroy(api_id);
	}

	protected override void AwakeScene()
    {
	}

	protected override void StartScene()
    {
	}

	protected override void UpdateScene()
    {
	}

	protected override void StateChange(int changedState)
    {
	}

	protected override void ButtonAction(GameObject btn)
	{
		if (btn.name == "Btn_EditName")
		{
			ShowPopup(136, "s902_p136_title_editname", string.Empty);
		}
		else if (btn.name == "Btn_EditComment")
		{
			ShowPopup(137, "s902_p137_title_editcomment", string.Empty);
		}
		else if (btn.name == "Btn_Cancel")
		{
			ClosePopup();
		}
	}

	public void EditName(string newName)
	{
		base.StartCoroutine(this.ChangeName(newName));
	}

	private IEnumerator ChangeName(string name)
	{
		this.onClicked = true;
		ApiChangeName api_change_name = base.gameObject.AddComponent<ApiChangeName>();
		// A name must have at least two characters. For example, "A" gets the editnamefail dialog
		// and no request is sent.
		if (!string.IsNullOrEmpty(name) && name.ToCharArray().Length >= 2)
		{
			api_change_name.SetPostData(name);
			yield return base.StartCoroutine(api_change_name.Request(0));
			if (!api_change_name.CheckResponseStatus())
			{
				yield break;
			}
			OkDialog("EditName", "s902_p95_title_editname", "s902_p95_msg_editname", string.Empty);
			// Updating the cached result lets PopupAction redraw the status with the new name when
			// the dialog closes.
			this.apiResult.user_name = name;
			Object.Destroy(api_change_name);
		}
		else
		{
			OkDialog("EditName", "s902_p95_title_editname", "s902_p95_msg_editnamefail", string.Empty);
		}
		this.onClicked = false;
	}

	public void EditComment(string newComment)
	{
		base.StartCoroutine(this.ChangeComment(newComment));
	}

	private IEnumerator ChangeComment(string comment)
	{
		this.onClicked = true;
		ApiSetUserComment api_change_comment = base.gameObject.AddComponent<ApiSetUserComment>();
		// A comment only has to be non-empty; there is no minimum length, unlike names.
		if (!string.IsNullOrEmpty(comment))
		{
			api_change_comment.SetPostData(comment);
			yield return base.StartCoroutine(api_change_comment.Request());
			if (!api_change_comment.CheckResponseStatus())
			{
				yield break;
			}
			OkDialog("EditComment", "s902_p95_title_editcomment", "s902_p95_msg_editcomment", string.Empty);
			this.apiResult.user_comment = comment;
			Object.Destroy(api_change_comment);
		}
		else
		{
			OkDialog("EditComment", "s902_p95_title_editcomment", "s902_p95_msg_editcommentfail", string.Empty);
		}
		this.onClicked = false;
	}

	protected override void PopupAction(string flag, string action)
	{
		// Every popup action closes the popup and redraws status from the cached apiResult,
		// whatever the flag or action.
		ClosePopup();
		this.status.SetByProfileData(this.apiResult);
	}

	protected override void CloseSessionDataScene(string nextSceneName)
    {
		// When the scene is left, staticObject refreshes the user info, which can include a name
		// changed here.
		this.staticObject.UpdateUserInfo();
	}

	private void PopupBack()
	{
		ClosePopup();
	}
}
