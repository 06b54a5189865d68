/*
 * Uses the same range selection as the position variant but sets local scale. The last entry whose
 * [screen.x, screen.y) range holds the aspect ratio wins, and with no match the previous index
 * stays, which is 0 at first.
 */
using UnityEngine;

public class UIRescale :UIResize {
	
	/// <summary>
	/// 画面サイズ別フラグ
	/// </summary>
	private int screenCase;
	
	
	[SerializeField]
	[HideInInspector]
	public UIRescaleObject[] ro = new UIRescaleObject[2];
	
	
	protected override void Resize() {
		
		for ( int i=0; i<ro.Length; i++ ) {
			if ( screenRate >= ro[i].screen.x && screenRate < ro[i].screen.y ) {
				screenCase = i;
			}
		}
		gameObject.transform.localScale = ro[ screenCase ].scale;
		
	}
	
}

/// <summary>
/// UIに使う座標管理用オブジェクト.
/// </summary>
[System.Serializable]
public class UIRescaleObject {
	
	public Vector2 screen;
	public Vector3 scale;
	
}
