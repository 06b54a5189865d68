/*
 * Handles skipping of an evolution sequence driven by the PlayMakerFSM on the same object.
 * SkipClick sends the FSM a "Skip" event. The other methods reset the camera to a default pose,
 * toggle object groups, hide font objects and play a sound picked by the FSM's "rare" integer. fsm
 * is fetched in Start, so these methods need Start to have run.
 */
using UnityEngine;

public class UIMonsterEvolutionAniSkip : MonoBehaviour
{
	PlayMakerFSM fsm;

	public GameObject camera3D;
	public GameObject[] activeObjects;
	public GameObject[] inactiveObjects;
	public GameObject[] inactiveFont;

	public Vector3 cameraDefaultPos = new Vector3(0.0f,1.3f,-1.5f);
	public Vector3 cameraDefaultRot = new Vector3(6,0,0);

	void Start () {
		fsm = gameObject.GetComponent<PlayMakerFSM>() as PlayMakerFSM;
	}

	void SkipClick () {
		fsm.SendEvent("Skip");
	}

	/// <summary>
	/// The camera animation is stopped before the pose is set, so that a playing clip does not move
	/// the camera away again. Null entries in either array are skipped.
	/// </summary>
	void SkipAnimation () {
		camera3D.animation.Stop();
		camera3D.transform.position = cameraDefaultPos;
		camera3D.transform.rotation = Quaternion.Euler(cameraDefaultRot);
		foreach(GameObject obj in inactiveObjects) {
			if(obj != null) {
				obj.SetActive(false);
			}
		}
		foreach(GameObject obj in activeObjects) {
			if(obj != null) {
				obj.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Every entry of inactiveFont is deactivated; the FSM values read above do not affect this.
	/// </summary>
	void SkipAnimation2 () {
		var rare = fsm.FsmVariables.GetFsmInt("rare").Value;
		var rea = fsm.FsmVariables.GetFsmInt("rea").Value;
		foreach(GameObject obj in inactiveFont) {
			obj.SetActive(false);
		}
	}

	void SEPlay () {
		var rare = fsm.FsmVariables.GetFsmInt("rare").Value;
		// Ranks 1, 2 and any unlisted value share the lowest-rank sound; ranks 3, 4 and 5 each
		// have their own.
		switch (rare) {
			case 1:
			case 2:
			default:
				GameManager.staticManager.audioController.SePlay(SE_TYPE.GACHA_RANK_1_2);
				break;
			case 3:
				GameManager.staticManager.audioController.SePlay(SE_TYPE.GACHA_RANK_3);
				break;
			case 4:
				GameManager.staticManager.audioController.SePlay(SE_TYPE.GACHA_RANK_4);
				break;
			case 5:
				GameManager.staticManager.audioController.SePlay(SE_TYPE.GACHA_RANK_5);
				break;
		}
	}
}
