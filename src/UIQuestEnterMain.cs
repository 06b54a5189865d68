using UnityEngine;

public class UIQuestEnterMain : UIStateScene
{
	protected override void SetSessionDataScene()
	{
	}

	protected override void SetSessionDataDebugScene()
    {
	}

	protected override void AwakeScene()
	{
	}

	protected override void StartScene()
	{
	}

	protected override void UpdateScene()
	{
	}

	protected override void StateChange(int changedState)
	{
	}

	protected override void ButtonAction(GameObject btn)
    {
	}

	protected override void PopupAction(string flag, string action)
    {
	}

	protected override void CloseSessionDataScene(string nextSceneName)
    {
	}
}
