/*
 * Lists the player's monsters and lets them pick up to ten to sell. Selection is kept twice:
 * materials holds the picked PlayerCharacterIDs, and each grid entry's selectData holds its
 * 1-based pick order or -1. ShowInfomation recomputes the sell total, block flags and button
 * colours, so it runs after every selection change. Selling passes through rarity warning popup
 * 104 and confirm popup 105, and ConfirmSell starts ApiSellCharacters, which removes the sold
 * monsters and rebuilds the grid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MonsterListMain : UIStateScene
{
	
	public UIThumList list;
	public GameObject monsterPrefab;
	public GameObject btnClear;
	public GameObject btnSell;

	public Label goldInfomation;				//판매했을 때 얻을 골드량을 표시하는 라벨

	/// <summary>
	/// Picked PlayerCharacterIDs in pick order, capped at 10 by SelectMonster.
	/// </summary>
	private List<string> materials;
	/// <summary>
	/// Sum of CharacterSellValue over the picks, recomputed by ShowInfomation and handed to the
	/// confirm popup.
	/// </summary>
	private int gold;
	
	/**
	 * S19   :   몬스터 리스트
	 * S503  :   몬스터 판매
	 **/

    private List<UICharacterData> character_datas = new List<UICharacterData>();

    protected override void SetSessionDataScene()
    {
        character_datas = new UICharacterManager().SetCharacterDataAll(2);

        // set numbers
        list.SetListNumber(0, character_datas.Count, int.Parse(GameManager.playerStatus.MaxCharacter), "");
        list.SetArrow(UIAnchor.Side.Left, UIAnchor.Side.Right, new Vector3(50, 30, 0), new Vector3(-50, 30, 0));
    }
	
	protected override void SetSessionDataDebugScene ()
	{
        // Debug mode uses 100 generated monsters and their count as the capacity.
        character_datas = MonsterUtils.MakeDebugCharacterDataList(100);
        list.SetListNumber(0, character_datas.Count, character_datas.Count, "");
    }

	protected override void CloseSessionDataScene (string nextSceneName)
	{
		// Character info is refreshed on leaving, except when reloading this same scene.
		if (nextSceneName != "MonsterList")
			staticObject.UpdateCharacterInfo();
	}
	
	protected override void AwakeScene ()
	{
		// Created in AwakeScene so it exists before StartScene builds the grid.
		materials = new List<string>();
	}
	
	protected override void StartScene ()
	{
		MakeList();
	}
	
	// @ o 그리드 리스트 생성
	private void MakeList()
	{
		UIData[] datas = new UIData[character_datas.Count];
		for(int i = 0; i < datas.Length; i++)
		{
			// The grid gets the roster objects themselves, not copies, so flags and selection
			// written through list.thumGrid.datas also change character_datas.
			datas[i] = character_datas[i];
			datas[i].listId = i;
		}
		
		
	    float bgRate = (float)Screen.width / (float)Screen.height;

		if(bgRate > 1.51f)
	        list.SetGridData(monsterPrefab, datas, this.gameObject, 8, 3, 116, -125);
		else
	        list.SetGridData(monsterPrefab, datas, this.gameObject, 7, 3, 116, -125);
		
		list.thumSort.SortByValue("CharacterAttribute");
        // ShowInfomation runs before Load(1) so the list is shown with its block flags already
        // set.
        ShowInfomation();
	    Load(1);
	}
	
	protected override void UpdateScene ()
	{

	}

	protected override void StateChange(int changedState) // @ o State 설정
	{
		switch (changedState)
		{
		case 1:

			list.ShowList(1);

			break;
		}
	}

	// @ o 재료몬스터 지정가능 여부 판단 (Blocking)
	private void SetCannotSellMonster()
	{
		// Flags are rebuilt from scratch: favorites, party members, clones and monsters accepted
		// by isSpecial with 2 all get CANNOT_SELECT, while IS_CLONE, IS_INPARTY and SPECIAL mark
		// the reason.
		for (int i = 0; i < list.thumGrid.datas.Length; i++)
		{
			list.thumGrid.datas[i].blockData.Clear();
			if(MonsterUtils.isClone(list.thumGrid.datas[i]))
				list.thumGrid.datas[i].blockData.Add((int)MonsterState.IS_CLONE);	// 스페셜 몬스터 외형 변환.
			if(MonsterUtils.isFavorite(list.thumGrid.datas[i]))
				list.thumGrid.datas[i].blockData.Add((int)MonsterState.CANNOT_SELECT);	// 지슨 설정한 몬스터
			if(MonsterUtils.isInParty(list.thumGrid.datas[i])) {
				list.thumGrid.datas[i].blockData.Add((int)MonsterState.IS_INPARTY);	// 편성중인 몬스터
				if(!list.thumGrid.datas[i].blockData.Contains((int)MonsterState.CANNOT_SELECT))
					list.thumGrid.datas[i].blockData.Add((int)MonsterState.CANNOT_SELECT);
			}
			if(MonsterUtils.isClone(list.thumGrid.datas[i]) || MonsterUtils.isSpecial(list.thumGrid.datas[i], 2)) {
				list.thumGrid.datas[i].blockData.Add((int)MonsterState.SPECIAL);

				if(!list.thumGrid.datas[i].blockData.Contains((int)MonsterState.CANNOT_SELECT))
					list.thumGrid.datas[i].blockData.Add((int)MonsterState.CANNOT_SELECT);
            }
		}


	}
	
	// @ o 재료를 롱프레스 했을 때 행위
	private void SelectMonsterLongPress(UICharacterData data)
	{
		// A long press first drops the monster from the picks before the favorite popup opens.
		if(materials.Contains(data.Character.PlayerCharacterID))
		{
			materials.Remove(data.Character.PlayerCharacterID);
			list.thumGrid.datas[data.listId].selectData = -1;
			ShowInfomation();
		}

		// LockFlag "0" offers the register-favorite button, any other value the unregister button.
		if(data.Character.LockFlag == "0") {
			ShowPopup(107, "s503_p107_title", new string[]{"s503_p107_btn_showdetail", "s503_p107_btn_registfavorite"});
			DetailBaseSelectPopup popup = staticObject.popupManager.showingPopup as DetailBaseSelectPopup;
			popup.SetBaseData(data);
			popup.SetButton("Btn_Regist_Favorite");
			popup.eventTarget = this;
		} else {
			ShowPopup(107, "s503_p107_title", new string[]{"s503_p107_btn_showdetail", "s503_p107_btn_unregistfavorite"});
			DetailBaseSelectPopup popup = staticObject.popupManager.showingPopup as DetailBaseSelectPopup;
			popup.SetBaseData(data);
			popup.SetButton("Btn_Unregist_Favorite");
			popup.eventTarget = this;
		}
	}
	
	// @ o 재료 몬스터로 지정하는 행위.
	private void SelectMonster(UICharacterData data)
	{
		// Only entries with no flags, or with IS_CLONE alone, can be toggled.
		if(data.blockData.Count == 0 ||
				(data.blockData.Count == 1 && data.blockData.Contains((int)MonsterState.IS_CLONE))) {
			if(data.selectData == -1)
			{
				// A new pick is numbered by its position, e.g. the third pick gets selectData 3;
				// an 11th pick is ignored.
				if(materials.Count < 10) {
					staticObject.audioController.SePlay(SE_TYPE.COMMON_SWITCH_TAB);
					materials.Add(data.Character.PlayerCharacterID);
					list.thumGrid.datas[data.listId].selectData = materials.Count;
				}
			}
			else if (data.selectData != -1)
			{
				staticObject.audioController.SePlay(SE_TYPE.COMMON_SWITCH_TAB);
				
				// Removing a pick closes the gap: with picks 1, 2, 3, removing 2 turns 3 into 2.
				int currentSelectData = data.selectData;
				
				if(materials.Count != 0) {
					foreach(UIData _data in list.thumGrid.datas) {
						
						if(materials.Contains((_data as UICharacterData).Character.PlayerCharacterID) && _data.selectData > currentSelectData) {
							_data.selectData--;
						}
					}
				}
				data.selectData = -1;
				materials.Remove(data.Character.PlayerCharacterID);
			}
			ShowInfomation();
		}
	}
	
	private void ShowInfomation()
	{

		// number감소, gold 증가
		gold = 0;
		
		
		if(materials.Count != 0)
		{

			foreach(UIData _data in list.thumGrid.datas)
			{
				if(materials.Contains((_data as UICharacterData).Character.PlayerCharacterID))
				{

					gold += int.Parse((_data as UICharacterData).Character.CharacterSellValue);
				}
			}
			
			// At ten picks every unpicked entry gets NOTMATCH on top of its flags; below ten the
			// flags are rebuilt, which clears that NOTMATCH again.
			if(materials.Count == 10)
			{
				foreach(UIData data in list.thumGrid.datas)
				{
					if(data.selectData < 0)
						data.blockData.Add((int)MonsterState.NOTMATCH);
				}
			}else {
				SetCannotSellMonster();
			}

			UIUtils.GrayOutButton(btnClear, ButtonSize.MIDDLE, ButtonColor.BLUE);
			UIUtils.GrayOutButton(btnSell, ButtonSize.MIDDLE, ButtonColor.RED);			
		}
		else
		{			
			// With no picks, every selectData returns to -1 and both buttons gray out.
			for (int i = 0; i < list.thumGrid.datas.Length; i++)
				list.thumGrid.datas[i].selectData = -1;
			
			SetCannotSellMonster();
			gold = 0;

			UIUtils.GrayOutButton(btnClear, ButtonSize.MIDDLE, ButtonColor.GRAY);
			UIUtils.GrayOutButton(btnSell, ButtonSize.MIDDLE, ButtonColor.GRAY);
		}
		
		goldInfomation.text = gold.ToString();
		
		// Redraws every cell so new flags and numbers show.
		list.thumGrid.LoadAllData();
	}
	
	// @ o 하나씩 강제 초기화
	private void ListClear()
	{
		for (int i = 0; i < list.thumGrid.datas.Length; i++)
		{
			list.thumGrid.datas[i].selectData = -1;
		}
		
		materials.Clear();
		ShowInfomation();
	}
	
	protected override void ButtonAction(GameObject btn)
	{
		string btnName = btn.name;

		switch (btnName)
		{
		case "Btn_Clear":					// 하나씩 초기화
			ListClear();
			break;
			
		case "Btn_Sell":					// RarityWarning 또는 판매화면으로 연결
			// Any pick of rarity 3 or higher shows warning popup 104 with those monsters;
			// otherwise confirm popup 105 shows the count and gold.
			if(materials != null && materials.Count != 0)
			{
				List<UICharacterData> needRarityCheck = new List<UICharacterData>();
				List<UICharacterData> sellMaterials = new List<UICharacterData>();
				foreach(UIData _data in list.thumGrid.datas)
				{
					UICharacterData data = _data as UICharacterData;
					if(materials.Contains(data.Character.PlayerCharacterID))
					{
						sellMaterials.Add(data);
						if(int.Parse(data.Character.CharacterRarity) >= 3)
							needRarityCheck.Add(data);
					}
				}

				if (needRarityCheck.Count != 0) {
					ShowPopup(104, "s503_p104_title_raritywarning", "s503_p104_msg_raritywarning");
					RarityWarningPopup popup = staticObject.popupManager.showingPopup as RarityWarningPopup;
					popup.SetMonsters(needRarityCheck);
				}
				else {
					ShowPopup(105, "s503_p105_title_sellconfirm", Localize.Get("s503_p105_msg_sellconfirm", new string[]{sellMaterials.Count.ToString()}));
					SellConfirmPopup popup = staticObject.popupManager.showingPopup as SellConfirmPopup;
					popup.SetMonsters(sellMaterials);
					popup.SetGold(gold);
				}
			}
			break;
		case "Btn_Cancel":
			ClosePopup();
			ShowInfomation();
			break;
		}
	}
	
	/// <summary>
	/// Answer from the rarity warning: false closes it, true opens the confirm popup.
	/// </summary>
	void ConfirmWarning(bool btn)
	{
		if (!btn)
			ClosePopup();
		else
			StartCoroutine(WaitConfirmPopup());
	}
	
	IEnumerator WaitConfirmPopup()
	{
		List<UICharacterData> sellMaterials = new List<UICharacterData>();
		foreach(UIData _data in list.thumGrid.datas)
		{
			UICharacterData data = _data as UICharacterData;
			if(materials.Contains(data.Character.PlayerCharacterID))
			{
				sellMaterials.Add(data);
			}
		}
		
		ShowPopup(105, "s503_p105_title_sellconfirm", Localize.Get("s503_p105_msg_sellconfirm", new string[]{sellMaterials.Count.ToString()}));
		// Waits frame by frame until popup 105 is showing, so showingPopup is the confirm popup
		// when it is cast.
		while (staticObject.popupManager.showingNum != 105)
			yield return new WaitForEndOfFrame();
		SellConfirmPopup popup = staticObject.popupManager.showingPopup as SellConfirmPopup;
		popup.SetMonsters(sellMaterials);
		popup.SetGold(gold);
	}
	
	void ConfirmSell()
	{
			StartCoroutine(ApiSellCharacters());
	}
	
	/// <summary>
	/// onClicked is set before the request; on failure the coroutine stops there with the picks
	/// kept.
	/// </summary>
	private IEnumerator ApiSellCharacters()
	{
		
		onClicked = true;
		
		ApiSellChar _api_sell_char = gameObject.AddComponent<ApiSellChar>();
		_api_sell_char.SetPostData(materials);
		yield return StartCoroutine(_api_sell_char.Request());
		if (!_api_sell_char.CheckResponseStatus()) { yield break; }
		
		GameManager.playerStatus.CharacterNum -= materials.Count;
		GameManager.staticManager.audioController.SePlay(SE_TYPE.COMMON_SELL);
		ClosePopup();
		
		// Sold ids are removed from the roster, then the grid is rebuilt from it, re-sorted and
		// its count refreshed.
		foreach(string id in materials)
		{
			UICharacterData removedata = new UICharacterData();
			foreach(UICharacterData data in character_datas)
			{
				if(id == data.Character.PlayerCharacterID) {
					removedata = data;
				}
			}
			character_datas.Remove(removedata);
		}
		
		UIData[] datas = new UIData[character_datas.Count];
		for(int i = 0; i < datas.Length; i++)
		{
			datas[i] = character_datas[i];
			datas[i].listId = i;
		}
		
		list.SetNewGridData(datas);
		list.thumSort.SortByValue("CharacterAttribute");
		list.SetListNumber(0, character_datas.Count, int.Parse(GameManager.playerStatus.MaxCharacter), "");
		
		
		staticObject.statusManager.ShowInfomation();
	    // Picks are cleared only after the rebuild, and ShowInfomation then resets flags and gold
	    // to the empty state.
	    materials.Clear();
	    ShowInfomation();
		
		staticObject.UpdateInfomation();
		Destroy(_api_sell_char);
		onClicked = false;
	}
	
	public void RegistFavorite(UICharacterData data, int regist) {
		StartCoroutine(ApiRegistFavorite(data, regist));
	}
	
	/// <summary>
	/// After a successful request the local LockFlag flips between "1" and "0"; regist is only sent
	/// to the server, not used for the local value.
	/// </summary>
	IEnumerator ApiRegistFavorite(UICharacterData data, int regist)
	{
		onClicked = true;
		
		ApiSetCharLock api_char_lock = gameObject.AddComponent<ApiSetCharLock>();
		api_char_lock.SetPostData(data.Character.PlayerCharacterID, regist);
		yield return StartCoroutine(api_char_lock.Request());
		if(!api_char_lock.CheckResponseStatus()) { yield break; }
		
		UICharacterData temp = list.thumGrid.datas[data.listId] as UICharacterData;
		
		if(temp.Character.LockFlag == "1") {
			temp.Character.LockFlag = "0";
		} else {
			temp.Character.LockFlag = "1";
		}
		
		list.thumGrid.datas[data.listId] = temp;
		list.thumGrid.LoadAllData();
		
		ClosePopup();
		ShowInfomation();
		
		Destroy(api_char_lock);
		onClicked = false;
	}
	/// <summary>
	/// Every popup action just closes the popup.
	/// </summary>
	protected override void PopupAction(string flag, string action)
	{
		ClosePopup();
	}
	
	void PopupBack(int popupNum)
	{
		ClosePopup();
	}
}
