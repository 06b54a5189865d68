/*
 * Holds a public static callback for successful authentication; any code can assign or invoke it.
 */
using UnityEngine;

/// <summary>
/// ゲームセンター(Google Play ゲームサービス)の認証結果の通知先
/// </summary>
public static class GameCenterUtility
{
	public delegate void DelegateOnProcessAuthenticationSuccess();
	public static DelegateOnProcessAuthenticationSuccess OnProcessAuthenticationSuccess;
}
