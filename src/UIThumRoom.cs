using UnityEngine;

/// <summary>
/// 部屋一覧 (QuestRoomSelect の UIThumList) の項目: 部屋を UIRoomStatus で表示する
/// </summary>
public class UIThumRoom : UIThum
{
	public UIRoomStatus status;

	public override void LoadData(UIData uidata = null)
	{
		if (uidata == null && listId >= 0 && listId < grid.datas.Length) {
			uidata = grid.datas[listId];
		}
		if (uidata == null) {
			HideThum();
			return;
		}
		ShowThum();
		status.SetData(uidata);
	}
}
