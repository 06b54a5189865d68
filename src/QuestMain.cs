/*
 * Links the sandbox and the battle UI when the quest scene wakes. In online quests, the master
 * client relays the start and end API responses to the other players over Photon RPCs, and each
 * receiver parses them with a newly added API component.
 */
using UnityEngine;

/// <summary>
/// シーン QuestMain のメイン：サンドボックス（フィールド・キャラクター）とバトルUIをつなぐ
/// </summary>
public class QuestMain : Photon.MonoBehaviour
{
	public GameObject go_sandbox;
	[System.NonSerialized] public QuestManager questManager;
	[System.NonSerialized] public BattleUIMain uiQuestMain;

	void Awake()
	{
		uiQuestMain = FindObjectOfType<BattleUIMain>();
		go_sandbox.GetComponent<SandboxMain>().InitializeSandbox(this, uiQuestMain);
		// マルチクエスト: startMultiQuest の応答はマスタークライアントだけが受けている（セッションに残した応答を他のプレイヤーに渡す）
		if (QuestData.QuestPlayMode == QuestData.QUEST_MODE_ONLINE && PhotonNetwork.isMasterClient)
		{
			// PhotonTargets.Others leaves out the master client, which already holds this response
			// from its own request.
			photonView.RPC("PhotonSetApiStartQuestResponseData", PhotonTargets.Others, SessionManager.GetQuestSceneParam().session_api_response_text);
		}
	}

	/// <summary>
	/// マスタークライアントが受けた startMultiQuest の応答：クエストのフロア・敵・ミッションを自分のDBに入れる
	/// </summary>
	[RPC]
	public void PhotonSetApiStartQuestResponseData(string _response_data)
	{
		ApiStartMultiQuest api_start_multi_quest = gameObject.AddComponent<ApiStartMultiQuest>();
		api_start_multi_quest.ResponseHandler(_response_data, false);
		api_start_multi_quest.SetResult();
	}

	/// <summary>
	/// リタイアAPIの後：クエストを終えて次の画面へ
	/// </summary>
	public void QuestRetire()
	{
		questManager.QuestEnd();
	}

	/// <summary>
	/// マルチクエストの結果（endMultiQuest の応答）をマスタークライアントから他のプレイヤーに渡す
	/// </summary>
	public void SetApiEndQuestResponseData(string _response_data)
	{
		photonView.RPC("PhotonSetApiEndQuestResponseData", PhotonTargets.Others, _response_data);
	}

	[RPC]
	public void PhotonSetApiEndQuestResponseData(string _response_data)
	{
		ApiEndMultiQuest api_end_multi_quest = gameObject.AddComponent<ApiEndMultiQuest>();
		api_end_multi_quest.ResponseHandler(_response_data, false);
		api_end_multi_quest.SetResult();
		// The flag is set before the result sequence starts on this client.
		questManager.sendEndQuest = true;
		uiQuestMain.QuestResultSequence(api_end_multi_quest.apiResult);
	}
}
