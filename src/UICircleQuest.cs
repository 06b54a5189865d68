/*
 * Quest item for a circle list: keeps the data as UIQuestData and passes it to its status display.
 */
using UnityEngine;

/// <summary>
/// UICircleList のクエストの項目
/// </summary>
public class UICircleQuest : UICircleItem
{
	public UIQuestStatus status;

	[HideInInspector]
	public UIQuestData questData;

	public override void SetData(UIData data)
	{
		questData = data as UIQuestData;
		status.SetData(data);
	}
}
