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
		gameObject.AddComponent<DownloadQuestAssetBundles>().StartDownloadAssetBundles(gameObject);
	}

	void EndAssetBundleDownLoad()
	{
		GotoScene(SessionManager.GetQuestEnterSceneParam().session_is_start_scenario ? "QuestScenario" : "QuestMain", true);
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
