/*
 * Routes the full-box popup buttons. The list button goes to the accessory or monster list,
 * depending on whether SetAccessory was called. Expand goes to the shop, close and cancel only
 * close the popup, and any other button is passed on to the scene.
 */
using UnityEngine;

/// <summary>
/// ボックスがいっぱいのときのポップアップ (135)。モンスター用と魔具用で行き先を切り替える
/// </summary>
public class OverRackPopup : UIPopup
{
	private bool accessory = false;

	/// <summary>
	/// 魔具ボックス用にする
	/// </summary>
	public void SetAccessory()
	{
		accessory = true;
	}

	void OnButtonL(GameObject btn)
	{
		switch (btn.name)
		{
			case "Btn_List":
				// The popup is closed before the scene change starts.
				eventTarget.ClosePopup();
				eventTarget.GotoScene(accessory ? "AccessoryMenu" : "MonsterList");
				break;
			case "Btn_Expand":
				eventTarget.ClosePopup();
				eventTarget.GotoScene("ShopMenu");
				break;
			case "Btn_Close":
			case "Btn_Cancel":
				eventTarget.ClosePopup();
				break;
			default:
				eventTarget.OnButtonL(btn);
				break;
		}
	}
}
