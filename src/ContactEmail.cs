/*
 * Builds a support mail with the player ID, app version, device and OS below the body, then opens
 * it through a mailto link; Initalize must run before StartUp, or the link is built from null
 * fields.
 */
using UnityEngine;

/// <summary>
/// お問い合わせメールを作成してメーラーを起動する
/// </summary>
public class ContactEmail
{
	private string address;
	private string subject;
	private string body;

	public void Initalize()
	{
		address = "support@support.example";
		subject = "お問い合わせ";
		body = "\n\n\n----------\n"
			+ "ID : " + GameManager.playerStatus.GetPlayerIDForDisplay() + "\n"
			+ "Ver : " + SystemInformation.GetApplicationVersion() + "\n"
			+ "Device : " + SystemInformation.GetInfoDeviceModel() + "\n"
			+ "OS : " + SystemInformation.GetInfoOperatingSystem() + "\n";
	}

	public void StartUp()
	{
		// Subject and body are percent-escaped so that newlines and spaces survive in the URL.
		Application.OpenURL("mailto:" + address + "?subject=" + System.Uri.EscapeDataString(subject) + "&body=" + System.Uri.EscapeDataString(body));
	}
}
