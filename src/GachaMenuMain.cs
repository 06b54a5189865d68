/*
 * Runs the gacha menu scene. LoadBackground starts GetGachaList, which takes the gacha list either
 * from tutorial data (GamePlayMode 2) or from the server. It then collects each distinct image,
 * button and recommend asset ID and downloads those textures. When the download finishes,
 * DownLoadGachaTextures loads the scene and fills the circle list at the saved snapId, which
 * CloseSessionDataScene stores again on exit. Buttons fetch a gacha's character list, show help
 * text, or start APIGacha, which checks box space and currency before running a crystal or point
 * gacha. The result goes to SessionManager, and then the scene moves to "GachaAni1".
 */
using System;
using System.Collections;
using System.Collections.Generic;


using UnityEngine;

public class GachaMenuMain : UIStateScene
{
	/// <summary>
	/// Static, so the selected list position survives leaving and re-entering the scene; it is
	/// clamped to the list length when used.
	/// </summary>
	public static int snapId = 0;

	public GameObject tutorialUIController;

	public AssetLoadBackground backgoundParent;

	private UIGachaData[] gachaList;

	public UICircleList circleList;

	public GameObject gachaPrefab;

	public GachaTopAnimation gachaAnimation;

	/// <summary>
	/// Last frame's press state of the circle list, compared in UpdateScene to catch the moment a
	/// press ends.
	/// </summary>
	private bool onpressed;

	private UIGachaData selectGachaData;

	/// <summary>
	/// Set by GetGachaCharList and passed to the character list popup.
	/// </summary>
	private ApiGetGachaCharListResult gachaCharacterList;

	/// <summary>
	/// Set by either gacha API, or by TutorialGacha, and then written into the animation scene
	/// parameters.
	/// </summary>
	private ApiExcuteGachaResult gacha_result;

	private List<Hashtable> help_data;

	protected override void SetSessionDataScene()
	{
	}

	protected override void SetSessionDataDebugScene()
	{
	}

	protected override void AwakeScene()
	{
	}

	protected override void StartScene()
	{
		backgoundParent.SetBackground("5001", base.gameObject);
	}

	private void LoadBackground()
	{
		StartCoroutine(GetGachaList());
	}

	private IEnumerator GetGachaList()
	{
		ApiGetGachaList api_get_gacha_list = gameObject.AddComponent<ApiGetGachaList>();
		if (GameManager.GamePlayMode == 2)
		{
			InitializeController();
			// The tutorial response is run through the same ResponseHandler and SetResult steps as
			// a server reply, so apiResult.gacha_list is read the same way on both paths.
			api_get_gacha_list.response_data = new TutorialModel().GetApiData(TutorialModel.API_TYPE.GET_GACHA_LIST);
			api_get_gacha_list.ResponseHandler(api_get_gacha_list.response_data, true);
			api_get_gacha_list.SetResult();
			gachaList = api_get_gacha_list.apiResult.gacha_list.ToArray();
			UnityEngine.Object.Destroy(api_get_gacha_list);
		}
		else
		{
			yield return StartCoroutine(api_get_gacha_list.Request());
			if (!api_get_gacha_list.CheckResponseStatus())
			{
				yield break;
			}
			gachaList = api_get_gacha_list.apiResult.gacha_list.ToArray();
			UnityEngine.Object.Destroy(api_get_gacha_list);
		}
		AssetBundleManager assetbundleManager = gameObject.AddComponent<AssetBundleManager>();
		List<string> downloadList = new List<string>();
		UIGachaData[] array = gachaList;
		// Each asset ID is added once, in order of first appearance, even when several gachas or
		// recommends share it.
		foreach (UIGachaData uIGachaData in array)
		{
			if (!downloadList.Contains(uIGachaData.image_id))
			{
				downloadList.Add(uIGachaData.image_id);
			}
			if (!downloadList.Contains(uIGachaData.button_id))
			{
				downloadList.Add(uIGachaData.button_id);
			}
			foreach (UIGachaData.Recommend item in uIGachaData.recommend)
			{
				if (!downloadList.Contains(item.gacha_asset_id1))
				{
					downloadList.Add(item.gacha_asset_id1);
				}
				if (!downloadList.Contains(item.gacha_asset_id2))
				{
					downloadList.Add(item.gacha_asset_id2);
				}
			}
		}
		// The callback is attached before the download is started.
		assetbundleManager.OnFinishDownloadTextureGachaAssetBundles += DownLoadGachaTextures;
		assetbundleManager.DownloadTextureGachaAssetBundlesFromLocal(downloadList);
	}

	private void DownLoadGachaTextures()
	{
		if (GameManager.GamePlayMode == 2)
		{
			TutorialGacha();
		}
		base.Load(1);
		// Min clamps the saved index to the last entry, for example snapId 5 with three gachas
		// gives 2; the same index selects the first animation.
		circleList.SetData(gachaPrefab, gachaList, Mathf.Min(snapId, gachaList.Length - 1), true);
		gachaAnimation.ChangeGachaType(gachaList[Mathf.Min(snapId, gachaList.Length - 1)], false);
	}

	private void ChangeSnapItem()
	{
		UICircleGacha uICircleGacha = circleList.selectedItem as UICircleGacha;
		gachaAnimation.ChangeGachaType(uICircleGacha.gachaData, true);
	}

	/// <summary>
	/// Only after load is set does it update the animation, and only on the frame the circle list
	/// stops being pressed, using whichever item is selected then.
	/// </summary>
	protected override void UpdateScene()
	{
		if (load)
		{
			if (onpressed && !circleList.onPressed)
			{
				gachaAnimation.ChangeGachaType((circleList.selectedItem as UICircleGacha).gachaData, false);
			}
			onpressed = circleList.onPressed;
		}
	}

	protected override void CloseSessionDataScene(string nextScene)
	{
		// Saves the selected item's listId so the next visit opens on the same gacha.
		snapId = (circleList.selectedItem as UICircleGacha).listId;
	}

	protected override void ButtonAction(GameObject btn)
	{
		switch (btn.name)
		{
		case "Btn_ContentsInfo":
			StartCoroutine(GetGachaCharList());
			break;
		case "Btn_Warning":
			DocumentShowPopup();
			break;
		case "Btn_CreateOnce":
			selectGachaData = (circleList.selectedItem as UICircleGacha).gachaData;
			StartCoroutine(APIGacha(1));
			break;
		case "Btn_CreateOnceNormal":
			selectGachaData = (circleList.selectedItem as UICircleGacha).gachaData;
			StartCoroutine(APIGacha(1));
			break;
		case "Btn_CreateTen":
			selectGachaData = (circleList.selectedItem as UICircleGacha).gachaData;
			// Both the ten and max buttons use the count from confirm[1]; the single buttons
			// always send 1.
			StartCoroutine(APIGacha(selectGachaData.confirm[1].gacha_count));
			break;
		case "Btn_CreateMax":
			selectGachaData = (circleList.selectedItem as UICircleGacha).gachaData;
			StartCoroutine(APIGacha(selectGachaData.confirm[1].gacha_count));
			break;
		case "Btn_SkillDetail":
			MovetoMonsterDetail(gachaAnimation.monsterStatus.data);
			break;
		}
	}

	private IEnumerator GetGachaCharList()
	{
		// onClicked is set while the request runs and cleared only after a successful response.
		onClicked = true;
		ApiGetGachaCharList api_gacha_char = gameObject.AddComponent<ApiGetGachaCharList>();
		api_gacha_char.SetPostData(int.Parse((circleList.selectedItem as UICircleGacha).gachaData.gacha_id));
		yield return StartCoroutine(api_gacha_char.Request());
		if (!api_gacha_char.CheckResponseStatus())
		{
			yield break;
		}
		gachaCharacterList = api_gacha_char.apiResult;
		UnityEngine.Object.Destroy(api_gacha_char);
		// The character list popup is opened only when no other popup is showing; otherwise the
		// fetched list is stored but not shown.
		if (staticObject.popupManager.showingPopup == null)
		{
			ShowPopup(138, "s301_p138_title");
			GachaListPopup gachaListPopup = staticObject.popupManager.showingPopup as GachaListPopup;
			gachaListPopup.SetData(gachaCharacterList);
		}
		onClicked = false;
	}

	private IEnumerator APIGacha(int count)
	{
		// In tutorial mode no purchase is checked or sent; any TutorialFocus object is removed and
		// the scene goes straight to the animation.
		if (GameManager.GamePlayMode == 2)
		{
			TutorialFocus focus = UnityEngine.Object.FindObjectOfType<TutorialFocus>();
			if (focus != null)
			{
				UnityEngine.Object.Destroy(focus.gameObject);
			}
			GotoScene("GachaAni1");
		}
		else if (selectGachaData.gacha_type == "1")
		{
			// gacha_type "1" is paid with Crystal. The box-full check comes first, then the price
			// of confirm[0] for one pull or confirm[1] for more is compared with the player's
			// crystals.
			if (int.Parse(GameManager.playerStatus.MaxCharacter) <= GameManager.playerStatus.CharacterNum)
			{
				NeedMonsterBoxExpand();
			}
			else if (count == 1 && selectGachaData.confirm[0].gacha_price > int.Parse(GameManager.playerStatus.Crystal))
			{
				ShowPopup(120, "s301_p120_title", selectGachaData.detail, GameManager.playerStatus.Crystal, "s301_p120_msg_warning");
			}
			else if (count != 1 && selectGachaData.confirm[1].gacha_price > int.Parse(GameManager.playerStatus.Crystal))
			{
				ShowPopup(120, "s301_p120_title", selectGachaData.detail, GameManager.playerStatus.Crystal, "s301_p120_msg_warning");
			}
			else
			{
				onClicked = true;
				ApiExecuteCrystalGacha _api_execute_crystal_gacha = gameObject.AddComponent<ApiExecuteCrystalGacha>();
				_api_execute_crystal_gacha.SetPostData(int.Parse(selectGachaData.gacha_id), count);
				yield return StartCoroutine(_api_execute_crystal_gacha.Request());
				if (!_api_execute_crystal_gacha.CheckResponseStatus())
				{
					yield break;
				}
				gacha_result = _api_execute_crystal_gacha.apiResult;
				DispResultCharacter();
				UnityEngine.Object.Destroy(_api_execute_crystal_gacha);
				onClicked = false;
			}
		}
		else if (int.Parse(GameManager.playerStatus.MaxCharacter) <= GameManager.playerStatus.CharacterNum)
		{
			// Every other gacha type is paid with GachaPoint, after the same box-full check.
			NeedMonsterBoxExpand();
		}
		else if (selectGachaData.confirm[(count == 1) ? 0 : 1].gacha_price > int.Parse(GameManager.playerStatus.GachaPoint))
		{
			// The index picks confirm[0] for a single pull and confirm[1] otherwise, as in the
			// crystal branch.
			ShowPopup(119, "s301_p119_title", selectGachaData.detail, "s301_p119_msg_warning", GameManager.playerStatus.GachaPoint);
		}
		else
		{
			onClicked = true;
			ApiExecutePointGacha _api_execute_point_gacha = gameObject.AddComponent<ApiExecutePointGacha>();
			_api_execute_point_gacha.SetPostData(int.Parse(selectGachaData.gacha_id), count);
			yield return StartCoroutine(_api_execute_point_gacha.Request());
			if (!_api_execute_point_gacha.CheckResponseStatus())
			{
				yield break;
			}
			gacha_result = _api_execute_point_gacha.apiResult;
			DispResultCharacter();
			UnityEngine.Object.Destroy(_api_execute_point_gacha);
			onClicked = false;
		}
	}

	private void DispResultCharacter()
	{
		SessionData.GachaAniSceneParam gachaSceneParam = SessionManager.GetGachaSceneParam();
		// manaGacha is true only for gacha_type "1", the crystal branch.
		gachaSceneParam.manaGacha = ((selectGachaData.gacha_type == "1") ? true : false);
		gachaSceneParam.apiResult = gacha_result;
		gachaSceneParam.animationNum = 0;
		SessionManager.SetGachaSceneParam(gachaSceneParam);
		// Raises the local character count by the number of results, for example by 10 for a ten
		// pull, so the next box-full check includes them without a refresh.
		GameManager.playerStatus.CharacterNum += gacha_result.gacha_result_list.Count;
		GotoScene("GachaAni1");
	}

	private void DocumentShowPopup()
	{
		// Help category 6 is loaded, and only its first entry supplies the popup title and
		// content.
		help_data = new HelpInformationModel().GetHelpInformationByCategoryID(6);
		if (staticObject.popupManager.showingPopup == null)
		{
			string title = help_data[0]["help_information_category_name"].ToString();
			string message = help_data[0]["content"].ToString();
			ShowPopup(154, title);
			ScrollViewPopup scrollViewPopup = staticObject.popupManager.showingPopup as ScrollViewPopup;
			scrollViewPopup.SetDataByMessage(message);
		}
	}

	private void PopupBack(int popupNum)
	{
		ClosePopup();
	}

	protected override void PopupAction(string flag, string btn)
	{
	}

	protected override void StateChange(int changedState)
	{
	}

	public void InitializeController()
	{
		// When the tutorial is not stopped, it creates the tutorial UI and locks it while the
		// gacha list is prepared.
		if (!GameManager.tutorialStopFlag)
		{
			UnityEngine.Object.Instantiate(tutorialUIController);
			UnityEngine.Object.FindObjectOfType<TutorialUIManager>().tutorial_lock = true;
		}
	}

	/// <summary>
	/// Loads the tutorial gacha result into the animation parameters with manaGacha set to true,
	/// then unlocks the tutorial UI and asks it to check its phase.
	/// </summary>
	private void TutorialGacha()
	{
		ApiExecutePointGacha apiExecutePointGacha = gameObject.AddComponent<ApiExecutePointGacha>();
		apiExecutePointGacha.SetTutorialResult();
		gacha_result = apiExecutePointGacha.tutorialGachaResult;
		SessionData.GachaAniSceneParam gachaSceneParam = SessionManager.GetGachaSceneParam();
		gachaSceneParam.manaGacha = true;
		gachaSceneParam.apiResult = gacha_result;
		gachaSceneParam.animationNum = 0;
		SessionManager.SetGachaSceneParam(gachaSceneParam);
		UnityEngine.Object.Destroy(apiExecutePointGacha);
		UnityEngine.Object.FindObjectOfType<TutorialUIManager>().tutorial_lock = false;
		UnityEngine.Object.FindObjectOfType<TutorialUIManager>().CheckPhase();
	}
}
