/*
 * Searches up to nine levels of children for a transform whose name contains head or Head, then
 * moves this object vertically so that bone sits at height zero in its parent's space, counting
 * local positions only.
 */
using UnityEngine;

public class MonsterHead : MonoBehaviour {
	public Transform head;

	/// <summary>
	/// The search is depth-first and each match overwrites the one before, so the last match in
	/// child order wins.
	/// </summary>
	void Start () {
		foreach (Transform t in transform) {
			if (t.name.Contains("head") || t.name.Contains("Head")) {
				head = t;
			}

			foreach (Transform t2 in t) {
				if (t2.name.Contains("head") || t2.name.Contains("Head")) {
					head = t2;
				}

				foreach (Transform t3 in t2) {
					if (t3.name.Contains("head") || t3.name.Contains("Head")) {
						head = t3;
					}

					foreach (Transform t4 in t3) {
						if (t4.name.Contains("head") || t4.name.Contains("Head")) {
							head = t4;
						}

						foreach (Transform t5 in t4) {
							if (t5.name.Contains("head") || t5.name.Contains("Head")) {
								head = t5;
							}

							foreach (Transform t6 in t5) {
								if (t6.name.Contains("head") || t6.name.Contains("Head")) {
									head = t6;
								}

								foreach (Transform t7 in t6) {
									if (t7.name.Contains("head") || t7.name.Contains("Head")) {
										head = t7;
									}

									foreach (Transform t8 in t7) {
										if (t8.name.Contains("head") || t8.name.Contains("Head")) {
											head = t8;
										}

										foreach (Transform t9 in t8) {
											if (t9.name.Contains("head") || t9.name.Contains("Head")) {
												head = t9;
											}
										}
									}
								}
							}
						}					
					}
				}
			}
		}

		if (head != null) {
			Reposition();
		}
	}

	void Reposition () {
		Transform t = head;
		Vector3 vec = head.localPosition;
		// Sums local offsets from the bone up to and including this transform, ignoring rotation
		// and scale.
		while (t != transform) {
			t = t.parent;
			vec = vec + t.localPosition;
		}
		
		// Example: this object at y 1 with bone offsets 0.5 and 0.8 sums to 2.3, so y becomes -1.3
		// and cancels the bone's 1.3.
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - vec.y, transform.localPosition.z);
	}
}
