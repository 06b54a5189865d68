using UnityEngine;

/// <summary>
/// ボタンの大きさ (UIUtils.GrayOutButton)
/// </summary>
public enum ButtonSize
{
	BIG,
	MIDDLE,
	SMALL
}
