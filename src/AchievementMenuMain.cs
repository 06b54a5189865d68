/*
 * Shows daily missions and total achievements, then scrolls through the totals that are ready to
 * check off and plays a check animation on each in turn. StartScene adds a MultiDeviceController
 * and fetches the list, and MakeAchievementList fills the fixed daily slots and builds one row per
 * total. GoTodayAchievementNumber picks the next ready row and adds SpringPosition components to
 * slide it into place. UpdateScene watches the first spring, and when it stops, EndScroll marks
 * the row and calls GoTodayAchievementNumber again. The buttons open the platform achievement
 * screen, signing in first when needed, and ClickReceive claims a reward through the server.
 */
using UnityEngine;
using System.Collections;

public class AchievementMenuMain : UIStateScene {
	/// <summary>
	/// Fixed set of daily slots. Slots beyond the server's daily count are flagged as having no
	/// achievement.
	/// </summary>
	public UIAchievementStatus[] dailys;
	
	public GameObject totalPrefab;
	public Transform totalGrid;
	private ApiGetAchievementListResult apiResult;
	private AchievementPrefab[] totals;
	
	public PlayMakerFSM totalbtn;
	private bool canClick;
	
	//ゲームセンターログインでつかう
	public GameObject go_gamecenter;
	public GameObject go_googleplay;
	
	//メッセージ
	public GameObject go_message_achievement;
	public GameObject go_message_mission;
	
	//マルチプラットフォームコントローラー
	private MultiDeviceController multiDeviceController;
	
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
	
	
	// ------------------------------------------- //
	// Sceneの中で必ず実行する処理
	// ------------------------------------------- //
	
	//Sceneの開始と同時に開始
	protected override void AwakeScene() {
	}
	
	protected override void StartScene() {

		go_googleplay.SetActive(true);
		
		multiDeviceController		= gameObject.AddComponent<MultiDeviceController>();
		StartCoroutine (GetAchievementList ());
	}
	
	private IEnumerator GetAchievementList () {
		ApiGetAchievementList api_get_achievement = gameObject.AddComponent<ApiGetAchievementList>();
		yield return StartCoroutine (api_get_achievement.Request ());
		if( api_get_achievement.CheckResponseStatus () == false ){
			yield break;
		}
		
		apiResult = api_get_achievement.apiResult;
		MakeAchievementList ();
		Load (1);
		Invoke ("GoTodayAchievementNumber", 0.4f);
	}
	
	private void MakeAchievementList () {
		if (apiResult.daily.Count == 0) {
			go_message_mission.SetActive(true);
		}
		if (apiResult.total.Count == 0) {
			go_message_achievement.SetActive(true);
		}
		for (int i = 0; i < dailys.Length; i++) {
			if (i < apiResult.daily.Count) {
				this.dailys [i].haveAchievement.b_flag = true;
				this.dailys [i].SetAchievementData (apiResult.daily [i]);
			} else {
				this.dailys [i].haveAchievement.b_flag = false;
			}
		}
		// Rows alternate backgrounds: rows 0, 2 and 4 show background 0, and rows 1 and 3 show
		// background 1.
		bool color = true;
		this.totals = new AchievementPrefab[this.apiResult.total.Count];
		for (int i = 0; i < this.apiResult.total.Count; i++) {
			this.totals [i] = UIUtils.MakeChildCell (totalPrefab, totalGrid).GetComponent<AchievementPrefab> ();
			this.totals [i].backgrounds [0].SetActive (color);
			this.totals [i].backgrounds [1].SetActive (!color);
			color = !color;
			this.totals [i].SetData (this.apiResult.total [i]);
		}
	}
	
	private void GoTotalAchievement () {
		for (int i = 0; i < this.dailys.Length; i++) {
			if (this.dailys [i].readyCheck != null) {
				this.dailys [i].readyCheck.alpha = 0;
			}
		}
	}
	
	/// <summary>
	/// Horizontal distance between neighbouring total rows while scrolling.
	/// </summary>
	private Vector3 pageSize = new Vector3 (280, 0, 0);
	private void GoTodayAchievementNumber () {
		number = 0;
		// btn makes the press-up event go to totalbtn only on the first call.
		if (!btn) {
			totalbtn.SendEvent ("NGUI / ON PRESS UP");
		}
		btn = true;
		// Rows without a spring yet are parked at x 1000. number takes the index of a row whose
		// readyCheck is still set, and keeps changing while it is 0.
		for (int i = 0; i < this.totals.Length; i++) {
			if (this.totals [i].GetComponent<SpringPosition> () == null) {
				this.totals [i].transform.localPosition = new Vector3 (1000, 0, 0);
			}
			if (this.totals [i].status.readyCheck != null && number == 0) {
				number = i;
			}
		}
		
		// If no other row is ready and row 0 already has a spring, the sequence ends and canClick
		// is set. Otherwise every row gets a spring aimed at (i - number) * pageSize. Example:
		// number 2 gives targets -560, -280, 0 and 280 for rows 0 to 3, so row 2 lands at x 0.
		if (number == 0 && this.totals != null && this.totals.Length != 0 && this.totals [0].GetComponent<SpringPosition> () != null) {
			canClick = true;
		} else {
			for (int i = 0; i < this.totals.Length; i++) {
				SpringPosition ani = this.totals [i].gameObject.AddComponent<SpringPosition> ();
				ani.target = (i - number) * pageSize;
				// Only the first spring is kept, and UpdateScene polls it to know when the slide
				// has finished.
				if (this.animation == null) {
					this.animation = ani;
				}
			}
		}
	}
	
	private SpringPosition animation;
	private int number;
	private bool btn;
	private IEnumerator EndScroll () {
		onClicked = true;
		if (this.totals [number].status.readyCheck != null) {
			this.totals [number].status.readyCheck.alpha = 1;
			GameManager.staticManager.audioController.SePlay (SE_TYPE.ACHIEVEMENT_CHECK);
			// Steps through three check sprites, RedCheckIcon__01 to 03, 0.01 seconds apart.
			for (int i = 1; i < 4; i++) {
				string sprite = "RedCheckIcon__0" + i;
				this.totals [number].status.readyCheck.spriteName = sprite;
				yield return new WaitForSeconds(0.01f);
			}
			// Clearing readyCheck keeps the next GoTodayAchievementNumber call from picking this
			// row again.
			this.totals [number].status.readyCheck = null;
			if (this.totals [number].status.readyCheck2 != null) {
				foreach (UITweener tween in this.totals [number].status.readyCheck2) {
					tween.PlayForward ();
				}
				this.totals [number].status.readyCheck2 = null;
			}
			GoTodayAchievementNumber ();
		}
		onClicked = false;
		yield break;
	}
	
	protected override void UpdateScene() {
		// A disabled spring counts as arrived. The field is cleared first so EndScroll starts only
		// once per slide.
		if (this.animation != null && !this.animation.enabled) {
			this.animation = null;
			StartCoroutine (EndScroll ());
		}
	}
	
	//================================================================================
	// ステートが遷移するタイミング(ステート遷移完了時に実行)
	//================================================================================
	protected override void StateChange(int changedState) {	
	}
	
	//================================================================================
	// ボタンが押された時
	//================================================================================
	protected override void ButtonAction(GameObject btn) {
		// Both platform button names take the same path through the controller.
		if ("Btn_GameCenter" == btn.name ||
		    "Btn_GooglePlay" == btn.name) {
			
			if(this.multiDeviceController.RequestIsSignedIn())
			{						
				multiDeviceController.RequestShowAcheivements ();
			}
			else
			{
				// The handlers are reset before being added, so repeated presses do not stack
				// callbacks. A sign-in then shows the achievements, and a sign-out shows the login
				// error dialog.
				GameCenterUtility.OnProcessAuthenticationSuccess = null;
				
				// 認証に成功したときに表示する
				this.multiDeviceController.OnPlayerSignIn = null;
				this.multiDeviceController.OnPlayerSignOut = null;
				this.multiDeviceController.OnPlayerSignIn   += this.multiDeviceController.RequestShowAcheivements;
				// 認証に失敗したときのアラートの表示
				this.multiDeviceController.OnPlayerSignOut += this.CheckGameCenterUserLoginFailure;
				
				this.multiDeviceController.Authentication ();
				
			}
			return;
		}
	}
	
	//================================================================================
	// ポップアップのOKボタンが押された時
	//================================================================================
	protected override void PopupAction(string flag, string action) {
		ClosePopup ();
	}
	//================================================================================
	// このSceneの終了直前に行う内容
	//================================================================================
	protected override void 
	CloseSessionDataScene (string nextSceneName){ 
		// Drops the sign-in handlers on leaving, so they do not call into this scene later.
		multiDeviceController.OnPlayerSignIn = null;
		multiDeviceController.OnPlayerSignOut = null;
	}
	
	public void ClickReceive (ApiGetAchievementListResult.Total total) {
		//googleplay実績解放
		if (!string.IsNullOrEmpty (total.goal.googleplay_achievement_id)) {
			this.multiDeviceController.UnlockAchievement (total.goal.googleplay_achievement_id);				
		}
		
		StartCoroutine (RecieveAward (total.task_id));
	}
	//達成報酬受取API通信
	private IEnumerator RecieveAward (string taskId) {
		// onClicked is set for the duration of the claim request and cleared after the success
		// dialog.
		onClicked = true;
		ApiGetAchievementGift	api_achievement_gift = gameObject.AddComponent<ApiGetAchievementGift>();
		api_achievement_gift.SetPostData (taskId);
		yield return StartCoroutine (api_achievement_gift.Request ());
		if( api_achievement_gift.CheckResponseStatus () == false ){
			yield break;
		}
		
		ApiGetAchievementGiftResult apiResult = new ApiGetAchievementGiftResult();
		apiResult = api_achievement_gift.apiResult;
		
		OkDialog (string.Empty, "s801_p95_title_achievement", "s801_p95_msg_achievement", string.Empty);
		Destroy (api_achievement_gift);
		onClicked = false;
	}
	
	private void PopupBack (int popupNum) {
		ClosePopup ();
	}
	
	public void CheckGameCenterUserLoginFailure () {
		OkDialog (string.Empty, "s801_p95_title_loginerror", "s801_p95_msg_androidloginerror", string.Empty);
	}
	
}
