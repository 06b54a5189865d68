/*
 * Keeps the accessory icon animation in step with the object: enabling sets the Animator bool
 * "Enable", and disabling clears it and rewinds the child's "IconAccessoryAni" clip to 0.
 */
using UnityEngine;

public class IconAccessoryAnimation : MonoBehaviour {
    void OnDisable() {
	    transform.FindChild("Icon_Accessory").GetComponent<Animation>()["IconAccessoryAni"].time = 0;
	    gameObject.GetComponent<Animator>().SetBool("Enable", false);
	}

	void OnEnable() {
		gameObject.GetComponent<Animator>().SetBool("Enable", true);
	}
}
