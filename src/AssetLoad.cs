/*
 * Base for components that spawn direction assets as children: subclasses pass an asset type and
 * ID to LoadChild, which returns the placed instance.
 */
using UnityEngine;

/// <summary>
/// 演出用アセット (背景・エフェクト) をこのオブジェクトの子として作る部品の基本
/// </summary>
public class AssetLoad : MonoBehaviour
{
	/// <summary> 演出用アセットの種別 (ASSET_TYPE) </summary>
	public static class AssetType
	{
		public const int BACKGROUND = ASSET_TYPE.DERECTION_BACKGROUND;
		public const int EFFECT = ASSET_TYPE.DERECTION_EFFECT;
		public const int GACHA = ASSET_TYPE.DERECTION_EFFECT;
	}

	protected GameObject LoadChild(int type, string id)
	{
		return UIUtils.MoveChildCell(AssetManager.AssetLoad(type, id), transform);
	}
}
