/*
 * Each frame checks child tweeners and animations; once none is enabled or playing, it calls
 * AllTweenFinished and destroys its GameObject.
 */
using UnityEngine;

/// <summary>
/// 演出プレハブ（スタート・勝利・敗北など）の全トゥイーンとアニメーションが終わったら通知して消える
/// </summary>
public class TweenManager : MonoBehaviour
{
	public delegate void OnAllTweenFinished();
	public OnAllTweenFinished AllTweenFinished;

	private bool finished;

	void Update()
	{
		if (finished) {
			return;
		}
		// GetComponentsInChildren also includes this object itself and skips inactive children by
		// default.
		foreach (UITweener tweener in GetComponentsInChildren<UITweener>()) {
			if (tweener.enabled) {
				return;
			}
		}
		foreach (Animation anim in GetComponentsInChildren<Animation>()) {
			if (anim.isPlaying) {
				return;
			}
		}
		finished = true;
		if (null != AllTweenFinished) {
			AllTweenFinished();
		}
		Destroy(gameObject);
	}
}
