/*
 * Chooses the FSM's wait_time from wait_times using the particle count on the particle circle
 * object. A count of 3 uses wait_times[2], a count above the array length uses the last entry, and
 * zero or less leaves the FSM unchanged.
 */
using UnityEngine;

public class UIMonsterElaborationAniAdmin : MonoBehaviour {

	public GameObject ParticleCircleObj;
	public float[] wait_times;

	private UIMonsterElaborationAniSlow sa;
	private int part_length;

	private PlayMakerFSM fsm;

	void GetWaitTime () {

		sa = ParticleCircleObj.GetComponent<UIMonsterElaborationAniSlow>();
		part_length = sa.particleLength;

		if(part_length <= 0)
			return;

		if(part_length > wait_times.Length)
			part_length = wait_times.Length;

		fsm = GameObject.Find("TweenAdministration").GetComponent<PlayMakerFSM>();
		fsm.FsmVariables.GetFsmFloat("wait_time").Value = wait_times[part_length-1];
	
	}

}
