/*
 * Sell confirmation popup that lists monsters through RarityWarningPopup.MonstersText and shows a
 * gold amount. A left button named Btn_Yes or Btn_Sell sends ConfirmSell to eventTarget; any other
 * goes to its OnButtonL.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// モンスター売却の確認 (105)。売るなら画面の ConfirmSell を呼ぶ
/// </summary>
public class SellConfirmPopup : UIPopup
{
	public UILabel monstersLabel;
	public UILabel goldLabel;

	public void SetMonsters(List<UICharacterData> monsters)
	{
		monstersLabel.text = RarityWarningPopup.MonstersText(monsters);
	}

	public void SetGold(int gold)
	{
		goldLabel.text = gold.ToString();
	}

	void OnButtonL(GameObject btn)
	{
		if (btn.name == "Btn_Yes" || btn.name == "Btn_Sell")
		{
			eventTarget.SendMessage("ConfirmSell");
		}
		else
		{
			eventTarget.OnButtonL(btn);
		}
	}
}
