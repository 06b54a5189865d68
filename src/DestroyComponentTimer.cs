/*
 * After _timer seconds, removes the component whose type name is given in _component, then removes
 * itself.
 */
using UnityEngine;

public class DestroyComponentTimer : MonoBehaviour {

	public float _timer;
	public string _component;

	void Start () {
		SetTimer();
	}

	private void SetTimer (){
		this.Invoke( "ActionProcess" , _timer );
	}

	private void ActionProcess (){
		DestroyImmediate( gameObject.GetComponent ( _component ) );
		DestroyImmediate( gameObject.GetComponent<DestroyComponentTimer>() );
	}
}
