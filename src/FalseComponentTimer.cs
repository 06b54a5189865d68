/*
 * After _timer seconds, deactivates its object and removes this component.
 */
using UnityEngine;

public class FalseComponentTimer : MonoBehaviour {

	public float _timer;

	void Start () {
		SetTimer();
	}

	private void SetTimer (){
		this.Invoke( "ActionProcess" , _timer );
	}

	private void ActionProcess (){
		this.gameObject.SetActive(false);
		DestroyImmediate( this.gameObject.GetComponent<FalseComponentTimer>() );
	}
}
