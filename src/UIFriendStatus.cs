/*
 * Shows one row of the clone screen for either a search result or a received application, and
 * passes taps on to MonsterCloneMain. Each SetFriendData stores its item and nulls the other
 * field, so a row is in only one mode. OnClick acts only for search results, and OnButtonL acts
 * only for applications.
 */
using UnityEngine;

/// <summary>
/// クローン画面の相手の一行
/// 相手を探した結果 (タップで MonsterCloneMain.SelectFriend)、
/// または届いた申請 (Btn_Submit で ClickSubmit、Btn_Refuse で ClickRefuse)
/// </summary>
public class UIFriendStatus : MonoBehaviour
{
	public UILabel userName;
	public UILabel userLevel;
	public UILabel lastLogin;

	public UIMonsterStatus leader;
	public UIMonsterStatus material;
	public UIMonsterStatus result;

	ApiGetTargetUserListResult.ApiGetTargetUserListResultItem friend;
	ApiCrohnTopResult.ApplyData apply;

	/// <summary>
	/// 相手を探した結果
	/// </summary>
	public void SetFriendData(ApiGetTargetUserListResult.ApiGetTargetUserListResultItem _friend)
	{
		friend = _friend;
		apply = null;
		userName.text = friend.user_name;
		userLevel.text = friend.user_level;
		lastLogin.text = friend.user_login;
		SetCharacter(leader, friend.leader_info);
		SetCharacter(material, friend.material_info);
		SetCharacter(result, friend.result_info);
	}

	/// <summary>
	/// 届いた申請
	/// </summary>
	public void SetFriendData(ApiCrohnTopResult.ApplyData _apply)
	{
		apply = _apply;
		friend = null;
		userName.text = apply.character.user_name;
		userLevel.text = string.Empty;
		lastLogin.text = string.Empty;
		// An application shows only the applicant's monster, in the material panel; the leader and
		// result panels are blanked.
		leader.Clear();
		SetCharacter(material, apply.character.character_infomation);
		result.Clear();
	}

	void SetCharacter(UIMonsterStatus status, UICharacterData data)
	{
		if (data == null)
		{
			status.Clear();
			return;
		}
		status.SetByCharData(data);
	}

	// NGUI: 行をタップした
	void OnClick()
	{
		if (friend != null)
		{
			// FindObjectOfType searches the scene on each tap, so a MonsterCloneMain must be
			// loaded whenever rows can be clicked.
			FindObjectOfType<MonsterCloneMain>().SelectFriend(friend);
		}
	}

	// 行の中のボタン
	void OnButtonL(GameObject button)
	{
		if (apply == null)
		{
			return;
		}
		// The button names must match these cases exactly; any other name does nothing.
		switch (button.name)
		{
		case "Btn_Submit":
			FindObjectOfType<MonsterCloneMain>().ClickSubmit(apply);
			break;
		case "Btn_Refuse":
			FindObjectOfType<MonsterCloneMain>().ClickRefuse(apply);
			break;
		}
	}
}
