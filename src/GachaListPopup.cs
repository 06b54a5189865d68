/*
 * Builds the gacha lineup text. Each non-empty rarity, from 5 stars down to 1, gets a star heading
 * line followed by its character names, one per line.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// ガチャの排出キャラクター一覧 (138)。レアリティの高い順に名前を並べる
/// </summary>
public class GachaListPopup : UIPopup
{
	public UILabel listLabel;

	public void SetData(ApiGetGachaCharListResult _result)
	{
		List<ApiGetGachaCharListResult.CharacterData>[] rarities = {
			_result.list.rarity_5, _result.list.rarity_4, _result.list.rarity_3, _result.list.rarity_2, _result.list.rarity_1 };
		StringBuilder text = new StringBuilder();
		for (int i = 0; i < rarities.Length; i++)
		{
			if (rarities[i].Count == 0)
			{
				continue;
			}
			// Index i maps to 5 - i stars, so the array must keep rarity_5 first. For example, i =
			// 2 gives "★★★".
			text.Append(new string('★', 5 - i)).Append("\n");
			foreach (ApiGetGachaCharListResult.CharacterData character in rarities[i])
			{
				text.Append(character.character_name).Append("\n");
			}
		}
		// Trimming removes the final newline so the label does not end in a blank line.
		listLabel.text = text.ToString().TrimEnd('\n');
	}

	void OnButtonL(GameObject btn)
	{
		if (btn.name == "Btn_Close" || btn.name == "Btn_Ok")
		{
			eventTarget.ClosePopup();
		}
		else
		{
			eventTarget.OnButtonL(btn);
		}
	}
}
