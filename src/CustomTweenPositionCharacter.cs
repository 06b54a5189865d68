/*
 * Moves a character in world space from where it starts to _toPos, in a straight line over
 * _duration after _delay, facing along the path with the "move" animation. A click ends the move
 * at once. When a CharacterManager is set, the character is selected and the navigator line toward
 * navi_target is redrawn each frame. At the end it can advance the speech, snaps rotation if
 * skipped, plays idle and removes itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Custom tween position character.
/// </summary>
public class CustomTweenPositionCharacter : MonoBehaviour {

	public CharacterManager cm;
	public GameObject navi_target;
	
	// 移動終了時の位置
	public Vector3 _toPos;
	// 移動速度
	public float _duration;
	// 待機時間
	public float _delay;
	public bool sendEvent;

	private bool isSkip;
	public bool canSkip = true;
	// Use this for initialization
	IEnumerator Start () {
		Vector3 _fromPos = this.transform.position;
		CharacterNavigator navi = null;

		if(cm != null) {
			cm.SingleSelect ();
			navi = cm.characterOptions.go_character_navigator.GetComponent<CharacterNavigator>();
			navi.LineTutorial (cm);
		}
		animation.Play("move");
		float time = 0;
		Vector3 arrowEnd = Vector3.zero;
		while(time < _duration + _delay){
			// Setting time to the end makes the next pass place the character at _toPos and leave
			// the loop.
			if(Input.GetMouseButtonDown(0) && canSkip){
				isSkip = true;
				time = _duration + _delay;
			}
			time += Time.deltaTime;
			yield return new WaitForEndOfFrame();
			if(time > _delay){
				// With a delay of 1, a duration of 2 and a time of 2, the fraction is 0.5, which
				// is halfway; a duration of 0 jumps straight to the end.
				this.transform.position = _fromPos + (_toPos - _fromPos) * (_duration > 0 ? Mathf.Clamp01((time - _delay) / _duration) : 1f);
				this.transform.forward = _toPos - _fromPos;
			}

			if(navi != null) {
				navi.ReSet ();
				navi.LineTutorial (cm);
				List<Vector3> moves = new List<Vector3>();
				if(navi_target != null) {
					arrowEnd = navi_target.transform.position;
				}
				// The line starts 10% of the way from the character to the arrow end; the arrow
				// end stays at the origin without navi_target.
				moves.Add (this.transform.position*0.9f + arrowEnd*0.1f);
				moves.Add (arrowEnd);
				//箱に近づいたらナビは消す処理
				if((this.transform.position - arrowEnd).magnitude > 0.2f) navi.SetLine (moves);
			}

		}
		onFinishTweenPosition();
	}
	
	public void onFinishTweenPosition(){

		if(sendEvent){
			ComponentQuestSpeak component = FindObjectOfType<ComponentQuestSpeak>();
			component.TwoEndFlagTrueAndNextRead();
		}

		//消えるときにコンポーネント送る
		CustomTweenRotation rotationEnd = this.gameObject.GetComponent<CustomTweenRotation>();
		// After a skip, the rotation tween is replaced by its final angle so the character does
		// not keep turning.
		if(rotationEnd != null && isSkip){
			this.transform.localRotation = Quaternion.Euler( rotationEnd._toRo );
			Destroy (rotationEnd);
		}
		animation.Play("idle");
		if(cm != null) {
			cm.Deselect ();
			cm.characterOptions.go_character_navigator.GetComponent<CharacterNavigator>().ReSet ();
		}
		DestroyImmediate (this);
	}
}
