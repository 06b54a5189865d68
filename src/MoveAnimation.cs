/*
 * Moves this object in a straight line from start to end over animationtime seconds, with one of
 * three setup methods choosing the endpoints. The attack variants pull both ends one unit toward
 * each other along the path. The damage-label variant shifts both ends by a fixed offset. When the
 * move ends, an object that carries a DamageLabel destroys itself.
 */
using UnityEngine;

public class MoveAnimation : MonoBehaviour {

	private Vector3 start;
	private Vector3 end;
	private float spring;
	private float time;
	private float animationtime=0.2f;
	
	public void SetMoveAnimationByLongAttack( Vector3 _start , Vector3 _end , float _animationtime){
		start = _start + ( _end - _start ).normalized ;
		end = _end - ( _end - _start ).normalized ;
		spring = 1.0f;
		animationtime = _animationtime;
	}
	public void SetMoveAnimationByShortAttack( Vector3 _start , Vector3 _end , float _animationtime){
		start = _start + ( _end - _start ).normalized;
		end = _end - ( _end - _start ).normalized ;
		spring = 1.0f;
		animationtime = _animationtime;
	}
	public void SetMoveAnimationByDamageLabel ( Vector3 _start , Vector3 _end , float _animationtime)
	{
		Vector3 offset = new Vector3( 0.1f,  2.4f , -1.5f);
		start = _start + offset;
		end = _end + offset;
		spring = 1.1f;
		animationtime = _animationtime;
	}

	// Update is called once per frame
	void Update() {
		// animationtime doubles as the running flag and is zeroed once time passes it. Progress is
		// time / animationtime: 0.1 s into a 0.2 s move puts the object halfway, and the last
		// frame can land slightly past end.
		if(animationtime != 0){
		time += Time.deltaTime ;

			this.transform.position = start + ( end - start ) * ( time / animationtime) ;
	
			if(time > animationtime){
				animationtime = 0;
			}
		} else {
			// ダメージラベルが対象だった場合は消す
			DamageLabel dl = gameObject.GetComponent<DamageLabel>();
			if (dl != null)
				GameObject.Destroy(this.gameObject);
		}
	}
}
