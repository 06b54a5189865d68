/*
 * Plays the gather mark's start or end clip; after the end clip, a coroutine checks every frame
 * until playback stops and then deactivates the mark.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// キャラクター集合地点のマーク
/// </summary>
public class CharacterGatherMark : MonoBehaviour
{
	private const string CLIP_START = "start";
	private const string CLIP_END = "end";

	public void PlayStartAnimation()
	{
		GetComponent<Animation>().Play(CLIP_START);
	}

	/// <summary>
	/// 終了アニメーションの後で隠す
	/// </summary>
	public void PlayEndAnimation()
	{
		GetComponent<Animation>().Play(CLIP_END);
		// The mark must be active for this coroutine to start.
		StartCoroutine(HideAfterAnimation());
	}

	private IEnumerator HideAfterAnimation()
	{
		while (GetComponent<Animation>().isPlaying) {
			yield return null;
		}
		gameObject.SetActive(false);
	}
}
