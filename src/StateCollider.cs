/*
 * Stores only a collider array set in the inspector and defines no behaviour.
 */
using UnityEngine;

/// <summary>
/// トゥイーンと同じオブジェクトに付け、そのトゥイーングループのステートのときだけ有効にするコライダー
/// </summary>
public class StateCollider : MonoBehaviour
{
	public Collider[] stateColliders;
}
