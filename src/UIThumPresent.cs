/*
 * Fills one present row from an ApiGetGifListResult item. When no data is passed it takes
 * grid.datas[listId], and it hides the row for any other type.
 */
using UnityEngine;

/// <summary>
/// プレゼント一覧 (PresentBoxMain.presentPrefab) の項目: ギフトの名前、数、メッセージ、受取期限。選ぶと UIThumGrid が ClickReceive を送る
/// </summary>
public class UIThumPresent : UIThum
{
	public UILabel present_name;
	public UILabel present_number;
	public UILabel present_message;
	public UILabel present_limit;

	public override void LoadData(UIData uidata = null)
	{
		// grid must be set; an out-of-range listId hides the row.
		if (uidata == null && listId >= 0 && listId < grid.datas.Length && grid.datas[listId] != null) {
			uidata = grid.datas[listId];
		}
		ApiGetGifListResult.ApiGetGifListResultItem data = uidata as ApiGetGifListResult.ApiGetGifListResultItem;
		if (data != null) {
			ShowThum();
			present_name.text = data.name_gift;
			// Example: num_gift "3" is shown as "x3".
			present_number.text = "x" + data.num_gift;
			present_message.text = data.message;
			present_limit.text = data.time_limit;
		} else {
			HideThum();
		}
	}
}
