/*
 * Tweens the object with NGUI from _fromPos to _toPos and deactivates it when the tween finishes.
 * SetTweenPosition is public, and each call adds another TweenPosition.
 */
using UnityEngine;

public class CustomTweenPositionFalseObject : MonoBehaviour {

	//プレイヤーの動き開始位置のPosition
	public Vector3  _fromPos;
	//プレイヤーの動き終了位置のPosition
	public Vector3 _toPos;
	public float _duration;
	public float _delay;

	void Start () {
		SetTweenPosition();
	}

	public void SetTweenPosition (){
		TweenPosition tw = gameObject.AddComponent<TweenPosition>();
		tw.from = _fromPos;
		tw.to = _toPos;
		tw.duration = _duration;
		tw.delay = _delay;
		// 初期位置移動
		tw.value = _fromPos;

		TweenPosition TweenPos = TweenPosition.Begin ( gameObject , _duration , _toPos );
		EventDelegate.Set(TweenPos.onFinished, new EventDelegate.Callback(onFinishTweenPosition));
	}

	public void onFinishTweenPosition(){
		gameObject.SetActive(false);
	}
}
