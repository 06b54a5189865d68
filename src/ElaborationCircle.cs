/*
 * Holds inspector references to the circle's texture, animation and particles; it has no behaviour
 * of its own.
 */
using UnityEngine;

/// <summary>
/// 強化演出で回る素材モンスターの輪
/// </summary>
public class ElaborationCircle : MonoBehaviour
{
	public UITexture texture;
	public Animation circleAnimation;
	public GameObject particles;
}
