/*
 * Moves this object to one of several preset local positions, chosen by which screen aspect range
 * contains the current width/height ratio.
 */
using UnityEngine;


public class UIReposition : UIResize {

	/// <summary>
	/// 画面サイズ別フラグ
	/// </summary>
	private int screenCase;
	

	[HideInInspector]
	public UIRepositionObject[] ro = new UIRepositionObject[2];
	
	
	
	protected override void Resize() {
		
		for ( int i=0; i<ro.Length; i++ ) {
			// Each range is [x, y), and the last match wins. For example, ranges (1.0,1.5) and
			// (1.5,2.0) with a ratio of 1.78 pick index 1. If nothing matches, the previous index
			// is kept, which is 0 at first.
			if ( screenRate >= ro[i].screen.x && screenRate < ro[i].screen.y ) {
				screenCase = i;
			}
		}
		gameObject.transform.localPosition = ro[ screenCase ].position;
		
	}

}

/// <summary>
/// UIに使う座標管理用オブジェクト.
/// </summary>
[System.Serializable]
public class UIRepositionObject {
	
	public Vector2 screen;
	public Vector3 position;
	
}
