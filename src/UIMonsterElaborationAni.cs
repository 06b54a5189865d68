/*
 * Runs the enhancement result scene. StartScene downloads the character bundle, and
 * EndLoadCharacter requests the background. LoadBackground and then LoadEffects fill the labels,
 * the exp gauge and the FSM variables before activating administration. The Confirm methods answer
 * the FSM with Show or Hide. showInfo is the shared cursor into apiResult.list_status:
 * ShowInfomation reads it, the ShowGauge coroutine advances it after each fill, and ShowLastInfo
 * jumps to the final entry.
 */
using UnityEngine;
using System.Collections;

public class UIMonsterElaborationAni : UIStateScene
{
	public string[] effectIds;
	public AssetLoadBackground backgroundParent;
	public UIMonsterElaborationAniSlow particles;
	public GameObject administration;
	PlayMakerFSM fsm;
	UICharacterData char_data;

	private SessionData.MonsterElaborationAniSceneParam scene_param;

	public UILabel replicaBefore;
	public UILabel replicaAfter;
	public UILabel skillBefore;
	public UILabel skillAfter;
	public UILabel addHpBefore;
	public UILabel addHpAfter;
	public UILabel addAtkBefore;
	public UILabel addAtkAfter;
	public UILabel lvadd;
	public UILabel beforeLv;
	public UILabel afterLv;
	public UILabel hpadd;
	public UILabel beforeHp;
	public UILabel afterHp;
	public UILabel atkadd;
	public UILabel beforeAtk;
	public UILabel afterAtk;
	int showInfo = 0;
	public UISlider expgauge;
	public float gaugeSpeed=0.2f;

	public bool lastInfo = false;

	public Transform levelupParent;
	public GameObject levelupPrefab;

	protected override void SetSessionDataScene()
	{
		scene_param = SessionManager.GetMonsterElaborationAniSceneParam();
		// StartScene reads char_data, so session data must be set before StartScene.
		char_data = scene_param.character_infomation;

	}
	
	protected override void SetSessionDataDebugScene() {
	}

	protected override void CloseSessionDataScene(string nextSceneName)
	{
		staticObject.UpdateCharacterInfo();
	}

	protected override void AwakeScene() {
		
	}
	
	protected override void StartScene() {
		AssetBundleManager abm = this.gameObject.AddComponent<AssetBundleManager>();
		
		System.Collections.Generic.List<string> assetIds = new System.Collections.Generic.List<string>();
		// Only this one character's bundle is requested.
		assetIds.Add(char_data.Character.CharacterID);
		abm.OnFinishDownloadCharacterAssetBundles += EndLoadCharacter;
		abm.DownloadCharacterAssetBundlesFromLocal(assetIds);
	}
	
	protected override void UpdateScene() {
	}

	private void EndLoadCharacter()
	{
		backgroundParent.SetBackground("5002", this.gameObject);
	}
	
	private void LoadBackground()
	{
		AssetBundleManager abm = this.gameObject.AddComponent<AssetBundleManager>();
		
		System.Collections.Generic.List<string> assetIds = new System.Collections.Generic.List<string>();
		for(int i= 0; i < effectIds.Length; i++){
			assetIds.Add(effectIds[i]);
		}
		abm.OnFinishDownloadDirectionEffectAssetBundles += LoadEffects;
		abm.DownloadDirectionEffectAssetBundlesFromLocal(assetIds);
	}
	
	private void LoadEffects()
	{
		UIMonsterStatus status = this.gameObject.GetComponent<UIMonsterStatus>();
		status.SetByCharData(char_data);
		// particleLength mirrors the image count, and UIMonsterElaborationAniAdmin reads it to
		// choose a wait time.
		particles.monsters = scene_param.images;
		particles.particleLength = particles.monsters.Length;
		fsm = administration.GetComponent<PlayMakerFSM>();
		// "rea" takes par_success. "lvup" is the entry count minus one, so 3 entries give 2, the
		// number of steps ShowInfomation can display.
		fsm.FsmVariables.GetFsmInt("rea").Value = scene_param.apiResult.par_success;
		fsm.FsmVariables.GetFsmInt("lvup").Value = scene_param.apiResult.list_status.Count -1;
		
		beforeLv.text = scene_param.apiResult.list_status[0].lv.ToString();
		beforeHp.text = scene_param.apiResult.list_status[0].hp.ToString();
		beforeAtk.text = scene_param.apiResult.list_status[0].atk.ToString();
		
		int [] exp =  MonsterUtils.CharacterLvToExp(scene_param.apiResult.list_status[0].lv,char_data);
		int expNext = int.Parse(char_data.Character.CharacterNextLvEXP);
		int expRange = MonsterUtils.CharacterLvToExp(int.Parse(char_data.Character.CharacterLV),char_data)[1];
		// The gauge starts at the share of the current level's exp range already earned, where the
		// range is element [1] of CharacterLvToExp. With a range of 1000 and 250 still needed, the
		// value is (1000-250)/1000 = 0.75.
		expgauge.value = (float)(expRange-expNext)/(float)expRange;
		Load(1);
		administration.SetActive(true);

		// テキスト
		replicaBefore.text = scene_param.apiResult.before_status.crohn_lv_limit_over;
		replicaAfter.text = scene_param.apiResult.after_status.crohn_lv_limit_over;
		skillBefore.text = scene_param.character_infomation.Character.CharacterSkillLv;
		// The new skill level is the current one plus add_skill; int.Parse throws on a non-numeric
		// level.
		skillAfter.text = (int.Parse(scene_param.character_infomation.Character.CharacterSkillLv) + scene_param.apiResult.add_skill).ToString();
		addHpBefore.text = scene_param.apiResult.before_status.hp_addition;
		addHpAfter.text = scene_param.apiResult.after_status.hp_addition;
		addAtkBefore.text = scene_param.apiResult.before_status.atk_addition;
		addAtkAfter.text = scene_param.apiResult.after_status.atk_addition;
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
	private void ConfirmReplica(){
		// The replica row is shown only when the character is a clone ("1") and the result's
		// crohn_flg is "0".
		if(scene_param.character_infomation.Character.CloneFlag == "1" && scene_param.apiResult.after_status.crohn_flg == "0")
			fsm.SendEvent("Show");
		else
			fsm.SendEvent("Hide");
	}
	private void ConfirmSkill(){
		if(scene_param.apiResult.add_skill > 0)
			fsm.SendEvent("Show");
		else
			fsm.SendEvent("Hide");
	}
	private void ConfirmAdditional(){
		// The row is shown when either addition grew. The values are strings parsed to int, so atk
		// going from "10" to "15" gives 5 > 0.
		if(int.Parse(scene_param.apiResult.after_status.atk_addition)-int.Parse(scene_param.apiResult.before_status.atk_addition) > 0 ||
		   int.Parse(scene_param.apiResult.after_status.hp_addition)-int.Parse(scene_param.apiResult.before_status.hp_addition)> 0)
			fsm.SendEvent("Show");
		else
			fsm.SendEvent("Hide");
	}
	private void ShowInfomation(){
		// The before labels show entry showInfo and are skipped once the cursor has run past the
		// list.
		if(showInfo < scene_param.apiResult.list_status.Count){
			beforeLv.text = scene_param.apiResult.list_status[showInfo].lv.ToString();
			beforeHp.text = scene_param.apiResult.list_status[showInfo].hp.ToString();
			beforeAtk.text = scene_param.apiResult.list_status[showInfo].atk.ToString();
		} 
		// The after labels and "(+n)" deltas need the next entry, so the last entry skips them; lv
		// 5 followed by 8 shows "(+3)" and 8.
		if(showInfo < scene_param.apiResult.list_status.Count - 1){
			lvadd.text = "(+" + (scene_param.apiResult.list_status[showInfo+1].lv - scene_param.apiResult.list_status[showInfo].lv) + ")";
			hpadd.text = "(+" + (scene_param.apiResult.list_status[showInfo+1].hp - scene_param.apiResult.list_status[showInfo].hp) + ")";
			atkadd.text = "(+" + (scene_param.apiResult.list_status[showInfo+1].atk - scene_param.apiResult.list_status[showInfo].atk) + ")";
			afterLv.text = scene_param.apiResult.list_status[showInfo+1].lv.ToString();
			afterHp.text = scene_param.apiResult.list_status[showInfo+1].hp.ToString();
			afterAtk.text = scene_param.apiResult.list_status[showInfo+1].atk.ToString();
		}
		// When new_level equals the character's current level, the gauge is reset to the
		// current-level fraction used in LoadEffects.
		if(scene_param.apiResult.new_level == int.Parse(scene_param.character_infomation.Character.CharacterLV)){
			int expNext = int.Parse(char_data.Character.CharacterNextLvEXP);
			int expRange = MonsterUtils.CharacterLvToExp(int.Parse(scene_param.character_infomation.Character.CharacterLV),char_data)[1];
			expgauge.value = (float)(expRange-expNext)/(float)expRange;
		}
		// Once ShowLastInfo sets lastInfo, calls here no longer animate the gauge, so showInfo
		// stops advancing through this path.
		if(!lastInfo)
		StartCoroutine(ShowGauge(showInfo));
	}
	
	/// <summary>
	/// Fills the gauge linearly from exp_start to exp_end of entry info over gaugeSpeed seconds, as
	/// a fraction of that level's exp range. With start 200, end 800, range 1000 and gaugeSpeed
	/// 0.2, the value at 0.1 s is (200+600*0.5)/1000 = 0.5.
	/// </summary>
	private IEnumerator ShowGauge(int info){
		float time = 0;
		int expRange = MonsterUtils.CharacterLvToExp(scene_param.apiResult.list_status[info].lv,scene_param.character_infomation)[1];
		int changegauge = scene_param.apiResult.list_status[info].exp_end - scene_param.apiResult.list_status[info].exp_start;
		GameManager.staticManager.audioController.SePlay(SE_TYPE.UI_METER);
		// The loop stops once time reaches gaugeSpeed, so the last value drawn can fall a little
		// short of exp_end/expRange.
		while(time < gaugeSpeed){
			expgauge.value = (float)(scene_param.apiResult.list_status[info].exp_start + changegauge*time/gaugeSpeed)/expRange;
			time += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		// showInfo advances only after the fill, so the next ShowInfomation reads the following
		// entry.
		showInfo++;
	}

	public void ShowLastInfo(){
		lastInfo = true;
		if(scene_param.apiResult.list_status.Count > 1){
		// With several entries, the cursor goes to the second-to-last index so the labels show the
		// final step, and the gauge then fills over the last entry. For example, 4 entries give
		// showInfo 2 and a gauge for entry 3.
		showInfo = scene_param.apiResult.list_status.Count - 2;
		ShowInfomation();
		StartCoroutine(ShowGauge(showInfo+1));
		} else {
			
			beforeLv.text = scene_param.apiResult.list_status[0].lv.ToString();
			beforeHp.text = scene_param.apiResult.list_status[0].hp.ToString();
			beforeAtk.text = scene_param.apiResult.list_status[0].atk.ToString();
			int [] exp =  MonsterUtils.CharacterLvToExp(scene_param.apiResult.list_status[0].lv,char_data);
			// With a single entry, the gauge is set directly to that entry's exp_end over its
			// level range, with no animation.
			expgauge.value = (float)scene_param.apiResult.list_status[0].exp_end/(float)exp[1];
		}
	}

	private void EndAnimation()
	{
		// Returns to the MonsterElaboration scene.
		GotoScene("MonsterElaboration",true);
	}

	public void MakeLevelUpPrefab(){
		// Each call adds another level-up prefab under levelupParent.
		UIUtils.MakeChildCell(levelupPrefab,levelupParent);
	}
}
