/*
 * Registers for remote push notifications when the plugin switch is on. Otherwise it goes straight
 * to OnRegistered with an empty token, so the token is saved and the optional
 * OnInitializeRemotePush callback runs on both paths.
 */
using UnityEngine;

/// <summary>
/// リモートプッシュ通知の登録。終わったら (端末トークンを保存して) OnInitializeRemotePush を呼ぶ
/// </summary>
public class RemotePushNotificationManager : SydaBex.RemotePushNotificationPlugin
{
	public delegate void DelegateOnInitializeRemotePush();
	public DelegateOnInitializeRemotePush OnInitializeRemotePush;

	public void InitializeRemotePushNotification()
	{
		if (SystemSettingManager.google_cloud_messaging_setting.plugin_switch)
		{
			Register();
		}
		else
		{
			OnRegistered(string.Empty);
		}
	}

	public override void OnRegistered(string token)
	{
		SystemInformation.SetDeviceTokenForPushNotification = token;
		if (OnInitializeRemotePush != null)
		{
			OnInitializeRemotePush();
		}
	}
}
