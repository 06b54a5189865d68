/*
 * Gacha banner item for a circle list: SetData keeps the data as UIGachaData, then shows the
 * texture for its image_id from downloaded asset bundles and its title.
 */
using UnityEngine;

/// <summary>
/// UICircleList のガチャの項目 (ガチャのバナー)
/// </summary>
public class UICircleGacha : UICircleItem
{
	/// <summary>アセットバンドルの種類: ガチャリスト画像</summary>
	public const int GACHA_TEXTURE_TYPE = ASSET_TYPE.TEXTURE_GACHA;

	public UITexture banner;
	public UILabel title;

	[HideInInspector]
	public UIGachaData gachaData;

	public override void SetData(UIData data)
	{
		gachaData = data as UIGachaData;
		banner.mainTexture = AssetBundleManager.GetDownloadedTexture2dAssetBundle(GACHA_TEXTURE_TYPE, gachaData.image_id);
		title.text = gachaData.title;
	}
}
