/*
 * Controls a full-screen fade and loading indicator, then changes scene once fade-out ends.
 * FadeOut can show the indicator, waits 0.2 seconds, enables the fade's BoxCollider, plays the
 * fade in reverse and schedules FadeOutEnd after the fade's duration. FadeIn undoes this, but it
 * keeps the indicator while a tips screen is showing.
 */
using System.Collections;
using UnityEngine;

public class LoadingManager : MonoBehaviour
{
	public TweenAlpha fade;

	public TweenAlpha loadingTween;

	public GameObject particles;
	public StaticManager staticManager;

	private bool showloading;

	#region Loading
	public void FadeIn()
	{
		StartCoroutine(FadeInCoroutine());
	}

	private IEnumerator FadeInCoroutine()
	{
		fade.PlayForward();
		fade.GetComponent<BoxCollider>().enabled = false;

		var tip = FindObjectOfType<TipsManager>();
		if (tip != null && tip.showing) {
			yield break;
		} else {
			loadingTween.PlayReverse();
			particles.gameObject.SetActive(false);
		}
		yield break;
	}

	public void FadeOut(bool show = true)
	{
		StartCoroutine(FadeOutCoroutine(show));
	}

	private IEnumerator FadeOutCoroutine(bool show = true)
	{
		showloading = show;
		if(showloading){
			loadingTween.PlayForward();
			particles.gameObject.SetActive(true);
		}

		yield return new WaitForSeconds(0.2f);
		fade.GetComponent<BoxCollider>().enabled = true;
		fade.PlayReverse();
		// Invoke finds FadeOutEnd by its name string, so renaming that method breaks this call.
		Invoke ("FadeOutEnd", fade.duration);

	}

	public void FadeOutEnd()
	{
		if (staticManager.stateScene != null) {
			staticManager.stateScene.MoveScene();
		}
	}
	#endregion

}
