/*
 * A MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class DirectionData : MonoBehaviour {
	void Start() {}
	void Update() {}
}
