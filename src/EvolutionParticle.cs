/*
 * Spawns the particle prefab picked by tribe as a child at local origin, unit scale, on this
 * object's layer; tribe must index particles.
 */
using UnityEngine;

public class EvolutionParticle : MonoBehaviour {
	public int tribe;
	public GameObject[] particles = new GameObject[5];

	private void SetParticle () {
		GameObject effect = (GameObject)Instantiate(particles[tribe]);
		effect.transform.parent = this.transform;
		effect.transform.localScale = Vector3.one;
		effect.transform.localPosition = Vector3.zero;
		effect.layer = this.gameObject.layer;
	}
}
