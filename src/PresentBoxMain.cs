/*
 * Fetches one page of gifts with ApiGetGiftList and shows it in a grid. Receiving one gift or the
 * whole page sends ApiReceiveGift, reloads character and item info, shows a result dialog and then
 * fetches the list again. The first fetch builds the grid and calls Load(1). Later fetches only
 * replace the grid data and clear onClicked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// プレゼントボックス (PresentBox)。届いたギフトを一つ、またはページのすべてを受け取る
/// </summary>
public class PresentBoxMain : UIStateScene
{
	public UIThumList list;
	public GameObject presentPrefab;

	private int page = 1;
	private List<ApiGetGifListResult.ApiGetGifListResultItem> gift_list = new List<ApiGetGifListResult.ApiGetGifListResultItem>();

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
		StartCoroutine(GetGiftList());
	}

	private IEnumerator GetGiftList()
	{
		ApiGetGiftList api_get_gift_list = gameObject.AddComponent<ApiGetGiftList>();
		api_get_gift_list.SetPostData(page, Constants.PRESENT_PAGE);
		yield return StartCoroutine(api_get_gift_list.Request());
		// On a failed request the coroutine ends and the shown list stays as it was.
		if (!api_get_gift_list.CheckResponseStatus())
		{
			yield break;
		}
		gift_list = api_get_gift_list.apiResult.list_item;
		GameManager.playerStatus.GiftCount = api_get_gift_list.apiResult.par_present.ToString();
		Destroy(api_get_gift_list);

		UIData[] datas = new UIData[gift_list.Count];
		for (int i = 0; i < datas.Length; i++)
		{
			datas[i] = gift_list[i];
			// listId is the gift's index in gift_list.
			datas[i].listId = i;
		}
		// load is still false only on the first fetch, so the grid layout is set up once.
		if (!load)
		{
			list.SetGridData(presentPrefab, datas, gameObject, 2, 5, 464, -110);
			list.SetListNumber(4, 0, 0, string.Empty);
			Load(1);
		}
		else
		{
			list.SetNewGridData(datas);
			// Re-enables the taps that Receive blocked.
			onClicked = false;
		}
	}

	private void EmptyDataList()
	{
		list.message.text = Localize.Get("s701_s1_msg_emptylist");
	}

	// 一つ受け取る (一覧のギフトをタップ)
	private void ClickReceive(ApiGetGifListResult.ApiGetGifListResultItem data)
	{
		StartCoroutine(Receive(new List<string>() { data.id }));
	}

	private IEnumerator Receive(List<string> ids)
	{
		// Blocks further taps until the refetch in GetGiftList clears the flag.
		onClicked = true;
		ApiReceiveGift api_receive_gift = gameObject.AddComponent<ApiReceiveGift>();
		api_receive_gift.SetPostData(ids);
		yield return StartCoroutine(api_receive_gift.Request());
		if (!api_receive_gift.CheckResponseStatus())
		{
			yield break;
		}
		ApiReceiveGiftResult result = api_receive_gift.apiResult;
		Destroy(api_receive_gift);

		// 受け取ったモンスター・アイテムを取り直す
		staticObject.UpdateCharacterInfo();
		staticObject.UpdateItemInfo();
		OkDialog("ReceiveGift", "s701_p95_title_receivegift", Localize.Get("s701_p95_msg_receivegift", result.received_ids.Count.ToString()));
		// Fetching again removes the received gifts from the grid and clears onClicked.
		yield return StartCoroutine(GetGiftList());
	}

	protected override void UpdateScene()
	{
	}

	protected override void StateChange(int changedState)
	{
		// State 1 is entered through the Load(1) on the first fetch.
		if (changedState == 1)
		{
			list.ShowList();
		}
	}

	protected override void ButtonAction(GameObject btn)
	{
		switch (btn.name)
		{
		case "Btn_ReceiveAll":
			// ページのギフトをすべて受け取る
			List<string> ids = new List<string>();
			// Covers only the gifts of the current page, which here is always page 1.
			foreach (ApiGetGifListResult.ApiGetGifListResultItem gift in gift_list)
			{
				ids.Add(gift.id);
			}
			// An empty page sends no request.
			if (ids.Count > 0)
			{
				StartCoroutine(Receive(ids));
			}
			break;
		}
	}

	protected override void PopupAction(string flag, string action)
	{
		ClosePopup();
	}

	private void PopupBack(int popupNum)
	{
		ClosePopup();
	}

	protected override void CloseSessionDataScene(string nextSceneName)
	{
	}
}
