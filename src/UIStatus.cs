/*
 * Base for views that display one UIData through SetData.
 */
using UnityEngine;


public abstract class UIStatus : MonoBehaviour {
	public abstract void SetData(UIData data);
}
