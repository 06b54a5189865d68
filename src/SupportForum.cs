/*
 * Initalize builds a link carrying the player ID and StartUp opens it, so Initalize must run
 * first.
 */
using UnityEngine;

/// <summary>
/// サポート掲示板をブラウザで開く
/// </summary>
public class SupportForum
{
	private string url;

	public void Initalize()
	{
		url = "http://support.example/forum/?user_id=" + GameManager.playerStatus.ID;
	}

	public void StartUp()
	{
		Application.OpenURL(url);
	}
}
