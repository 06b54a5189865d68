/*
 * Fills an area panel from UIAreaData: the area texture from downloaded asset bundles, the name,
 * the description with each literal "/n" turned into a line break, main, sub and mission counts as
 * done/total, and the clear mark. SetData casts with as, so data of another type reaches
 * SetByAreaData as null.
 */
using UnityEngine;

/// <summary>
/// エリアの表示: 画像、名前、説明、メイン・サブ・ミッションの達成数、クリア済み
/// </summary>
public class UIAreaStatus : UIStatus
{
	/// <summary>アセットバンドルの種類: エリア画像</summary>
	public const int AREA_TEXTURE_TYPE = ASSET_TYPE.TEXTURE_AREA;

	public UITexture window;
	public UILabel areaName;
	public UILabel areaDescription;
	public UILabel mainStory;
	public UILabel subStory;
	public UILabel mission;
	public GameObject clearMark;

	public override void SetData(UIData data)
	{
		SetByAreaData(data as UIAreaData);
	}

	public void SetByAreaData(UIAreaData data)
	{
		window.mainTexture = AssetBundleManager.GetDownloadedTexture2dAssetBundle(AREA_TEXTURE_TYPE, data.areaId);
		areaName.text = data.areaName;
		areaDescription.text = data.areaDescription.Replace("/n", "\n");
		mainStory.text = data.mainSuccess + "/" + data.mainTotal;
		subStory.text = data.subSuccess + "/" + data.subTotal;
		mission.text = data.missionSucess + "/" + data.missionTotal;
		clearMark.SetActive(data.isClear);
	}
}
