/*
 * Lists the rare monsters being sold and answers the screen's ConfirmWarning with true for yes or
 * false for no. SellConfirmPopup reuses MonstersText for its own list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 売却するモンスターにレアなものが含まれるときの警告 (104)。はい/いいえを画面の ConfirmWarning に返す
/// </summary>
public class RarityWarningPopup : UIPopup
{
	public UILabel monstersLabel;

	public void SetMonsters(List<UICharacterData> monsters)
	{
		monstersLabel.text = MonstersText(monsters);
	}

	public static string MonstersText(List<UICharacterData> monsters)
	{
		StringBuilder text = new StringBuilder();
		foreach (UICharacterData monster in monsters)
		{
			// Writes one line per monster, with the star repeated by the rarity: rarity "3" at
			// level 20 gives ★★★ Name Lv20. The rarity must be non-negative integer text.
			text.Append(new string('★', int.Parse(monster.Character.CharacterRarity))).Append(" ")
				.Append(monster.Character.CharacterName).Append(" Lv").Append(monster.Character.CharacterLV).Append("\n");
		}
		// Trims the final newline so that no blank line follows the last monster.
		return text.ToString().TrimEnd('\n');
	}

	void OnButtonL(GameObject btn)
	{
		switch (btn.name)
		{
			case "Btn_Yes":
				eventTarget.SendMessage("ConfirmWarning", true);
				break;
			case "Btn_No":
				eventTarget.SendMessage("ConfirmWarning", false);
				break;
			default:
				eventTarget.OnButtonL(btn);
				break;
		}
	}
}
