/*
 * Friend profile popup. SetData fills the status view, and SetButton renames the single button to
 * choose its action. OnButtonL dispatches by that name to FriendMenuMain or passes any other
 * button on to eventTarget.
 */
using UnityEngine;

/// <summary>
/// フレンドのプロフィール (122: 検索結果と申請ボタン, 124: 申請完了)
/// </summary>
public class FriendDetailPopup : UIPopup
{
	public UIProfileStatus status;
	public GameObject button;

	private UIProfileData data;

	public void SetData(UIProfileData _data)
	{
		data = _data;
		status.SetByProfileData(data);
	}

	/// <summary>
	/// ボタンの名前 (押されたときの動作) を決める
	/// </summary>
	public void SetButton(string name)
	{
		button.name = name;
	}

	void OnButtonL(GameObject btn)
	{
		FriendMenuMain friend_menu = eventTarget as FriendMenuMain;
		switch (btn.name)
		{
			case "Btn_ApplyFriend":
				friend_menu.ApplyFriend(data);
				break;
			case "Btn_Ok":
				friend_menu.ApplyConfirm(data);
				break;
			default:
				eventTarget.OnButtonL(btn);
				break;
		}
	}
}
