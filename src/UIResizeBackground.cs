/*
 * Scales a texture to cover the screen in NGUI units, fitting height on screens up to 3:2 and
 * width on wider ones, and moves an optional child in proportion.
 */
using UnityEngine;

public class UIResizeBackground : UIResize {

	public UIRoot	uiRoot;
	private UITexture	texture;
	public GameObject childObject;
	
	private float	textureRate;
	private float nguiRate;
	
	private Vector3	childPos;
	private float	textureW;
	
	//iPad位置調整用
	public Vector3	ipadVector = Vector3.zero;
	
	void Awake()
	{
		texture = gameObject.GetComponent<UITexture>();
		textureW = texture.drawingDimensions.z - texture.drawingDimensions.x ;
		// Width over height of the texture, measured once from its starting drawn size.
		textureRate = ( texture.drawingDimensions.z - texture.drawingDimensions.x ) / ( texture.drawingDimensions.w - texture.drawingDimensions.y );
		if( childObject != null ) {
			childPos = childObject.transform.localPosition;
		}
		UIResizing();
	}
	
	protected override void Resize() {
		
		nguiRate = (float)uiRoot.manualHeight / (float)Screen.height;
		float nguiH = 1;
		float nguiW = 1;
		// A 4:3 screen (1.33) takes this branch; a 16:9 screen (1.78) takes the other.
		if( screenRate <= 1.5 )
		{
			nguiH = Screen.height * nguiRate;
			nguiW = nguiH * textureRate;
			texture.SetDimensions( (int)nguiW + 5, (int)nguiH + 5 );
			texture.transform.localPosition = ipadVector * ( 1.5f - screenRate ) * 5f;
		}
		else
		{
			nguiW = Screen.width * nguiRate;
			nguiH = nguiW * (1f/textureRate);
			texture.SetDimensions( (int)nguiW + 5, (int)nguiH + 5 );
			texture.transform.localPosition = Vector3.zero;
		}
		if( childObject != null ) {
			// The child's starting offset scales by how much the texture's width grew from its
			// original width.
			childObject.transform.localPosition = childPos * ( nguiW / textureW ) ;
		}
	}
}
