/*
 * Builds the evolution preview panel for one monster. Start loads every character with skill level
 * "1" and sizes results, uniqueid and CharacterGetFlag to four parallel slots. SetBaseAttribute
 * fills slots 0 and 1 with attribute evolutions and slots 2 and 3 with unique evolutions. It uses
 * the book entries in apiResult to set CharacterGetFlag per slot and to gray the icons whose
 * get_flg is "0", and it returns a gold cost for each slot. ClickResult opens the detail view only
 * for slots whose flag is 0 or more.
 */
using UnityEngine;
using System.Collections.Generic;

//進化のTips画面
public class EvolutionTip : MonoBehaviour
{
	//シーンから
	public ApiGetUserBookResult  apiResult;//api通信の結果図鑑リスト

	/// <summary>
	/// SetBaseAttribute writes indices 0 to 4, so this array needs at least five elements.
	/// </summary>
	public UISprite[] attributes;//属性を表示するアイコン

	public UILabel tip;
	public GameObject evolutionTap;
	public GameObject uniqueTap;
	public UIMonsterStatus[] resultStatus;//Inspectorからトグルしてアタッチ
	public UILabel[] materialsTip;
	public UILabel[] resultsTip;

	//公開フィールド	
	public UICharacterData[] results;
	/// <summary>
	/// Holds the partner material character ID for unique slots 2 and 3; SetBaseAttribute never
	/// writes slots 0 and 1.
	/// </summary>
	[HideInInspector]
	public string[] uniqueid;
	/// <summary>
	/// Per result slot, -1 means no book entry matched; otherwise it is the book's get_flg parsed
	/// as an int.
	/// </summary>
	[HideInInspector]	
	public int[] CharacterGetFlag;

	private List<UICharacterData> character_datas = new List<UICharacterData> ();//全キャラクターのリスト

	void Start ()
	{//全キャラクターのリストを取得
		character_datas = new UICharacterManager ().SetCharacterDataAll (1);
		foreach (UICharacterData data in character_datas) {
			data.Character.CharacterSkillLv = "1";
		}
		// Four slots: 0 and 1 for attribute evolutions, 2 and 3 for unique evolutions.
		// CharacterGetFlag is sized from results.Length so the two arrays stay index-aligned.
		results = new UICharacterData[4];
		uniqueid = new string[4];
		CharacterGetFlag = new int[results.Length];
	}

	//シーンから
	public int[] SetBaseAttribute (UICharacterData bdata, MonsterEvolutionMain target)
	{	
		UICharacterData beforedata = bdata.CopyThisData () as UICharacterData;				
		// Reallocating results means every slot starts null on each call. CharacterGetFlag is not
		// reallocated here.
		results = new UICharacterData[4];
		int[] results_gold = new int[results.Length];
		// All four material slots are cleared and un-grayed before any of them is refilled below.
		for (int i = 0; i < 4; i++) {
			target.material_infomation [i].Clear ();
			UIUtils.GrayOutObject (target.material_infomation [i].transform.parent.gameObject, false, true);
		}
		// When evolution is locked, the button is dimmed and its collider is disabled. Slots 0 and
		// 1 then stay null, and CharacterGetFlag is not reset to -1 on this path.
		if (MonsterUtils.isEvolutionLock (beforedata) == true) {//進化可能かどうかを判定
			evolutionTap.GetComponent<UISprite> ().color = new Color (0.5f, 0.5f, 0.5f);
			evolutionTap.GetComponent<BoxCollider> ().enabled = false;
		} else {
			evolutionTap.GetComponent<UISprite> ().color = new Color (0, 1f, 1f);		
			evolutionTap.GetComponent<BoxCollider> ().enabled = true;
			int cardattribute = int.Parse (beforedata.Character.CharacterAttribute);	
			// Icon order: own attribute, reverse 1, forward 2, forward 1, reverse 2. Result slot 0
			// targets forward 2 and slot 1 targets reverse 2; material tips 0 and 1 name reverse 1
			// and forward 1.
			attributes [0].spriteName = "icon_attribute_" + cardattribute;//正属性のアイコン
			attributes [1].spriteName = "icon_attribute_" + Attribute.GetReverseAttribute (cardattribute, 1);
			attributes [2].spriteName = "icon_attribute_" + Attribute.GetForwardAttribute (cardattribute, 2);
			attributes [3].spriteName = "icon_attribute_" + Attribute.GetForwardAttribute (cardattribute, 1);			
			attributes [4].spriteName = "icon_attribute_" + Attribute.GetReverseAttribute (cardattribute, 2);			
			tip.text = Localize.Get ("s506_s2_msg_evolutiontip", Localize.Get ("attribute" + cardattribute), Localize.Get ("attribute" + Attribute.GetReverseAttribute (cardattribute, 1)), Localize.Get ("attribute" + Attribute.GetForwardAttribute (cardattribute, 1)));
			materialsTip [0].text = Localize.Get ("s506_s2_btn_evolutiontip1", Localize.Get ("attribute" + Attribute.GetReverseAttribute (int.Parse (beforedata.Character.CharacterAttribute), 1)));
			resultsTip [0].text = Localize.Get ("s506_s2_btn_evolutiontip2", Localize.Get ("attribute" + Attribute.GetForwardAttribute (int.Parse (beforedata.Character.CharacterAttribute), 2)));

			materialsTip[1].text = Localize.Get ("s506_s2_btn_evolutiontip1", Localize.Get ("attribute" + Attribute.GetForwardAttribute (int.Parse (beforedata.Character.CharacterAttribute), 1)));
			resultsTip[1].text = Localize.Get ("s506_s2_btn_evolutiontip2", Localize.Get ("attribute" + Attribute.GetReverseAttribute (int.Parse (beforedata.Character.CharacterAttribute), 2)));

			for (int i = 0; i < CharacterGetFlag.Length; i++) {
				CharacterGetFlag [i] = -1;
			}
			foreach (UICharacterData data in character_datas) {
				// A candidate needs a higher attribute rank than the base and must belong to the
				// base's next attribute group. Within each slot the strictly lower rank wins, and
				// on a tie the first one found stays. For example, candidates of rank 3 then rank
				// 2 leave the rank-2 character in the slot.
				if (int.Parse (data.Character.CharacterAttributeRank) > int.Parse (beforedata.Character.CharacterAttributeRank) && data.Character.CharacterAttributeGroup == beforedata.Character.CharacterNextAttributeGroup) {
					if (data.Character.CharacterAttribute == Attribute.GetForwardAttribute (cardattribute, 2).ToString()) {	
						if (results [0] == null || int.Parse (results [0].Character.CharacterAttributeRank) > int.Parse (data.Character.CharacterAttributeRank)) {
							results [0] = data.CopyThisData () as UICharacterData;
							// The icon is reset to white before the book lookup, so a replacement
							// candidate does not keep the gray set for an earlier one.
							resultStatus[0].image_character.texture.color = Constants.LABEL_COLOR_WHITE;//複製したデータは、4行状態の色を直す
							foreach(ApiGetUserBookResult.Book book in apiResult.book){
								if(book.object_id == data.Character.CharacterID){
									CharacterGetFlag[0] = int.Parse(book.get_flg);
									if(book.get_flg == "0"){
										resultStatus[0].image_character.texture.color = Constants.LABEL_COLOR_GRAY;//複製したデータは、4行状態の色を直す
									}
								}
							}
						}
					} else if (data.Character.CharacterAttribute == Attribute.GetReverseAttribute (cardattribute, 2).ToString()) {	
						if (results [1] == null || int.Parse (results [1].Character.CharacterAttributeRank) > int.Parse (data.Character.CharacterAttributeRank)) {
							results [1] = data.CopyThisData () as UICharacterData;
							resultStatus[1].image_character.texture.color = Constants.LABEL_COLOR_WHITE;//複製したデータは、4行状態の色を直す
							foreach(ApiGetUserBookResult.Book book in apiResult.book){
								if(book.object_id == data.Character.CharacterID){
									CharacterGetFlag[1] = int.Parse(book.get_flg);
									if(book.get_flg == "0"){
										resultStatus[1].image_character.texture.color = Constants.LABEL_COLOR_GRAY;//複製したデータは、4行状態の色を直す
									}
								}
							}
						}
					}
				}
			}
		}
		//ユニーク進化
		int cnt = 2;
		// cnt starts at 2, the first unique slot, and advances only when a result character is
		// found. With no unique evolutions it stays 2, and slots 2 and 3 are cleared.
		if (beforedata.Character.characterUniqueEvolutionDataList.Count == 0) {//ない時
			uniqueTap.GetComponent<UISprite> ().color = new Color (0.5f, 0.5f, 0.5f);
			uniqueTap.GetComponent<BoxCollider> ().enabled = false;
			results_gold [2] = 0;
			results_gold [3] = 0;
			results [2] = null;
			results [3] = null;	
			uniqueid [2] = string.Empty;
			uniqueid [3] = string.Empty;			
		} else {
			uniqueTap.GetComponent<UISprite> ().color = new Color (1, 1f, 0f);		
			uniqueTap.GetComponent<BoxCollider> ().enabled = true;
		
			foreach (UICharacterUniqueEvolutionData unique in beforedata.Character.characterUniqueEvolutionDataList) {
				if (cnt >= 4) {
					break;
				}
				results_gold [cnt] = int.Parse (unique.NeedGold);
				
				uniqueid [cnt] = string.Empty;
				// The partner is whichever source ID is not the base. For example, with base A,
				// Source1 A and Source2 B, uniqueid becomes B.
				if (unique.SourceCharacterId1 == beforedata.Character.CharacterID) {
					uniqueid [cnt] = unique.SourceCharacterId2;
				} else {
					uniqueid [cnt] = unique.SourceCharacterId1;
				}
				foreach (UICharacterData data in character_datas) {
					
					if (data.Character.CharacterID == uniqueid [cnt]) {
						target.material_infomation [cnt].Clear ();
						target.material_infomation [cnt].character_name.text = data.Character.CharacterName;
						materialsTip [cnt].text = Localize.Get ("s506_s2_btn_evolutiontip3", data.Character.CharacterName);
					}
				}
				foreach (UICharacterData data in character_datas) {
					// If no character has ResultCharacterId, cnt does not advance, so the next
					// unique entry overwrites this slot's gold and uniqueid.
					if (data.Character.CharacterID == unique.ResultCharacterId && cnt < 4) {					
						results [cnt] = data.CopyThisData () as UICharacterData;	
						foreach (ApiGetUserBookResult.Book book in apiResult.book) {
							if (book.object_id == data.Character.CharacterID) {
								CharacterGetFlag [cnt] = int.Parse (book.get_flg);
								if (book.get_flg == "0") {
									resultStatus [cnt].image_character.texture.color = Constants.LABEL_COLOR_GRAY;
								}												
							}
						}
						cnt++;
					} 
				}
			}
		}
		// cnt 3 means exactly one unique result, so the slot-3 material and result rows are
		// hidden. When cnt is 2 or 4, both rows are shown.
		if (cnt == 3) {		
			target.material_infomation [3].transform.parent.gameObject.SetActive (false);
			resultStatus [3].transform.parent.gameObject.SetActive (false);
		} else {
			target.material_infomation [3].transform.parent.gameObject.SetActive (true);
			resultStatus [3].transform.parent.gameObject.SetActive (true);
		}
		//--------
		resultsTip [2].text = string.Empty;
		resultsTip [3].text = string.Empty;
		// The loop indexes results by resultStatus position, so resultStatus can hold at most four
		// entries. A filled slot with a flag below 0 gets the fixed image id below and has its
		// colliders disabled. A filled slot with a flag of 0 or more has its colliders enabled,
		// and an empty slot has them disabled.
		for (int i = 0; i < resultStatus.Length; i++) {
			var colliders = resultStatus[i].GetComponentsInChildren<BoxCollider>(true);
			if (results [i] != null) {
				resultStatus [i].SetByCharData (results [i]);//表示を更新
				if(CharacterGetFlag[i] < 0){
					resultStatus[i].image_character.id = "000000001";
					foreach(BoxCollider bc in colliders){
						bc.enabled = false;
					}
				}else{
					foreach(BoxCollider bc in colliders){
						bc.enabled = true;
					}	
				}
			} else {
				foreach (BoxCollider bc in colliders) {
					bc.enabled = false;
				}
			}	
		}
		//--------
		if (results [0] != null) {
			// Slots 0 and 1 take their cost from rarity; slots 2 and 3 already hold NeedGold from
			// the unique entries.
			results_gold [0] = GetEvolutionGold (results [0].Character.CharacterRarity);
		}
		if (results [1] != null) {
			results_gold [1] = GetEvolutionGold (results [1].Character.CharacterRarity);
		}
		return results_gold;
	}

	/// <summary>
	/// Maps rarity "1" to "5" to a cost, for example "3" gives 10000. Any other string, including
	/// null, gives 1000.
	/// </summary>
	public static int GetEvolutionGold (string rarity)
	{
		if (rarity == "1") {//☆1
			return 1000;
		} else if (rarity == "2") {//☆2
			return 3000;
		} else if (rarity == "3") {//☆3
			return 10000;
		} else if (rarity == "4") {//☆4
			return 50000;
		} else if (rarity == "5") {//☆5
			return 100000;
		} else {
			return 1000;
		}
	}

	//シーンから	
	///CharactersのIndexを渡す
	public void ClickResult (int btnNum)
	{
		// A negative flag means no book entry matched, so the click is ignored. Otherwise the
		// detail view opens through the first UIStateScene that FindObjectOfType returns.
		if (CharacterGetFlag [btnNum] >= 0) {
			UIStateScene scriptin = (UIStateScene)FindObjectOfType (typeof(UIStateScene));		
			scriptin.MovetoMonsterDetail (results [btnNum]);	
		}
	}
}
