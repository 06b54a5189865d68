/*
 * Transition scene that runs between two scenes. On entry it drops quest asset bundles when
 * leaving quest play, and in GamePlayMode 2 it clears the speak lists and removes the tutorial
 * focus. StartScene then polls staticObject.updateFlags once per frame until none is set, and then
 * loads SceneController.nextSceneName.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingMain : UIStateScene
{
    public LoadingMain()
    {
    }
    protected override void SetSessionDataScene()
    {
        string sceneName = SceneController.sceneNames[SceneController.sceneNames.Length - 1];
        // Quest bundles are cleared for QuestMain, or for QuestRoomInside when the next scene is
        // QuestRoomSelect or QuestMenu.
        if (sceneName == "QuestMain" || (sceneName == "QuestRoomInside" && (SceneController.nextSceneName == "QuestRoomSelect" || SceneController.nextSceneName == "QuestMenu")))
        {
            AssetBundleManager.ClearQuestAssetBundles();
        }

        if (GameManager.GamePlayMode == 2)
        {
            ComponentUISpeak.event_UI_speak_list.Clear();
            ComponentQuestSpeak.event_speak_list.Clear();
            TutorialFocus tutorialFocus = FindObjectOfType<TutorialFocus>();
            if (tutorialFocus != null)
            {
                Destroy(tutorialFocus.gameObject);
            }
        }
    }
    protected override void SetSessionDataDebugScene()
    {
    }

    protected override void AwakeScene()
    {
    }

    protected override void StartScene()
    {
        // Check all processes on staticObjects are done to end.
        StartCoroutine(CoroutineUpdateStaticObjects());
    }

    private IEnumerator CoroutineUpdateStaticObjects()
    {
        bool endUpdate = false;
        while (!endUpdate)
        {
            // Each pass assumes all updates are done and any set flag resets that; an empty array
            // ends after one frame.
            endUpdate = true;
            for (int i = 0; i < staticObject.updateFlags.Length; i++)
            {
                if (staticObject.updateFlags[i])
                {
                    endUpdate = false;
                }
            }
            yield return new WaitForEndOfFrame();
        }
        // With a null or empty next scene name nothing is loaded and this scene stays.
        if (!string.IsNullOrEmpty(SceneController.nextSceneName))
        {
            Application.LoadLevel(SceneController.nextSceneName);
        }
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
