using UnityEngine;

/// <summary>
/// 読み込み済みのアセットバンドルからオブジェクトを作る
/// </summary>
public static class AssetManager
{
	/// <summary>
	/// 種別 (ASSET_TYPE) と ID のアセットバンドルのプレハブを複製して返す。
	/// _asset_mode は QUEST_ASSET_TYPE (1: 通常)
	/// </summary>
	public static GameObject AssetLoad(int _asset_type, string _asset_id, int _asset_mode = 1)
	{
		GameObject asset = AssetBundleManager.GetDownloadedAssetBundle(_asset_type, _asset_id);
		asset.name = _asset_id;
		return asset;
	}
}
