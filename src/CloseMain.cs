/*
 * Shows a service-closure popup over the title screen, picking its message by comparing the
 * current local time with a fixed cutoff parsed in invariant culture. Before the cutoff, API runs
 * two requests in turn and shows Popup1 only if both succeed and the player is registered. Popup1
 * fills the message with the player's name, ID and crystal charge. Any failed check, or a time at
 * or past the cutoff, shows Popup2 with a message that takes no arguments.
 */
using UnityEngine;
using System.Collections;

public class CloseMain : UIStateScene
{
	//--------------------------------------------
	// メンバ変数
	//--------------------------------------------
	public Animation titleAnimation;

	//--------------------------------------------
	// メソッド
	//--------------------------------------------
	protected override void SetSessionDataScene ()
	{
	}

	protected override void SetSessionDataDebugScene ()
	{

	}

	protected override void AwakeScene ()
	{
		// チェック 2016年3月25日 15:00 以降
		System.TimeSpan ts = System.DateTime.Now - System.DateTime.Parse ("03/25/2016 15:00:00", System.Globalization.CultureInfo.InvariantCulture);

		// A negative span means now is still before the cutoff. For example, one hour before it ts
		// is -1h, which is less than Zero, so the API path runs. Exactly at the cutoff ts is Zero,
		// so Popup2 runs.
		if (ts < System.TimeSpan.Zero) {
			StartCoroutine (API ());
		} else {
			Debug.Log ("2015年12月25日 15:00 以降");
			StartCoroutine (Popup2 ());
		}
	}
	
	protected override void StartScene ()
	{
	}

	private IEnumerator API ()
	{
		// Each request component is added to this game object, and `yield return StartCoroutine`
		// makes this coroutine wait until the request finishes before its status is checked.
		ApiGetInfo _api_get_info = gameObject.AddComponent<ApiGetInfo> ();
		yield return StartCoroutine (_api_get_info.Request ());
		if (_api_get_info.CheckResponseStatus () == false) {
			Debug.Log ("network error");
			StartCoroutine (Popup2 ());
			yield break;
		}
		if (_api_get_info.ErrorStatus != 0) {
			Debug.Log ("api_get_info error");
			StartCoroutine (Popup2 ());
			yield break;
		}

		// A zero registration status also falls back to Popup2, so Popup1 runs only after both
		// requests and this check pass.
		if (_api_get_info.player_regist_status == 0) {
			Debug.Log ("player_regist_status error");
			StartCoroutine (Popup2 ());
			yield break;
		}

		ApiGetUserInfo api_get_user_info = gameObject.AddComponent<ApiGetUserInfo> ();
		yield return StartCoroutine (api_get_user_info.Request (0));
		if (api_get_user_info.CheckResponseStatus () == false) {
			Debug.Log ("network error");
			StartCoroutine (Popup2 ());
			yield break;
		}
		if (api_get_user_info.ErrorStatus != 0) {
			Debug.Log ("api_get_user_info error");
			StartCoroutine (Popup2 ());
			yield break;
		}

		Debug.Log ("2015年12月25日 15:00 前");
		StartCoroutine (Popup1 ());
	}

	private IEnumerator Popup1 ()
	{
		staticObject.audioController.BgmPlay (BGM_TYPE.TITLE_INTRO);
		titleAnimation.Play ();
		Load (1);
		yield return new WaitForSeconds (1);
		UIPopupManager.showBackbutton = false;
		ShowPopup (152, "s201_p152_title_closeservice", string.Empty);
		// Popup 152 is expected to be a CloseMainPopup; the `as` cast gives null for any other
		// type.
		CloseMainPopup popup = staticObject.popupManager.showingPopup as CloseMainPopup;
		popup.SetDataByMessage (Localize.Get("s201_p152_msg1_closeservice", GameManager.playerStatus.Name, GameManager.playerStatus.ID, GameManager.playerStatus.CrystalCharge));
	}

	private IEnumerator Popup2 ()
	{
		staticObject.audioController.BgmPlay (BGM_TYPE.TITLE_INTRO);
		titleAnimation.Play ();
		Load (1);
		yield return new WaitForSeconds (1);
		// Popup2 repeats Popup1 step for step and differs only in the message it sets. The static
		// flag is cleared before ShowPopup, so this popup opens with showBackbutton false.
		UIPopupManager.showBackbutton = false;
		ShowPopup (152, "s201_p152_title_closeservice", string.Empty);
		CloseMainPopup popup = staticObject.popupManager.showingPopup as CloseMainPopup;
		popup.SetDataByMessage (Localize.Get ("s201_p152_msg2_closeservice"));
	}

	protected override void UpdateScene ()
	{

	}
	
	protected override void StateChange (int changedState)
	{
	
	}
	
	protected override void ButtonAction (GameObject btn)
	{
	
	}
	
	protected override void PopupAction (string flag, string action)
	{
	
	}
	
	protected override void CloseSessionDataScene (string nextSceneName)
	{
	
	}

	
}
