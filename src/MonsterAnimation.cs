/*
 * Plays a named clip on the Animation component of each direct child, and the skill clip is also
 * set to loop. UIGachaAnimationSkip reaches PlayWin by name through SendMessage.
 */
using UnityEngine;

public class MonsterAnimation : MonoBehaviour {

	public MonsterAnimation(){
	}

	// 勝ち演出再生
	private void PlayWin(){
		foreach(Transform t in this.transform) 
		{
			t.GetComponent<Animation>().Play("win");
		}		
	}

	// スキル演出再生
	private void PlaySkill(){
		foreach(Transform t in this.transform) 
		{
			t.GetComponent<Animation>().Play("skill");
			t.GetComponent<Animation>().wrapMode =WrapMode.Loop;
		}
	}

}
