/*
 * Pairs a game object with its state number, and a tweener with its colliders and saved starting
 * delay.
 */
using UnityEngine;

[System.Serializable]
public class StateObject
{
	public GameObject stateObject;
	public int stateNum;
}

public class TweenObject
{
	public StateCollider colliders;
	public UITweener tweenObject;
	public float delay;
	public TweenObject()
	{

	}

	public TweenObject(UITweener tween)
	{
		tweenObject = tween;
		delay = tween.delay;		
		colliders = tweenObject.GetComponent<StateCollider>();
	}
}
