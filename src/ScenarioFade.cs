/*
 * Places and scales this NGUI widget, keeps it hidden until _set_active_true_timer elapses, then
 * shows it at full alpha.
 */
using UnityEngine;

public class ScenarioFade : MonoBehaviour {
	
	private GameObject go_target_camera;
	
	public Vector3 _s_fade_position = new Vector3( 0f, 0f, 0f);
	public Vector3 _s_fade_scale = new Vector3(2.0f, 1.0f, 0f);
	
	public float _set_active_true_timer = 0f;
	public float _set_active_false_timer = 0f;
	
	void Start() {
		// Hidden before placement, so it is not drawn at its old transform while waiting for the
		// delay.
		gameObject.SetActive(false);
		
		gameObject.transform.localPosition = _s_fade_position;
		gameObject.transform.localScale = _s_fade_scale;
		
		if(0f < _set_active_true_timer) {
			Invoke("SetActiveTrueTimer", _set_active_true_timer);
		}else{
			// A zero or negative delay shows the widget within this same Start call.
			SetActiveTrueTimer();
		}
		
		// A negative value skips scheduling the second call.
		if(0f <= _set_active_false_timer)	{
			Invoke("SetActiveFalseTimer", _set_active_false_timer);
		}
	}
	
	public void SetActiveTrueTimer() {
		// Requires a UIWidget on this object; alpha is reset to opaque before the widget is shown.
		gameObject.GetComponent<UIWidget>().alpha = 1.0f;
		gameObject.SetActive(true);
	}
	
	public void SetActiveFalseTimer() {
	}
	
	public void CancelSetTimer() {
		CancelInvoke("SetActiveTrueTimer");
		CancelInvoke("SetActiveFalseTimer");
	}
}
