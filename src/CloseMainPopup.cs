/*
 * Shows a given message text and passes every button press to the owning screen.
 */
using UnityEngine;

/// <summary>
/// サービス終了のお知らせポップアップ (152)
/// </summary>
public class CloseMainPopup : UIPopup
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
