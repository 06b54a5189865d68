/*
 * Runs the party-selection screen shown before a quest starts. It builds a 25-slot deck grid from
 * the player's saved decks and shows the chosen support monster. It also lets the player buy
 * stepped gold and drop bonuses, which are priced in crystals. When Go is pressed, it checks
 * crystals, stamina, inventory limits and deck cost in that order. It then switches Photon to an
 * offline single room and calls the party, book and start-quest APIs one after another. Finally it
 * fetches any unread start scenario and moves to QuestEnter.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Collections ;
using System.Collections.Generic ;
using System.Linq;

public class QuestPartySelectMain : UIStateScene {

	public UIThumList deckList;
	public GameObject deckPrefab;
	public UIThumMonster
		supportMonster;
	public UILabel
		label_current_quest_bonus_gold_multiplier;
	public UILabel
		label_current_quest_bonus_drop_multiplier;
	public UILabel
		label_current_quest_bonus_consume_crystal_num;

	public GameObject
		go_quest_bonus_left_base;
	public GameObject
		go_quest_bonus_left_cancel;
	public UISprite
		sprite_next_quest_bonus_gold;
	public UILabel
		label_next_quest_bonus_gold_multiplier;
	public UILabel
		label_next_quest_bonus_gold_multiplier_cancel;
	public UILabel
		label_next_quest_bonus_gold_consume_crystal_num;

	public GameObject
		go_quest_bonus_right_base;
	public GameObject
		go_quest_bonus_right_cancel;
	public UISprite
		sprite_next_quest_bonus_drop;
	public UILabel
		label_next_quest_bonus_drop_multiplier;
	public UILabel
		label_next_quest_bonus_drop_multiplier_cancel;
	public UILabel
		label_next_quest_bonus_drop_consume_crystal_num;

	/// <summary>
	/// Number of times the gold bonus has been raised. It is the Skip offset into the gold tiers: 0
	/// means no bonus, and n means the nth tier is active.
	/// </summary>
	private int
		quest_bonus_gold_raise_count;
	/// <summary>
	/// Level of the gold tier currently offered as "next". It is copied into quest_bonus_raise on
	/// the following raise.
	/// </summary>
	private int
		quest_bonus_gold_level;
	private int
		quest_bonus_drop_raise_count;
	private int
		quest_bonus_drop_level;
	/// <summary>
	/// Sum of the consume_crystal of the active gold tier and the active drop tier only, not of
	/// every tier passed on the way. Go compares it with the player's crystals.
	/// </summary>
	private int
		current_quest_bonus_consume_crystal_num = 0;
	/// <summary>
	/// Maps bonus type (1 gold, 2 drop) to the purchased level. PrepareQuest sends the same
	/// instance to the start-quest API, so a type with no raise is simply absent.
	/// </summary>
	public Dictionary<int, int> quest_bonus_raise =
		new Dictionary<int, int>();
	private float current_quest_bonus_gold_multiplier = 1.0f;
	private float current_quest_bonus_drop_multiplier = 1.0f;
	private List<QuestModel.QuestBonusData> quest_bonus_list =
		new List<QuestModel.QuestBonusData>();

	private string
		sprite_name_quest_bonus_bg_blue =
		"btn_big_blue";
	private string
		sprite_name_quest_bonus_bg_yellow =
		"btn_big_yellow";


	// session
	private ApiGetUserList.ApiGetUserListResult support ;
	private UIData[] deck_datas ;
	private UIQuestData quest ;
	protected override void SetSessionDataScene(){
		//選択したサポートフレンド
		support =
			SessionManager.GetQuestPartySelectSceneParam().data ;

		//デッキ情報
		//プレイヤがデッキを所持していない場合のみ
		//空のデッキを表示
		List<UICharacterData> characters =
			new UICharacterManager ()
				.SetPlayerDeckCharacterDataAll();

		// 25 slots are five decks of five members each. Every slot starts out with the all-zero ID
		// and empty name and level, so decks the player lacks still render.
		deck_datas = new UIData[25] ;
		for (int i = 0 ; i < deck_datas.Length; ++i){
			UICharacterData c = new UICharacterData() ;
			c.listId = i ;
			c.Character.CharacterID = "000000000";
			c.Character.CharacterName = string.Empty;
			c.Character.CharacterLV = string.Empty;
			deck_datas[i] = c ;
		}

		foreach( UICharacterData c in characters ){
			foreach(UIPlayerDeckData pdd in c.Character.playerDeckDataList) {
				// Maps deck number and position to a flat slot. For example, No "2" and Order "3"
				// give (2-1)*5 + 3-1 = 7. A character used in several decks is copied into each
				// slot it occupies.
				int dno = (int.Parse(pdd.No) - 1) * 5 + int.Parse(pdd.Order) - 1 ;
				deck_datas[dno] = c.CopyThisData();
				deck_datas[dno].listId = dno ;
			}
		}


		// Resets every listId after the copies and gives each slot a block list that holds only
		// -1.
		for(int i = 0 ; i < deck_datas.Length ; ++i){
			deck_datas[i].listId = i ;
			List<int> blockData = new List<int>();
            blockData.Add(-1);
			deck_datas[i].blockData = blockData ;
		}
	}
	protected override void SetSessionDataDebugScene(){}
	/// <summary>
	/// Hides the grid before leaving, carries the support player id into the QuestEnter parameters,
	/// then persists deck info.
	/// </summary>
	protected override void CloseSessionDataScene(string nextSceneName){
		deckList.HideList();

		//クエストIDをセット
		SessionData.QuestEnterSceneParam param =
			SessionManager
				.GetQuestEnterSceneParam();
		param.session_support_player_id =
			support.player_id;
		SessionManager
			.SetQuestEnterSceneParam(param);

		//ステータスへ保存
		staticObject.UpdateDeckInfo();
	}


	#region 初期化
	protected override void AwakeScene(){}

	protected override void StartScene(){
        // Bonus setup runs first, so the labels are filled before the grid and icons load.
        InitializeQuestBonus();

		deckList.thumGrid.transform.localPosition =
			new Vector3( -91f, -45f, 0f );

		deckList.SetListNumber(4, 0, 0, string.Empty);
		deckList.SetPageNumPosition(new Vector3(0f,-1000f,0f));
		// Five thumbs per page, so each page is one deck. Thumb 0 gets the leader ribbon and thumb
		// 4 the sub ribbon below.
		deckList.SetGridData(deckPrefab, deck_datas, this.gameObject, 5, 1, 120, -150);

		foreach( ThumPage page in deckList.thumGrid.pages ){
			page.thums[0].transform.FindChild( "Ribbon" ).gameObject.SetActive( true );
			page.thums[4].transform.FindChild( "Ribbon" ).gameObject.SetActive( true );
			page.thums[0].transform.FindChild( "Ribbon" ).GetComponent<UISprite>().spriteName = "ribbon_leader";
			page.thums[4].transform.FindChild( "Ribbon" ).GetComponent<UISprite>().spriteName = "ribbon_sub";
		}

		//サポートモンスター
		UICharacterManager cman = new UICharacterManager() ;
		cman.SetPlayerCharacterData( UIMonsterType.SUPPORT, support.player_character_id );
		UICharacterData support_character = cman.Data ;

		supportMonster.LoadData( support_character );

		//クエスト情報取得
		quest = new UIQuestData();
		quest.SetData ( new QuestModel().GetQuestInformationByQuestID( GameManager.playerStatus.ActiveQuestNo ));

		// アイコンのロード処理
		List<string> LoadIdList = new List<string>();
		// Collects each distinct character ID once, skipping all-zero slots, so only real icons
		// are requested.
		foreach( UICharacterData cd in deck_datas ){
			string id = cd.Character.CharacterID;
			if( !LoadIdList.Contains( id ) &&
			    id != "000000000" ) LoadIdList.Add( id );
		}

		AssetBundleManager asset_bundle_manager =
			this.gameObject
				.AddComponent<AssetBundleManager>();
		// The grid is shown only from the download-finished callback, after the icons are
		// available.
		asset_bundle_manager
			.OnFinishDownloadIconCharacterSquareAssetBundles +=
				EndIconLoad;
		asset_bundle_manager
			.DownloadIconCharacterSquareAssetBundlesFromLocal(
				LoadIdList );

	}

	/// <summary>
	/// Opens the grid on the page of the active deck number, then calls Load(1).
	/// </summary>
	private void EndIconLoad(){
		deckList.ShowList(int.Parse(GameManager.playerStatus.ActiveDeckNo));
		this.Load(1);
	}
	#endregion


	protected override void UpdateScene(){}
	protected override void StateChange(int changedState)
	{
	}



	/// <summary>
	/// For event quests, both bonus buttons are grayed and every label is fixed at 1, with 0
	/// crystals. The method returns before the bonus list loads, so quest_bonus_raise stays empty
	/// and Go requires no crystals.
	/// </summary>
	void InitializeQuestBonus()
	{
        if (QuestData.isEventQuest)
        {
            UIUtils.GrayOutButton(go_quest_bonus_left_base, ButtonSize.BIG, ButtonColor.GRAY);
			label_next_quest_bonus_gold_multiplier.text =
				Localize.Get(
					"s405_s1_msg_goldmultiply",
					new[] { "1" });
			label_next_quest_bonus_gold_consume_crystal_num.text = "1";

            UIUtils.GrayOutButton(go_quest_bonus_right_base, ButtonSize.BIG, ButtonColor.GRAY);
			label_next_quest_bonus_drop_multiplier.text =
				Localize.Get(
					"s405_s1_msg_dropmultiply",
					new[] { "1" });
			label_next_quest_bonus_drop_consume_crystal_num.text = "1";

            label_current_quest_bonus_gold_multiplier.text = "1";
            label_current_quest_bonus_drop_multiplier.text = "1";
            label_current_quest_bonus_consume_crystal_num.text = "0";
            return;
        }

		quest_bonus_list =
			quest_model.GetQuestBonusList();
		SetCurrentQuestBonus();

		SetQuestBonusTypeGold();
		SetQuestBonusTypeDrop();
	}


	/// <summary>
	/// Recomputes the active multipliers from the raise counts. A count of n takes the nth tier of
	/// that type ordered by level (Skip(n-1)). For example, count 1 takes the lowest-level tier,
	/// and its multiplier and crystal cost become current. A count of 0 gives 1.0 and adds no
	/// crystals.
	/// </summary>
	void SetCurrentQuestBonus()
	{
		current_quest_bonus_consume_crystal_num = 0;

		if (quest_bonus_gold_raise_count == 0){
			current_quest_bonus_gold_multiplier = 1.0f;
		}
		else {
			QuestModel.QuestBonusData qbd =
				quest_bonus_list
					.Where( qbl => 1 == qbl.type )
					.OrderBy( qbl => qbl.level )
					.Select(qbl => qbl)
					.Skip(quest_bonus_gold_raise_count - 1)
					.FirstOrDefault();
			current_quest_bonus_gold_multiplier =
				float.Parse(qbd.multiplier);
			current_quest_bonus_consume_crystal_num += qbd.consume_crystal;
		}

		if (quest_bonus_drop_raise_count == 0){
			current_quest_bonus_drop_multiplier = 1.0f;
		}
		else {
			QuestModel.QuestBonusData qbd =
				quest_bonus_list
					.Where( qbl => 2 == qbl.type )
					.OrderBy( qbl => qbl.level )
					.Select(qbl => qbl)
					.Skip(quest_bonus_drop_raise_count - 1)
					.FirstOrDefault();
			current_quest_bonus_drop_multiplier =
				float.Parse(qbd.multiplier);
			current_quest_bonus_consume_crystal_num += qbd.consume_crystal;
		}

		label_current_quest_bonus_gold_multiplier.text =
			current_quest_bonus_gold_multiplier.ToString();
		label_current_quest_bonus_drop_multiplier.text =
			current_quest_bonus_drop_multiplier.ToString();
		label_current_quest_bonus_consume_crystal_num.text =
			current_quest_bonus_consume_crystal_num.ToString();
	}


	/// <summary>
	/// Refreshes the gold button for the current raise count. First it records the level of the
	/// tier just bought into quest_bonus_raise[1]. Then it offers the tier at offset raise_count,
	/// ordered by order. With no gold tiers at all, both gold widgets are hidden.
	/// </summary>
	void SetQuestBonusTypeGold()
	{
		if (System.Linq.Enumerable.Count(quest_bonus_list
				.Where( qbl => 1 == qbl.type )) == 0) {
			go_quest_bonus_left_base.SetActive(false);
			go_quest_bonus_left_cancel.SetActive(false);
			return;
		}

		// quest_bonus_gold_level still holds the level offered before this call, that is, the tier
		// the player just paid for. That is why it is stored before the next tier overwrites it
		// below.
		if (quest_bonus_gold_raise_count != 0)
		{
			if (quest_bonus_raise.ContainsKey(1))
				quest_bonus_raise[1] = quest_bonus_gold_level;
			else
				quest_bonus_raise.Add(1, quest_bonus_gold_level);
		}


		QuestModel.QuestBonusData next_qbd =
			quest_bonus_list
				.Where( qbl => 1 == qbl.type )
				.OrderBy( qbl => qbl.order)
				.Select(qbl => qbl)
				.Skip(quest_bonus_gold_raise_count)
				.FirstOrDefault();

		// Past the last tier, the raise button is hidden and the cancel widget appears. Its label
		// reuses gold_multiplier, which still holds the last tier shown.
		if (next_qbd == null)
		{
			go_quest_bonus_left_base.SetActive(false);
			label_next_quest_bonus_gold_multiplier_cancel.text =
				Localize.Get(
					"s405_s1_msg_goldmultiplycancel",
					new[] { gold_multiplier });
			go_quest_bonus_left_cancel.SetActive(true);
			return;
		}

		go_quest_bonus_left_base.SetActive(true);
		go_quest_bonus_left_cancel.SetActive(false);

		quest_bonus_gold_level = next_qbd.level;
		// The background alternates with the raise count (see ChangeBgSpriteColor), so each step
		// changes the button's look.
		sprite_next_quest_bonus_gold.spriteName =
			ChangeBgSpriteColor(1);
		gold_multiplier = next_qbd.multiplier.ToString();
		label_next_quest_bonus_gold_multiplier.text =
			Localize.Get(
				"s405_s1_msg_goldmultiply",
				new[] { gold_multiplier });
		label_next_quest_bonus_gold_consume_crystal_num.text =
			next_qbd.consume_crystal.ToString();
	}


	/// <summary>
	/// Clears both the count and the recorded level and removes key 1, so no gold bonus is sent.
	/// The first tier is then offered again. ButtonAction calls SetCurrentQuestBonus afterwards to
	/// reset the current labels.
	/// </summary>
	void CancelQuestBonusTypeGold()
	{
		quest_bonus_gold_raise_count = 0;
		quest_bonus_gold_level = 0;
		if (quest_bonus_raise.ContainsKey(1))
			quest_bonus_raise.Remove(1);

		SetQuestBonusTypeGold();
	}


	/// <summary>
	/// Mirror of SetQuestBonusTypeGold for drop bonuses: type 2, the right-hand widgets, and key 2
	/// in quest_bonus_raise.
	/// </summary>
	void SetQuestBonusTypeDrop()
	{
		if (System.Linq.Enumerable.Count(quest_bonus_list
			.Where( qbl => 2 == qbl.type ))
			== 0)
		{
			go_quest_bonus_right_base.SetActive(false);
			go_quest_bonus_right_cancel.SetActive(false);
			return;
		}

		// Stores the level of the drop tier just bought before the next tier replaces
		// quest_bonus_drop_level.
		if (quest_bonus_drop_raise_count != 0)
		{
			if (quest_bonus_raise.ContainsKey(2))
				quest_bonus_raise[2] = quest_bonus_drop_level;
			else
				quest_bonus_raise.Add(2, quest_bonus_drop_level);
		}


		QuestModel.QuestBonusData next_qbd =
			quest_bonus_list
				.Where( qbl=> 2 == qbl.type )
				.OrderBy(qbl => qbl.order)
				.Select(qbl => qbl)
				.Skip(quest_bonus_drop_raise_count)
				.FirstOrDefault();
		// After the last drop tier, only the cancel widget shows, labelled with the last drop
		// multiplier offered.
		if (next_qbd == null)
		{
			go_quest_bonus_right_base.SetActive(false);
			label_next_quest_bonus_drop_multiplier_cancel.text =
				Localize.Get(
					"s405_s1_msg_dropmultiplycancel",
					new[] { drop_multiple });
			go_quest_bonus_right_cancel.SetActive(true);
			return;
		}

		go_quest_bonus_right_base.SetActive(true);
		go_quest_bonus_right_cancel.SetActive(false);

		quest_bonus_drop_level = next_qbd.level;
		sprite_next_quest_bonus_drop.spriteName =
			ChangeBgSpriteColor(2);
		drop_multiple = next_qbd.multiplier;
		label_next_quest_bonus_drop_multiplier.text =
			Localize.Get(
				"s405_s1_msg_dropmultiply",
				new[] { drop_multiple });
		label_next_quest_bonus_drop_consume_crystal_num.text =
			next_qbd.consume_crystal.ToString();
	}


	/// <summary>
	/// Resets the drop count and level and removes key 2, then re-offers the first drop tier.
	/// </summary>
	void CancelQuestBonusTypeDrop()
	{
		quest_bonus_drop_raise_count = 0;
		quest_bonus_drop_level = 0;
		if (quest_bonus_raise.ContainsKey(2))
			quest_bonus_raise.Remove(2);

		SetQuestBonusTypeDrop();
	}


	/// <summary>
	/// Returns yellow for an odd raise count of the given type and blue for an even one. For
	/// example, count 1 gives yellow and count 2 gives blue. Any type other than 1 or 2 counts as 0
	/// and gets blue.
	/// </summary>
	string ChangeBgSpriteColor(int type)
	{
		string bg_sprite_name =
			sprite_name_quest_bonus_bg_blue;

		int reaise_count = 0;
		switch (type)
		{
			case 1:
				reaise_count = quest_bonus_gold_raise_count;
				break;
			case 2:
				reaise_count = quest_bonus_drop_raise_count;
				break;
		}

		if (reaise_count % 2 != 0) {
			bg_sprite_name = sprite_name_quest_bonus_bg_yellow;
		}

		return bg_sprite_name;
	}

	/// <summary>
	/// Stores the shown page as the active deck number. EndIconLoad, the Go cost check and
	/// PrepareQuest all read that value.
	/// </summary>
	void ChangePageNumber( int pageNum ){
		GameManager.playerStatus.ActiveDeckNo = pageNum.ToString();
	}

	/// <summary>
	/// Dispatches on the pressed button's GameObject name.
	/// </summary>
	protected override void ButtonAction( GameObject btn ){
		switch(btn.name){
		case "Btn_Go":
			// onClicked is set for the duration of the checks and cleared again on every failed
			// check, so the player can press Go again.
			onClicked = true;

			//クリスタル所持数確認
			if (int.Parse(GameManager.playerStatus.Crystal) <
				current_quest_bonus_consume_crystal_num) {
				ApiStartQuest _api_start_quest =
					this.gameObject
						.AddComponent<ApiStartQuest>();
				_api_start_quest.ErrorStatus = 13003 ;
				_api_start_quest.CommonErrorHandler() ;
				onClicked = false;
				return;
			}

			//スタミナ確認
			if( int.Parse( GameManager.playerStatus.StaminaVal ) < int.Parse( quest.comsumptionAp ) ){
				ApiStartQuest _api_start_quest = this.gameObject.AddComponent<ApiStartQuest>();
				_api_start_quest.ErrorStatus = 13001 ;
				_api_start_quest.CommonErrorHandler() ;
				onClicked = false;
				return;
			}

			//モンスター所持数限界 or アイテム所持数限界
			if( GameManager.playerStatus.CharacterNum >= int.Parse( GameManager.playerStatus.MaxCharacter ) ){
				ApiStartQuest _api_start_quest = this.gameObject.AddComponent<ApiStartQuest>();
				_api_start_quest.ErrorStatus = 14001 ;
				_api_start_quest.CommonErrorHandler() ;
				onClicked = false;
				return;
			}
			if( GameManager.playerStatus.AccessoryNum >= int.Parse( GameManager.playerStatus.MaxItem ) ){
				ApiStartQuest _api_start_quest = this.gameObject.AddComponent<ApiStartQuest>();
				_api_start_quest.ErrorStatus = 14002 ;
				_api_start_quest.CommonErrorHandler() ;
				onClicked = false;
				return;
			}

			//ポイント超過
			DeckModel dm = new DeckModel() ;
			// Cost of the deck on the active page, compared with the player's cost limit.
			int cost = dm.GetDeckCostByDeckNo( int.Parse( GameManager.playerStatus.ActiveDeckNo ) );
			if( int.Parse( GameManager.playerStatus.Cost ) < cost ){
				ApiStartQuest _api_start_quest = this.gameObject.AddComponent<ApiStartQuest>();
				_api_start_quest.ErrorStatus = 14003 ;
				_api_start_quest.CommonErrorHandler() ;
				onClicked = false;
				return;
			}

			// Every check passed: fade out and run the server sequence as a coroutine.
			GameManager.staticManager.OnlyFadeOut();
			StartCoroutine( PrepareQuest());
			break;

		case "Btn_QuestBonusGold":
			// Increments the count first, so SetQuestBonusTypeGold records the tier just bought
			// and advances. Current totals are recomputed afterwards with the new count.
			quest_bonus_gold_raise_count ++;
			SetQuestBonusTypeGold();
			SetCurrentQuestBonus();
			break;

		case "Btn_QuestBonusDrop":
			quest_bonus_drop_raise_count ++;
			SetQuestBonusTypeDrop();
			SetCurrentQuestBonus();
			break;

		case "Btn_QuestBonusGoldCancel":
			CancelQuestBonusTypeGold();
			SetCurrentQuestBonus();
			break;

		case "Btn_QuestBonusDropCancel":
			CancelQuestBonusTypeDrop();
			SetCurrentQuestBonus();
			break;
		}
	}


	/// <summary>
	/// With zero crystals it only raises the common error. Otherwise it posts a charge request. On
	/// success it plays the purchase sound and shows a confirmation; on failure it stops quietly.
	/// </summary>
	private IEnumerator CureStaminaApi()
	{
		ApiChargeElement api_charge = gameObject.AddComponent< ApiChargeElement >();

		if( int.Parse( GameManager.playerStatus.Crystal ) == 0 )
		{
			api_charge.ErrorStatus = 13003 ;
			api_charge.CommonErrorHandler() ;
		}
		else
		{
			api_charge.SetPostData( 0 );
			yield return StartCoroutine( api_charge.Request() );
			if( !api_charge.CheckResponseStatus() ) yield break ;

			GameManager.staticManager.audioController.SePlay( SE_TYPE.COMMON_BUY );

			OkDialog( string.Empty, "s405_p95_title_curestamina", "s405_p95_msg_curestamina", string.Empty );
		}
	}

	/// <summary>
	/// "to_title" does not return, so ClosePopup also runs after the scene change is requested. The
	/// other two flags return early only when the action is "yes".
	/// </summary>
	protected override void PopupAction( string flag, string action ){
		if( flag == "to_title" ){
			GotoScene( "Title2", true );
		}


		if( flag == "CureStamina" && action == "yes" ){
			StartCoroutine( CureStaminaApi() );
			return;
		}


		if( flag == "NoCrystal" && action == "yes" ){
			GotoScene( "ShopMenu", true );
			return;
		}
		ClosePopup();
	}

	private void PopupBack(int popupNum){
		ClosePopup();
	}


	QuestModel quest_model = new QuestModel();

	string gold_multiplier = string.Empty;
	string drop_multiple = string.Empty;

	/// <summary>
	/// Captures the selections before doing anything asynchronous. It then runs four server calls
	/// in sequence, and each one stops the coroutine if its response status fails.
	/// selected_quest_bonus is the same dictionary as the field, not a copy.
	/// </summary>
	private IEnumerator PrepareQuest() {
		string selected_quest_id = GameManager.playerStatus.ActiveQuestNo;
		string selected_deck_id = GameManager.playerStatus.ActiveDeckNo;
		string selected_support_player_id = support.player_id;
		List<string> selected_support_character_accessory_id_list
			= support.character_accessory_id_list;
		string selected_support_character_passive_skill_id =
			support.character_passive_skill_id;
		Dictionary<int, int> selected_quest_bonus = quest_bonus_raise;

		// Leaves any Photon room and connection, then enables offline mode before creating the
		// local room, so the quest runs single-player.
		if (PhotonNetwork.inRoom) PhotonNetwork.LeaveRoom();
		if (PhotonNetwork.connected) PhotonNetwork.Disconnect();

		PhotonNetwork.offlineMode = true ;
		QuestData.QuestPlayMode = QuestData.QUEST_MODE_OFFLINE;
		PhotonNetwork.CreateRoom("SingleRoom") ;

		/*
			クエストプレイヤー設定
		*/
		QuestModel quest_model = new QuestModel();
		DBTransfer.dbManager.ClearTable("quest_player");
		System.Collections.Hashtable _data = new System.Collections.Hashtable();
		_data.Add("team_id", ((int)(QuestModel.QUEST_TEAM.ALLY)).ToString());
        _data.Add("player_id", GameManager.playerStatus.ID);
		_data.Add("player_type", 1.ToString());
		_data.Add("player_name", GameManager.playerStatus.Name);
		_data.Add("photon_id", "0");
		_data.Add("player_no","0");

		quest_model.InsertQuestPlayer(_data);

		/*
			使用するデッキをセット
		*/
  		ApiSetUserParty _api_set_user_party = gameObject.AddComponent<ApiSetUserParty>();
		_api_set_user_party.SetPostData(GameManager.playerStatus.ActiveDeckNo);
		yield return StartCoroutine(_api_set_user_party.Request());
		if( !_api_set_user_party.CheckResponseStatus() ) yield break ;

		Destroy(_api_set_user_party);

		//デッキの情報を取得
		ApiGetUserParty _api_get_user_party = gameObject.AddComponent<ApiGetUserParty>();
		_api_get_user_party.SetCase(2);
		List<string> _player_id_list = new List<string>();
		_player_id_list.Add(GameManager.playerStatus.ID);
		_api_get_user_party.SetPostData(_player_id_list, 1);
		yield return StartCoroutine(_api_get_user_party.Request(0));
		if( !_api_get_user_party.CheckResponseStatus() ) yield break ;

		Destroy(_api_get_user_party);




		//図鑑取得
		ApiGetUserBook _api_user_book = gameObject.AddComponent<ApiGetUserBook>();
		_api_user_book.SetPostData(5);
		yield return StartCoroutine(_api_user_book.Request());
		if( !_api_user_book.CheckResponseStatus() ) yield break ;

		//クエストデータが持っている図鑑情報を初期化
		QuestData.book_character_id.Clear();
		foreach (ApiGetUserBookResult.Book book in
					_api_user_book.apiResult.book) {
			if (! QuestData.book_character_id.Contains(book.object_id)) {
				QuestData.book_character_id.Add(book.object_id);
			}
		}




        //クエスト開始ApiCall
        ApiStartQuest _api_start_quest = gameObject.AddComponent<ApiStartQuest>();
		_api_start_quest.SetPostData(
			selected_quest_id,
			selected_support_player_id,
			selected_support_character_accessory_id_list,
			selected_support_character_passive_skill_id,
			selected_quest_bonus
			);
		yield return StartCoroutine(_api_start_quest.Request());
		if( !_api_start_quest.CheckResponseStatus() ) yield break ;


		// Fills the quest scene parameters, including the raw start-quest response for the next
		// scene. In event play mode the support player id is replaced with a fixed value.
		SessionData.QuestSceneParam param =
			SessionManager.GetQuestSceneParam();
		param.session_quest_id = selected_quest_id;
		param.session_deck_id = selected_deck_id;
		param.session_support_player_id = selected_support_player_id;
		if (GameManager.GamePlayMode == QuestModel.QUEST_MODE.EVENT)
			param.session_support_player_id = "303";
		param.session_support_character_accessory_id_list =
			selected_support_character_accessory_id_list;
		param.session_support_character_passive_skill_id =
			selected_support_character_passive_skill_id;
		param.session_api_response_text =
			_api_start_quest.response_data;
		Destroy(_api_start_quest);

		// The scenario check is started without being awaited; this coroutine ends here.
		StartCoroutine(CheckScenario());
	}


	/*
	 * クエストシナリオチェック
	 */
	private IEnumerator CheckScenario()
	{
		string type = ((int)ScenarioData.TYPE.QUEST).ToString();
		string function_id = ((int)ScenarioData.PLAY_FUNCTION_ID.QUEST).ToString();
		string target_id = GameManager.playerStatus.ActiveQuestNo;

		// A null result means there is nothing unread. In that case QuestData.scenarioData is set
		// to null rather than to an empty list.
		List<Hashtable> scenario_list_data = new ScenarioModel().GetQuestScenarioUnread(type, function_id, target_id);

		SessionData.QuestEnterSceneParam param =
			SessionManager.GetQuestEnterSceneParam();
		param.session_support_player_id = support.player_id;
		param.session_is_start_scenario = false;

		if(scenario_list_data != null) {
			//シナリオデータ取得
			List<string>scenario_list_id_list = new List<string>();
			//シナリオデータリストの初期化
			QuestData.scenarioData = new List<Hashtable>();

			// Fetches each scenario_list_id only once, even when several unread rows share it. The
			// results are appended in request order, and the first failed request ends the
			// coroutine before the scene changes.
			foreach(Hashtable scenario in scenario_list_data) {
				if(!scenario_list_id_list.Contains(scenario["scenario_list_id"].ToString())) {
					ApiGetScenario api_get_scenario = gameObject.AddComponent<ApiGetScenario>();
					scenario_list_id_list.Add(scenario["scenario_list_id"].ToString());
					api_get_scenario.SetPostData(scenario["scenario_list_id"].ToString(), 0);
					yield return StartCoroutine(api_get_scenario.Request(0));
					if(!api_get_scenario.CheckResponseStatus())	yield break ;
					foreach(Hashtable scenario_data in api_get_scenario.ScenarioList) {
						QuestData.scenarioData.Add(scenario_data);
					}
				}
			}
			//開始シナリオ格納
			foreach(Hashtable scenario in QuestData.scenarioData) {
				if(scenario["scenario_order"].ToString() == ((int)ScenarioData.ORDER.START).ToString()) {
					QuestScenario.scenarioData = scenario;
					param.session_is_start_scenario = true;
				}
			}
		}else {
			QuestData.scenarioData = null;
		}

		// The parameters are saved only after the scenario flag is final. Then the load sound
		// plays and the scene moves to QuestEnter.
		SessionManager.SetQuestEnterSceneParam(param);

		staticObject.audioController.SePlay(SE_TYPE.COMMON_LOAD_LEVEL_2);
		GotoScene("QuestEnter", true);
	}
}
