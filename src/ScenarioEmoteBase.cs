/*
 * Shifts this object by _default_position, hides it, shows and hides it on two timers, and turns
 * it every frame to face the object named "CameraOperator".
 */
using UnityEngine;

public class ScenarioEmoteBase : MonoBehaviour {

	private GameObject go_target_camera;
	private Vector3 _my_pos;
	
	public Vector3 _default_position;
	public float _set_active_true_timer = 0f;
	public float _set_active_false_timer = 0f;
	
	void Start() {
	
		// Found by name only once, but Update uses it every frame, so the scene needs an object
		// with exactly this name.
		go_target_camera = GameObject.Find("CameraOperator");
		
		_my_pos = gameObject.transform.localPosition;
		// Adds the offset to the position placed in the scene; for example, (0,1,0) plus (0,0.5,0)
		// gives (0,1.5,0).
		_my_pos.x += _default_position.x;
		_my_pos.y += _default_position.y;
		_my_pos.z += _default_position.z;
		gameObject.transform.localPosition = _my_pos;
	
		gameObject.SetActive(false);
		
		Invoke("SetActiveTrueTimer", _set_active_true_timer);
		// Both timers always run, so the later one decides whether the emote ends up shown or
		// hidden.
		Invoke("SetActiveFalseTimer", _set_active_false_timer);
			
}
	
	void Update() {
		LookAtCamera();
	}
	
	public void SetActiveTrueTimer() {
		gameObject.SetActive(true);
	}
	
	public void SetActiveFalseTimer() {
		gameObject.SetActive(false);
	}
		
	private void LookAtCamera() {
		gameObject.transform.LookAt(go_target_camera.transform);
	}	

	
	public void CancelSetTimer() {
		CancelInvoke("SetActiveTrueTimer");
		CancelInvoke("SetActiveFalseTimer");
	}
}
