/*
 * Routes the OK, yes and no buttons to the matching screen callback along with flag, so one screen
 * can tell several dialogs apart; other buttons are forwarded as they are.
 */
using UnityEngine;

/// <summary>
/// OK / はい・いいえ の汎用ダイアログ (93〜96)。押されたボタンを flag と一緒に画面へ返す
/// </summary>
public class CommonDialog : UIPopup
{
	[HideInInspector]
	public string flag = string.Empty;

	void OnButtonL(GameObject btn)
	{
		switch (btn.name)
		{
			case "Btn_Ok":
			case "Btn_OK":
				eventTarget.PopupOk(flag);
				break;
			case "Btn_Yes":
				eventTarget.PopupYes(flag);
				break;
			case "Btn_No":
				eventTarget.PopupNo(flag);
				break;
			default:
				eventTarget.OnButtonL(btn);
				break;
		}
	}
}
