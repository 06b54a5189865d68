/*
 * Stage item for a circle list: keeps the data as UIStageData and passes it to its status display.
 */
using UnityEngine;

/// <summary>
/// UICircleList のステージの項目
/// </summary>
public class UICircleStage : UICircleItem
{
	public UIStageStatus status;

	[HideInInspector]
	public UIStageData stageData;

	public override void SetData(UIData data)
	{
		stageData = data as UIStageData;
		status.SetData(data);
	}
}
