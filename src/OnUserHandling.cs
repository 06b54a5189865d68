/*
 * After _timer seconds, or at once when it is 0, tells the ComponentQuestSpeak on the same object
 * to read on, then removes itself.
 */
using UnityEngine;

public class OnUserHandling : MonoBehaviour {
	public float _timer;

	void Start () {
		SetTimer();
	}
	
	private void SetTimer (){
		if(_timer == 0){
			ActionProcess();
		}else{
		this.Invoke( "ActionProcess" , _timer );
		}
	}
	
	private void ActionProcess (){
		ComponentQuestSpeak component = this.gameObject.GetComponent<ComponentQuestSpeak>();
		component.TwoEndFlagTrueAndNextRead();
		Destroy( this.gameObject.GetComponent<OnUserHandling>() );
	}
}
