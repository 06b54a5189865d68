/*
 * Opens and closes one popup at a time above a shared background, title, close button and back
 * button. ShowPopup maps the popup number to a script name and instantiates that prefab from
 * Resources, adding tween and label components if they are missing. It then fills the title and
 * labels through Localize and starts the popup's show animation. ClosePopup starts the popup's own
 * close animation, and EndCloseAnimation must follow to destroy the popup and reset the shared
 * state. The closing flag blocks a second close in between.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ポップアップの表示・非表示 (StaticManager の部品)。
/// ポップアップは番号ごとのプレハブ (Prefabs/Popups/スクリプト名) から作る
/// </summary>
public class UIPopupManager : MonoBehaviour
{
	/// <summary> ShowPopup に渡すポップアップ番号 </summary>
	public static class PopupType
	{
		public const int WEBVIEW_INFO = (int)POPUP.WEB_VIEW;
	}

	const string POPUP_PATH = "Prefabs/Popups/";

	//! 次に開くポップアップで戻るボタンを出すか (開くたびに true に戻る)
	public static bool showBackbutton = true;

	//! 番号ごとのポップアップのスクリプト (ないものは UIPopup)
	static Dictionary<int, string> popupNames = new Dictionary<int, string>()
	{
		{ 93, "CommonDialog" }, { 94, "CommonDialog" }, { 95, "CommonDialog" }, { 96, "CommonDialog" },
		{ 102, "UIPopupInput" }, { 104, "RarityWarningPopup" }, { 105, "SellConfirmPopup" }, { 106, "LoginBonusPopup" },
		{ 107, "DetailBaseSelectPopup" }, { 108, "RareMaterialConfirm" }, { 109, "EvolutionResultPopup" }, { 110, "SpecialLoginPopup" },
		{ 111, "DetailBaseSelectPopup" }, { 112, "CloneProgressPopup" }, { 116, "EvolutionResultPopup" },
		{ 122, "FriendDetailPopup" }, { 124, "FriendDetailPopup" }, { 125, "FriendSearchPopup" }, { 135, "OverRackPopup" },
		{ 136, "EditUserNamePopup" }, { 137, "EditUserCommentPopup" }, { 138, "GachaListPopup" },
		{ 139, "FindRoomPopup" }, { 144, "MissionRewardPopup" }, { 146, "CreateRoomPopup" }, { 148, "UIPopupInput" },
		{ 150, "Popup_150_MultiDevice" }, { 151, "HelpMenuPopup" }, { 152, "CloseMainPopup" },
		{ 154, "ScrollViewPopup" }, { 156, "TutorialEndPopup" }, { 157, "ScrollViewPopup" },
		{ 998, "ErrorPopup" }, { 1002, "ErrorPopup" }, { 1101, "UIPopupWebView" }
	};

	public UILabel title;
	public GameObject background;
	public GameObject close;
	public GameObject btn_close;
	public GameObject back;
	public GameObject btn_back;
	/// <summary>
	/// Added to the popup's local position in UpdateCloseBtnPosition; a popup at the origin puts
	/// the close button at (250, 380, 0).
	/// </summary>
	public Vector3 closeOffset = new Vector3(250f, 380f, 0f);

	[System.NonSerialized]
	public UIPopup showingPopup;
	[HideInInspector]
	public int showingNum;

	private bool closing;

	void Start()
	{
		// These names must match the cases in OnButtonL. A button that lacks a ButtonInfomation
		// gets one whose controller points at this object.
		btn_close.name = "Btn_Close";
		btn_close.transform.parent = close.transform;
		btn_back.name = "Btn_Back";
		btn_back.transform.parent = back.transform;
		foreach (GameObject button in new GameObject[] { btn_close, btn_back })
		{
			if (button.GetComponent<ButtonInfomation>() == null)
			{
				button.AddComponent<ButtonInfomation>().controller = gameObject;
			}
		}
		close.SetActive(false);
		back.SetActive(false);
		background.SetActive(false);
	}

	/// <summary>
	/// ポップアップを開く。開いているポップアップは閉じずに差し替える
	/// </summary>
	public void ShowPopup(int popupNum, string popupTitle, string[] labels)
	{
		if (showingPopup != null)
		{
			// The previous popup is removed without its close animation. It is deactivated first
			// because Destroy only takes effect at the end of the frame.
			showingPopup.gameObject.SetActive(false);
			Destroy(showingPopup.gameObject);
		}

		string popup_name;
		// Numbers not in the table use the plain UIPopup prefab. Example: 112 loads
		// Prefabs/Popups/CloneProgressPopup and 120 loads Prefabs/Popups/UIPopup. Several numbers
		// can share one script.
		if (!popupNames.TryGetValue(popupNum, out popup_name))
		{
			popup_name = "UIPopup";
		}
		GameObject go = Instantiate(Resources.Load(POPUP_PATH + popup_name)) as GameObject;
		go.name = "Popup_" + popupNum;
		if (go.GetComponent<TweenPosition>() == null)
		{
			go.AddComponent<TweenPosition>().duration = 0.3f;
		}
		if (go.GetComponent<TweenAlpha>() == null)
		{
			TweenAlpha tween_alpha = go.AddComponent<TweenAlpha>();
			tween_alpha.from = 0f;
			tween_alpha.duration = 0.3f;
		}
		if (go.GetComponent<LabelSet>() == null)
		{
			go.AddComponent<LabelSet>().labels = new Label[0];
		}

		// The prefab must carry a UIPopup component. Resetting closing means a close still pending
		// on the replaced popup cannot make ClosePopup ignore the new one.
		showingPopup = go.GetComponent<UIPopup>();
		showingNum = popupNum;
		closing = false;
		showingPopup.SetTransform(this, transform);

		title.text = Text(popupTitle);
		if (labels != null)
		{
			SetLabels(showingPopup, labels);
		}

		background.SetActive(true);
		back.SetActive(showBackbutton);
		// The flag is one-shot: a caller sets it false just before ShowPopup to hide the back
		// button for that popup only.
		showBackbutton = true;

		showingPopup.ShowPopup();
		GameManager.staticManager.audioController.SePlay(SE_TYPE.COMMON_POP_UP_OPEN);
	}

	/// <summary>
	/// 閉じるアニメーションを始める。終わると EndCloseAnimation が呼ばれる
	/// </summary>
	public void ClosePopup()
	{
		if (showingPopup == null || closing)
		{
			return;
		}
		closing = true;
		back.SetActive(false);
		showingPopup.ClosePopup();
	}

	public void EndCloseAnimation()
	{
		// Expects a popup to exist; afterwards showingNum 0 marks that nothing is open.
		Destroy(showingPopup.gameObject);
		showingPopup = null;
		showingNum = 0;
		closing = false;
		title.text = string.Empty;
		background.SetActive(false);
	}

	public void UpdateCloseBtnPosition()
	{
		close.transform.localPosition = showingPopup.transform.localPosition + closeOffset;
	}

	/// <summary>
	/// ポップアップの文言を表示する。ラベルが足りなければ作る
	/// </summary>
	void SetLabels(UIPopup popup, string[] labels)
	{
		LabelSet label_set = popup.labelSet;
		List<Label> list = new List<Label>(label_set.labels);
		// Labels are only added, never removed. Example: a popup with one label that is given
		// three strings gets new children named Label1 and Label2.
		while (list.Count < labels.Length)
		{
			GameObject child = new GameObject("Label" + list.Count);
			child.transform.parent = popup.transform;
			Label label = new Label();
			label.label = child.AddComponent<UILabel>();
			list.Add(label);
		}
		label_set.labels = list.ToArray();

		string[] texts = new string[labels.Length];
		for (int i = 0; i < labels.Length; i++)
		{
			texts[i] = Text(labels[i]);
		}
		label_set.SetLabels(texts);
	}

	static string Text(string key)
	{
		// Null or empty keys pass through unchanged instead of being looked up.
		return string.IsNullOrEmpty(key) ? key : Localize.Get(key);
	}

	void ButtonClick(GameObject btn)
	{
		GameManager.staticManager.audioController.SePlay(btn.GetComponent<ButtonInfomation>().audio_clip);
	}

	void OnButtonL(GameObject btn)
	{
		switch (btn.name)
		{
			case "Btn_Back":
				if (showingPopup != null)
				{
					// The scene does not have to implement PopupBack; if it does, it receives the
					// number of the open popup.
					GameManager.CurrentUiStateScene.SendMessage("PopupBack", showingNum, SendMessageOptions.DontRequireReceiver);
				}
				break;
			case "Btn_Close":
				close.SetActive(false);
				ClosePopup();
				break;
		}
	}
}
