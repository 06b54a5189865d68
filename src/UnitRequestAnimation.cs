/*
 * Drives the "UniteRequest" clip. RepeatEnd rewinds it to 0.45 s and so loops it until Tap sets
 * end; Tap then jumps the clip to 0.9 s and asks the character manager to show the apply popup.
 */
using UnityEngine;

public class UnitRequestAnimation : MonoBehaviour
{	
	public CharacterButton cm;
	Animation Request;
	bool end;

	void Awake () {
		Request = gameObject.GetComponent<Animation>();
	}

	public void RepeatEnd() {
		if (!end) {
			Request["UniteRequest"].time = 0.45f;
		}
	}
	
	public void Tap() {
		end = true;
		Request["UniteRequest"].time = 0.9f;
		cm.characterManager.ShowApplyPopup();
	}
}
