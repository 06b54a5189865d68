/*
 * Positions this object by aspect ratio. Below ro[0].screen it uses ro[0], at or above
 * ro[1].screen it uses ro[1], and in between it blends the two linearly.
 */
using UnityEngine;

public class UIRepositionLinear : UIResize {

	
	[HideInInspector]
	public UIRepositionLinearObject[] ro = new UIRepositionLinearObject[2];
	
	protected override void Resize() {
		
		if( screenRate < ro[0].screen )
		{
			gameObject.transform.localPosition = ro[0].position;
		}
		else if( screenRate >= ro[1].screen )
		{
			gameObject.transform.localPosition = ro[1].position;
		}
		else
		{
			// Reached only when ro[0].screen <= ratio < ro[1].screen, so the divisor is positive.
			// For example, screens 1.33 and 1.78 with a ratio of 1.555 give a progress of 0.5, the
			// midpoint.
			float progress = (screenRate - ro[0].screen) / (ro[1].screen - ro[0].screen);
			gameObject.transform.localPosition = ( ro[1].position - ro[0].position ) * progress + ro[0].position;
			
		}
		
	}
	
}

/// <summary>
/// UIに使う座標管理用オブジェクト.
/// </summary>
[System.Serializable]
public class UIRepositionLinearObject {
	
	public float screen;
	public Vector3 position;
	
}
