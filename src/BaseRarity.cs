/*
 * Shows the first rarity stars and hides the rest; a string that fails to parse counts as zero,
 * which hides every star.
 */
using UnityEngine;

/// <summary>
/// レアリティの星 (stars の先頭からレアリティの数だけ出す)
/// </summary>
public class BaseRarity : MonoBehaviour
{
	public UISprite[] stars;

	public void SetRarity(int rarity)
	{
		for (int i = 0; i < stars.Length; i++)
		{
			stars[i].alpha = i < rarity ? 1f : 0f;
		}
	}

	public void SetRarity(string rarity)
	{
		int num;
		int.TryParse(rarity, out num);
		SetRarity(num);
	}
}
