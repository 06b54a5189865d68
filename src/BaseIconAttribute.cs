/*
 * Fills attribute icon sprites from a comma-separated list and hides the icons left over.
 */
using UnityEngine;

/// <summary>
/// 属性アイコンを並べる (クエストの出現属性など)
/// </summary>
public class BaseIconAttribute : MonoBehaviour
{
	public UISprite[] icons;

	/// <summary>
	/// 属性を出す ("1,3" のように複数可、"0" や空は無し)
	/// </summary>
	public void SetAttribute(string attribute)
	{
		string[] attributes = string.IsNullOrEmpty(attribute) ? new string[0] : attribute.Split(',');
		int index = 0;
		foreach (string a in attributes)
		{
			// Zero and blank entries are skipped; with three icons, "1,0,3" fills icons 0 and 1
			// and hides icon 2, and entries beyond the icon count are dropped.
			if (index < icons.Length && a.Trim() != "0" && a.Trim() != string.Empty)
			{
				icons[index].spriteName = MonsterUtils.GetAttributeSprite(a.Trim());
				icons[index].alpha = 1f;
				index++;
			}
		}
		for (; index < icons.Length; index++)
		{
			icons[index].alpha = 0f;
		}
	}

	public void SetAttribute(int attribute)
	{
		SetAttribute(attribute.ToString());
	}
}
