/*
 * Moves a guide object, with an optional finger child, using NGUI TweenPosition. SetGameObjects
 * tweens in world space between two objects and re-tweens when finished, swapping the ends once
 * SetLoop has been called. It destroys the guide when either end is missing or inactive.
 * SetLoop(Vector3) instead repeats one local move.
 */
using UnityEngine;

public class TutorialGuide : MonoBehaviour {
    public GameObject finger;

	void Update () {
		if (is3d) {
			// In 3D mode the guide copies the main camera's rotation every frame, so it always
			// faces the camera.
			transform.rotation = Camera.main.transform.rotation;
		}
	}

	GameObject go_start;
	GameObject go_end;
    bool is3d = false;
	public void SetGameObjects(GameObject _go_start, GameObject _go_end, bool autoMove, bool showFinger = true){
        is3d = true;
		go_start = _go_start;
		go_end = _go_end;

		transform.position = go_start.transform.position;

		TweenPosition tp = gameObject.AddComponent<TweenPosition>();
		tp.from = go_start.transform.position;
		tp.to = go_end.transform.position;
		tp.delay = 1.0f;
		// The speed is three units per second with a one-second minimum; a 6-unit trip takes 2 s,
		// and a 1.5-unit trip takes 1 s.
		tp.duration = Mathf.Max((tp.from - tp.to).magnitude / 3.0f, 1.0f);
		EventDelegate.Set(tp.onFinished, new EventDelegate.Callback(onFinishTweenPosition));

        if (!showFinger) {
            finger.SetActive(false);
        }
	}

	bool loop = false;
	/// <summary>
	/// This only changes the SetGameObjects path, which swaps ends on each finish once this flag is
	/// set.
	/// </summary>
	public void SetLoop() {
		loop = true;
	}

	#region 追加

	Vector3 from;
	Vector3 to;
	public void SetLoop(Vector3 _to)
	{
        is3d = false;

		from = transform.localPosition;
		to = transform.localPosition + _to;

		TweenPosition tp = gameObject.AddComponent<TweenPosition>();
		tp.from = from;
		tp.to = to; 
		tp.delay = 1.0f;
		tp.duration = 2.0f;
		EventDelegate.Set(tp.onFinished, new EventDelegate.Callback(onFinishTweenPositionLoop));
	}

	#endregion

	public void onFinishTweenPosition () {

		if (loop) {
			GameObject tmp = go_start;
			go_start = go_end;
			go_end = tmp;
		}

		// The finished tween is removed before SetGameObjects adds a new one, so only one
		// TweenPosition stays on the object.
		Destroy (gameObject.GetComponent<TweenPosition>());

		if (go_start == null || go_start.activeSelf == false || go_end == null || go_end.activeSelf == false) {
			GameObject.Destroy(gameObject);
		} else {
			SetGameObjects (go_start, go_end, false);
		}
	}

	#region 追加

	public void onFinishTweenPositionLoop(){
		
		Destroy (gameObject.GetComponent<TweenPosition>());

		// Snapping back to from makes each cycle replay the same one-way move instead of
		// reversing.
		gameObject.transform.localPosition = from;

		TweenPosition tp = gameObject.AddComponent<TweenPosition>();
		tp.from = from;
		tp.to = to; 
		tp.delay = 1.0f;
		tp.duration = 2.0f;
		EventDelegate.Set(tp.onFinished, new EventDelegate.Callback(onFinishTweenPositionLoop));
	}

	#endregion
}
