/*
 * Keeps this object inactive until active_true_timer elapses, or activates it at once when that
 * value is zero or less. It then deactivates the object after active_false_timer if that is
 * positive, and CancelSetTimer drops both pending calls.
 */
using UnityEngine;

public class ScenarioAudio : MonoBehaviour {
	
	public float active_true_timer = 0f;
	public float active_false_timer = 0f;
	
	void Awake() {
		gameObject.SetActive(false);
		if(0f < active_true_timer) {
			Invoke("SetActiveTrueTimer", active_true_timer);
		}else{
			SetActiveTrueTimer();
		}		
		if(0f < active_false_timer)	Invoke("SetActiveFalseTimer", active_false_timer);
		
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
	
	public void SetBgmLoop(){
		audio.loop = true;
	}
}
