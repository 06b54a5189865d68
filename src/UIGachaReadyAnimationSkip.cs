/*
 * Handles skip and tap input on the gacha ready screen by forwarding clicks to the FSM as events.
 * SkipAnimation sets the end state directly by toggling objects and stopping the camera animation.
 */
using UnityEngine;

public class UIGachaReadyAnimationSkip : MonoBehaviour {

	private PlayMakerFSM fsm;
	public GameObject[] activeObjects;
	public GameObject[] inactiveObjects;
	public GameObject camera3d;
	
	// Use this for initialization
	void Start () {
		fsm = this.gameObject.GetComponent<PlayMakerFSM>();
	}
	
	void SkipClick () {
		fsm.SendEvent("Skip");
	}
	
	void MagicStoneClick () {
		fsm.SendEvent("MagicStoneClick");
		GameManager.staticManager.audioController.SePlay(SE_TYPE.GACHA_TAP);
	}
	
	void SkipAnimation () {
		foreach(GameObject g in activeObjects){
			g.SetActive(true);
		}
		foreach(GameObject g in inactiveObjects){
			g.SetActive(false);
		}
		// The clip is stopped first so it no longer drives the camera transform set just below.
		camera3d.GetComponent<Animation>().Stop();
		camera3d.transform.localPosition = new Vector3(0f, 8.6f, 2.87f);
		camera3d.transform.localRotation = Quaternion.Euler(Vector3.zero);
	}
}
