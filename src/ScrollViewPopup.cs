/*
 * Shows given text in a scrolling popup and passes left-button presses to eventTarget.
 */
using UnityEngine;

/// <summary>
/// 長い文章をスクロールで見せるポップアップ (154, 157)
/// </summary>
public class ScrollViewPopup : UIPopup
{
	public UILabel message;

	public void SetDataByMessage(string text)
	{
		message.text = text;
	}

	void OnButtonL(GameObject btn)
	{
		eventTarget.OnButtonL(btn);
	}
}
