/*
 * Tracks the screen's width-to-height ratio and calls the subclass's Resize whenever that ratio
 * changes, and once more at Start.
 */
using UnityEngine;

public abstract class UIResize : MonoBehaviour {

	private float _screenRate;

	protected float screenRate {
		get {
			return _screenRate;
		}
			
		set {
			if ( _screenRate != value ){
				_screenRate = value;
				Resize();
			}
		}
	}

	
	void Awake() {
		UIResizing();
	}
	
	private void Start() {
		Resize();
	}
	
	protected void UIResizing() {
		screenRate = (float)Screen.width / (float)Screen.height;
	}
	
	abstract protected void Resize();

}
