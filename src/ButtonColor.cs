using UnityEngine;

/// <summary>
/// ボタンの色 (UIUtils.GrayOutButton)
/// </summary>
public enum ButtonColor
{
	GRAY,
	RED,
	BLUE,
	GREEN,
	YELLOW,
	CYAN
}
