/*
 * Shows an image via a named sprite or a texture, forcing it opaque; Clear hides both by setting
 * alpha to zero.
 */
using System;

[Serializable]
public class UIImage
{
	public UISprite sprite;
	public UITexture texture;

	public void SetImage(string name)
	{
		if (sprite != null)
		{
			sprite.alpha = 1;
			sprite.spriteName = name;
		}
	}

	public void SetImage(UnityEngine.Texture2D texture2d)
	{
		if (texture != null)
		{
			texture.alpha = 1;
			texture.mainTexture = texture2d;
		}
	}

	public void Clear()
	{
		if (sprite != null)
		{
			sprite.alpha = 0;
		}

		if (texture != null)
		{
			texture.alpha = 0;
		}
	}
}
