/*
 * Centres the object between the left and right anchors on x and the top and bottom anchors on y
 * at startup, then adds back its original local offset. An axis whose pair is incomplete uses 0,
 * for example left at x -2 and right at x 4 give x 1.
 */
using UnityEngine;

public class InteractiveAnchor : MonoBehaviour {

	public GameObject left;
	public GameObject right;
	public GameObject top;
	public GameObject bottom;
	
	private Vector3 center = Vector3.zero;
	private Vector3 local = Vector3.zero;
	
	void Awake () {
		
		this.local = this.transform.localPosition;
		float x = 0;
		float y = 0;
		if(this.left != null && this.right != null) {
			x = left.transform.position.x/2 + right.transform.position.x/2;
		}
		if(this.top != null && this.bottom != null) {
			y = top.transform.position.y/2 + bottom.transform.position.y/2;
		}
		
		this.center = new Vector3 (x,y,0);
		this.transform.position = this.center;
		// Adding the saved local position after placing at the centre keeps any offset authored in
		// the scene relative to that midpoint.
		this.transform.localPosition += this.local;
		
	}

}
