/*
 * Scene listing the player's friends from the shared friend scene parameters, with lock toggling
 * and removal. SetLock and Remove each add a one-shot API component, wait for its request and, on
 * success, update the local data and show a dialog. onClicked is raised while a request is
 * running. Removal first asks through a yes/no dialog whose answer arrives in PopupAction, and the
 * target is held in remove_data in between. The parameters are written back to the session on
 * leaving, so the other friend scenes see the changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// フレンドの一覧 (FriendList)。プロフィールを見る、ロックする、フレンドを解除する
/// </summary>
public class FriendListMain : UIStateScene
{
	public UIThumList list;
	public GameObject friendPrefab;

	private SessionData.FriendSceneParam scene_param;
	private UIProfileData remove_data;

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
		list.SetGridData(friendPrefab, scene_param.apiResult.friends.ToArray(), gameObject, 1, 4, 0, -130);
		// The counter shows the current friend count against the MaxFriend limit, which is parsed
		// from the player status text.
		list.SetListNumber(1, scene_param.apiResult.friends.Count, int.Parse(GameManager.playerStatus.MaxFriend), string.Empty);
		list.ShowList();
	}

	private void SelectProfile(UIProfileData data)
	{
		MovetoProfile(data.user_id);
	}

	public void LockFriend(UIProfileData data)
	{
		StartCoroutine(SetLock(data));
	}

	private IEnumerator SetLock(UIProfileData data)
	{
		onClicked = true;
		// Toggles the lock: a stored "1" becomes 0 and any other value becomes 1. The result is
		// sent keyed by user ID.
		int lock_flg = data.friend.lock_flg == "1" ? 0 : 1;
		Hashtable lock_data = new Hashtable();
		lock_data.Add(data.user_id, lock_flg);
		ApiSetFriendLock api_set_friend_lock = gameObject.AddComponent<ApiSetFriendLock>();
		api_set_friend_lock.SetPostData(lock_data);
		yield return StartCoroutine(api_set_friend_lock.Request());
		if (!api_set_friend_lock.CheckResponseStatus())
		{
			yield break;
		}
		Destroy(api_set_friend_lock);

		// The local flag changes only after the server accepts the request, and the dialog wording
		// follows the new state.
		data.friend.lock_flg = lock_flg.ToString();
		onClicked = false;
		if (lock_flg == 1)
		{
			OkDialog("LockFriend", "s602_p95_title_lockfriend", "s602_p95_msg_lockfriend");
		}
		else
		{
			OkDialog("LockFriend", "s602_p95_title_unlockfriend", "s602_p95_msg_unlockfriend");
		}
	}

	public void RemoveFriend(UIProfileData data)
	{
		remove_data = data;
		// The target is stored because the dialog answer arrives later in PopupAction without it.
		YesNoDialog("RemoveFriend", "s602_p96_title_removefriend", Localize.Get("s602_p96_msg_removefriend", data.user_name));
	}

	private IEnumerator Remove(UIProfileData data)
	{
		onClicked = true;
		ApiRemoveFriend api_remove_friend = gameObject.AddComponent<ApiRemoveFriend>();
		api_remove_friend.SetPostData(data.user_id);
		yield return StartCoroutine(api_remove_friend.Request());
		if (!api_remove_friend.CheckResponseStatus())
		{
			yield break;
		}
		Destroy(api_remove_friend);

		// FriendCount in the player status is rewritten from the shortened list before the list is
		// redrawn.
		scene_param.apiResult.friends.Remove(data);
		GameManager.playerStatus.FriendCount = scene_param.apiResult.friends.Count.ToString();
		ShowList();
		onClicked = false;
		OkDialog("RemovedFriend", "s602_p95_title_removefriend", "s602_p95_msg_removefriend");
	}

	protected override void ButtonAction(GameObject btn)
	{
	}

	protected override void PopupAction(string flag, string action)
	{
		// Every popup answer closes the popup first. Only "yes" on the RemoveFriend confirmation
		// starts the removal.
		ClosePopup();
		if (flag == "RemoveFriend" && action == "yes")
		{
			StartCoroutine(Remove(remove_data));
		}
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
