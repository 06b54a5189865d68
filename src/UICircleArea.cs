/*
 * Keeps the area data for later use and passes the data to the area status display.
 */
using UnityEngine;

/// <summary>
/// UICircleList のエリアの項目
/// </summary>
public class UICircleArea : UICircleItem
{
	public UIAreaStatus status;

	[HideInInspector]
	public UIAreaData areaData;

	public override void SetData(UIData data)
	{
		// The as cast gives null when data is not a UIAreaData, but status still receives the
		// data.
		areaData = data as UIAreaData;
		status.SetData(data);
	}
}
