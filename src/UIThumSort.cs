/*
 * Sorts and filters the data of its UIThumList. SortByValue splits the grid's data into shown and
 * hidden with IsShown, orders the shown part with Compare, appends the hidden part, renumbers
 * listId and starts the grid's sort animation. OnButtonL turns button names into attribute toggles
 * or sort keys, and it ignores presses while canSort is false.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// UIThumList の並べ替えと属性の絞り込み
/// </summary>
public class UIThumSort : MonoBehaviour
{
	[HideInInspector]
	public UIThumList list;

	/// <summary>属性 1～5 ごとの絞り込み (0: 出さない、1: 出す、2: その属性だけを出す)</summary>
	public int[] attribute = new int[] { 1, 1, 1, 1, 1 };

	/// <summary>今の並べ替えの値</summary>
	[HideInInspector]
	public string sortKey = "CharacterAttribute";

	/// <summary>
	/// 値で並べ替える ("CharacterAttribute"、"CharacterLV"、"CharacterID")
	/// 出さないデータは後ろへ回し、listId を並び順に振り直す
	/// </summary>
	public void SortByValue(string key)
	{
		sortKey = key;
		List<UIData> shown = new List<UIData>();
		List<UIData> hidden = new List<UIData>();
		foreach (UIData data in list.thumGrid.datas)
		{
			if (data == null)
			{
				continue;
			}
			if (IsShown(data))
			{
				shown.Add(data);
			}
			else
			{
				hidden.Add(data);
			}
		}

		// 同じ値の時は元の並び順のまま
		List<UIData> original = new List<UIData>(shown);
		// List.Sort is not stable, so ties fall back to each item's position before sorting.
		shown.Sort((a, b) => {
			int result = Compare(a as UICharacterData, b as UICharacterData);
			return result != 0 ? result : original.IndexOf(a).CompareTo(original.IndexOf(b));
		});

		UIData[] sorted = new UIData[shown.Count + hidden.Count];
		shown.CopyTo(sorted, 0);
		hidden.CopyTo(sorted, shown.Count);
		for (int i = 0; i < sorted.Length; i++)
		{
			// listId becomes the new position; hidden items get the IDs after the shown ones.
			sorted[i].listId = i;
		}
		list.canSort = false;
		// The shown count passed on is at least 1, even when the filter hides everything.
		list.thumGrid.StartSortAnimation(sorted, Mathf.Max(1, shown.Count));
	}

	/// <summary>
	/// 並べ替えのボタン ("Btn_SortAttribute"、"Btn_SortLV"、"Btn_SortID") と属性の絞り込み ("Btn_Attribute1"～"Btn_Attribute5": 出す・出さない)
	/// </summary>
	void OnButtonL(GameObject btn)
	{
		if (!list.canSort)
		{
			return;
		}
		if (btn.name.StartsWith("Btn_Attribute"))
		{
			// Example: "Btn_Attribute3" gives index 2. The toggle flips between 0 and 1, and a 2
			// becomes 0.
			int i = int.Parse(btn.name.Substring(13)) - 1;
			attribute[i] = attribute[i] == 0 ? 1 : 0;
			SortByValue(sortKey);
		}
		else if (btn.name.StartsWith("Btn_Sort"))
		{
			// Example: "Btn_SortLV" gives "CharacterLV", and "Btn_SortID" gives "CharacterID",
			// which Compare handles only through its final ID comparison.
			SortByValue("Character" + btn.name.Substring(8));
		}
	}

	/// <summary>
	/// 一覧に出すデータか
	/// </summary>
	public bool IsShown(UIData data)
	{
		if (data.hide)
		{
			return false;
		}
		UICharacterData character = data as UICharacterData;
		int attr;
		// Non-monster data is always shown, and so is data whose attribute cannot be parsed or
		// lies outside 1 to 5. Attribute 3 reads attribute[2].
		if (character == null || !int.TryParse(character.Character.CharacterAttribute, out attr) || attr < 1 || attr > attribute.Length)
		{
			return true;
		}
		return attribute[attr - 1] != 0;
	}

	int Compare(UICharacterData a, UICharacterData b)
	{
		if (a == null || b == null)
		{
			// Returning 0 keeps non-monster data in its original order.
			return 0;
		}
		// 「外す」枠は先頭
		if (a.Character.CharacterID == "000000002" || b.Character.CharacterID == "000000002")
		{
			return (b.Character.CharacterID == "000000002").CompareTo(a.Character.CharacterID == "000000002");
		}
		int result = 0;
		switch (sortKey)
		{
		case "CharacterLV":
			// Higher level comes first; for example, levels 10 and 25 put 25 first.
			result = ToInt(b.Character.CharacterLV).CompareTo(ToInt(a.Character.CharacterLV));
			break;
		case "CharacterAttribute":
			result = ToInt(a.Character.CharacterAttribute).CompareTo(ToInt(b.Character.CharacterAttribute));
			if (result == 0)
			{
				// Within one attribute, higher rarity comes first.
				result = ToInt(b.Character.CharacterRarity).CompareTo(ToInt(a.Character.CharacterRarity));
			}
			break;
		}
		if (result == 0)
		{
			// Remaining ties, and any other key, are ordered by ordinal comparison of the ID text.
			result = string.CompareOrdinal(a.Character.CharacterID, b.Character.CharacterID);
		}
		return result;
	}

	static int ToInt(string value)
	{
		int result;
		// TryParse leaves 0 on failure, so unreadable values sort as 0.
		int.TryParse(value, out result);
		return result;
	}
}
