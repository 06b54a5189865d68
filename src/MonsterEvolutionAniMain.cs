/*
 * Drives the evolution presentation scene. It reads the base, material and result monsters from
 * session data, or fixed values in debug, and sets effect prefab indices and PlayMaker FSM
 * variables from them. It then loads assets in a chain: AwakeScene downloads the character
 * bundles, and its callback EndLoadCharacter requests the background. LoadBackground, LoadEffects,
 * the cut-in methods, SetAfterMonster and EndAnimation are private and not called within the
 * class, so each runs only when invoked by name. AwakeScene relies on the three ids already being
 * set.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonsterEvolutionAniMain : UIStateScene
{
	public string[] effectIds;
	public AssetLoadBackground backgroundParent;

	private SessionData.MonsterEvolutionAniSceneParam evolution_param;
	
	public GameObject administration;
	public Label monster_name;
	public UIMonsterStatus leftMonster;			// 左のモンスター
	public UIMonsterStatus leftMonster2;			// 左のモンスター
	public MakeEffects[] leftMonsterControl; 
	private string leftMonsterId;
	public UIMonsterStatus rightMonster;		// 右のモンスター
	public UIMonsterStatus rightMonster2;		// 右のモンスター
	public MakeEffects[] rightMonsterControl; 
	private string rightMonsterId;
	public UIMonsterStatus resultMonster;		// 合成後のモンスター
	public MakeEffects resultMonsterControl; 
	private string resultMonsterId;

	protected override void SetSessionDataScene()
	{
		evolution_param = SessionManager.GetMonsterEvolutionAniSceneParam();

		leftMonsterId = evolution_param.base_data.Character.CharacterID;
		rightMonsterId = evolution_param.material_data.Character.CharacterID;
		resultMonsterId = evolution_param.result_data.Character.CharacterID;
		// The index is the attribute string minus one, so attribute "1" selects prefab 0;
		// int.Parse throws on a non-numeric attribute.
		leftMonsterControl[0].prefabNum = int.Parse(evolution_param.material_data.Character.CharacterAttribute) - 1;
		// The second control on each side copies the first, so both copies show the same attribute
		// prefab.
		leftMonsterControl[1].prefabNum = leftMonsterControl[0].prefabNum;
		rightMonsterControl[0].prefabNum = int.Parse(evolution_param.base_data.Character.CharacterAttribute) - 1;
		rightMonsterControl[1].prefabNum = rightMonsterControl[0].prefabNum;
		resultMonsterControl.prefabNum = int.Parse(evolution_param.result_data.Character.CharacterAttribute) - 1;

		monster_name.text = evolution_param.result_data.Character.CharacterName;

		PlayMakerFSM fsm = administration.GetComponent<PlayMakerFSM>();
		// The result's rarity goes into "rare". "rea" becomes 2 only for rarity 5 and 1 otherwise,
		// and "cut_in" is 1 only for unique evolutions.
		fsm.FsmVariables.GetFsmInt("rare").Value = int.Parse(evolution_param.result_data.Character.CharacterRarity);
		// レア度も演出に影響を及ぼす
		if(fsm.FsmVariables.GetFsmInt("rare").Value == 5)
			fsm.FsmVariables.GetFsmInt("rea").Value = 2;
		else
			fsm.FsmVariables.GetFsmInt("rea").Value = 1;
		if(evolution_param.unique)
			fsm.FsmVariables.GetFsmInt("cut_in").Value = 1;
		else
			fsm.FsmVariables.GetFsmInt("cut_in").Value = 0;
	}
	
	// デバッグ時に参照するファイル
	protected override void SetSessionDataDebugScene()
	{
		// Fixed ids and indices let the scene run without session data; because rare is fixed at
		// 2, the branch below always sets "rea" to 1.
		leftMonsterId = "10020003";
		rightMonsterId = "20040008";
		resultMonsterId = "40020003";
		leftMonsterControl[0].prefabNum = 0;
		leftMonsterControl[1].prefabNum = 0;
		rightMonsterControl[0].prefabNum = 1;
		rightMonsterControl[1].prefabNum = 1;
		resultMonsterControl.prefabNum = 3;
		monster_name.text = string.Empty;

		PlayMakerFSM fsm = administration.GetComponent<PlayMakerFSM>();
		fsm.FsmVariables.GetFsmInt("rare").Value = 2;
		// レア度も演出に影響を及ぼす
		if(fsm.FsmVariables.GetFsmInt("rare").Value == 5)
			fsm.FsmVariables.GetFsmInt("rea").Value = 2;
		else
			fsm.FsmVariables.GetFsmInt("rea").Value = 1;
		fsm.FsmVariables.GetFsmInt("cut_in").Value = 0;
	}

	// スタティック以外で1度だけ呼ばれる
	protected override void AwakeScene()
	{
		// All three monster ids are fetched in one request, and EndLoadCharacter runs when that
		// download finishes.
		AssetBundleManager abm = this.gameObject.AddComponent<AssetBundleManager>();
		
		List<string> assetIds = new List<string>();
		assetIds.Add(leftMonsterId);
		assetIds.Add(rightMonsterId);
		assetIds.Add(resultMonsterId);
		abm.OnFinishDownloadCharacterAssetBundles += EndLoadCharacter;
		abm.DownloadCharacterAssetBundlesFromLocal(assetIds);
	}

	// スタティックで1度だけ呼ばれる
	protected override void StartScene()
	{
	}

	/// <summary>
	/// 各シーンで常に呼ばれる
	/// </summary>
	protected override void UpdateScene()
	{
	}

	/**
	 *  State変更
	 *  @param changedState 変更対象のState
	 */
	protected override void StateChange(int changedState)
	{
		
	}
	/**
	 *  ボタンアクション登録処理
	 *  @param gameObject 対象のオブジェクト
	 */
	protected override void ButtonAction(GameObject btn)
	{
	}

	/**
	 *  アクションポップアップの処理
	 *  @param flag 識別用のフラグ
	 *  @param action アクション名
	 */
	protected override void PopupAction(string flag, string action)
	{
	}

	private void EndLoadCharacter()
	{
		// Passes this object along with the background id so the background loader can report back
		// to it.
		backgroundParent.SetBackground("5002", this.gameObject);
	}	
	
	private void LoadBackground()
	{
		// Adds a new AssetBundleManager for this download, requests the direction effect bundle
		// for every entry in effectIds, and runs LoadEffects when they finish.
		AssetBundleManager abm = this.gameObject.AddComponent<AssetBundleManager>();
		
		List<string> assetIds = new List<string>();
		for(int i= 0; i < effectIds.Length; i++){
			assetIds.Add(effectIds[i]);
		}
		abm.OnFinishDownloadDirectionEffectAssetBundles += LoadEffects;
		abm.DownloadDirectionEffectAssetBundlesFromLocal(assetIds);
	}
	
	private void LoadEffects()
	{
		leftMonster.SetByCharId(leftMonsterId);
		rightMonster.SetByCharId(rightMonsterId);
		// The second pair of status views gets models only for unique evolutions, the same
		// condition that sets cut_in. CutinAnimationL and CutinAnimationR read those models.
		if(evolution_param.unique){
			leftMonster2.SetByCharId(leftMonsterId);
			rightMonster2.SetByCharId(rightMonsterId);
		}
		Load(1);
		// administration carries the PlayMakerFSM configured in SetSessionDataScene, and it is
		// activated only after the monster models are set.
		administration.SetActive(true);
		if(evolution_param.unique)
			staticObject.audioController.SePlay(SE_TYPE.CHARACTER_EVOLUTION_2);
		else
			staticObject.audioController.SePlay(SE_TYPE.CHARACTER_EVOLUTION_SPECIAL);
	}
	
	private void EndAnimation()
	{
		staticObject.audioController.SePlay(SE_TYPE.COMMON_DECIDE_BUTTON);
		// Plays the decide sound and returns to the MonsterEvolution scene.
		GotoScene("MonsterEvolution",true);
	}

	private void CutinAnimationL()
	{
		// Depends on leftMonster2 having a model, which LoadEffects gives it only when the
		// evolution is unique.
		leftMonster2.model_character.model.GetComponent<Animation>().Play("cutin");
	}

	private void CutinAnimationR()
	{
		rightMonster2.model_character.model.GetComponent<Animation>().Play("cutin");
	}
	

	void SetAfterMonster()
	{
		// The result model is set separately from the two source monsters, so it appears only when
		// this runs.
		resultMonster.SetByCharId(resultMonsterId);
	}

	protected override void CloseSessionDataScene(string nextSceneName)
	{
		// Refreshes the character info held by staticObject when leaving the scene.
		staticObject.UpdateCharacterInfo();
	}
}
