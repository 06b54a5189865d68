/*
 * Moves the object with an NGUI TweenPosition from its local position at Start to _toPos. When the
 * tween finishes, the tween and this component are removed, which leaves the object at the end
 * point.
 */
using UnityEngine;

/// <summary>
/// Custom tween position.
/// </summary>
public class CustomTweenPosition : MonoBehaviour
{
	// 移動開始位置
	private Vector3 _fromPos;
	// 移動終了時の位置
	public Vector3 _toPos;
	// 移動速度
	public float _duration;
	// 待機時間
	public float _delay;

	void Start () {
		_fromPos = this.transform.localPosition;
		SetTweenPosition();
	}

	private void SetTweenPosition (){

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
		// The tween is removed immediately, while this component is removed at the end of the
		// frame.
		DestroyImmediate (this.gameObject.GetComponent<TweenPosition>());
		Destroy(this.gameObject.GetComponent<CustomTweenPosition>());
	}
}
