/*
 * Lets the player pick an owned accessory and then a monster to attach it to, sends the change to
 * the server and updates the local lists to match. SetSessionDataScene copies the player's
 * accessories into accessorys_datas and loads the monster data, and StartScene builds the monster
 * grid. Tapping an accessory stores it and moves to state 2, which rebuilds the monster grid.
 * Tapping a monster then runs SetAccessory, which posts the change, updates accessorys_datas and
 * character_datas in place and returns to state 1. The listId written onto each entry is the index
 * used to write changes back into accessorys_datas.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AccessoryEquipMain : UIStateScene {
	private UILabel		title;
	public UIThumList	equipList;
	public GameObject	accessoryPrefab;
	/// <summary>
	/// Copies of the player's accessories. Each entry's listId equals its index, and SelectMonster
	/// and SetAccessory rely on that to find and update entries.
	/// </summary>
	private UIData[]	accessorys_datas;
	public UIThumList	monsterList;
	public GameObject	monsterPrefab;
	private AccessoryData selectAccessory;
	/// <summary>
	/// Index of selectAccessory within accessorys_datas, taken from its listId.
	/// </summary>
	private int selectAccessoryListId;
	private UICharacterData selectCharacter;
	/// <summary>
	/// Index in accessorys_datas of the accessory the tapped monster already holds, or -1 when it
	/// holds none. SelectMonster sets it.
	/// </summary>
	private int selectCharacterAccessoryId;

	/// <summary>
	/// Monster entries shared by both grid layouts. StartScene and StateChange write listId onto
	/// these same objects, so an entry's listId depends on which layout was built last.
	/// </summary>
	private List<UICharacterData> character_datas = new List<UICharacterData> ();
	
	//================================================================================
	// Scene内で利用するAPIの通信情報取得（派生Script用）
	//================================================================================
	protected override void
	SetSessionDataScene ()
	{ 
		title = staticObject.titleManager.titleLabel;
		
		List<AccessoryData> all_accessory_list = UIitem.GetPlayerAccessoryData(ApiGetUserItem.ItemList);

		equipList.thumGrid.transform.localPosition = new Vector3 (0, 20, 0);
		// MaxItem and MaxCharacter are kept as strings, so int.Parse throws here if the player
		// status holds a non-numeric value.
		equipList.SetListNumber (1, all_accessory_list.Count, int.Parse (GameManager.playerStatus.MaxItem), Localize.Get ("AccessoryNum"));
		equipList.SetArrow (UIAnchor.Side.Left, UIAnchor.Side.Right, new Vector3 (50, 30, 0), new Vector3 (-50, 30, 0));
		equipList.SetPageNumPosition (new Vector3 (0, -224, 0));

		UICharacterManager characterManager = new UICharacterManager ();
		character_datas	= characterManager.SetCharacterDataAll (2);
		monsterList.SetListNumber (0, character_datas.Count, int.Parse(GameManager.playerStatus.MaxCharacter), string.Empty);
		monsterList.SetArrow (UIAnchor.Side.Left, UIAnchor.Side.Right, new Vector3 (50, 30, 0), new Vector3 (-50, 30, 0));
		
		// The array stores copies rather than the source list entries. listId is set to the index
		// so that accessorys_datas[listId] finds the same entry again.
		accessorys_datas = new UIData[all_accessory_list.Count];
		for (int i = 0; i < accessorys_datas.Length; i++) {
			accessorys_datas [i] = all_accessory_list [i].CopyThisData ();
			accessorys_datas [i].listId = i;
		}
		equipList.SetGridData (accessoryPrefab, accessorys_datas, gameObject, 2, 4, 464, -110);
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
		
		UIData[] monster_datas  = new UIData[character_datas.Count];
		for( int i = 0 ; i < monster_datas.Length ; i++ ){
			monster_datas[i]    = character_datas[i];
			monster_datas[i].listId = i;
		}
		// Wider screens get 8 instead of 7 for this grid argument. For example, 1920x1080 gives
		// 1.78 and so 8, while 1024x768 gives 1.33 and so 7.
		float ratio = (float)UnityEngine.Screen.width / UnityEngine.Screen.height;
		monsterList.SetGridData (monsterPrefab, monster_datas, gameObject, ratio > 1.51 ? 8 : 7, 3, 116, -125);
		
		Load (1);
	}
	
	protected override void UpdateScene() {
	}
	
	//================================================================================
	// ステートが遷移するタイミング(ステート遷移完了時に実行)
	//================================================================================
	protected override void StateChange(int changedState) {
		
		// State 1 shows the accessory grid. State 2 shows the monster grid for the chosen
		// accessory.
		switch (changedState) {
		case 1:
			equipList.ShowList ();
			monsterList.HideList ();
			// Because the selection is cleared here, state 2 must only be entered after
			// SelectAccessory sets it again, since case 2 reads selectAccessory.characterId.
			selectAccessory = null;
			break;
		case 2:
			selectCharacter = null;
			// An accessory with no owner gets the plain monster list. An equipped one gets a blank
			// entry in front, whose empty PlayerCharacterID makes newCharacterId empty in
			// SetAccessory, so tapping it unequips the accessory.
			if (selectAccessory.characterId == string.Empty) {
				UIData[] monster_datas  = new UIData[character_datas.Count];
				for( int i = 0 ; i < monster_datas.Length ; i++ ){
					monster_datas[i]    = character_datas[i];
					monster_datas[i].listId = i;
				}
				monsterList.SetNewGridData (monster_datas);
			} else {
				// Example: with 3 monsters the array has 4 slots. The blank entry sits at 0 and
				// the monsters get listId 1 to 3, one higher than in the unequipped layout.
				UIData[] monster_datas  = new UIData[character_datas.Count + 1];
				UICharacterData blankChara = new UICharacterData ();
				blankChara.Character.CharacterID = "000000002";
				blankChara.Character.CharacterName = string.Empty;
				blankChara.Character.PlayerCharacterID = string.Empty;
				monster_datas[0] = blankChara;
				for( int i = 1 ; i < monster_datas.Length ; i++ ){
					monster_datas[i]    = character_datas[i - 1];
					monster_datas[i].listId = i;
				}
				monsterList.SetNewGridData (monster_datas);
			}

			equipList.HideList ();
			monsterList.ShowList (1);
			monsterList.thumSort.SortByValue ("CharacterAttribute");

			break;
		}
	}
	
	//================================================================================
	// リストのデータが無い時の処理
	//================================================================================
	private void EmptyDataList() {
		equipList.message.text = Localize.Get ("s511_s1_msg_emptylist");
	}
	
	//================================================================================
	// アクセサリーをタップした時の挙動
	//================================================================================
	private void SelectAccessory (AccessoryData data) {
		// The tap is ignored while a popup is open, so a tap behind a dialog does not change the
		// selection.
		if (staticObject.popupManager.showingPopup == null) {
			staticObject.audioController.SePlay (SE_TYPE.COMMON_DECIDE_BUTTON);
			this.selectAccessory = data;
			this.selectAccessoryListId = data.listId;
			MoveToState (2);
		}
	}
	
	//================================================================================
	// モンスターをタップした時の挙動
	//================================================================================
	private void SelectMonster (UICharacterData data) {
		staticObject.audioController.SePlay (SE_TYPE.COMMON_DECIDE_BUTTON);
		selectCharacter = data;
		// The value starts at -1 and takes the listId of any accessory whose owner matches the
		// tapped monster. If several match, the last one found wins.
		selectCharacterAccessoryId = -1;
		foreach (UIData propaties in accessorys_datas) {
			AccessoryData accesspop = propaties as AccessoryData;
			if (accesspop.PlayerCharacterId == data.Character.PlayerCharacterID) {
				selectCharacterAccessoryId = accesspop.listId;
			}
		}
		// The equip request runs as a coroutine, so SelectMonster returns before the server
		// answers.
		StartCoroutine (SetAccessory ());
	}
	
	//================================================================================
	// ボタンが押された時
	//================================================================================
	protected override void ButtonAction(GameObject btn) {
	}
	
	private IEnumerator SetAccessory () {
		// onClicked stays true during the request. SelectMonsterLongPress checks it to keep
		// monster details from opening in the middle of the request.
		onClicked = true;
		string oldCharacterId = selectAccessory.PlayerCharacterId;
		string newCharacterId = selectCharacter.Character.PlayerCharacterID;
		string newAccessoryId = selectAccessory.ItemId;
		string oldAccessoryId = selectCharacter.Accessory.AccessoryId;
		// An accessory id of "0" counts as no accessory, so the comparison below uses the same
		// empty string as the other ids.
		if (oldAccessoryId == "0") {
			oldAccessoryId = string.Empty;
		}
		// Nothing is sent when the tapped monster already owns this accessory or already wears an
		// accessory with the same id. In that case the scene stays in state 2.
		if (oldCharacterId != newCharacterId && oldAccessoryId != newAccessoryId) {
			Hashtable set_post_data	= new Hashtable();
			// The post maps a PlayerCharacterID to the accessory it should hold. The previous
			// owner maps to null to unequip it, and the tapped monster maps to the selected item
			// id. For the blank entry, only the previous owner is sent.
			if( oldCharacterId != string.Empty ){
				set_post_data.Add (oldCharacterId, null);
			}
			if (newCharacterId != string.Empty) {
				set_post_data.Add (selectCharacter.Character.PlayerCharacterID, newAccessoryId);
			}
			ApiSetAccessory api_set_accessory                   = gameObject.AddComponent<ApiSetAccessory> ();
			api_set_accessory.SetPostData (set_post_data);
			yield return StartCoroutine (api_set_accessory.Request ());
			if( api_set_accessory.CheckResponseStatus () == false ){
				yield break;
			}
			// Local data changes only after a successful response. First the accessory the tapped
			// monster wore loses its owner. Then the selected accessory takes the new owner, or is
			// cleared when the blank entry was chosen.
			if( selectCharacterAccessoryId > -1 ){
				(accessorys_datas [selectCharacterAccessoryId] as AccessoryData).characterId = string.Empty;
				(accessorys_datas [selectCharacterAccessoryId] as AccessoryData).characterName = string.Empty;
				(accessorys_datas [selectCharacterAccessoryId] as AccessoryData).PlayerCharacterId = string.Empty;
			}
			if (newCharacterId != string.Empty) {
				(accessorys_datas [selectAccessoryListId] as AccessoryData).characterId = selectCharacter.Character.CharacterID;
				(accessorys_datas [selectAccessoryListId] as AccessoryData).characterName = selectCharacter.Character.CharacterName;
				(accessorys_datas [selectAccessoryListId] as AccessoryData).PlayerCharacterId = newCharacterId;
			}
			else {
				(accessorys_datas [selectAccessoryListId] as AccessoryData).characterId = string.Empty;
				(accessorys_datas [selectAccessoryListId] as AccessoryData).characterName = string.Empty;
				(accessorys_datas [selectAccessoryListId] as AccessoryData).PlayerCharacterId = string.Empty;
			}
			equipList.SetNewGridData (accessorys_datas);
			// Both checks run for every monster. The new owner gets a copy of the accessory's
			// old_data, and the previous owner gets an empty UIAccessoryData.
			foreach (UICharacterData char_data in character_datas) {
				if (char_data.Character.PlayerCharacterID == newCharacterId) {
					char_data.Accessory = selectAccessory.old_data.CopyThisData ();
				}
				if (char_data.Character.PlayerCharacterID == oldCharacterId) {
					char_data.Accessory = new UIAccessoryData ();
				}
			}
			// Returns to the accessory grid, which also clears selectAccessory through StateChange
			// case 1.
			MoveToState (1);
			Destroy (api_set_accessory);
			staticObject.UpdateCharacterInfo ();
		}
		onClicked = false;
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
	CloseSessionDataScene (string nextSceneName)
	{ 
		
	}
	
	
	private void SelectItemLongPress (ItemData data) {
	}
	
	private void SelectMonsterLongPress (UICharacterData data) {
		// A long press opens monster details only when no equip request is running and no popup is
		// shown.
		if (!onClicked && staticObject.popupManager.showingPopup == null) {
			MovetoMonsterDetail (data);
		}
	}
	
	private void PopupBack (int popupNum) {
		ClosePopup ();
	}
}
