/*
 * Shows a notice screen. On awake it loads state 1, and two seconds later it moves on to the
 * Title2 scene; it handles no buttons or popups.
 */
using UnityEngine;

public class AttensionMain : UIStateScene {	

	//================================================================================
	// Scene内で利用するAPIの通信情報取得（派生Script用）
	//================================================================================
	protected override void 
	SetSessionDataScene (){
	}

	//================================================================================
	// Scene内で利用するAPIの通信情報取得（デバッグ用・派生Script用）
	//================================================================================
	#region Debug Function
	protected override void SetSessionDataDebugScene () {
	}
	#endregion

	//================================================================================
	// このSceneの終了直前に行う内容
	//================================================================================
	protected override void 
	CloseSessionDataScene (string nextSceneName){ 
		
	}

	// ------------------------------------------- //
	// Sceneの中で必ず実行する処理
	// ------------------------------------------- //

	//Sceneの開始と同時に開始
	protected override void AwakeScene() {
		Load (1);
		// Invoke finds GotoUserPolicy by name after 2 seconds, so renaming that method would stop
		// the scene change without any compile error.
		Invoke ("GotoUserPolicy", 2);
	}

	protected override void StartScene() {
	}

	protected override void UpdateScene() {
	}

	//================================================================================
	// ステートが遷移するタイミング(ステート遷移完了時に実行)
	//================================================================================
	protected override void StateChange(int changedState) {
	}
	
	/// <summary>
	/// Opens Title2 with false as the second argument, whereas the accessory menu passes true to
	/// GotoScene.
	/// </summary>
	private void 
	GotoUserPolicy (){
		GotoScene ("Title2", false);
	}

	//================================================================================
	// ボタンが押された時
	//================================================================================
	protected override void ButtonAction(GameObject btn) {
	}

	//================================================================================
	// ポップアップのOKボタンが押された時
	//================================================================================
	protected override void PopupAction(string flag, string action) {

	}
}
