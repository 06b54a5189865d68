/*
 * Scene listing friend requests the player has sent, reading and writing the same friend scene
 * parameters as the other friend scenes. CancleFriend starts Cancel, which sends the cancellation
 * through a one-shot API component. Once the server accepts, Cancel drops the entry from request,
 * redraws the list and shows a confirmation. onClicked is raised while the request runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// フレンド申請中の一覧 (FriendRequest)。申請を取り消せる
/// </summary>
public class FriendRequestMain : UIStateScene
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
		list.SetGridData(friendPrefab, scene_param.apiResult.request.ToArray(), gameObject, 1, 4, 0, -130);
		list.SetListNumber(4, 0, 0, string.Empty);
	}

	public void CancleFriend(UIProfileData data)
	{
		StartCoroutine(Cancel(data));
	}

	private IEnumerator Cancel(UIProfileData data)
	{
		onClicked = true;
		ApiCancelRequest api_cancel_request = gameObject.AddComponent<ApiCancelRequest>();
		api_cancel_request.SetPostData(data.user_id);
		yield return StartCoroutine(api_cancel_request.Request());
		if (!api_cancel_request.CheckResponseStatus())
		{
			yield break;
		}
		Destroy(api_cancel_request);

		// The entry is removed only after a successful response, so the list still shows the
		// request while the call is in flight.
		scene_param.apiResult.request.Remove(data);
		ShowList();
		onClicked = false;
		OkDialog("CancelRequest", "s603_p95_title_cancelrequest", "s603_p95_msg_cancelrequest");
	}

	protected override void ButtonAction(GameObject btn)
	{
	}

	protected override void PopupAction(string flag, string action)
	{
		// Every popup response, including the cancel confirmation, only closes the popup.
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
		// Writing the edited parameters back lets FriendMenu and the other friend scenes see the
		// shortened list.
		SessionManager.SetFriendSceneParam(scene_param);
	}
}
