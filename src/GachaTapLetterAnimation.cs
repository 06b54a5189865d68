/*
 * Jumps the cached "GachaTapLetterAnimation" clip to 0.58 s on each TapLetter call; Awake must
 * have run first.
 */
using UnityEngine;

public class GachaTapLetterAnimation : MonoBehaviour {

	private Animation RepeatTapLetter;
	
	private void Awake()
	{
		RepeatTapLetter = gameObject.GetComponent<Animation>();
	}
	public void TapLetter()
	{
		RepeatTapLetter["GachaTapLetterAnimation"].time = 0.58F;
	}
}
