/*
 * Shows ItemData in a grid cell. With no data passed, it reads grid.datas at its listId if that is
 * in range. It then fills the cached UIItemStatus and grays the cell out when blockData contains
 * -2, and hides the cell otherwise.
 */
using UnityEngine;

public class UIThumItem : UIThum {
	private UIItemStatus item_status;
	private ItemData item_data;
	
	void Awake ()
	{
		if (item_status == null)
						item_status = this.gameObject.GetComponent<UIItemStatus> ();
	}

	public override void LoadData (UIData uidata = null)
	{
		if (uidata == null && listId >= 0 && listId < grid.datas.Length && grid.datas [listId] != null) {
			uidata = grid.datas [listId];		
		}
		item_data = uidata as ItemData;
		if (item_data != null) {
						ShowThum ();
						item_status.SetByItemData (item_data);
						if (item_data.blockData.Contains (-2)) {
								UIUtils.GrayOutObject (this.gameObject, true, true);
						} else {
								UIUtils.GrayOutObject (this.gameObject, false, true);
						}
				} else {
						HideThum ();		
				}
	}
}
