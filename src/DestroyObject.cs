/*
 * Destroys this game object once more than destroyTime seconds pass; zero disables the timer.
 */
using UnityEngine;

public class DestroyObject : MonoBehaviour {
	public float destroyTime;
	
	private float waitTime;
	
	void Update () {
		waitTime += Time.deltaTime;
		if (destroyTime != 0 && waitTime > destroyTime) {
			Destroy(this.gameObject);
			destroyTime = 0;
		}
	}
}
