/*
 * Shows the gold cost in red and the deactive button when it exceeds the owned gold, otherwise in
 * white with the active button; either button may be null.
 */
using UnityEngine;

public class GoldInfomation : MonoBehaviour {
	public GameObject deactiveBtn;
	public GameObject activeBtn;

	public IntLabel ownGold = new IntLabel("", "0");
	public IntLabel needGold = new IntLabel("", "-");

	public void SetneedGold (int gold) {
		this.needGold.num = gold;
		// Equal amounts count as affordable: owning 100 with a cost of 100 shows the active
		// button.
		if (gold > this.ownGold.num) {
			needGold.label.color = Constants.LABEL_COLOR_RED;
			if (deactiveBtn != null) {
				deactiveBtn.SetActive(true);
			}
			if (activeBtn != null) {
				activeBtn.SetActive(false);
			}
		} else {
			needGold.label.color = Constants.LABEL_COLOR_WHITE;
			if (deactiveBtn != null) {
				deactiveBtn.SetActive(false);
			}
			if (activeBtn != null) {
				activeBtn.SetActive(true);
			}
		}
	}
}
