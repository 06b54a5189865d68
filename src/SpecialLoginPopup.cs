/*
 * Shows the special login bonus items from a login result in a label; the button closes the popup.
 */
using UnityEngine;

/// <summary>
/// 特別ログインボーナスのポップアップ (110)
/// </summary>
public class SpecialLoginPopup : UIPopup
{
	public UILabel itemsLabel;

	public void SetData(ApiSetLoginDataResult _result)
	{
		itemsLabel.text = LoginBonusPopup.ItemsText(_result.special);
	}

	void OnButtonL(GameObject btn)
	{
		eventTarget.ClosePopup();
	}
}
