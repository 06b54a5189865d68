#region setting
/// <summary>
/// モンスターデッキ編成メイン
/// 
/// [状態]
/// 初期化
/// デッキ選択
/// 確認ポップアップ表示
/// モンスター選択
/// 操作を受け付けない状態
/// 
/// [初期化]
/// ・静的要素の作成を行います。
/// 
/// [デッキ選択][モンスター選択]
/// ・それぞれの選択ボタンが押されたときに操作を受け付けます。
/// 　デッキ選択とモンスター選択は常に操作を受け付けます。
/// 
/// [確認ポップアップ表示]
/// ・確認ポップアップの入力を受け付けることができます。
/// 　操作を受け付けず、各選択画面の操作を制限します。
/// 
/// [操作を受け付けない状態]
/// ・あらゆる操作を受け付けません。
/// </summary>
#endregion
#region using
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
#endregion

/// <summary>
/// State 1 shows the deck list with the monster camera, and state 2 shows the monster list.
/// SelectMonster moves from state 1 to state 2 after recording the tapped slot, and SetParty
/// returns to state 1 once the server accepts the party. Deck slots are numbered 0 to 24, five per
/// deck, so slot = (deck number - 1) * 5 + (order - 1); deck 2, order 3 is slot 7.
/// </summary>
public class MonsterDeckMakingMain : UIStateScene
{
	#region variable
	public GameObject deckPrefab;
	public GameObject monsterCamera;
	public GameObject monsterPrefab;
	public UIThumList deckList;
	public UIThumList characterList;
	public UIMonsterStatus[] anchor;
	private UIData[] character_datas;
	/// <summary>
	/// Twenty-five slots rebuilt by ConvertData; a slot with no assigned monster holds a
	/// placeholder whose fields are all "-".
	/// </summary>
	private UIData[] deck_datas;
	/// <summary>
	/// One-based deck page; slot 7 lies on page 7 / 5 + 1 = 2.
	/// </summary>
	private int activeDeck;
	private SessionData.MonsterDeckMakingSceneParam scene_param;
	/// <summary>
	/// PlayerCharacterID held by the selected slot when it was tapped; SetParty removes that
	/// character's entry for the slot.
	/// </summary>
	private string oldDeckId;
	/// <summary>
	/// Character chosen for the selected slot, or empty when the slot's occupant is being taken
	/// out; SetParty adds a slot entry for this ID.
	/// </summary>
	private string newDeckId;
	/// <summary>
	/// Selected slot index, -1 while none is selected; ConvertData resets it to -1 after using it.
	/// </summary>
	private int selectedDeckNum;
	/// <summary>
	/// Highest cost a monster may have and still fit the selected slot: the occupant's cost plus
	/// the player's cost limit minus the deck's total. With occupant 4, limit 30 and deck total 20,
	/// it is 14.
	/// </summary>
	private int availableCost;
	/// <summary>
	/// Total cost of the deck on the current page, recomputed by ChangeCostNumber.
	/// </summary>
	private int cost;
	/// <summary>
	/// Source for both lists; each entry's playerDeckDataList records the slots that character
	/// holds.
	/// </summary>
	private List<UICharacterData> character_data_list = new List<UICharacterData>();
	#endregion
	#region method
	protected override void SetSessionDataScene()
	{
		// scene_param can carry a slot chosen before leaving for MonsterDetail, which MakeList
		// restores.
		scene_param = SessionManager.GetMonsterDeckMakingSceneParam ();
		cost = scene_param.cost;
	}
	protected override void SetSessionDataDebugScene()
	{
	}
	protected override void CloseSessionDataScene( string nextSceneName )
	{
		// The selection is written back to the session only when the next scene is MonsterDetail,
		// so coming back from there reopens the monster list for the same slot.
		if (nextSceneName != "MonsterDetail") {
			scene_param.selectedDeckNum = -1;
		}
		else {
			// パーティのセット時には保存、それ以外は全部-1でデータ削除
			SessionManager.SetMonsterDeckMakingSceneParam (scene_param);
		}
		//デッキ情報更新
		staticObject.UpdateDeckInfo();
		//コスト保存
		scene_param.cost = cost;
		// The deck page on screen becomes the player's active deck.
		GameManager.playerStatus.ActiveDeckNo = deckList.lastPageNum.ToString();
	}
	protected override void AwakeScene()
	{
		if (PhotonUtils.hideMenuHome)
		{
			backScene = "QuestRoomInside";
		} else {
			backScene = "MonsterMenu";
		}
	}
	protected override void StartScene()
	{
		UICharacterManager cMan = new UICharacterManager ();
		character_data_list = cMan.SetCharacterDataAll (2);
		deckList.thumGrid.transform.localPosition = new Vector3(0f, 10f, 0f);

		// デッキリスト
		deckList.thumGrid.pageTitle = Localize.Get("Deck");
		// Starts at 0 against the player's cost limit; ChangeCostNumber puts in the real deck
		// total.
		deckList.SetListNumber( 2, 0, int.Parse(GameManager.playerStatus.Cost),string.Empty);
		deckList.SetArrow(UIAnchor.Side.Left, UIAnchor.Side.Right, new Vector3(50, 100, 0), new Vector3(-50, 100, 0));
		deckList.SetPageNumPosition( new Vector3( 0, -256, 0 ) );
		// キャラクターリスト
		characterList.SetListNumber( 0, character_data_list.Count, int.Parse(GameManager.playerStatus.MaxCharacter),string.Empty);
		characterList.SetArrow(UIAnchor.Side.Left, UIAnchor.Side.Right, new Vector3(50, 30, 0), new Vector3(-50, 30, 0));
		characterList.SetPageNumPosition( new Vector3( 0, -174, 0 ) );
		// ActiveDeckNo is stored as a string and must parse as an integer.
		activeDeck = int.Parse(GameManager.playerStatus.ActiveDeckNo);
		MakeList();
	}
	/// <summary>
	/// リストを作成する
	/// </summary>
	private void MakeList()
	{
		// Cleared before ConvertData so that, with slot numbers counted from 1, no character's
		// deck entry matches the selection and none is removed.
		selectedDeckNum = -1;
		ConvertData ();
		// -1 means no saved selection, so the scene opens on the deck list. Otherwise it restores
		// the slot saved on the way to MonsterDetail, recomputes availableCost the same way
		// SelectMonster does, and opens the monster list.
		if (scene_param.selectedDeckNum == -1) {
			Load (1);
		} else {
			// Set after ConvertData, because ConvertData resets selectedDeckNum to -1.
			selectedDeckNum = scene_param.selectedDeckNum;
			activeDeck = scene_param.selectedDeckNum/5+1;
			cost = scene_param.cost;
			// "-" marks an empty slot, which counts as cost 0.
			if(((UICharacterData)deck_datas[selectedDeckNum]).Character.CharacterCost == "-"){
				availableCost = 0;
			}else{
				availableCost = int.Parse(((UICharacterData)deck_datas[selectedDeckNum]).Character.CharacterCost);
			}
			availableCost += int.Parse(GameManager.playerStatus.Cost);
			availableCost -= cost;
			Load (2);
		}
	}
	/// <summary>
	/// ステートを変更する
	/// </summary>
	/// <param name="changedState">Change state.</param>
	protected override void StateChange( int changedState )
	{
		switch( changedState )
		{
		case 1:
			// Returns to the activeDeck page and clears the saved selection, so leaving from this
			// state saves no slot.
			deckList.ShowList(activeDeck);
			monsterCamera.SetActive(true);
			characterList.thumGrid.HideBlockBlink();
			characterList.HideList();
			scene_param.selectedDeckNum = -1;
			break;
		case 2:
			characterList.thumGrid.HideBlockBlink();
			// The monster list is refilled for the selected slot before it is shown.
			CannotRegisterDeck();
			monsterCamera.SetActive(false);
			characterList.ShowList(1);
			deckList.HideList();
			break;
		}
	}
	private void ConvertData()
	{
		// Every character starts with an empty block list; SelectMonster and CannotRegisterDeck
		// test its Count.
		foreach(UICharacterData data in character_data_list){
			List<int> blocks = new List<int>();
			data.blockData = blocks;
		}
		// Five decks of five slots.
		deck_datas = new UIData[25];
		// デッキ作成
		for( int i = 0; i < deck_datas.Length; i ++ )
		{
			UICharacterData deck_data = new UICharacterData();
			deck_data.listId = i;
			deck_data.Character.CharacterName = "-";
			deck_data.Character.CharacterLV = "-";
			deck_data.Character.CharacterCost = "-";
			deck_data.Character.CharacterHP = "-";
			deck_data.Character.CharacterATK = "-";
			deck_data.ActiveSkill.Name = "-";
			deck_data.PassiveSkill.Name = "-";
			deck_datas[i] = deck_data;
		}
		//選択したモンスターのデッキ番号を、読み込む前に消しておく
		foreach( UICharacterData data in character_data_list )
		{
			// c ends up as the last entry of this character whose slot equals selectedDeckNum.
			// That entry is then removed, so the loading loop below does not put the character
			// into the selected slot.
			UIPlayerDeckData c = new UIPlayerDeckData();
			foreach( UIPlayerDeckData d in data.Character.playerDeckDataList )
			{
				int deck_num = (int.Parse(d.No)-1) * 5 + int.Parse(d.Order)-1;
				if( deck_num == selectedDeckNum )
				{
					c = d;
				}
			}
			if(data.Character.playerDeckDataList.Contains(c)){
				data.Character.playerDeckDataList.Remove(c);
			}
		}
		// デッキ読み込み
		foreach( UICharacterData data in character_data_list )
		{
			foreach( UIPlayerDeckData d in data.Character.playerDeckDataList )
			{
				int deck_num = (int.Parse(d.No)-1) * 5 + int.Parse(d.Order)-1;
				// Each deck entry places a copy of its character in that slot; a later entry for
				// the same slot overwrites an earlier one.
				deck_datas[deck_num] = data.CopyThisData();
				deck_datas[deck_num].listId = deck_num;
			}
		}
		selectedDeckNum = -1;
		oldDeckId = string.Empty;
		newDeckId = string.Empty;
		// Each listId is reset to its array index, so a tapped thumb reports its slot index.
		for( int i = 0; i < deck_datas.Length; i ++ )
		{
			deck_datas[i].listId = i;
		}
		// While load is false, the grids are created with their prefab, target and layout; after
		// that, only their data is replaced.
		if( !load )
		{
			deckList.SetGridData(deckPrefab, deck_datas, gameObject, 5, 1, 188, -400);	// リストの表示数の設定と、リストの更新
		}
		else
		{
			deckList.SetNewGridData(deck_datas);
		}
		character_datas = new UIData[character_data_list.Count];
		for( int i = 0; i < character_datas.Length; i ++ )
		{
			character_datas[i] = character_data_list[i].CopyThisData();
			character_datas[i].listId = i;
		}
		// 8 is passed instead of 7 when width / height exceeds 1.51: 1920×1080 gives 1.78, so 8;
		// 1024×768 gives 1.33, so 7.
		float ratio = (float)Screen.width / (float)Screen.height;
		if( !load )
		{
			characterList.SetGridData(monsterPrefab, character_datas, gameObject, ratio>1.51?8:7, 3, 116, -125);	// リストの表示数の設定と、リストの更新
		}
		else
		{
			characterList.SetNewGridData(character_datas);
		}
		ChangeCostNumber (activeDeck);
	}
	private void SelectMonster( UICharacterData data )
	{
		// In deck selection, the tapped slot becomes the selection in both the field and the
		// session.
		if (state == 1) {
			staticObject.audioController.SePlay (SE_TYPE.COMMON_DECIDE_BUTTON);
			scene_param.selectedDeckNum = data.listId;
			selectedDeckNum = data.listId;
			oldDeckId = ((UICharacterData)deck_datas[selectedDeckNum]).Character.PlayerCharacterID;
			if(((UICharacterData)deck_datas[selectedDeckNum]).Character.CharacterCost == "-"){
				availableCost = 0;
			}else{
				availableCost = int.Parse(((UICharacterData)deck_datas[selectedDeckNum]).Character.CharacterCost);
			}
			availableCost += int.Parse(GameManager.playerStatus.Cost);
			availableCost -= cost;
			// The page being viewed becomes activeDeck, so going back to state 1 shows the same
			// deck.
			activeDeck = deckList.lastPageNum;
			MoveToState (2);
		}else if(state == 2){
			// This ID belongs to the entry that CannotRegisterDeck puts at the head of the list.
			// Choosing it sends the deck's other slots with a non-empty ID other than "0", and
			// leaves out the selected slot. For slot 7, the deck's slots are 5 to 9.
			if (data.Character.CharacterID == "000000002") {
				staticObject.audioController.SePlay (SE_TYPE.COMMON_DECIDE_BUTTON);
				// デッキからキャラを抜く
				List<DeckMakingInformation> _deck_information_list = new List<DeckMakingInformation> ();
				// 空写真の処理
				newDeckId = string.Empty;
				for(int i=0;i<5;i++){
					int ii = selectedDeckNum/5 * 5 + i;
					UICharacterData  deck = (UICharacterData)deck_datas[ii];
					if (data.Character.CharacterName != "-" && ii != selectedDeckNum) {
						DeckMakingInformation deck_information = new DeckMakingInformation (selectedDeckNum / 5 + 1, (i+1), deck.Character.PlayerCharacterID);
						if( deck_information.player_character_id != "0" && !string.IsNullOrEmpty(deck_information.player_character_id)) {
							_deck_information_list.Add (deck_information);
						}
					}
				}
				// newDeckId is empty here, so SetParty adds no slot entry.
				StartCoroutine (SetParty (_deck_information_list));
			}else{		// キャラがいるかどうかで処理を変更
				// Only monsters with no block codes open the detail popup; newDeckId records the
				// choice for SetParty.
				if (data.blockData.Count == 0) {
					ShowPopup (107, "s502_p107_title", new string[] { "s502_p107_btn_showdetail", "s502_p107_btn_deckmaking" });
					DetailBaseSelectPopup temp = (DetailBaseSelectPopup)staticObject.popupManager.showingPopup;
					temp.SetBaseData (data);
					temp.SetButton ("Btn_Select_DeckMaking");
					temp.eventTarget = this;
					newDeckId = data.Character.PlayerCharacterID;
				}
			}
		}
	}
	/// <summary>
	/// Builds the monster list for the selected slot. When the slot is filled and is not the first
	/// of its deck (listId % 5 != 0), an extra entry with CharacterID "000000002" is put at index
	/// 0. Characters holding any slot in the same deck get block codes 2 and -2 if they had none.
	/// Any monster costing more than availableCost also gets code 3. The list is then sorted by
	/// CharacterAttribute with every attribute flag set to 1.
	/// </summary>
	private void CannotRegisterDeck(){
		UICharacterData temp = (UICharacterData)deckList.thumGrid.datas [selectedDeckNum];
		if (temp.Character.CharacterName != "-" && (temp.listId % 5) != 0) {
			UIData[] _character_datas = new UIData[character_data_list.Count + 1];
			UICharacterData newDeck = new UICharacterData ();
			newDeck.Character.CharacterID = "000000002";
			_character_datas [0] = newDeck;
			for (int i = 1; i < _character_datas.Length; i++) {
				_character_datas [i] = character_data_list [i - 1].CopyThisData ();
				_character_datas [i].listId = i;
				foreach(UIPlayerDeckData ps in character_data_list[i-1].Character.playerDeckDataList){
					// The deck number is compared as a string: slot 7 gives "2".
					if(ps.No == (selectedDeckNum/5 + 1).ToString()){
						List<int> blockList = new List<int>();
						blockList.Add(2);
						blockList.Add(-2);
						if(_character_datas[i].blockData.Count == 0){
							_character_datas[i].blockData = blockList;
							_character_datas[i].selectData = 0;
						}
					}
				}
			}
			// コスト制限オーバーの処理
			foreach(UIData data in _character_datas) {
				// With availableCost 14, a monster costing 15 is blocked.
				if(int.Parse(((UICharacterData)data).Character.CharacterCost) > availableCost) {
					data.blockData.Add(3);
				}
			}
			characterList.SetNewGridData(_character_datas);
		}else{
			UIData[] _character_datas = new UIData[character_data_list.Count];
			for (int i = 0; i < _character_datas.Length; i++) {
				_character_datas [i] = character_data_list [i].CopyThisData ();
				_character_datas [i].listId = i;
				foreach(UIPlayerDeckData ps in character_data_list[i].Character.playerDeckDataList){
					if(ps.No == (selectedDeckNum/5 + 1).ToString()){
						List<int> blockList = new List<int>();
						blockList.Add(2);
						blockList.Add(-2);
						if(_character_datas[i].blockData.Count == 0){
							_character_datas[i].blockData = blockList;
							_character_datas[i].selectData = 0;
						}
					}
				}
			}
			// コスト制限オーバーの処理
			foreach(UIData data in _character_datas) {
				if(int.Parse(((UICharacterData)data).Character.CharacterCost) > availableCost) {
					data.blockData.Add(3);
				}
			}
			characterList.SetNewGridData(_character_datas);
		}
		for (int i = 0; i < characterList.thumSort.attribute.Length; i++) {
			characterList.thumSort.attribute [i] = 1;
		}
		characterList.thumSort.SortByValue ("CharacterAttribute");
	}
	/// <summary>
	/// Page changes update the cost total only in deck selection.
	/// </summary>
	private void ChangePageNumber ( int pageNum )
	{
		if (state == 1) {
			ChangeCostNumber (pageNum);
		}
	}
	/// <summary>
	/// Page 0 is ignored. Otherwise it sums slots (pageNum - 1) * 5 to pageNum * 5 - 1 and skips
	/// "-"; page 2 sums slots 5 to 9.
	/// </summary>
	private void ChangeCostNumber ( int pageNum )
	{
		if (pageNum != 0) {
			cost = 0;
			for(int i = (pageNum-1)*5; i < (pageNum)*5; i++)
			{
				UICharacterData data = (UICharacterData)deck_datas[i];
				if (data.Character.CharacterCost != "-") {
					cost += int.Parse (data.Character.CharacterCost);
				}
			}
			deckList.SetListNumber( 2, cost, int.Parse(GameManager.playerStatus.Cost),string.Empty);
			for( int i = 0; i < deck_datas.Length; i ++ )
			{
				deck_datas[i].listId = i;
			}
		}
	}
	/// <summary>
	/// Sends the whole deck that holds the selected slot. The other occupied slots keep their
	/// characters, the selected slot gets data's character, and empty slots are left out. Slot 7
	/// yields entries with deck 2 and orders 1 to 5.
	/// </summary>
	public void ConfirmMonster( UICharacterData data )
	{
		// デッキに番号を登録する
		// 交代の処理
		List<DeckMakingInformation> _deck_information_list = new List<DeckMakingInformation>();
		for (int i = 0; i < 5; i++) {
			int ii = selectedDeckNum/5 * 5 + i;
			UICharacterData    deck = (UICharacterData)deck_datas[ii];
			if (deck.Character.CharacterName != "-" && ii != selectedDeckNum) {
				DeckMakingInformation deck_information = new DeckMakingInformation (selectedDeckNum / 5 + 1, (i+1), deck.Character.PlayerCharacterID);
				_deck_information_list.Add (deck_information);
			} else if (ii == selectedDeckNum) {
				DeckMakingInformation deck_information = new DeckMakingInformation (selectedDeckNum / 5 + 1, (i+1), data.Character.PlayerCharacterID);
				_deck_information_list.Add (deck_information);
			}
		}
		StartCoroutine (SetParty (_deck_information_list));
	}

	/// <summary>
	/// Sends the party to the server, then mirrors the change in character_data_list and rebuilds
	/// the lists. onClicked is set for the request and cleared 0.5 seconds after the return to
	/// state 1.
	/// </summary>
	private IEnumerator SetParty(List<DeckMakingInformation> _deck_information_list)
	{
		onClicked = true;
		ApiSetUserParty _api_set_user_party = gameObject.AddComponent<ApiSetUserParty> ();
		_api_set_user_party.SetPostData (_deck_information_list);
		yield return StartCoroutine (_api_set_user_party.Request ());
		// On a failed status the coroutine stops before any local list or state changes.
		if (!_api_set_user_party.CheckResponseStatus ()) {
			yield break;
		}
		if (staticObject.popupManager.showingPopup != null) {
			ClosePopup ();
		}
		// The character that held the slot (oldDeckId) loses its entry for that slot.
		for(int i=0;i<character_data_list.Count;i++)
		{
			var temp = character_data_list[i].Character.PlayerCharacterID;
			if (temp == oldDeckId) {
				UIPlayerDeckData temp1 = new UIPlayerDeckData();
				foreach( UIPlayerDeckData deck_data in character_data_list[i].Character.playerDeckDataList )
				{
					int deck_num = (int.Parse(deck_data.No)-1) * 5 + int.Parse(deck_data.Order)-1;
					if( deck_num == selectedDeckNum )
					{
						temp1 = (UIPlayerDeckData)deck_data;
					}
				}
				character_data_list [i].Character.playerDeckDataList.Remove(temp1);
			}
		}
		// The chosen character gets No selectedDeckNum / 5 + 1 and Order selectedDeckNum % 5 + 1;
		// slot 7 gives "2" and "3".
		for(int i=0;i<character_data_list.Count;i++)
		{
			var temp = character_data_list[i].Character.PlayerCharacterID;
			if (temp == newDeckId) {
				UIPlayerDeckData newDeckData = new UIPlayerDeckData();
				newDeckData.PlayerCharacterId = newDeckId;
				newDeckData.No = (selectedDeckNum/5 + 1).ToString();
				newDeckData.Order = (selectedDeckNum%5 + 1).ToString();
				character_data_list[i].Character.playerDeckDataList.Add(newDeckData);
				character_data_list[i].Character.playerDeckDataList.Add(newDeckData);
			}
		}
		// ConvertData runs while selectedDeckNum still holds the slot, then rebuilds both lists.
		ConvertData ();
		MoveToState (1);
		yield return new WaitForSeconds (0.5f);
		onClicked = false;
	}
	protected override void ButtonAction( GameObject btn )
	{
		switch( btn.name )
		{
		case "Btn_Switch":
			// Every thumb on every deck page is cast to UIThumDeck, and Show is called on it.
			foreach(ThumPage page in deckList.thumGrid.pages){
				foreach(UIThum thum in page.thums){
					UIThumDeck temp = (UIThumDeck)thum;
					temp.Show();
				}
			}
			break;
		}
	}
	protected override void PopupAction( string flag , string action )
	{
		// ポップアップが閉じられた時以下の処理をする
		
		switch( flag ){
		// Every popup flag leads to MonsterMenu.
		default:
			GotoScene("MonsterMenu",true);
			break;
		}
	}
	/// <summary>
	/// モンスターを長押し選択したときにモンスター図鑑詳細画面へ遷移
	/// </summary>
	/// <param name="data">UICharacterData</param>
	private void SelectMonsterLongPress( UICharacterData data ){
		MovetoMonsterDetail(data);
	}
	/// ポップアップを消すだけのメソッド
	private void PopupBack(int popupNum) {
		ClosePopup ();
	}
	#endregion
}
/// <summary>
/// サーバーに送る時に、モンスター情報一個分を保持するクラス
/// </summary>
public class DeckMakingInformation
{
	public int deck_no;			// デッキの番号 (デッキ１、デッキ２、デッキ３ のような)
	public int deck_order; 		// デッキの配置 (デッキの一番上とか、左とか。1~5)
	public string player_character_id;	// プレイヤーモンスターID

	/// <summary>
	/// それぞれの引数の値をメンバ変数に設定
	/// </summary>
	/// <param name="_deck_no">デッキの番号</param>
	/// <param name="_deck_order">デッキの配置</param>
	/// <param name="_player_character_id">プレイヤーモンスターID</param>
	public DeckMakingInformation(int _deck_no, int _deck_order, string _player_character_id)
	{
		this.deck_no = _deck_no;
		this.deck_order = _deck_order;
		this.player_character_id = _player_character_id;
	}
}
