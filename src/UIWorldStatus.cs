/*
 * Fills a world panel from UIWorldData: the world texture from downloaded asset bundles, the name,
 * and the description with each literal "/n" turned into a line break.
 */
using UnityEngine;

/// <summary>
/// ワールドの表示: 画像、名前、説明
/// </summary>
public class UIWorldStatus : UIStatus
{
	/// <summary>アセットバンドルの種類: ワールド画像</summary>
	public const int WORLD_TEXTURE_TYPE = ASSET_TYPE.TEXTURE_WORLD;

	public UITexture window;
	public UILabel worldName;
	public UILabel worldDescription;

	public override void SetData(UIData data)
	{
		SetByWorldData(data as UIWorldData);
	}

	public void SetByWorldData(UIWorldData data)
	{
		window.mainTexture = AssetBundleManager.GetDownloadedTexture2dAssetBundle(WORLD_TEXTURE_TYPE, data.worldId);
		worldName.text = data.worldName;
		worldDescription.text = data.worldDescription.Replace("/n", "\n");
	}
}
