/*
 * Loads a direction background asynchronously: SetBackground stores the ID and message target,
 * adds a new AssetBundleManager and asks it for that one bundle; when its finish event fires,
 * EndDownloadBackground swaps the child and notifies the target.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 演出背景のアセットバンドルを読み込んで子として作り、終わったら画面に LoadBackground を送る
/// </summary>
public class AssetLoadBackground : AssetLoad
{
	[System.NonSerialized]
	public GameObject background;

	private string background_id;
	private GameObject event_target;

	public void SetBackground(string id, GameObject target)
	{
		background_id = id;
		event_target = target;
		AssetBundleManager asset_bundle_manager = gameObject.AddComponent<AssetBundleManager>();
		asset_bundle_manager.OnFinishDownloadDirectionBackgroundAssetBundles += EndDownloadBackground;
		asset_bundle_manager.DownloadDirectionBackgroundAssetBundlesFromLocal(new List<string> { id });
	}

	void EndDownloadBackground()
	{
		// Removes the previous background so repeated loads leave only one background child.
		if (background != null)
		{
			Destroy(background);
		}
		background = LoadChild(AssetType.BACKGROUND, background_id);
		event_target.SendMessage("LoadBackground", SendMessageOptions.DontRequireReceiver);
	}
}
