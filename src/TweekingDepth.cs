/*
 * Puts its object on the TouchEffect layer when it starts.
 */
using UnityEngine;

public class TweekingDepth : MonoBehaviour
{
	void Start () 
	{
		gameObject.layer = LayerMask.NameToLayer("TouchEffect");
	}
}
