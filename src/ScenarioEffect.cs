/*
 * Hides this object at Start, shows it after active_true_timer and hides it after
 * active_false_timer. Both calls are always scheduled, so whichever fires later sets the final
 * state.
 */
using UnityEngine;

public class ScenarioEffect : MonoBehaviour {
	
	public float active_true_timer = 0f;
	public float active_false_timer = 0f;
	
	void Start() {
		gameObject.SetActive(false);

		Invoke("SetActiveTrueTimer", active_true_timer);
		Invoke("SetActiveFalseTimer", active_false_timer);
		
	}
	
	public void SetActiveTrueTimer() {
		gameObject.SetActive(true);
	}
	
	public void SetActiveFalseTimer() {
		gameObject.SetActive(false);
	}
	
	public void CancelSetTimer() {
		CancelInvoke("SetActiveTrueTimer");
		CancelInvoke("SetActiveFalseTimer");
	}
	
}
