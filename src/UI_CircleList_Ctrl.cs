/*
 * Item and list display states; both default to HIDE.
 */
using UnityEngine;

public enum UICircleItemState
{
	HIDE,
	SHOWING,
	SNAP,
	SELECTED,
	UNSELECTED,
	HIDING
}

public enum UICircleListState
{
	HIDE,
	SHOWING,
	SNAP,
	SHOW,
	HIDING,
	NEWDATA
}
