/*
 * Runs the friend menu scene. On session setup it fetches the friend list from the server, keeps
 * the result in this scene and in SessionManager, updates the player's friend count and then calls
 * Load(1). Buttons either move to another friend scene or open the ID search popup. SearchById
 * checks the typed ID before FindFriend asks the server and fills a detail popup. ApplyFriend
 * checks the relationship and capacity fields before Apply sends the friend request, and it reads
 * apiResult, so it depends on GetFriendList having already completed.
 */
using System;
using System.Collections;
using System.Collections.Generic;



using UnityEngine;

public class FriendMenuMain : UIStateScene
{
	/// <summary>
	/// Friend list from the last successful GetFriendList; ApplyFriend uses its friends count for
	/// the player's own capacity check.
	/// </summary>
	private ApiGetFriendInfoResult apiResult;

	protected override void SetSessionDataScene()
	{
		StartCoroutine(GetFriendList());
	}

	protected override void SetSessionDataDebugScene()
	{
	}

	private IEnumerator GetFriendList()
	{
		ApiGetFriendInfo api_get_friend_info = gameObject.AddComponent<ApiGetFriendInfo>();
		yield return StartCoroutine(api_get_friend_info.Request());
		// On a failed status the coroutine ends here, so the scene is not loaded and the component
		// is not destroyed.
		if (!api_get_friend_info.CheckResponseStatus())
		{
			yield break;
		}
		SessionData.FriendSceneParam _scene_param = new SessionData.FriendSceneParam();
		apiResult = api_get_friend_info.apiResult;
		_scene_param.apiResult = api_get_friend_info.apiResult;
		SessionManager.SetFriendSceneParam(_scene_param);
		// FriendCount is stored as a string and is later parsed back with int.Parse in Apply.
		GameManager.playerStatus.FriendCount = _scene_param.apiResult.friends.Count.ToString();
		UnityEngine.Object.Destroy(api_get_friend_info);
		base.Load(1);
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
		switch (btn.name)
		{
		case "Btn_FriendList":
			GotoScene("FriendList");
			break;
		case "Btn_FriendSearch":
			ShowPopup(125, "s601_p125_title_searchid");
			break;
		case "Btn_ApprovalPending":
			GotoScene("FriendRequested");
			break;
		case "Btn_ApplicationPending":
			GotoScene("FriendRequest");
			break;
		}
	}

	public void SearchById(string id)
	{
		// The own-ID test accepts either the raw ID or its Utils.StringToInt value padded to nine
		// digits with "D9", so if that value is 1234, the input "000001234" also counts as the
		// player's own ID.
		if (id == GameManager.playerStatus.ID || id == Utils.StringToInt(GameManager.playerStatus.ID).ToString("D9"))
		{
			OkDialog("SearchByOwnId", "s601_p95_title_searchownid", "s601_p95_msg_searchownid");
		}
		else if (id.ToCharArray().Length != 9)
		{
			// Reached for any input that is not exactly nine characters long; it gets the same
			// "not exist" dialog as an unknown ID, without calling the server.
			OkDialog("SearchByNotExistId", "s601_p95_title_notexistid", "s601_p95_msg_notexistid");
		}
		else
		{
			StartCoroutine(FindFriend(id));
		}
	}

	private IEnumerator FindFriend(string id)
	{
		ApiSearchById api_search = gameObject.AddComponent<ApiSearchById>();
		api_search.SetPostData(id, "1");
		yield return StartCoroutine(api_search.Request());
		if (!api_search.CheckResponseStatus())
		{
			yield break;
		}
		ApiSearchByIdResult result = api_search.apiResult;
		// An empty user_id in the response means no user was found.
		if (!string.IsNullOrEmpty(result.user_id))
		{
			ShowPopup(122, "s601_p122_title_frienddetail", "s601_p122_btn_friendapply");
			// Polls once per frame until popup 122 is the one showing, and only then casts
			// showingPopup and fills it.
			while (staticObject.popupManager.showingNum != 122)
			{
				yield return new WaitForEndOfFrame();
			}
			FriendDetailPopup friendDetailPopup = staticObject.popupManager.showingPopup as FriendDetailPopup;
			friendDetailPopup.SetData(result);
			friendDetailPopup.SetButton("Btn_ApplyFriend");
		}
		else
		{
			OkDialog("SearchByNotExistId", "s601_p95_title_notexistid", "s601_p95_msg_notexistid");
		}
	}

	public void ApplyFriend(UIProfileData data)
	{
		ApiSearchByIdResult apiSearchByIdResult = data as ApiSearchByIdResult;
		// Flags arrive as strings and are checked in a fixed order; the first match picks the
		// dialog, and the request is sent only when none match.
		if (apiSearchByIdResult.is_friend == "1")
		{
			OkDialog("friendalready", "s601_p95_title_friendalready", "s601_p95_msg_friendalready");
		}
		else if (apiSearchByIdResult.is_request == "1")
		{
			OkDialog("requestid", "s601_p95_title_requestid", "s601_p95_msg_requestid");
		}
		else if (apiSearchByIdResult.is_requested == "1")
		{
			OkDialog("requestedid", "s601_p95_title_requestedid", "s601_p95_msg_requestedid");
		}
		else if (int.Parse(GameManager.playerStatus.MaxFriend) == apiResult.friends.Count)
		{
			OkDialog("maxownfriend", "s601_p95_title_maxownfriend", "s601_p95_msg_maxownfriend");
		}
		else if (apiSearchByIdResult.can_request_cnt == "0")
		{
			OkDialog("maxfriend", "s601_p95_title_maxfriend", "s601_p95_msg_maxfriend");
		}
		else if (apiSearchByIdResult.friend_max == apiSearchByIdResult.friend_num)
		{
			OkDialog("maxfriend", "s601_p95_title_maxfriend", "s601_p95_msg_maxfriend");
		}
		else
		{
			StartCoroutine(Apply(data));
		}
	}

	private IEnumerator Apply(UIProfileData data)
	{
		onClicked = true;
		ApiSendRequest api_request = gameObject.AddComponent<ApiSendRequest>();
		api_request.SetPostData(data.user_id);
		yield return StartCoroutine(api_request.Request());
		if (!api_request.CheckResponseStatus())
		{
			yield break;
		}
		// The remaining count is MaxFriend minus FriendCount, for example "50" and "12" give 38 in
		// the message.
		ShowPopup(124, "s601_p124_title_friendapply", Localize.Get("s601_p124_msg1_friendapply", (int.Parse(GameManager.playerStatus.MaxFriend) - int.Parse(GameManager.playerStatus.FriendCount)).ToString()), Localize.Get("p124_msg_friendnum", GameManager.playerStatus.FriendCount, GameManager.playerStatus.MaxFriend));
		while (staticObject.popupManager.showingNum != 124)
		{
			yield return new WaitForEndOfFrame();
		}
		FriendDetailPopup friendDetailPopup = staticObject.popupManager.showingPopup as FriendDetailPopup;
		friendDetailPopup.SetData(data);
		onClicked = false;
	}

	public void ApplyConfirm(UIProfileData data)
	{
		ClosePopup();
	}

	protected override void PopupAction(string flag, string action)
	{
		if (flag == "Retry")
		{
			// A "Retry" flag repeats the friend list fetch, and the popup is closed for every
			// flag.
			StartCoroutine(GetFriendList());
		}
		ClosePopup();
	}

	private void PopupBack(int popupNum)
	{
		ClosePopup();
	}

	protected override void CloseSessionDataScene(string nextSceneName)
	{
	}
}
