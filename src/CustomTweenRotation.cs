/*
 * Turns the object with an NGUI TweenRotation to _toRo. When _delay ends, the start angle is
 * reread so that turning during the delay counts. After delay plus duration, for example 1 + 2 = 3
 * s, the tween and this component are removed.
 */
using UnityEngine;

public class CustomTweenRotation : MonoBehaviour {

	//プレイヤーの動き終了位置のRotation
	public Vector3 _toRo;
	
	public float _duration;
	public float _delay;
	private float _timer;

	private TweenRotation tweenRo;

	void Start () {
		SetTweenRotation();
	}

	public void SetTweenRotation (){
		tweenRo = gameObject.AddComponent<TweenRotation>();
		tweenRo.from = base.transform.eulerAngles;
		tweenRo.to = _toRo;
		tweenRo.duration = _duration;
		tweenRo.delay = _delay;
		_timer = _duration + _delay;
		this.Invoke("Rerotation",_delay);
		this.Invoke( "ActionProcess" , _timer );
	}

	private void Rerotation(){
		tweenRo.from =  transform.eulerAngles;
	}

	private void ActionProcess (){
		DestroyImmediate(tweenRo);
		DestroyImmediate( this );
	}
}
