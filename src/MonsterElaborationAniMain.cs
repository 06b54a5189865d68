#region setting
/// <summary>
/// 精錬ステートクラス
/// </summary>
#endregion
#region using
using UnityEngine;
#endregion


public class MonsterElaborationAniMain : UIStateScene
{
	#region variable
	public UIMonsterElaborationAniSlow particles;
	public GameObject administration;
	private ApiCombineResult apiResult;
	#endregion
	#region method
	protected override void SetSessionDataScene()
	{
		// 引数で送られてきたセッション情報を取得してセットしてる
		SessionData.MonsterElaborationAniSceneParam data = SessionManager.GetMonsterElaborationAniSceneParam ();

		// モンスターの画像を表示するオブジェクトが持っているUIモンスターステータススクリプトにデータを入れて表示させる
		UIMonsterStatus _ui_monster_status = gameObject.GetComponent<UIMonsterStatus>(); // UIモンスター精錬のスクリプトを持ってくる
		// The displayed status comes from the character data passed in by the previous scene.
		_ui_monster_status.SetByCharData(data.character_infomation);
		particles.monsters = data.images;
		// particleLength always follows the number of images that were passed in.
		particles.particleLength = particles.monsters.Length;

		// サーバーとの通信結果をもらう
		ApiCombineResult api_result = data.apiResult;
		PlayMakerFSM playMaker = administration.GetComponent<PlayMakerFSM>();
		// The FSM on administration reads par_success through its "rea" variable.
		playMaker.FsmVariables.GetFsmInt("rea").Value = api_result.par_success;
	}
	private void ShowInfomation(){
	}
	#region デバッグ用
	/// 今回はデバッグ用機能なしです
	protected override void SetSessionDataDebugScene(){}
	#endregion
	
	#region Menuデフォルトの処理
	/// <summary>
	/// シーンの開始時に呼ばれるメソッド
	/// </summary>
	protected override void AwakeScene()
	{
	}
	/// <summary>
	/// LoadシーンからUpdateSceneへ移る際に呼ばれるメソッド
	/// </summary>
	protected override void StartScene()
	{
		Load (1);		// モデルを変更して作成
		// administration is switched on only after Load, so its FSM starts once the scene is
		// loaded.
		administration.SetActive(true);
	}
	#endregion
	#region Updateの処理
	/// <summary>
	/// シーンが更新される度に呼ばれるメソッドです。
	/// </summary>
	protected override void UpdateScene()
	{
	}
	/// <summary>
	/// ステートが変わった時に呼ばれる処理。今回は何もしない。
	/// 引数： changedState：変更前のステート
	/// </summary>
	protected override void StateChange( int changedState )
	{
	}
	#region ボタンを押したときに呼ばれる処理
	/// <summary>
	/// ボタンが押された時の処理
	/// 引数： btn : 押されたボタン
	/// </summary>
	protected override void ButtonAction( GameObject btn ){
	}
	#endregion
	#endregion
	#region ポップアップが表示された時に呼ばれる処理
	/// <summary>
	/// ポップアップが押された時の処理
	/// 引数：　flag 	：　ポップアップ出力時に送られる値
	/// 引数：　action	：　押されたボタンの値
	/// </summary>
	protected override void PopupAction( string flag , string action )
	{
	}
	#endregion
	#region シーンを抜けようとした時に呼ばれる処理
	/// <summary>
	/// シーンが閉じた時に呼ばれる処理
	/// 引数： nextSceneName : 移行先のシーン名
	/// </summary>
	protected override void CloseSessionDataScene( string nextSceneName ){
	}
	#endregion
	#endregion
}
