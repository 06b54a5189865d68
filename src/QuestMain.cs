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
		questManager.sendEndQuest = true;
		uiQuestMain.QuestResultSequence(api_end_multi_quest.apiResult);
	}
}
