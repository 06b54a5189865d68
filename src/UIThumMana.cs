/*
 * Shows one crystal purchase entry from an ApiGetCrystalListResult.Data. When no data is passed it
 * takes grid.datas[listId], and it hides the thumbnail for any other type.
 */
using UnityEngine;

/// <summary>
/// マナ購入一覧のサムネイル (ShopManaMain.manaPrefab)。選ぶと UIThumGrid が SelectShopItem を送る
/// </summary>
public class UIThumMana : UIThum
{
	public UILabel crystal;
	public UILabel price;
	public UILabel description;

	public override void LoadData(UIData uidata = null)
	{
		// grid must be set; a listId out of range leaves uidata null, which hides the thumbnail.
		if (uidata == null && listId >= 0 && listId < grid.datas.Length && grid.datas[listId] != null) {
			uidata = grid.datas[listId];
		}
		ApiGetCrystalListResult.Data data = uidata as ApiGetCrystalListResult.Data;
		if (data != null) {
			ShowThum();
			crystal.text = data.crystal_unit;
			price.text = data.price;
			description.text = data.description;
		} else {
			HideThum();
		}
	}
}
