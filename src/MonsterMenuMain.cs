/*
 * Serves as the monster menu hub. On entry it resets the session parameters of each monster
 * sub-scene. A coroutine started from AwakeScene refreshes the user's character list and party
 * from the server, then finishes loading and fetches square icon bundles for the character IDs.
 * Buttons map by GameObject name to sub-scene names passed to GotoScene, while the popup and
 * session-close hooks do nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// モンスターメニュー
/// </summary>
public class MonsterMenuMain : UIStateScene {


	#region 基底メソッド
	/// <summary>
	/// セッションデータのセット
	/// </summary>
	protected override void SetSessionDataScene()
    {
        // Each sub-scene reached from this menu gets a freshly constructed parameter object, so
        // values left by an earlier visit do not carry into the next one.
        SessionManager.SetMonsterDeckMakingSceneParam(new SessionData.MonsterDeckMakingSceneParam());
        SessionManager.SetMonsterElaborationAniSceneParam(new SessionData.MonsterElaborationAniSceneParam());
        SessionManager.SetMonsterElaborationSceneParam(new SessionData.MonsterElaborationSceneParam());
        SessionManager.SetMonsterEvolutionAniSceneParam(new SessionData.MonsterEvolutionAniSceneParam());
        SessionManager.SetMonsterEvolutionSceneParam(new SessionData.MonsterEvolutionSceneParam());
        SessionManager.SetMonsterCloneSceneParam(new SessionData.MonsterCloneSceneParam());
        SessionManager.SetMonsterDetailSceneParam(new SessionData.MonsterDetailSceneParam());
    }
	/// <summary>
	/// デバッグ用：セッションデータのセット
	/// </summary>
	protected override void SetSessionDataDebugScene()
    {
    }
	/// <summary>
	/// 初期化
	/// </summary>
	protected override void AwakeScene()
    {
        // Runs asynchronously; the scene is only marked loaded through Load(1) once both requests
        // in UpdateCharacter succeed.
        StartCoroutine(UpdateCharacter());
    }
	/// <summary>
	/// 開始時
	/// </summary>
	protected override void StartScene()
    {
    }
	/// <summary>
	/// 更新時
	/// </summary>
	protected override void UpdateScene()
    {
    }
	/// <summary>
	/// ステート変更
	/// </summary>
	protected override void StateChange(int changedState)
    {
    }
    #endregion


    #region モンスター更新
    IEnumerator UpdateCharacter()
    {
        ApiGetUserCharInfo _api_get_user_char_info = gameObject.AddComponent<ApiGetUserCharInfo>();
        // Character info must arrive before the party request; if its status check fails the
        // coroutine stops, and Load(1) and the icon download are never reached.
        yield return StartCoroutine(_api_get_user_char_info.Request(0));
        if (!_api_get_user_char_info.CheckResponseStatus()) { yield break; }
        Destroy(_api_get_user_char_info);
        ApiGetUserParty _api_get_user_party = gameObject.AddComponent<ApiGetUserParty>();
        // Case 1 with null post data and 0 select which party query is sent; the values are passed
        // through as given.
        _api_get_user_party.SetCase(1);
        _api_get_user_party.SetPostData(null, 0);
        yield return StartCoroutine(_api_get_user_party.Request(0));
        if (!_api_get_user_party.CheckResponseStatus()) { yield break; }
        Load(1);
        // Two further IDs, "0" and "1", are appended to the static list filled by the
        // character-info request, so the icon download covers them as well as the user's
        // characters.
        ApiGetUserCharInfo.CharacterIdList.Add("0");
        ApiGetUserCharInfo.CharacterIdList.Add("1");

        staticObject.assetBundleManager.DownloadIconCharacterSquareAssetBundlesFromLocal(ApiGetUserCharInfo.CharacterIdList);
    }
    #endregion

	#region ボタン
	protected override void ButtonAction(GameObject btn)
    {
		// Dispatch is by the pressed GameObject's name; any name not listed here is ignored.
		switch(btn.name)
        {
            case "Btn_DeckMaking":
				GotoScene("MonsterDeckMaking");
                break;
            case "Btn_MonsterList":
                GotoScene("MonsterList");
                break;
            case "Btn_Accessory":
                GotoScene("AccessoryMenu");
                break;
            case "Btn_Elaboration":
                GotoScene("MonsterElaboration");
                break;
            case "Btn_Evolution":
                GotoScene("MonsterEvolution");
                break;
            case "Btn_Clone":
                GotoScene("MonsterClone");
                break;
            case "Btn_Awaken":
                GotoScene("MonsterAwaken");
                break;
		}
    }
	#endregion

	#region ポップアップ
	protected override void PopupAction(string flag,string action)
    {

    }
	#endregion

    #region セッションデータの破棄
	protected override void CloseSessionDataScene(string nextSceneName)
    {

    }
    #endregion
}
