/*
 * Sends the NGUI press-up event to the assigned FSM once, time seconds after Start.
 */
using UnityEngine;

public class TestAni : MonoBehaviour {
	public float time;
	public PlayMakerFSM fsm;
	// Use this for initialization
	void Start () {
		Invoke("DoAnimation", time);
	}

	void DoAnimation () {
		fsm.SendEvent("NGUI / ON PRESS UP");
	}
}
