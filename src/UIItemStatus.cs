/*
 * Shows one item row from ItemData: a thumbnail from downloaded asset bundles, the name, the
 * description with each literal "/n" turned into a line break, a count, and the name of the
 * equipping character. Clear empties every field and drops the held data.
 */
using UnityEngine;

/// <summary>
/// アイテム (素材・付加アイテム) の一行: アイコン、名前、数、説明、装備しているモンスター
/// </summary>
public class UIItemStatus : UIStatus
{
	/// <summary>アセットバンドルの種類: 付加アイテム・素材のサムネール</summary>
	public const int ACCESSORY_TEXTURE_TYPE = ASSET_TYPE.THUMBNAIL_ACCESSORY;
	public const int INGREDIENT_TEXTURE_TYPE = ASSET_TYPE.THUMBNAIL_INGREDIENT;

	public UIImage item_image = new UIImage();
	public UILabel item_name;
	public UILabel item_number;
	public UILabel item_description;
	public UILabel item_equip;

	ItemData data;

	public override void SetData(UIData _data)
	{
		SetByItemData(_data as ItemData);
	}

	public void SetByItemData(ItemData item_data)
	{
		data = item_data;

		// Accessory items take their thumbnail from the accessory type; every other category uses
		// the ingredient type.
		item_image.SetImage(AssetBundleManager.GetDownloadedTexture2dAssetBundle(data.ItemType == UIitem.CATEGORY_ACCESSORY ? ACCESSORY_TEXTURE_TYPE : INGREDIENT_TEXTURE_TYPE, data.ItemId));
		item_name.text = data.ItemName;
		item_description.text = data.ItemDescription.Replace("/n", "\n");

		// レシピの素材は 所持数/必要数、それ以外は所持数
		if (data.ItemNumberRecipe > 0)
		{
			item_number.text = data.ItemNumber + "/" + data.ItemNumberRecipe;
			// Red only when short: 2 held of 3 needed shows "2/3" in red, while 3 of 3 stays
			// white.
			item_number.color = data.ItemNumber < data.ItemNumberRecipe ? Constants.LABEL_COLOR_RED : Constants.LABEL_COLOR_WHITE;
		}
		else
		{
			item_number.text = "x" + data.ItemNumber;
			item_number.color = Constants.LABEL_COLOR_WHITE;
		}

		// Only AccessoryData carries a character name; any other item leaves the equip label
		// empty.
		AccessoryData accessory = data as AccessoryData;
		item_equip.text = accessory != null ? accessory.characterName : string.Empty;
	}

	public void Clear()
	{
		data = null;
		item_image.Clear();
		item_name.text = string.Empty;
		item_number.text = string.Empty;
		item_description.text = string.Empty;
		item_equip.text = string.Empty;
	}
}
