/*
 * Shows a stage's name and, when a window is assigned, the downloaded texture for its area id.
 */
using UnityEngine;


public class UIStageStatus : UIStatus
{
	public UITexture window;
	public Label stageName;
	public override void SetData(UIData data)
	{
		SetByStageData (data as UIStageData);
	}

	public void SetByStageData(UIStageData data)
	{
		
		if (window != null) {
			window.mainTexture = AssetBundleManager.GetDownloadedTexture2dAssetBundle (25, data.areaId);
		}
		stageName.text = data.stageName;
	}
}
