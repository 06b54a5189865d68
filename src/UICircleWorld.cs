/*
 * World item for a circle list: keeps the data as UIWorldData and passes it to its status display.
 */
using UnityEngine;

/// <summary>
/// UICircleList のワールドの項目
/// </summary>
public class UICircleWorld : UICircleItem
{
	public UIWorldStatus status;

	[HideInInspector]
	public UIWorldData worldData;

	public override void SetData(UIData data)
	{
		worldData = data as UIWorldData;
		status.SetData(data);
	}
}
