/*
 * Quest menu scene with no session data to load. It calls Load(1) on start and sends the three
 * buttons to single-world selection, multiplayer stage selection or room selection. Any popup
 * action only closes the popup.
 */
using UnityEngine;
using System.Collections;

public class QuestMenuMain : UIStateScene {

	//================================================================================
	// Scene内で利用するAPIの通信情報取得（派生Script用）
	//================================================================================
	protected override void SetSessionDataScene() {
	}

	// デバッグ時の初期化設定など
	protected override void SetSessionDataDebugScene() {
	}

	protected override void CloseSessionDataScene(string nextSceneName) {
	}

	// 初期化
	protected override void AwakeScene() {
	}

	// 初期化後の実行関数
	protected override void StartScene() {
		Load(1);
	}

	protected override void UpdateScene() {
	}

	protected override void StateChange(int changedState) {
	}

	protected override void PopupAction(string flag, string action) {
		ClosePopup();
	}

	//================================================================================
	// ボタンが押された時: 一人で遊ぶ・部屋を作る・部屋に入る
	//================================================================================
	protected override void ButtonAction(GameObject btn) {
		switch(btn.name) {
			case "Btn_SingleQuest":
				GotoScene("QuestWorldSelect", true);
				break;
			case "Btn_MultiQuest":
				GotoScene("QuestMultiStageSelect", true);
				break;
			case "Btn_JoinRoom":
				GotoScene("QuestRoomSelect", true);
				break;
		}
	}
}
