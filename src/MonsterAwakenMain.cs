/*
 * Scene controller for monster awakening whose only action is Load(1) in StartScene; every other
 * UIStateScene hook is left empty.
 */
using UnityEngine;
using CielaSpike;

/// <summary>
/// Monster awaken main.
/// </summary>
public class MonsterAwakenMain : UIStateScene
{

	protected override void AwakeScene ()
	{
	}

	protected override void StartScene ()
	{
        // Target Atlasを確認して
        // あればロードしておく
        Load (1);
	}

	protected override void UpdateScene ()
	{
	}

	protected override void SetSessionDataScene ()
	{
	}

	protected override void SetSessionDataDebugScene ()
	{
	}

	protected override void CloseSessionDataScene (string nextScene)
	{
	}

	protected override void ButtonAction (GameObject btn)
	{
	}

	protected override void PopupAction (string flag, string btn)
	{
	}

	protected override void StateChange (int changedState)
	{
	}
}
