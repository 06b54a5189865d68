/*
 * Each frame, keeps this object centred between two transforms, facing the second, with its Z
 * scale equal to their distance. It destroys itself once either transform is gone.
 */
using UnityEngine;

/// <summary>
/// クエスト中、進化できる2体のキャラを結ぶライン
/// </summary>
public class EvolutionEnableLine : MonoBehaviour
{
	Transform from;
	Transform to;

	public void SetTrackingTarget(Transform _from, Transform _to)
	{
		from = _from;
		to = _to;
		// The direct call places the line before the first frame is drawn.
		LateUpdate();
	}

	void LateUpdate()
	{
		if (from == null || to == null)
		{
			Destroy(gameObject);
			return;
		}
		transform.position = (from.position + to.position) / 2f;
		transform.LookAt(to.position);
		Vector3 scale = transform.localScale;
		scale.z = Vector3.Distance(from.position, to.position);
		transform.localScale = scale;
	}
}
