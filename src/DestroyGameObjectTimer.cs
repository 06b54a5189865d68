/*
 * Destroys its object once SetTimer is called and the given seconds pass.
 */
using UnityEngine;

public class DestroyGameObjectTimer : MonoBehaviour {

	public void SetTimer (float _timer){
		this.Invoke( "ActionProcess" , _timer );
	}
	
	private void ActionProcess (){
		DestroyImmediate( gameObject );
	}
}
