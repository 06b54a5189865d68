/*
 * Draws one monster thumbnail from UICharacterData, or hides it when the data is of another type
 * or is filtered out by the list's UIThumSort. When shown, it sets the icon, selection number,
 * block marks and gray-out, makes the icon black for gray 0, and adds the lock and accessory
 * marks.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// モンスターのサムネイル: アイコン、選択順、選べない理由の札
/// </summary>
public class UIThumMonster : UIThum
{
	private UIMonsterStatus status;
	private UICharacterData data;

	/// <summary>選んだ順番</summary>
	public UILabel selectNumber;

	void Awake()
	{
		if (status == null)
		{
			status = gameObject.GetComponent<UIMonsterStatus>();
		}
	}

	public override void LoadData(UIData uidata = null)
	{
		if (uidata == null && grid != null && listId >= 0 && listId < grid.datas.Length && grid.datas[listId] != null)
		{
			uidata = grid.datas[listId];
		}
		data = uidata as UICharacterData;
		if (data == null || (grid != null && grid.uithumlist != null && !grid.uithumlist.thumSort.IsShown(data)))
		{
			status.Clear();
			selectNumber.text = string.Empty;
			blockBlink.Hide();
			topRightBlink.Hide();
			HideThum();
			return;
		}

		ShowThum();
		status.SetByCharData(data);

		// 選んだ順番
		selectNumber.text = data.selectData > 0 ? data.selectData.ToString() : string.Empty;

		// 選べない理由の札 (0以上の番号)、負の番号は選べない
		blockBlink.Show(data.blockData);
		UIUtils.GrayOutObject(gameObject, data.blockData.Contains((int)MonsterState.NOTMATCH), false);

		// 未取得 (図鑑) は影だけ
		if (data.gray == 0f)
		{
			// Comes after SetByCharData, so the black colour is applied last.
			status.image_character.texture.color = Color.black;
		}

		// お気に入り・装備の札
		List<int> marks = new List<int>();
		if (data.Character.LockFlag == "1")
		{
			// Mark 0 is the lock, and mark 1 is an accessory whose name is not "0".
			marks.Add(0);
		}
		if (data.Accessory.Name != "0")
		{
			marks.Add(1);
		}
		topRightBlink.Show(marks);
	}

	void MovetoMonsterDetail()
	{
		eventTarget.MovetoMonsterDetail(data);
	}
}
