/*
 * Base for list items: the list assigns list, listId and state, and a click asks the list to snap
 * to this item.
 */
using UnityEngine;

/// <summary>
/// UICircleList の項目の基底
/// </summary>
public abstract class UICircleItem : MonoBehaviour
{
	[HideInInspector]
	public UICircleList list;

	[HideInInspector]
	public int listId;

	[HideInInspector]
	public UICircleItemState state = UICircleItemState.HIDE;

	public abstract void SetData(UIData data);

	// NGUI: 項目をタップしたらその項目へ回す
	void OnClick()
	{
		list.SnapTo(listId);
	}
}
