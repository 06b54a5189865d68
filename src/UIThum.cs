/*
 * Base for grid thumbnails that place themselves by list index. Setting listId renames the object,
 * and the first set only also works out its cell within a page and its local position. SetPage
 * then moves listId by whole pages while keeping that cell. The sort animation calls the
 * subclass's LoadData between its forward and reverse play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public abstract class UIThum : MonoBehaviour
{

	UIStateScene _eventTarget;
	[HideInInspector]
	public UIThumGrid grid;


	int _listId;

	/// <summary>
	/// Cell index within one page. It stays -1 until the first listId set computes it.
	/// </summary>
	int pageListId = -1;

	[HideInInspector]
	public bool hideFlag = true;

	public TweenScale clickAnimation;

	public TweenRotation sortAnimation;

	UIData tempData;

	public BlinkObjects topRightBlink;

	public BlinkObjects sortBlink;
	public BlinkObjects blockBlink;

	public UIStateScene eventTarget {
		get {
			if(_eventTarget == null) {
				_eventTarget = FindObjectOfType<UIStateScene>();
			}
			return _eventTarget;
		}
		set {
			_eventTarget = value;
		}
	}
	public void ShowThum(){
		hideFlag = false;
		gameObject.GetComponent<UIWidget>().alpha = 1;
	}
	public void HideThum(){
		hideFlag = true;
		gameObject.GetComponent<UIWidget>().alpha = 0;
	}
	public int listId
	{
		get
		{
			return _listId;
		}
		set
		{
			_listId = value;
			gameObject.name = "Thum " + value;
			if (pageListId == -1) {
				GetPosition(value);
			}
		}
	}

	void GetPosition(int value)
	{
		// Example with 3 columns and 2 rows: value 7 gives cell 1, so posX = 1 - 1 = 0 and posY =
		// 0 - 0.5 = -0.5, which centres the grid on the origin. Negative values are first raised
		// by whole pages.
		while (value < 0) {
			value += grid.cellWidth * grid.cellHeight;
		}
		pageListId = value % (grid.cellWidth * grid.cellHeight);
		float posX = pageListId % grid.cellWidth - (grid.cellWidth - 1) / 2.0f;
		float posY = pageListId / grid.cellWidth - (grid.cellHeight - 1)/ 2.0f;
		transform.localPosition = new Vector3 (posX * grid.cellSize.x, posY * grid.cellSize.y, 0);
	}

	public void SetPage(int pageNum)
	{
		listId = pageListId + (pageNum - 1) * grid.cellWidth * grid.cellHeight;
	}

	public abstract void LoadData(UIData data = null);

	public void StartSortAnimation(UIData data){
		tempData = data;
		StartCoroutine(SortAnimation());
	}

	IEnumerator SortAnimation(){
		if (sortAnimation != null) {
			sortAnimation.PlayForward();
			yield return new WaitForSeconds(sortAnimation.duration);
		}
		LoadData (tempData);
		if (sortAnimation != null) {
			sortAnimation.PlayReverse();
		}
		tempData = null;
	}
}
