/*
 * Plays the reveal of one gacha result, the one at scene_param.animationNum. Loading is chained:
 * LoadBackground downloads the monster's character bundle, EndLoadCharacter then downloads the
 * direction effects, and LoadEffects spawns the egg, sets the FSM ints, activates administration
 * and sends the "Android" event. SetMonster or SetMonsterSkip swaps the egg for the monster's
 * status and name. GoNextScene advances: in GamePlayMode 2 it reloads this scene for the next
 * index, a single result returns to GachaMenu, and several results return to GachaResult. In
 * GamePlayMode 2 on the last result, StartScene creates a tutorial controller locked until the
 * monster is shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GachaAni2Main : UIStateScene {
    public GameObject tutorialUIController;
    public TweenAlpha whitefade;
    public string[] effectIds;
    public AssetLoadBackground backgroundParent;
    public AssetLoadEffect gacha_model;
    public GameObject administration;
    public Label monster_name;
    public UIMonsterStatus status;
    public GameObject monster;
    public MakeEffects eggs;
    GameObject egg;
    public GameObject skip;
    private List<Hashtable> character_information_list = new List<Hashtable>();
    private string monsterId;
    private PlayMakerFSM fsm;
    private ApiExcuteGachaResult.GachaItemData result;
    SessionData.GachaAniSceneParam scene_param;
    
    protected override void SetSessionDataScene() {
        scene_param = SessionManager.GetGachaSceneParam();
        // animationNum must be a valid index into gacha_result_list; GachaAni1Main sets it to 0
        // and GoNextScene raises it by one per reload.
        result = scene_param.apiResult.gacha_result_list[scene_param.animationNum];
        monsterId = result.object_id;
        backgroundParent.SetBackground( "5001" ,gameObject);
    }
    
    void LoadBackground() {
        DownloadCharacterAssetBundles();
    }
    
    protected override void SetSessionDataDebugScene() { } 
    
    protected override void AwakeScene() {
    }
    
    protected override void StartScene() {
        // The tutorial controller is created only in GamePlayMode 2 and only for the last result
        // in the list.
        if(GameManager.GamePlayMode == 2 && scene_param.animationNum == scene_param.apiResult.gacha_result_list.Count - 1) {
            InitializeController();
        }
    }
    
    protected override void UpdateScene() {
        
    }
    
    private void DownloadCharacterAssetBundles()
    {
        AssetBundleManager assetBundleManager = gameObject.AddComponent<AssetBundleManager>();
        // Only the one monster of this result is downloaded.
        List<string> charcterIds = new List<string> { monsterId };
        assetBundleManager.OnFinishDownloadCharacterAssetBundles += EndLoadCharacter;
        assetBundleManager.DownloadCharacterAssetBundlesFromLocal(charcterIds);
    }
    
    void EndLoadCharacter() {
        // A second AssetBundleManager is added here, so the effect download starts only after the
        // character download has finished.
        AssetBundleManager assetBundleManager = gameObject.AddComponent<AssetBundleManager>();
        List<string> directionIds = new List<string>();
        for (int i=0;i<effectIds.Length;i++){
            directionIds.Add(effectIds[i]);
        }
        assetBundleManager.OnFinishDownloadDirectionEffectAssetBundles += LoadEffects;
        assetBundleManager.DownloadDirectionEffectAssetBundlesFromLocal(directionIds);
    }
    
    void LoadEffects() {
        gacha_model.SetEffect("200023");
        UIUtils.MoveSameTransform( gacha_model.effect,gacha_model.transform );
        Load(1);
        // The egg variant index is rank minus 2, clamped at 0: ranks 1 and 2 give 0, rank 3 gives
        // 1 and rank 5 gives 3.
        int eggRinkRare = Mathf.Max((int.Parse(result.rank)-2),0);
        egg = eggs.MakeChildEffect(eggRinkRare);
        egg.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
        fsm = administration.GetComponent<PlayMakerFSM>();
        // "rare" gets any parsed rank, while "rea" is written only for the strings "1" to "5"; any
        // other rank leaves "rea" at its previous value.
        fsm.FsmVariables.GetFsmInt("rare").Value = int.Parse(result.rank);
        if (result.rank == "1") {
            fsm.FsmVariables.GetFsmInt("rea").Value = 1;
        } else if (result.rank == "2") {
            fsm.FsmVariables.GetFsmInt("rea").Value = 2;
        } else if (result.rank == "3") {
            fsm.FsmVariables.GetFsmInt("rea").Value = 3;
        } else if (result.rank == "4") {
            fsm.FsmVariables.GetFsmInt("rea").Value = 4;
        } else if (result.rank == "5") {
            fsm.FsmVariables.GetFsmInt("rea").Value = 5;
        }
        administration.SetActive(true);
        // The event is sent after administration is activated and both FSM ints are set.
        fsm.SendEvent("Android");
        GameManager.staticManager.audioController.SePlay(SE_TYPE.GACHA_EFFECT_BIRTH);
    }
    
    /// <summary>
    /// SetMonsterSkip does the same as SetMonster except that it does not call CheckPhase on the
    /// tutorial manager.
    /// </summary>
    void SetMonsterSkip() {
        // The displayed name is copied from status after SetByCharId has filled it, so this order
        // matters.
        status.SetByCharId(monsterId);
        monster_name.text = status.character_name.text;
        egg.SetActive(false);
        // Only on the last result in tutorial mode is the tutorial unlocked and the skip button
        // hidden.
        if(GameManager.GamePlayMode == 2 && scene_param.animationNum == scene_param.apiResult.gacha_result_list.Count - 1) {
            FindObjectOfType<TutorialUIManager>().tutorial_lock = false;
            skip.SetActive(false);
        }
    }
    
    void SetMonster() {
        status.SetByCharId(monsterId);
        monster_name.text = status.character_name.text;
        egg.SetActive(false);
        if(GameManager.GamePlayMode == 2 && scene_param.animationNum == scene_param.apiResult.gacha_result_list.Count - 1) {
            FindObjectOfType<TutorialUIManager>().tutorial_lock = false;
            FindObjectOfType<TutorialUIManager>().CheckPhase();
            skip.SetActive(false);
        }
    }
    
    void GoNextScene() {
        staticObject.audioController.SePlay( SE_TYPE.COMMON_DECIDE_BUTTON );
        // In GamePlayMode 2 each result gets its own reload of this scene: animationNum is
        // advanced and saved, and Reload runs once the white fade has reversed.
        if(GameManager.GamePlayMode == 2) {
            scene_param.animationNum++;
            SessionManager.SetGachaSceneParam(scene_param);
            whitefade.PlayReverse();
            // Invoke calls by method name after whitefade.duration, so the scene load waits for
            // the fade; renaming Reload or GoBackResult needs matching strings here.
            Invoke("Reload",whitefade.duration);
        } else if( SessionManager.GetGachaSceneParam().apiResult.gacha_result_list.Count == 1 ) {
            staticObject.loadingManager.fade.duration = 0.3f;
            GotoScene("GachaMenu",true);
        } else {
            whitefade.PlayReverse();
            Invoke( "GoBackResult",whitefade.duration);
        }
    }
    
    void GoBackResult(){
        Application.LoadLevel("GachaResult");
    }
    
    void Reload() {
        Application.LoadLevel("GachaAni2");
    }
    
    protected override void ButtonAction( GameObject btn ) {
    }
    
    protected override void PopupAction( string flag, string action ) {
    }
    
    protected override void StateChange( int changedState ) {
    }
    
    protected override void CloseSessionDataScene(string nextSceneName) {
    }
    
    void PlaySoundStar(){
        staticObject.audioController.SePlay(SE_TYPE.GACHA_EFFECT);
    }
    
    /// <summary>
    /// The TutorialUIManager found after instantiating is locked, and SetMonster or SetMonsterSkip
    /// unlocks it.
    /// </summary>
    public void InitializeController() {
        Instantiate(tutorialUIController);
        FindObjectOfType<TutorialUIManager>().tutorial_lock = true;
    }
    
    void GachaSEPlay() {
        // Ranks 1 and 2 share one sound; a rank outside "1" to "5" plays nothing.
        if (result.rank == "1" || result.rank == "2") {
            GameManager.staticManager.audioController.SePlay(SE_TYPE.GACHA_RANK_1_2);
        } else if (result.rank == "3") {
            GameManager.staticManager.audioController.SePlay(SE_TYPE.GACHA_RANK_3);
        } else if (result.rank == "4") {
            GameManager.staticManager.audioController.SePlay(SE_TYPE.GACHA_RANK_4);
        } else if (result.rank == "5") {
            GameManager.staticManager.audioController.SePlay(SE_TYPE.GACHA_RANK_5);
        }
    }
}
