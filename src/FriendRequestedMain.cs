/*
 * Scene listing friend requests the player has received, each of which can be approved or refused.
 * ApprovalFriend and RefuseFriend each add their own API component and fill in the user ID. They
 * then pass the component, its request enumerator and the dialog texts to the shared Answer
 * coroutine. Answer waits for the request. Only on an accepted response does it destroy the
 * component, drop the entry from requested, redraw the list and show the chosen dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 届いたフレンド申請の一覧 (FriendRequested)。承認・拒否する
/// </summary>
public class FriendRequestedMain : UIStateScene
{
	public UIThumList list;
	public GameObject friendPrefab;

	private SessionData.FriendSceneParam scene_param;

	protected override void SetSessionDataScene()
	{
		scene_param = SessionManager.GetFriendSceneParam();
	}

	protected override void SetSessionDataDebugScene()
	{
	}

	protected override void AwakeScene()
	{
		backScene = "FriendMenu";
	}

	protected override void StartScene()
	{
		ShowList();
		Load(1);
	}

	void ShowList()
	{
		list.SetGridData(friendPrefab, scene_param.apiResult.requested.ToArray(), gameObject, 1, 4, 0, -130);
		list.SetListNumber(4, 0, 0, string.Empty);
	}

	public void ApprovalFriend(UIProfileData data)
	{
		ApiAgreeRequest api_agree_request = gameObject.AddComponent<ApiAgreeRequest>();
		api_agree_request.SetPostData(data.user_id);
		// Passing both the component and its enumerator lets one coroutine serve both answers. The
		// component is needed to check the response status and to be destroyed afterwards.
		StartCoroutine(Answer(data, api_agree_request, api_agree_request.Request(), "s604_p95_title_approval", "s604_p95_msg_approval"));
	}

	public void RefuseFriend(UIProfileData data)
	{
		ApiRefuseRequest api_refuse_request = gameObject.AddComponent<ApiRefuseRequest>();
		api_refuse_request.SetPostData(data.user_id);
		StartCoroutine(Answer(data, api_refuse_request, api_refuse_request.Request(), "s604_p95_title_refuse", "s604_p95_msg_refuse"));
	}

	private IEnumerator Answer(UIProfileData data, ApiController api, IEnumerator request, string title, string message)
	{
		onClicked = true;
		yield return StartCoroutine(request);
		if (!api.CheckResponseStatus())
		{
			yield break;
		}
		Destroy(api);

		// The entry is removed from the shared parameters, so it stays gone when the scene writes
		// them back on leaving.
		scene_param.apiResult.requested.Remove(data);
		ShowList();
		onClicked = false;
		OkDialog("AnswerRequest", title, message);
	}

	protected override void ButtonAction(GameObject btn)
	{
	}

	protected override void PopupAction(string flag, string action)
	{
		ClosePopup();
	}

	private void PopupBack(int popupNum)
	{
		ClosePopup();
	}

	protected override void StateChange(int changedState)
	{
	}

	protected override void CloseSessionDataScene(string nextSceneName)
	{
		SessionManager.SetFriendSceneParam(scene_param);
	}
}
