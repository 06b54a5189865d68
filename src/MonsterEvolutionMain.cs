/*
 * Runs the monster evolution screen as a three-state scene. State 1 lists monsters that can be the
 * base, state 2 shows the chosen base with its evolution options and material slots, and state 3
 * lists monsters usable as material for the tapped slot. StartScene fetches book data into the
 * tip, which then supplies results and per-slot gold costs. base_data, material_data and clickBtn
 * hold the current picks and are mirrored into scene_param, so a trip to MonsterDetail can restore
 * them. Once both picks exist, Btn_Create runs its warnings and EvolutionApi hands the pair to the
 * animation scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static SessionData;

public class MonsterEvolutionMain : UIStateScene
{
	
	/*
	 * params
	 */
	
	public MonsterEvolutionSceneParam scene_param; // params from previous scene
	
	/*
	 * UI Parts
	 */
	public UIThumList list;
	public GameObject monsterPrefab;
	public UIMonsterStatus base_infomation;
	public EvolutionTip tip;										//해금 재료 결과물 목록과 진화 재료 목록
	public UIMonsterStatus[] material_infomation;				//해금 재료(1, 2)와 진화 재료(1, 2)
	/// <summary>
	/// True once a material is picked in state 2; it only sets ConfirmButton's colour there, and
	/// ShowInfomation may still gray the button when gold falls short.
	/// </summary>
	private bool confirm;	
	public GameObject ConfirmButton;								//진화, 결과 확인 버튼


	public PlayMakerFSM tap_evolution;
	public PlayMakerFSM tap_unique;



	public GameObject goldInfo1;
	public UILabel possessgoldInfo1;
	public GameObject goldInfo2;
	public UILabel possessgoldInfo2;
	public UILabel expectGoldInfo2;
	/// <summary>
	/// Gold cost per slot, returned by tip.SetBaseAttribute for the current base and indexed by
	/// clickBtn, or by 2 and 3 for unique results; it must be set before ShowInfomation or a result
	/// popup runs.
	/// </summary>
	private int[] needGold;
	
	public int clickBtn;											//지금 누른 버튼(해금 또는 진화)

	/// <summary>
	/// PlayerCharacterID of the chosen base; an empty string means no base yet, which is how
	/// SelectMonster tells a base pick from a material pick.
	/// </summary>
	private string base_data = "";
	private string base_rarity = "";
	private string base_attribute = "";
    private string base_rank = "";

	/// <summary>
	/// PlayerCharacterID of the chosen material; an empty string means none. It is restored from
	/// scene_param after MonsterDetail and cleared when result popup 109 is backed out of.
	/// </summary>
	[HideInInspector] public string material_data = "";

	/// <summary>
	/// Player's full roster; the grid gets CopyThisData copies of these entries, while EvolutionApi
	/// reads base and material back from this list.
	/// </summary>
	private List<UICharacterData> character_datas = new List<UICharacterData>();

	protected override void SetSessionDataScene ()
	{
        character_datas = new UICharacterManager().SetCharacterDataAll(2);
        
        list.SetListNumber(0, character_datas.Count, int.Parse(GameManager.playerStatus.MaxCharacter), "");
        list.SetArrow(UIAnchor.Side.Left, UIAnchor.Side.Right, new Vector3(50, 30, 0), new Vector3(-50, 30, 0));
	    // Picks saved by CloseSessionDataScene before MonsterDetail come back here; an empty param
	    // means a fresh start.
	    this.scene_param = SessionManager.GetMonsterEvolutionSceneParam();
	}
	
	protected override void SetSessionDataDebugScene ()
	{
	}
	
	protected override void CloseSessionDataScene (string nextSceneName)
	{
		// Only the trip to MonsterDetail keeps the picks, including the slot index, so coming back
		// resumes in state 2; any other exit stores an empty param.
		if (nextSceneName == "MonsterDetail") {
			scene_param.clickBtn = this.clickBtn;
			SessionManager.SetMonsterEvolutionSceneParam(scene_param);			
		} else {
			SessionManager.SetMonsterEvolutionSceneParam (new MonsterEvolutionSceneParam ());
		}
	}
	
	protected override void AwakeScene ()
	{
	}
	
	protected override void StartScene ()
	{
		StartCoroutine(MakeList());
	}
	
	protected override void UpdateScene ()
	{
	}
	
	private IEnumerator MakeList()
	{
		
		// The book request must finish before the grid is built because tip needs its apiResult
		// for results and costs; on a failed status the coroutine stops and no state is loaded.
		ApiGetUserBook _api_user_book = gameObject.AddComponent<ApiGetUserBook>();
		_api_user_book.SetPostData(5);
		yield return StartCoroutine(_api_user_book.Request());
		if (!_api_user_book.CheckResponseStatus()) { yield break; }
		
		tip.apiResult = _api_user_book.apiResult;
		Destroy(_api_user_book);
		
		UIData[] datas = new UIData[character_datas.Count];

		for(int i = 0; i < datas.Length; i++)
		{
			datas[i] = character_datas[i].CopyThisData();
			datas[i].listId = i;
		}

		// Aspect ratio picks the grid layout: 1920x1080 gives 1.78 and takes the 8 branch,
		// 1024x768 gives 1.33 and takes the 7 branch.
		float bgRate = (float)Screen.width / (float)Screen.height;

		if(bgRate > 1.51f)
			list.SetGridData(monsterPrefab, datas, this.gameObject, 8, 3, 116, -125);
		else
			list.SetGridData(monsterPrefab, datas, this.gameObject, 7, 3, 116, -125);

		// The tapped slot is restored before Load so state 2 shows the right material slot.
		clickBtn = scene_param.clickBtn;

		// With no saved base, start at base selection; otherwise rebuild the base fields from the
		// saved id and jump to state 2, carrying the saved material if there is one.
		if(string.IsNullOrEmpty(scene_param.base_data_player_char_id)) {
			Load (1);
		} else {
			foreach(UICharacterData data in list.thumGrid.datas) {
				if (data.Character.PlayerCharacterID == scene_param.base_data_player_char_id) {
					base_data = data.Character.PlayerCharacterID;
					base_attribute = data.Character.CharacterAttribute;
					base_rarity = data.Character.CharacterRarity;
					base_rank = data.Character.CharacterAttributeRank;
					base_infomation.SetByCharData(data);
					needGold = tip.SetBaseAttribute(data, this);
				}
			}

			if (string.IsNullOrEmpty(scene_param.material_data_player_char_id)) {
				Load(2);
			} else {
				material_data = scene_param.material_data_player_char_id;
				Load(2);
			}
		}
	}
	
	
	/// <summary>
	/// Each state rebuilds the grid's block flags for its own rules; SelectMonster rejects any
	/// entry flagged NOTMATCH or CANNOT_SELECT.
	/// </summary>
	protected override void StateChange(int changedState)
	{
		switch (changedState)
		{
		// Base selection clears both picks in the fields and in scene_param, so returning here
		// always starts over.
		case 1:
			base_data = "";
			material_data = "";
			scene_param.base_data_player_char_id = "";
			scene_param.material_data_player_char_id = "";

			// NOTMATCH follows only from SPECIAL or IS_NOTMAX, so clones, favorites, monsters
			// below max level and evolution-locked monsters without unique evolution data can't be
			// a base; being in a party alone only adds IS_INPARTY.
			foreach(UICharacterData data in character_datas)
			{
				data.blockData = new List<int>();
				if(MonsterUtils.isClone(data))
					data.blockData.Add((int)MonsterState.IS_CLONE);
				if(MonsterUtils.isInParty(data))
					data.blockData.Add((int)MonsterState.IS_INPARTY);
				if(MonsterUtils.isFavorite(data) || MonsterUtils.isClone(data))
					data.blockData.Add((int)MonsterState.SPECIAL);
				if(!MonsterUtils.isMaxLv(data))
					data.blockData.Add((int)MonsterState.IS_NOTMAX);
				if(MonsterUtils.isEvolutionLock(data)
				   && data.Character.characterUniqueEvolutionDataList.Count == 0)
				    if (!data.blockData.Contains((int)MonsterState.SPECIAL))
					    data.blockData.Add((int)MonsterState.SPECIAL);

				if(data.blockData.Contains((int)MonsterState.SPECIAL) || data.blockData.Contains((int)MonsterState.IS_NOTMAX))
						data.blockData.Add((int)MonsterState.NOTMATCH);

				data.selectData = -1;
			}

			UIData[] datas = new UIData[character_datas.Count];
			for(int i = 0; i < datas.Length; i++)
			{
				datas[i] = character_datas[i].CopyThisData();
				datas[i].listId = i;
			}
			list.SetNewGridData(datas);
			// ForceSort(-1) hides evolution-locked monsters without unique data, the same ones
			// blocked above.
			ForceSort(-1);
			list.ShowList(1);
			break;
		// Detail state: shows the base and, if a material is picked, that material in slot
		// clickBtn while the other slots are grayed out.
		case 2:
			list.HideList();

			foreach(UICharacterData data in list.thumGrid.datas)
			{
				if(data.Character.PlayerCharacterID == base_data)
				{
					base_infomation.SetByCharData(data);
					needGold = tip.SetBaseAttribute(data, this);
				}
			}

			if(material_data == "") {
				confirm = false;
			} else  {
				confirm = true;
				// Placeholder with an empty name, used if the material id is not found in the
				// grid.
				UICharacterData m_data = new UICharacterData();
				m_data.Character.CharacterName = "";
				foreach (UICharacterData data in list.thumGrid.datas)
				{
					if(data.Character.PlayerCharacterID == material_data)
					{
						m_data = data;
					}
				}
				for(int i = 0; i < material_infomation.Length; i++) {


					if (i == clickBtn)
					{
						material_infomation[i].SetByCharData(m_data);
					}
					else
					{
						UIUtils.GrayOutObject(material_infomation[i].transform.parent.gameObject, true, true);
					} 
				}

			}


			// Delayed call, so it runs after the colour set below and its gold check can still
			// gray ConfirmButton after it turned cyan.
			Invoke("ShowInfomation", 0.41f);

			UIUtils.GrayOutButton(ConfirmButton, ButtonSize.BIG, confirm ? ButtonColor.CYAN : ButtonColor.GRAY);

			// With a material, slots 0 and 1 open the evolution tab and slots 2 and 3 the unique
			// tab; with only a base, an evolution-locked base opens the unique tab.
			if(material_data != "") {
				if(this.clickBtn == 1 || this.clickBtn == 0)
					tap_evolution.SendEvent("Select");
				else
					tap_unique.SendEvent("Select");
			}
			else if(base_data != "" && material_data == "") {
				foreach(UICharacterData data in list.thumGrid.datas) {
					if(data.Character.PlayerCharacterID == this.base_data) {
						if (MonsterUtils.isEvolutionLock(data)) {
							tap_unique.SendEvent("Select");
						} else {
							tap_evolution.SendEvent("Select");
						}
					}
				}
			} 

			break;
		case 3:					//재료 몬스터 선택 단계

			// Stays 0 if the base is not found in the grid.
			int parent_rank = 0;
			foreach(UICharacterData data in list.thumGrid.datas)
			{
				if(data.Character.PlayerCharacterID == base_data)
				{
					parent_rank = int.Parse(data.Character.CharacterAttributeRank);
				}
			}
			foreach(UICharacterData data in list.thumGrid.datas)
			{
				data.blockData.Clear();
				if(MonsterUtils.isClone(data))
					data.blockData.Add((int)MonsterState.IS_CLONE);
				if(MonsterUtils.isInParty(data))
					data.blockData.Add((int)MonsterState.IS_INPARTY);
				// Material rules: rarity must equal the base's, and for Up and Down slots rank
				// must be at least the base's.
				if(MonsterUtils.isFavorite(data) || MonsterUtils.isClone(data) || data.Character.CharacterRarity != base_rarity)
					data.blockData.Add((int)MonsterState.SPECIAL);
				if(!MonsterUtils.isMaxLv(data))
					data.blockData.Add((int)MonsterState.IS_NOTMAX);
				if(clickBtn == (int)EvolutionTypeBtn.Up || clickBtn == (int)EvolutionTypeBtn.Down) {
					if(int.Parse(data.Character.CharacterAttributeRank) < parent_rank && !data.blockData.Contains((int)MonsterState.SPECIAL))
						data.blockData.Add((int)MonsterState.SPECIAL);
					
					if(data.Character.CharacterID == tip.uniqueid[2]
					   || data.Character.CharacterID == tip.uniqueid[3])
						data.blockData.Add((int)MonsterState.IS_UNIQUE);
				}
				// IS_UNIQUE, set only for Up and Down slots, keeps an entry free of NOTMATCH even
				// with other flags, e.g. a favorite monster whose CharacterID is tip.uniqueid[2]
				// stays selectable.
				if(data.blockData.Count != 0) {
					if(!data.blockData.Contains((int)MonsterState.IS_UNIQUE))
						data.blockData.Add((int)MonsterState.NOTMATCH);
				}
			}
			list.ShowList(1);
			ShowInfomation();

			break;
		}
	}

	
	/// <summary>
	/// The first accepted pick becomes the base and moves to state 2; any later pick opens result
	/// popup 109 for that monster, using index 2 or 3 when its CharacterID matches a unique id,
	/// otherwise the tapped slot.
	/// </summary>
	private void SelectMonster(UICharacterData data)
	{
		// select monsters
		if(!data.blockData.Contains((int)MonsterState.CANNOT_SELECT) && !data.blockData.Contains((int)MonsterState.NOTMATCH))
		{
			staticObject.audioController.SePlay(SE_TYPE.COMMON_DECIDE_BUTTON);

			if(this.base_data == "")
			{
				this.base_data = data.Character.PlayerCharacterID;
				base_attribute = data.Character.CharacterAttribute;
				scene_param.base_data_player_char_id = this.base_data;
				base_rarity = data.Character.CharacterRarity;
				base_rank = data.Character.CharacterAttributeRank;
				MoveToState(2);
			}
			else {
				ShowPopup(109, "s506_p109_title_resultevolution", "");
				EvolutionResultPopup popup = staticObject.popupManager.showingPopup as EvolutionResultPopup;
				if(data.Character.CharacterID == tip.uniqueid[2])
					popup.SetData(data, tip.results[2], tip.CharacterGetFlag[2], needGold[2]);
				else if(data.Character.CharacterID == tip.uniqueid[3])
					popup.SetData(data, tip.results[3], tip.CharacterGetFlag[3], needGold[3]);
				else
					popup.SetData(data, tip.results[clickBtn], tip.CharacterGetFlag[clickBtn], needGold[clickBtn]);
			}
		}
	}

	/// <summary>
	/// Adds SPECIAL to monsters ranked below the base, then NOTMATCH to any flagged entry; with no
	/// base, base_rank is empty and int.Parse throws.
	/// </summary>
	private void SetCannotEvolutionMonster() {

		foreach(UIData _data in list.thumGrid.datas)
		{
			UICharacterData data = _data as UICharacterData;
			if(int.Parse(data.Character.CharacterAttributeRank) < int.Parse(base_rank) && !data.blockData.Contains((int)MonsterState.SPECIAL))
				data.blockData.Add((int)MonsterState.SPECIAL);

			if(data.blockData.Count != 0)
				if(!data.blockData.Contains((int)MonsterState.NOTMATCH))
					data.blockData.Add((int)MonsterState.NOTMATCH);
		}
	}

	/// <summary>
	/// A long press opens the detail scene only when no popup is showing.
	/// </summary>
	private void SelectMonsterLongPress(UICharacterData data) {
		if(data != null && staticObject.popupManager.showingPopup == null)
			MovetoMonsterDetail (data);
	}
	

	/// <summary>
	/// Needs needGold set and clickBtn within its range. With a material, 5000 held and a cost of
	/// 3000 shows 2000; a cost of 6000 shows -1000 and grays ConfirmButton.
	/// </summary>
	void ShowInfomation() {

		int gold = needGold[clickBtn];
		
		if(material_data == "") {
			goldInfo1.SetActive(true);
			goldInfo2.SetActive(false);
			possessgoldInfo1.text = GameManager.playerStatus.Gold;
		}
		else {
			goldInfo1.SetActive(false);
			goldInfo2.SetActive(true);
			possessgoldInfo2.text = GameManager.playerStatus.Gold;
			expectGoldInfo2.text = (int.Parse(GameManager.playerStatus.Gold) - gold).ToString();
			
			if(int.Parse(GameManager.playerStatus.Gold) - gold < 0) {
				UIUtils.GrayOutButton(ConfirmButton, ButtonSize.BIG, ButtonColor.GRAY);
			}
		}
	}


	protected override void ButtonAction(GameObject btn)
	{
		// Btn_MaterialN selects slot N-1, e.g. Btn_Material3 sets clickBtn 2.
		if(btn.name.Contains("Btn_Material")) {
			foreach(UICharacterData data in character_datas)
			{
				// Flags and selection on the roster entries are cleared before state 3 rebuilds
				// flags on the grid entries.
				data.blockData.Clear();
				data.selectData = -1;
			}

			UIData[] datas = new UIData[character_datas.Count];
			for(int i = 0; i < datas.Length; i++)
			{
				datas[i] = character_datas[i].CopyThisData();
				datas[i].listId = i;
			}
			clickBtn = int.Parse(btn.name.Replace("Btn_Material", "")) - 1;
			// 진화
			int sortattribute = -1;
			bool have_monster = false;
			// Up and Down turn the base attribute into a neighbouring attribute via Attribute,
			// shifted to a 0-based index for ForceSort; HaveEvolutionCharacter adds 1 back when
			// comparing.
			if(clickBtn == (int)EvolutionTypeBtn.Down) {	//하위진화
				sortattribute = Attribute.GetReverseAttribute(int.Parse(base_attribute), 1) - 1;
				ForceSort(sortattribute);
				have_monster = HaveEvolutionCharacter(sortattribute);
			}else if(clickBtn == (int)EvolutionTypeBtn.Up) {
				sortattribute = Attribute.GetForwardAttribute(int.Parse(base_attribute), 1) - 1;
				ForceSort(sortattribute);
				have_monster = HaveEvolutionCharacter(sortattribute);
			} else if(clickBtn == 2 || clickBtn == 3) {			//특수진화
				ForceSort(tip.uniqueid[clickBtn]);
				have_monster = HaveUniqueCharacter(tip.uniqueid[clickBtn]);
			}
			// State 3 is entered only if a usable material exists; otherwise a no-monster dialog
			// shows and the state stays.
			if(have_monster) {
				MoveToState(3);	
			} else {
				OkDialog("", "s506_p95_title_nomonster", "s506_p95_msg_nomonster", "");
			}
		} else if(btn.name.Contains("Btn_Result")) {
			tip.ClickResult(int.Parse(btn.name.Replace("Btn_Result", "")) - 1);
		} else if(btn.name == "Btn_Create") {
			if (clickBtn < 0 || base_data == "" || material_data == "")
				return;
			
			bool costcheck = false;
			bool accessory = false;
			
			// Rarity 3 or higher on either pick shows confirm popup 108 and takes precedence over
			// the accessory check; an accessory name other than "0" shows a dialog flagged
			// Confirm, which PopupAction turns into EvolutionApi; with neither, evolution starts
			// at once.
			foreach(UICharacterData data in list.thumGrid.datas) {
				if(data.Character.PlayerCharacterID == base_data) {
					if(int.Parse(data.Character.CharacterRarity) >= 3)
						costcheck = true;
					if(data.Accessory.Name != "0")
						accessory = true;
				} else if(data.Character.PlayerCharacterID == material_data) {
					if(int.Parse(data.Character.CharacterRarity) >= 3)
						costcheck = true;
					if(data.Accessory.Name != "0")
						accessory = true;
				}
			}

			if(costcheck) {
				ShowPopup(108, "s506_p108_title", "s506_p108_msg_confirm");
			} else if(accessory) {
				OkDialog("Confirm", "s506_p95_title_confirmaccesory", "s506_p95_msg_confirmaccesory", "");
			} else  {
				StartCoroutine(EvolutionApi());
			}
		}		
	}

	/// <summary>
	/// Matches the state 3 rules for Up and Down: attribute given as a 0-based index, max level,
	/// not clone, party or favorite, same rarity and rank at least the base's; returns on the first
	/// match.
	/// </summary>
	bool HaveEvolutionCharacter(int sortattribute) {

		foreach (UIData _data in list.thumGrid.datas) {
			UICharacterData data = _data as UICharacterData;
			if(data.Character.CharacterAttribute == (sortattribute + 1).ToString() && MonsterUtils.isMaxLv(data) && !MonsterUtils.isClone(data) && !MonsterUtils.isInParty(data) && !MonsterUtils.isFavorite(data) &&
				data.Character.CharacterRarity == base_rarity &&
				int.Parse(data.Character.CharacterAttributeRank) >= int.Parse(base_rank)) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Same check for unique slots by CharacterID, without the rarity and rank rules.
	/// </summary>
	bool HaveUniqueCharacter(string char_id) {
		foreach (UIData _data in list.thumGrid.datas) {
			UICharacterData data = _data as UICharacterData;
			if(data.Character.CharacterID == char_id.ToString()
			   && MonsterUtils.isMaxLv(data)
			   && !MonsterUtils.isClone(data)
			   && !MonsterUtils.isInParty(data)
			   && !MonsterUtils.isFavorite(data)) {
				return true;
			}
		}

      return false;
    }

	private void StartAPI()
	{
		StartCoroutine(EvolutionApi());
	}

	/// <summary>
	/// -1 sets every attribute flag to 1, hides evolution-locked monsters lacking unique data and
	/// sorts by attribute; any other value marks only attribute index i with 2 and the rest 0, then
	/// sets hide by rank and sorts by CharacterLV.
	/// </summary>
	void ForceSort(int i) {

		if(i == -1) {
			for (int j = 0; j < list.thumSort.attribute.Length; j++)
				list.thumSort.attribute[j] = 1;

			foreach(UIData data in list.thumGrid.datas) {

				if (MonsterUtils.isEvolutionLock(data) && (data as UICharacterData).Character.characterUniqueEvolutionDataList.Count == 0)
					data.hide = true;
				else
					data.hide = false;
			}
			list.thumSort.SortByValue("CharacterAttribute");
		} else {
			for (int j = 0; j < list.thumSort.attribute.Length; j++) {
				if (j == i)
					list.thumSort.attribute[j] = 2;
				else
					list.thumSort.attribute[j] = 0;
			}

			int _value = 0;

			foreach(UIData _data in list.thumGrid.datas) {
				UICharacterData data = _data as UICharacterData;

				int temp_value = int.Parse(data.Character.CharacterAttributeRank);
				
				if(temp_value < _value) {
					data.hide = true;
				} else {
					data.hide = false;
				}
			}
			list.thumSort.SortByValue("CharacterLV");
		}
	}

	void ForceSort(string id) {    //  유니크의 경우
		// Only max-level, non-clone monsters with the given CharacterID stay visible; the rest are
		// hidden with selectData -2.
		foreach(UIData _data in list.thumGrid.datas) {
			UICharacterData data = _data as UICharacterData;
			if(MonsterUtils.isMaxLv(data)
			   && !MonsterUtils.isClone(data)
			   && data.Character.CharacterID == id) {
				data.selectData = -1;
				data.hide = false;
			} else {
				data.selectData = -2;
				data.hide = true;
			}
		}
        list.thumSort.SortByValue("CharacterID");
	}

	private IEnumerator EvolutionApi()
	{
		onClicked = true;
		
		ApiEvolve _api_evolve = gameObject.AddComponent<ApiEvolve>();
		_api_evolve.SetPostData(base_data, material_data);
		yield return StartCoroutine(_api_evolve.Request());
		if (!_api_evolve.CheckResponseStatus()) { yield break; }
		
		// User info is refreshed only after a successful evolve; a failure of either request ends
		// the coroutine without changing scene.
		ApiGetUserInfo _api_get_user_info = gameObject.AddComponent<ApiGetUserInfo>();
		yield return StartCoroutine(_api_get_user_info.Request(0));
		if (!_api_get_user_info.CheckResponseStatus()) { yield break; }
		Destroy(_api_get_user_info);
		
		// Base and material come from the roster rather than the grid copies.
		MonsterEvolutionAniSceneParam ani_scene_param = SessionManager.GetMonsterEvolutionAniSceneParam();
		foreach (UICharacterData data in character_datas) {
			if (data.Character.PlayerCharacterID == base_data)
				ani_scene_param.base_data = data;
			else if (data.Character.PlayerCharacterID == material_data)
				ani_scene_param.material_data = data;
		}
		// Result comes from tip.results at clickBtn, and slots 2 and 3 mark the evolution as
		// unique.
		ani_scene_param.result_data = tip.results[clickBtn];

		if (clickBtn == 0 || clickBtn == 1)
			ani_scene_param.unique = false;
		else
			ani_scene_param.unique = true;
		
		SessionManager.SetMonsterEvolutionAniSceneParam(ani_scene_param);
		GotoScene ("MonsterEvolutionAni", true);
		
		Destroy(_api_evolve);
	}

	private void GoToMyPage()
	{
		GotoScene("MyPage", true);
	}
	
	/// <summary>
	/// Retry reruns the book request and list build, Confirm starts the evolution, and any other
	/// flag just closes the popup.
	/// </summary>
	protected override void PopupAction(string flag, string action) {
		if (flag == "Retry") {
			StartCoroutine(MakeList());
			ClosePopup();
		}else if (flag == "Confirm") {
			StartCoroutine(EvolutionApi());
		} else {
			ClosePopup();
		}
	}
	
	private void PopupBack(int popupNum)
	{
		// Backing out of result popup 109 drops the material pick.
		if(popupNum == 109) {
			material_data = "";
		}
		ClosePopup();
	}
	
	private void EmptyDataList()
	{
		list.message.text = Localize.Get("s506_s1_msg_emptylist");
	}
}
