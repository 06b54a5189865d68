/*
 * Advances the tutorial once when a collider named "Character" enters the trigger. It destroys the
 * listed objects, clears the tutorial stop flag, tells the target's quest components to read on,
 * then destroys its own object.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollisionNextRead : MonoBehaviour {

	//ターゲットのオブジェクト
	public GameObject _target;
	public List<GameObject> _destroyTarget = new List<GameObject>();

	public void OnTriggerEnter( Collider col ) {
		if(col.name == "Character"){
			ActionProcess();
		}
	}

	private void ActionProcess (){
		if(_destroyTarget != null){
			foreach(GameObject each in _destroyTarget){
				Destroy(each);
			}
		}
		if(_target == null){
			
			// With no target set, the first ComponentQuestAction in the scene is used, and its
			// object is also expected to carry ComponentQuestSpeak.
			_target = FindObjectOfType<ComponentQuestAction>().gameObject;
		}	
		//それぞれスクリプトを取ってくる
		ComponentQuestAction switchQuestAction = _target.GetComponent<ComponentQuestAction>();

		//フェーズ２が終わっているかと当たり判定が終わっているかどうか
		// 止まっているかどうか
		switchQuestAction.tutorialQuestManager.tutorialStopFlag = false;


		switchQuestAction.CollisionNextRead();
		
		ComponentQuestSpeak switchQuestSpeak = _target.gameObject.GetComponent<ComponentQuestSpeak>();
		switchQuestSpeak.TwoEndFlagTrueAndNextRead();
		
		Destroy(this.gameObject);
	}
}
