/*
 * Changes the camera's field of view at a constant rate between startTime and endTime, with Update
 * doing the work while timeFlag is set.
 */
using UnityEngine;

public class ScenarioCamera : MonoBehaviour {

	public float startTime = 0f;
	public float endTime = 0.5f;
	public float sliderTime = 1.0f;
	public float sliderFromParams = 30.0f;
	public float sliderToParams = 10f;

	private float testTime = 0.0f;
	private bool timeFlag = false;
	

	
	void Start() {
		Invoke("ChangeFlagTrue", startTime);
		Invoke("ChangeFragFalse", endTime);
	}
	
	void Update() {
		if(timeFlag) ChangeFieldOfView();
	} 
	
	private void ChangeFieldOfView() {
		
		// Rate in degrees per second. The defaults give (10 - 30) / 1 = -20, so over the 0.5 s
		// window the view narrows by 10. The rate is added to the current value, not counted from
		// sliderFromParams.
		testTime = (sliderToParams - sliderFromParams) / sliderTime;
		camera.fieldOfView += testTime * Time.deltaTime;
		
	}
	
	private void ChangeFlagTrue() {
		timeFlag = true;
	}

	private void ChangeFragFalse() {
		timeFlag = false;
	}
	
	public void CancelSetTimer() {
		CancelInvoke("ChangeFlagTrue");
		CancelInvoke("ChangeFragFalse");
		// Clearing the flag also stops a change that is already under way.
		timeFlag = false;
	}
}
