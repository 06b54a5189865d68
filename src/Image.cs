/*
 * Exposes the sprite name of a UISprite as id, so setting id swaps the image.
 */
using UnityEngine;

/// <summary>
/// スプライト名(id)で切り替える画像
/// </summary>
public class Image : MonoBehaviour
{
	public UISprite sprite;

	public string id
	{
		get { return sprite.spriteName; }
		set { sprite.spriteName = value; }
	}
}
