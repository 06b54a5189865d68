/*
 * With no argument, takes grid.datas[listId] when listId is in range; hides the item if no data
 * results, otherwise shows it and passes the data to status.
 */
using UnityEngine;

/// <summary>
/// サポート選択の一覧 (UIThumList) の項目: サポートプレイヤーを UISupportStatus で表示する
/// </summary>
public class UIThumSupport : UIThum
{
	public UISupportStatus status;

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
