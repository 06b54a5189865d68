/*
 * Shows a row of page indicator dots, one per page, with a focus marker on the current page.
 * SetPageNum sets the page count, which rebuilds the dots only when it changes, then sets the
 * page, which refreshes focus only when it changes. Pages are 1-based, so page n focuses dot n-1.
 */
using UnityEngine;

public class IndicatorSet : MonoBehaviour {
	public GameObject indicator;
	private GameObject[] childs;

	private int _maximum = 0;
	private int maximum {
		get {
			return _maximum;
		}
		set {
			if (value != _maximum) {
				_maximum = value;
				SetIndicator();
				SetFocus();
			}
		}
	}
	private int _present = -1;
	public int present {
		get {
			return _present;
		}
		set {
			if (value != _present) {
				_present = value;
				SetFocus();
			}
		}
	}

	public void SetPageNum (int i, int max) {
		maximum = max;
		// Page 0 wraps to the last page: SetPageNum(0, 5) focuses the fifth dot.
		if (i == 0) {
			i = maximum;
		}
		present = i;
	}

	public void SetFocus () {
		// A present outside 1 to maximum leaves every dot unfocused.
		for (int i=0; i<maximum; i++) {
			if (i == present-1) {
				childs[i].transform.FindChild("Focus").gameObject.SetActive(true);
			} else {
				childs[i].transform.FindChild("Focus").gameObject.SetActive(false);
			}
		}
	}

	private void SetIndicator () {
		int depth = 0;
		if (this.gameObject.GetComponent<UIWidget>() != null) {
			depth = this.gameObject.GetComponent<UIWidget>().depth;
		}
		
		if (childs != null) {
			for (int cnt=0; cnt<childs.Length; cnt++) {
				Destroy(childs[cnt]);
			}
		}
		childs = new GameObject[maximum];
		
		// The row is centred on this transform with 30-unit spacing: with 4 dots the offset is
		// 2.5, giving x values of -45, -15, 15 and 45.
		float offset = (maximum+1) / 2f;
		for (int cnt=0; cnt<maximum; cnt++) {
			childs[cnt] = UIUtils.MakeChildCell(this.indicator, this.transform);
			childs[cnt].layer = this.gameObject.layer;
			// Dots draw one depth above this widget and their focus markers two above, so the
			// focus marker sits on top.
			childs[cnt].GetComponent<UIWidget>().depth = depth + 1;
			childs[cnt].transform.localPosition = (cnt+1 - offset) * (new Vector3(30, 0, 0));
			GameObject focus = childs[cnt].transform.FindChild("Focus").gameObject;
			focus.SetActive(false);
			focus.layer = this.gameObject.layer;
			focus.GetComponent<UIWidget>().depth = depth + 2;
		}
	}
}
