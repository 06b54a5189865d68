using System;

/// <summary>
/// オブジェクト種別 (object_category: 4 付加アイテム, 5 モンスター, それ以外 素材) と ID で読み込む画像
/// </summary>
[Serializable]
public class ObjectImage : UIImage
{
	public void SetImage(string objectCategory, string targetId)
	{
		// "5" uses the square character icon, the accessory category its thumbnail, and anything
		// else the ingredient thumbnail.
		SetImage(AssetBundleManager.GetDownloadedTexture2dAssetBundle(objectCategory == "5" ? ASSET_TYPE.ICON_CHARACTER_SQUARE : objectCategory == UIitem.CATEGORY_ACCESSORY ? UIItemStatus.ACCESSORY_TEXTURE_TYPE : UIItemStatus.INGREDIENT_TEXTURE_TYPE, targetId));
	}
}
