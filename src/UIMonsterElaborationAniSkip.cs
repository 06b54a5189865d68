/*
 * Skips the enhancement animation in two stages. SkipAnimation shows the result grade chosen by
 * the FSM's rea value and toggles the configured objects. SkipAnimation2 has the scene show its
 * final level info. When there were level-ups and the level-up banner was still hidden, it plays
 * the tweens and sends PivotRight to each pivot object before showing the banner.
 */
using UnityEngine;

public class UIMonsterElaborationAniSkip : MonoBehaviour {

	PlayMakerFSM fsm;
	public GameObject[] activeObjects;
	public GameObject[] inactiveObjects;
	public GameObject amazing;
	public GameObject awesome;
	public GameObject good;
	public GameObject[] pivotRights;
	public GameObject[] playTweens;
	public GameObject baselevelup;
	public GameObject enhansaed;

	// Use this for initialization
	void Start () {
		fsm = this.gameObject.GetComponent<PlayMakerFSM>();
	}

	void SkipClick () {
		fsm.SendEvent("Skip");
	}

	void SkipAnimation () {
		int rea = fsm.FsmVariables.GetFsmInt("rea").Value;
		// 排出モンスターの勝ち演出再生
		if(rea == 2){
			GameObject.Find("Monster").SendMessage("PlayWin");
			amazing.SetActive(true);
		} else if(rea == 1){
			awesome.SetActive(true);
		} else {
			good.SetActive(true);
		}

		foreach(GameObject g in activeObjects){
			g.SetActive(true);
		}
		foreach(GameObject g in inactiveObjects){
			// Null entries in inactiveObjects are skipped.
			if(g != null)
				g.SetActive(false);
		}
	}
	void SkipAnimation2 () {
		UIMonsterElaborationAni ui = UnityEngine.Object.FindObjectOfType<UIMonsterElaborationAni>();
		ui.ShowLastInfo();
		int lvup = fsm.FsmVariables.GetFsmInt("lvup").Value ;
		// activeSelf is checked before baselevelup is switched on below, so the tweens and pivot
		// messages run at most once while the banner stays active.
		if(!baselevelup.activeSelf && lvup > 0){

			foreach(GameObject g in playTweens){
				foreach(UITweener tw in g.GetComponents<UITweener>()){
					tw.PlayForward();
				}
			}
			foreach(GameObject g in pivotRights){
				g.SendMessage("PivotRight");
			}
		}
		baselevelup.SetActive(true);
		enhansaed.SetActive(true);
	}
}
