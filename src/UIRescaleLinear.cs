/*
 * Scales this object by aspect ratio. It holds ro[0].scale below ro[0].screen and ro[1].scale from
 * ro[1].screen upward, and blends linearly in between.
 */
using UnityEngine;

public class UIRescaleLinear :UIResize {
	
	[SerializeField]
	[HideInInspector]
	public UIRescaleLinearObject[] ro = new UIRescaleLinearObject[2];
	
	
	protected override void Resize() {
		
		if( screenRate < ro[0].screen )
		{
			gameObject.transform.localScale = ro[0].scale;
		}
		else if( screenRate >= ro[1].screen )
		{
			gameObject.transform.localScale = ro[1].scale;
		}
		else
		{
			// Reached only when ro[0].screen <= ratio < ro[1].screen; for example, thresholds 1.25
			// and 1.75 with a ratio of 1.5 give a progress of 0.5.
			float progress = ( screenRate - ro[0].screen) / (ro[1].screen - ro[0].screen);
			gameObject.transform.localScale = ( ro[1].scale - ro[0].scale ) * progress + ro[0].scale;
			
		}
		
	}
	
}

/// <summary>
/// UIに使う座標管理用オブジェクト.
/// </summary>
[System.Serializable]
public class UIRescaleLinearObject {
	
	/// <summary>
	/// These defaults give each new entry a 1.25 threshold and a uniform 0.85 scale.
	/// </summary>
	public float screen = 1.25f;
	public Vector3 scale = new Vector3( 0.85f, 0.85f, 0.85f );
	
}
