/*
 * Positions, rotates and sizes an NGUI texture on each fixed step so it points from the screen
 * centre toward a tracked character, and shows it only while that character is off screen.
 * SetCharacter binds the character and picks a texture. FixedUpdate then turns the world position
 * into centred NGUI units in the shared screenPosition, which the Convert methods read in order.
 */
using UnityEngine;

public class QuestArrowCharacter : MonoBehaviour
{
	public	CharacterManager	character;
	UITexture					arrowTexture;
	Vector3						screenPosition;
	float						nguiHeight;
	float						nguiWidth;
	
	public Texture2D[]			charTextures;
	
	int							color;
	
	public bool					debug = false;
	
	void Awake()
	{
		arrowTexture	=	gameObject.GetComponent<UITexture>();
		nguiHeight		=	GameObject.FindObjectOfType<UIRoot>().manualHeight;
		// Width is worked out once from the aspect ratio at Awake. For example, a manual height of
		// 640 on a 1280x720 screen gives about 1137.8.
		nguiWidth		=	nguiHeight * ( ( float)Screen.width / ( float)Screen.height );		
	}
	
	public void SetCharacter( CharacterManager cm, int _color, Camera _screen_camera )
	{
		color	=	_color;
		character		=	cm;
		cm.arrowCharacter	=	this;
		arrowTexture.mainTexture	=	charTextures[color];
	}
	public void SetBoss()
	{
		
	}
	public void SetBase( BaseManager bm, int _color, Camera _screen_camera )
	{
		
	}

	void FixedUpdate()
	{
		if( character != null && character.characterData.InvokeFlag && character.characterData.SubsistenceFlag )
		{
			if( character.characterData.ActiveFlag == false ||
				character.characterData.OnEvolutionFlag == true )
			{
				arrowTexture.enabled	=	false;
			}
			else
			{
				arrowTexture.enabled	=	true;
			}
			
			// Pixels are scaled into NGUI units and shifted so that (0,0) is the screen centre.
			// With the numbers above, pixel (1280,720) becomes about (568.9, 320).
			screenPosition	=	 Camera.main.WorldToScreenPoint( character.transform.position ) * ( nguiHeight / Screen.height ) - new Vector3( nguiWidth * 0.5f, nguiHeight * 0.5f, 0 );
	
			if( screenPosition.z < 0 )
			{
				// A point behind the camera projects mirrored, so the whole vector is flipped to
				// point the arrow the other way.
				screenPosition *= -1f;	
			}
			
			ConvertPosition();
			ConvertRotation();
			ConvertScale();
			if( debug )
			{
				Debug.Log( Camera.main.WorldToScreenPoint( character.transform.position ));
			}
		}
		else
		{
			arrowTexture.enabled	=	false;
		}
	}
	
	public void Attacked()
	{
	}
	
	public void Defeated()
	{
		arrowTexture.alpha	=	0f;
	}
	
	void ConvertPosition()
	{
		float	scale_x		=	Mathf.Abs( screenPosition.x * 2 ) / nguiWidth;
		float	scale_y		=	Mathf.Abs( screenPosition.y * 2 ) / nguiHeight;
		
		float	position_x	=	screenPosition.x;
		float	position_y	=	screenPosition.y;
		
		if( position_x > nguiWidth * 0.5f )
		{
			position_x		=	nguiWidth * 0.5f;
		}
		else
		if( position_x < nguiWidth * -0.5f )
		{
			position_x		=	nguiWidth * -0.5f;
		}
		
		if( position_y > nguiHeight * 0.5f )
		{
			position_y		=	nguiHeight * 0.5f;
		}
		else
		if( position_y < nguiHeight * -0.5f )
		{
			position_y		=	nguiHeight * -0.5f;
		}
		
		arrowTexture.transform.localPosition	=	new Vector3( position_x, position_y, 0f );

		// A scale over 1 means the target is past an edge. Height grows from 34 to 84 over the
		// first 20 percent beyond it; for example, a scale of 1.1 gives 0.5 and a height of 59.
		if( scale_x > 1f || scale_y > 1f )
		{
			float		scale_w		=	Mathf.Min( ( scale_x - 1f ) * 5, 1f );
			float		scale_h		=	Mathf.Min( ( scale_y - 1f ) * 5, 1f );
			int			scale_max	=	( int)( 50 * Mathf.Max( scale_w, scale_h ) ) + 34;
			
			arrowTexture.SetDimensions( 34, scale_max );
			
			arrowTexture.alpha		=	1f;
		}
		else
		{
			arrowTexture.alpha		=	0f;
		}
		
	}
	void ConvertRotation()
	{
		// Vector3.Angle is unsigned (0 to 180), so it is negated for targets on the right, giving
		// a clockwise turn from straight up.
		float	rot		=	Vector3.Angle( new Vector3( 0f, 1f, 0f ), screenPosition );
		
		if( screenPosition.x > 0f )
		{
			rot *= -1f;	
		}
		
		arrowTexture.transform.localRotation	=	Quaternion.Euler(0f, 0f, rot );
	}
	
	void ConvertScale()
	{
		arrowTexture.transform.localScale		=	Vector3.one;
	}
}
