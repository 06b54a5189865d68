/*
 * Matches a wrap mode string, ignoring case and treating null as empty, to a Unity WrapMode or a
 * UITweener.Style; an unrecognised string gives WrapMode.Default or Style.Once.
 */
using UnityEngine;

/// <summary>
/// シナリオXMLの wrap_mode 文字列をアニメーション・トゥイーンの設定に変換する
/// </summary>
public static class UITweenerUtils
{
	public static WrapMode StringToWrapMode(string _wrap_mode)
	{
		switch ((_wrap_mode ?? string.Empty).ToLower())
		{
			case "once":
				return WrapMode.Once;
			case "loop":
				return WrapMode.Loop;
			case "pingpong":
				return WrapMode.PingPong;
			case "clampforever":
				return WrapMode.ClampForever;
			default:
				return WrapMode.Default;
		}
	}

	public static UITweener.Style StringToUITweenerStyle(string _wrap_mode)
	{
		switch ((_wrap_mode ?? string.Empty).ToLower())
		{
			// Style has no ClampForever, so "clampforever" and "once" both fall through to Once
			// here.
			case "loop":
				return UITweener.Style.Loop;
			case "pingpong":
				return UITweener.Style.PingPong;
			default:
				return UITweener.Style.Once;
		}
	}
}
