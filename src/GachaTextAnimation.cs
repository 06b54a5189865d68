/*
 * Moves and scales its object in a straight line from the values captured in SetAnimation to the
 * targets over animationtime seconds, then snaps to the targets and removes the component.
 * GachaTopAnimation adds it and calls SetAnimation on the same frame, so start values are taken
 * before the first Update.
 */
using UnityEngine;

public class GachaTextAnimation : MonoBehaviour {
	private float time = 0;
	private Vector3 start = Vector3.zero;
	private Vector3 end = Vector3.zero;
	private Vector3 startScale = Vector3.one;
	private Vector3 endScale = Vector3.one;
	private float animationtime = 0.2f;

	public void SetAnimation(Vector3 toPosition, Vector3 toScale, float animationTime) {
		animationtime = animationTime;
		end = toPosition;
		start = transform.position;
		endScale = toScale;
		startScale = transform.localScale;
	}
	
	void Update () {
		// An animationtime of 0 leaves the object untouched and also avoids dividing by zero
		// below.
		if(animationtime != 0) {
			time += Time.deltaTime;
			// Example: with animationtime 0.5 and time 0.25, the object sits halfway between start
			// and end.
			transform.position = start + (end-start) * (time/animationtime);
			transform.localScale = startScale + (endScale-startScale) * (time/animationtime);
			// The final frame can overshoot past 1.0, so the exact targets are set before the
			// component removes itself.
			if(time > animationtime) {
				transform.position = end;
				transform.localScale = endScale;
				Destroy(this);
			}
		}
	}
}
