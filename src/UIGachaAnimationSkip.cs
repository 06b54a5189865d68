/*
 * Handles skipping the gacha result animation. A click sends Skip to the FSM. SkipAnimation then
 * jumps to the final state: it plays the win clip for rea 5, shows the rarity object, toggles the
 * configured objects, and moves the camera clip to 3.15 seconds.
 */
using UnityEngine;

public class UIGachaAnimationSkip : MonoBehaviour {

	public GameObject root;
	public GameObject[] activeObjects;
	public GameObject[] inactiveObjects;
	public GameObject camera3d;
	public GameObject amazing;
	public GameObject awesome;
	public GameObject good;
	public GameObject[] rares;
	public Animation Skip;
	private PlayMakerFSM fsm;

	// Use this for initialization
	void Start () {
		fsm = this.gameObject.GetComponent<PlayMakerFSM>();
	}

	void SkipClick () {
		fsm.SendEvent("Skip");
	}

	void SkipAnimation () {
		int rea = fsm.FsmVariables.GetFsmInt("rea").Value;
		int rare = fsm.FsmVariables.GetFsmInt("rare").Value;
		// 排出モンスターの勝ち演出再生
		if(rea == 5)
			GameObject.Find("Monster").SendMessage("PlayWin");
		// rares is indexed by rarity minus one, so rare 1 activates rares[0].
		rares[rare - 1].SetActive(true);
		foreach(GameObject g in activeObjects){
			g.SetActive(true);
		}
		foreach(GameObject g in inactiveObjects){
			g.SetActive(false);
		}
		// キャラクターAphadeを消す
		root.SendMessage("SetMonsterSkip");
		Skip["Gacha2CamAnimation"].time = 3.15f;
	}
}
