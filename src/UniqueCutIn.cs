/*
 * Shows two characters side by side in a tweened cut-in. StartScene loads both characters' asset
 * bundles from local storage, with SetMonster queued on the download-finished event. SetMonster
 * fills both status views and runs CutInAnimation, which slides the pair in, holds them, and
 * slides them out. Each left mouse press replays the slide through RECutInAnimation, without the
 * one-second lead-in and without adding head components.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class UniqueCutIn : UIStateScene
{
	AssetBundleManager assetBundleManager;

	public string leftId;
	public string rightId;

	public TweenPosition tpLeft;
	public TweenPosition tpRight;

	public UIMonsterStatus msLeft;
	public UIMonsterStatus msRight;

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
		assetBundleManager = this.gameObject.AddComponent<AssetBundleManager>();
		List<string> monsterIdList = new List<string>();
		monsterIdList.Add(leftId);
		monsterIdList.Add(rightId);
		// The handler is attached before the download is started, so the finish event already has
		// a listener when it fires.
		assetBundleManager.OnFinishDownloadCharacterAssetBundles += SetMonster;
		assetBundleManager.DownloadCharacterAssetBundlesFromLocal(monsterIdList);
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

	void SetMonster()
	{
		this.Load(1);

		msLeft.SetByCharId(leftId);
		msRight.SetByCharId(rightId);

		StartCoroutine(CutInAnimation());
	}

	/// <summary>
	/// The sequence waits 1 s, adds MonsterHead to both models, and plays both tweens. It then
	/// waits for the left tween's duration plus 2 s; with a duration of 0.5, reversal starts 3.5 s
	/// after the coroutine began.
	/// </summary>
	IEnumerator CutInAnimation()
	{
		yield return new WaitForSeconds(1); 

		msLeft.model_character.model.AddComponent<MonsterHead>();
		msRight.model_character.model.AddComponent<MonsterHead>();

		tpLeft.PlayForward();
		tpRight.PlayForward();

		yield return new WaitForSeconds(tpLeft.duration);
		yield return new WaitForSeconds(2);
		
		tpLeft.PlayReverse();
		tpRight.PlayReverse();
	}

	IEnumerator RECutInAnimation()
	{
		tpLeft.PlayForward();
		tpRight.PlayForward();
		
		yield return new WaitForSeconds(tpLeft.duration);
		yield return new WaitForSeconds(2);
		
		tpLeft.PlayReverse();
		tpRight.PlayReverse();
	}

	void Update(){
		// Each click starts a new coroutine, so rapid clicks run several sequences on the same
		// tweens at once.
		if(Input.GetMouseButtonDown(0)) StartCoroutine(RECutInAnimation());
	}
}
