/*
 * Shows a character's square icon texture. Setting id loads the downloaded texture of
 * iconAssetType for that ID, or makes the texture invisible when the id is empty or "000000000".
 */
using UnityEngine;

/// <summary>
/// モンスターの角アイコン ("000000000" は空)
/// </summary>
public class MonsterImage : MonoBehaviour
{
	/// <summary>アセットバンドルの種類: キャラクターアイコン角</summary>
	protected virtual int iconAssetType { get { return 18; } }

	public UITexture texture;

	string _id = string.Empty;

	public string id
	{
		get { return _id; }
		set
		{
			_id = value;
			if (string.IsNullOrEmpty(value) || value == "000000000")
			{
				texture.alpha = 0f;
				return;
			}
			// iconAssetType is virtual, so subclasses can load another icon kind with the same
			// logic.
			texture.mainTexture = AssetBundleManager.GetDownloadedTexture2dAssetBundle(iconAssetType, value);
			texture.alpha = 1f;
		}
	}
}
