/*
 * Sizes a tutorial image panel to the screen aspect ratio and, when either spelling of the OK
 * button is pressed, attaches a timer that removes the panel after one second.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialImages : UIResize {
	static Dictionary<string, int> buttons = new Dictionary<string, int>(){
		{ "Btn_Ok", 0 },
		{ "Btn_OK", 0 },		// 通常通りの表示
	};


	void OnButtonL(GameObject btn) {
		switch (btn.name) {
		case "Btn_Ok":
		case "Btn_OK": {
			gameObject.AddComponent<DestroyGameObjectTimer>().SetTimer(1.0f);
		} break;
		}
	}

	protected override void Resize() {
		if (screenRate < 1.4f) {
			transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
		} else if (screenRate >= 1.5f) {
			transform.localScale = Vector3.one;
		} else {
			// Between ratios 1.4 and 1.5 the scale blends linearly from 0.85 to 1; a ratio of 1.45
			// gives rate 0.5 and a scale of 0.925.
			float rate = (screenRate - 1.4f) / 0.1f;
			transform.localScale = new Vector3(0.15f, 0.15f, 0.15f) * rate + new Vector3(0.85f, 0.85f, 0.85f);
		}
	}
}
