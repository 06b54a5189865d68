using UnityEngine;

/// <summary>
/// ID でフレンドを探す (125): 入力した ID を FriendMenuMain.SearchById へ
/// </summary>
public class FriendSearchPopup : UIPopup
{
	public UIInput input;

	void OnButtonL(GameObject btn)
	{
		(eventTarget as FriendMenuMain).SearchById(input.value);
	}
}
