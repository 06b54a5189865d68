/*
 * Plays the multi-egg gacha opening. SetSessionDataScene reads the gacha parameters and sets the
 * background, LoadBackground downloads the direction effect bundles, and their finish event calls
 * LoadEffects. LoadEffects places one egg per result, turns the server's wave and water fields
 * into effect indexes and sets the FSM variables before activating administration. MakeWave,
 * MakeColumn and ShowLineEggs read eggNum, waveNum and columnNum, so they must run after
 * LoadEffects. GoNextScene then picks GachaAni2 or GachaResult.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaAni1Main : UIStateScene {
    public string[] effectIds;
    public AssetLoadBackground backgroundParent;
    public AssetLoadEffect gacha_model;
    public GameObject administration;
    
    PlayMakerFSM fsm;
    ApiExcuteGachaResult gacha_result;
    int eggNum;
    int[] waveNum;
    int columnNum;
    public MakeEffects wave;
    public MakeEffects column;
    public MakeEffects[] lineEggs;
    SessionData.GachaAniSceneParam scene_param;
    
    protected override void SetSessionDataScene() {
        scene_param = SessionManager.GetGachaSceneParam();
        gacha_result = scene_param.apiResult;
        backgroundParent.SetBackground( "5001" ,gameObject);
    }
    protected override void SetSessionDataDebugScene() { } 
    
    protected override void AwakeScene() {
    }
    
    protected override void StartScene() {
    }
    
    void LoadBackground() {
        // Only non-mana gachas turn the background 90 degrees on Y; mana gachas keep its loaded
        // rotation.
        if(scene_param.manaGacha == false) {
            backgroundParent.background.transform.localRotation = Quaternion.Euler(0,90,0);
        }
        List<string> directionIds = new List<string>();
        for (int i=0;i<effectIds.Length;i++){
            directionIds.Add(effectIds[i]);
        }
        // A new AssetBundleManager is added on each call, and LoadEffects is attached to its
        // finish event, so all egg and effect setup waits until the direction bundles are ready.
        AssetBundleManager assetBundleManager = gameObject.AddComponent<AssetBundleManager>();
        assetBundleManager.OnFinishDownloadDirectionEffectAssetBundles += LoadEffects;
        assetBundleManager.DownloadDirectionEffectAssetBundlesFromLocal(directionIds);
    }
    
    void LoadEffects(){
        // eggNum picks the egg row lineEggs[eggNum-1], so lineEggs needs at least eggNum rows and
        // that row needs at least eggNum transforms.
        eggNum = gacha_result.gacha_result_list.Count;
        int clickNum = 0;
        foreach(ApiExcuteGachaResult.GachaItemData gacha_result_item in gacha_result.gacha_result_list) {
            // Ranks 1 and 2 both map to asset 200036 because of the clamp at 0; rank 3 gives
            // 200037 and rank 5 gives 200039.
            int eggRinkRare = Mathf.Max((int.Parse(gacha_result_item.rank)-2),0)+200036;
            GameObject receiveEgg = AssetManager.AssetLoad(AssetLoad.AssetType.GACHA, eggRinkRare.ToString(), 1);
            // Each egg goes into the next slot (clickNum) of the row chosen by the total egg
            // count.
            UIUtils.MoveChildCell(receiveEgg, lineEggs[eggNum-1].transforms[clickNum]);
            receiveEgg.transform.localRotation = Quaternion.Euler(Vector3.zero);
            clickNum++;
        }
        // The wave and water fields are 1-based strings; subtracting 1 gives 0-based effect
        // indexes, and a field of "0" becomes -1, which the rare choice below treats as an absent
        // wave.
        waveNum = new int[3];
        waveNum[0] = int.Parse(gacha_result.gacha_effect.wave1)-1;
        waveNum[1] = int.Parse(gacha_result.gacha_effect.wave2)-1;
        waveNum[2] = int.Parse(gacha_result.gacha_effect.wave3)-1;
        columnNum = int.Parse(gacha_result.gacha_effect.water)-1;
        fsm = administration.GetComponent<PlayMakerFSM>();
        if(scene_param.manaGacha == false) {
            gacha_model.SetEffect("200022");
        } else {
            // maxRare starts at 1, so an empty result list still chooses effect 200023; only a
            // highest rank of exactly 5 selects 200024.
            int maxRare = 1;
            foreach(ApiExcuteGachaResult.GachaItemData gacha_result_item in gacha_result.gacha_result_list) {
                maxRare = Mathf.Max(int.Parse(gacha_result_item.rank),maxRare);
            }
            if(maxRare == 5) {
                gacha_model.SetEffect("200024");
            } else {
                gacha_model.SetEffect("200023");
            }
        }
        UIUtils.MoveSameTransform( gacha_model.effect,gacha_model.transform );
        Load(1);
        // Example: wave2 "0" gives waveNum[1] = -1 and rare 1; wave2 "2" with wave3 "0" gives rare
        // 3; all three waves set give rare 5.
        int rare = 1;
        if(waveNum[1] == -1) {
            rare = 1;
        } else if(waveNum[2] == -1) {
            rare = 3;
        } else {
            rare = 5;
        }
        // Rare and CallPattern (1 for mana, 0 otherwise) are written before administration is
        // activated on the next lines.
        fsm.FsmVariables.GetFsmInt("Rare").Value = rare;
        fsm.FsmVariables.GetFsmInt("CallPattern").Value = (scene_param.manaGacha == true)? 1:0;
        administration.SetActive(true);
    }
    
    void GoNextScene() {
        // A single egg, or GamePlayMode 2 for any count, goes to GachaAni2 starting at result 0;
        // otherwise the scene moves to the GachaResult list.
        if(eggNum == 1 || GameManager.GamePlayMode == 2) {
            scene_param.animationNum = 0;
            SessionManager.SetGachaSceneParam(scene_param);
            // The fade is shortened to 0.01 s so the jump to GachaAni2 is nearly instant.
            staticObject.loadingManager.fade.duration = 0.01f;
            Application.LoadLevel("GachaAni2");
        } else {
            GotoScene("GachaResult",true);
        }
    }
    
    /// <summary>
    /// j counts MakeWave calls and indexes waveNum, which has three entries, so at most three waves
    /// can be made per scene load.
    /// </summary>
    int j;
    void MakeWave() {
        PlaySoundWave();
        wave.MakeChildPrefab(waveNum[j]);
        j++;
    }
    
    void MakeColumn() {
        PlaySoundColumn();
        // columnNum comes from the water field parsed in LoadEffects.
        column.MakeChildEffect(columnNum);
    }
    
    void ShowLineEggs() {
        // Only the row matching the egg count is shown, the same row the eggs were placed in.
        lineEggs[eggNum-1].gameObject.SetActive(true);
    }
    
    protected override void UpdateScene() {
    }
    
    protected override void ButtonAction( GameObject btn ) {
    }
    
    protected override void PopupAction( string flag, string action ) {
    }
    
    protected override void StateChange( int changedState ) {
    }
    
    protected override void CloseSessionDataScene(string nextSceneName) {
    }
    
    void PlaySoundEat(){
        staticObject.audioController.SePlay(SE_TYPE.GACHA_EAT);
    }
    
    void PlaySoundWave(){
        staticObject.audioController.SePlay(SE_TYPE.GACHA_WAVE);
    }
    void PlaySoundColumn(){
        staticObject.audioController.SePlay(SE_TYPE.GACHA_COLUMN);
    }
}
