/*
 * Shows a required amount and an owned amount. The required amount turns red only when it is
 * larger than the amount owned, and the owned label is optional.
 */
using UnityEngine;

/// <summary>
/// 必要な数と所持数を表示し、足りない時は赤くする
/// </summary>
public class NumberSet : MonoBehaviour
{
	public UILabel number;
	public UILabel possession;

	public void SetNumber(long need, long own)
	{
		number.text = need.ToString();
		number.color = need > own ? Constants.LABEL_COLOR_RED : Constants.LABEL_COLOR_WHITE;
		if (possession != null)
		{
			possession.text = own.ToString();
		}
	}
}
