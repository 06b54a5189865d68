/*
 * Clears all labels, then fills them in order from msgs; surplus messages are dropped and surplus
 * labels stay empty.
 */
using UnityEngine;

public class LabelSet : MonoBehaviour {
	public Label[] labels;

	public void SetLabels (string[] msgs) {
		int loopNumber = Mathf.Min(labels.Length, msgs.Length);
		for (int i=0; i<labels.Length; i++) {
			labels[i].text = string.Empty;
		}
		for (int i=0; i<loopNumber; i++) {
			labels[i].text = msgs[i];
		}
	}
}
