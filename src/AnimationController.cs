/*
 * Drives a legacy Animation for the title screen. IsPaused becomes true once the Pause event fires
 * or playback stops. PlayTitleAnimation clears that flag, hides both loading messages and plays
 * titleClip.
 */
using UnityEngine;

/// <summary>
/// タイトル画面の演出。ロゴの演出が止まる所 (アニメーションイベント Pause、またはクリップの終わり) で
/// 止まって待ち、読み込みが終わったら続きのタイトル演出を流す
/// </summary>
public class AnimationController : MonoBehaviour
{
	public Animation targetAnimation;
	public string titleClip = "title";
	public GameObject updateLoadingMessage;
	public GameObject downloadingMessage;

	private bool paused = false;

	public bool IsPaused
	{
		get { return paused || !targetAnimation.isPlaying; }
	}

	//! アニメーションイベント
	public void Pause()
	{
		paused = true;
	}

	public void PlayUpdateLoadingMessage()
	{
		updateLoadingMessage.SetActive(true);
	}

	public void PlayDownloadingMessage()
	{
		downloadingMessage.SetActive(true);
	}

	public void PlayTitleAnimation()
	{
		paused = false;
		updateLoadingMessage.SetActive(false);
		downloadingMessage.SetActive(false);
		targetAnimation.Play(titleClip);
	}
}
