using UnityEngine;

/// <summary>
/// 画面上部のプレイヤーステータス表示 (StaticManager の部品)
/// </summary>
public class StatusManager : MonoBehaviour
{
	public UIPlayerStatus status;

	public void ShowInfomation()
	{
		status.ShowInfomation();
	}
}
