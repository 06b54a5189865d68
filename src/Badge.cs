/*
 * Shows a count and keeps the badge visible only while the count is above zero.
 */
using UnityEngine;

/// <summary>
/// メニューボタンの件数バッジ。0件のときは隠す
/// </summary>
public class Badge : MonoBehaviour
{
	public UILabel label;

	public void SetNumber(int number)
	{
		label.text = number.ToString();
		gameObject.SetActive(number > 0);
	}
}
