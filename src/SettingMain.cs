/*
 * Binds the settings screen's two volume sliders to the shared audio controller and switches
 * GameManager.pushSetting between 0 and 1. SetSessionDataScene loads the stored volumes into the
 * sliders, and UpdateScene then writes the slider values back, so a drag takes effect while the
 * screen is open. StartScene sets the push thumb's tween and FSM from the current setting. The
 * cache-clear button goes through a yes/no dialog whose answer arrives in PopupAction.
 */
using UnityEngine;

public class SettingMain : UIStateScene
{
	public UISlider volumeSE;
	public UISlider volumeBGM;
	public PlayMakerFSM pushThum;
	public TweenPosition tweenthum;

	//======================================================================
	//シーン終了時にセッションデータを取得
	//======================================================================

	override protected void SetSessionDataScene()
	{
		// Seeds the sliders from the controller; after this, UpdateScene makes the sliders the
		// source of both volume values.
		volumeBGM.value = staticObject.audioController.bgmVolume;
		volumeSE.value = staticObject.audioController.seVolume;
	}

	//======================================================================
	//シーン終了時にセッションデータを取得　デバッグ時
	//======================================================================

	override protected void SetSessionDataDebugScene()
	{
	}

	//======================================================================
	//起動時に呼ばれる処理　（破棄可能）
	//======================================================================
	override protected void AwakeScene()
	{
	}

	//======================================================================
	//初期化処理　（破棄可能）
	//======================================================================
	override protected void StartScene()
	{

		// With pushSetting 0 the thumb tween runs backwards and the FSM receives "True"; any other
		// value leaves the tween alone and sends "False".
		if (GameManager.pushSetting == 0){
			tweenthum.PlayReverse();
		}
	
		pushThum.SendEvent(GameManager.pushSetting == 0 ? "True" : "False");

		Load(1);
	}
	
	//======================================================================
	//毎回実行するアップデート処理　（破棄可能）
	//======================================================================
	override protected void UpdateScene()
	{
		// Runs on every update, so the controller's volumes follow the sliders continuously rather
		// than being stored once on exit.
		staticObject.audioController.bgmVolume = volumeBGM.value;
		staticObject.audioController.seVolume = volumeSE.value;
	}

	//======================================================================
	//ステート毎に変更される挙動
	//======================================================================

	protected override void StateChange(int changedState)
	{
	}

	//======================================================================
	// ボタン挙動
	//======================================================================

	override protected void ButtonAction(GameObject btn)
	{
		switch (btn.name) {
			case "Btn_CacheClear":
				ConfirmClearCache();
				break;
			case "Btn_Push":
				// 1 becomes 0, and 0 or any other value becomes 1. Only the stored number changes
				// here; this method does not touch the thumb tween or the FSM.
				if (GameManager.pushSetting == 1){
					GameManager.pushSetting = 0;
				}else{
					GameManager.pushSetting = 1;
				}
				break;
		}
	}
	
	//======================================================================
	//キャッシュデータ削除確認
	//======================================================================
	
	void ConfirmClearCache()
	{
		// Only shows the dialog; the deletion itself runs from PopupAction when the answer is
		// "yes".
		YesNoDialog("confirm", "s903_p96_title_cacheclear", "s903_p96_msg_cacheclear");
	}
	
	//======================================================================
	//キャッシュデータ削除 
	//======================================================================
	
	void ClearCache()
	{
		CacheDataManager cdm = new CacheDataManager();
		cdm.Clear(true);
	}

	//======================================================================
	//ポップアップ挙動
	//======================================================================

	override protected void PopupAction(string flag, string action)
	{
		// "yes" clears the cache without closing the popup here, while "no" only closes it; any
		// other action is ignored.
		switch (action) {
		case "yes":
			ClearCache();
			break;
		case "no":
			ClosePopup();
			break;
		}
	}
	
	protected override void CloseSessionDataScene(string nextSceneName) {
	}

}
