/*
 * Shows the results of a gacha draw. StartScene binds each result to an icon slot and marks each
 * slot as already shown, waiting, or empty, then fades in and starts DoAnimation. DoAnimation
 * reveals the waiting icons one by one and stops at the first new item. The touch button then
 * either returns to GachaMenu once every result has been shown, or sends FadeOut to the FSM. The
 * scene parameter is read from SessionManager on entry and written back on close, so animationNum
 * and any cleared is_new flags carry over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FloatIntPair = System.Collections.Generic.KeyValuePair<float, int>;

public class GachaResultMain : UIStateScene
{
    private SessionData.GachaAniSceneParam scene_param;
    public GachaResultAnimation[] monsterTextures;
    public PlayMakerFSM fsm;
    private int nextMonsterNum;
    public GameObject btnTouch;
    protected override void SetSessionDataScene()
    {
        scene_param = SessionManager.GetGachaSceneParam();
    }
    protected override void SetSessionDataDebugScene()
    {
    }
    protected override void AwakeScene()
    {
    }
    protected override void StartScene()
    {
        // Set Data
        for (int i=0; i< monsterTextures.Length; i++)
        {
            if (i < scene_param.apiResult.gacha_result_list.Count)
            {
                monsterTextures[i].item = scene_param.apiResult.gacha_result_list[i];
                // For example, with animationNum 2, five results and six slots, slots 0-1 are
                // DONE, slots 2-4 are READY and slot 5 is NONE.
                if (i < scene_param.animationNum)
                {
                    monsterTextures[i].SetState(GachaResultAnimation.ICON_STATE.DONE);
                }
                else
                {
                    monsterTextures[i].SetState(GachaResultAnimation.ICON_STATE.READY);
                }
            }
            else
            {
                monsterTextures[i].SetState(GachaResultAnimation.ICON_STATE.NONE);
            }
        }

        // Target Atlasを確認して
        // あればロードしておく
        Load(1);

        fsm.SendEvent("FadeIn");
        StartCoroutine(DoAnimation());
    }

    protected override void UpdateScene()
    {
    }
    private IEnumerator DoAnimation()
    {
        // 起動直後のデフォルト表示ができる時間まで待つ.
        yield return new WaitForSeconds(GameManager.staticManager.loadingManager.fade.duration);

        // onClicked stays true until the loop ends, and ButtonAction ignores presses while it is
        // set.
        onClicked = true;
        bool endAnimation = false;
        if (scene_param.animationNum < scene_param.apiResult.gacha_result_list.Count)
        {
            for (int i = scene_param.animationNum; i < scene_param.apiResult.gacha_result_list.Count; i++)
            {
                // After a new item has started its animation, every later iteration is skipped, so
                // at most one new item plays per run.
                if (endAnimation)
                {
                    continue;
                }
                if (scene_param.apiResult.gacha_result_list[i].is_new)
                {
                    monsterTextures[i].SetState(GachaResultAnimation.ICON_STATE.NEW_ANIMATION);
                    // Clearing is_new makes the item play as a normal animation, and count toward
                    // animationNum, if the scene runs again with this parameter.
                    scene_param.apiResult.gacha_result_list[i].is_new = false;
                    // animationNum is not advanced for the new item, so EndScene sees fewer shown
                    // results than results and fades out instead of leaving.
                    endAnimation = true;
                }
                else
                {
                    monsterTextures[i].SetState(GachaResultAnimation.ICON_STATE.ANIMATION);
                    scene_param.animationNum++;
                    // Each normal reveal waits 0.6 seconds before the next icon starts.
                    yield return new WaitForSeconds(0.6f); // 0.5fで対応しきれない
                }
            }
        }
        onClicked = false;
        btnTouch.SetActive(true);
    }
    protected override void ButtonAction(GameObject btn)
    {
        if (onClicked)
        {
            return;
        }
        switch (btn.name)
        {
        case "Btn_Touch":
            EndScene();
            break;
        default:
            break;
        }
    }
    public void EndScene()
    {
        // animationNum equals the result count only after every result has had a normal animation.
        if(scene_param.animationNum == scene_param.apiResult.gacha_result_list.Count)
        {
            staticObject.loadingManager.fade.duration = 0.3f;
            staticObject.UpdateCharacterInfo();
            GotoScene("GachaMenu", true);
        }
        else
        {
            fsm.SendEvent("FadeOut");
        }

    }
    protected override void PopupAction(string flag, string action)
    {
    }

    protected override void StateChange(int changedState)
    {
    }
    protected override void CloseSessionDataScene(string nextSceneName)
    {
        // Writes back the animationNum and is_new changes made during this run.
        SessionManager.SetGachaSceneParam(scene_param);
    }
}
