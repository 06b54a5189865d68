/*
 * Deck thumbnail for one party character, with a toggle between status and skill panels. When
 * given no data, LoadData falls back to the grid's data at listId. It shows the character through
 * the UIMonsterStatus on the same object and restyles the slot by listId modulo 5.
 */
using UnityEngine;

public class UIThumDeck : UIThum
{

	private UIMonsterStatus status;
	private UICharacterData data;
	public UISprite selectSprite;
	
	
	public GameObject[] statuss;
	
	public GameObject[] skills;

	public UISprite leaderlabel;

	public UISprite background;
	
	private DeckInfo info;
	
	public enum DeckInfo{
		STATUS,
		SKILL
	}

	void Awake(){
		if (status == null) {
			status = gameObject.GetComponent<UIMonsterStatus>();
		}
	}
	
	public override void LoadData(UIData uidata = null)
	{
		if (uidata == null && listId >= 0 && listId < grid.datas.Length && grid.datas[listId] != null) {
			uidata = grid.datas[listId];
		}
		data = uidata as UICharacterData;
		if (data != null) {
			ShowThum();
			status.SetByCharData(data);
			// With five slots per party, index 0 gets the leader ribbon and index 4 the sub
			// ribbon. For example, listId 9 gives 4. Other positions keep their current sprites.
			if (listId % 5 == 0) {
				leaderlabel.spriteName = "ribbon_leader_battle";
				background.spriteName = "bg_party2";
			} else if (listId % 5 == 4) {
				leaderlabel.spriteName = "ribbon_sub_battle";
				background.spriteName = "bg_party3";
			}
		}
		else
		{
			status.Clear();
		}
		
	}

	public void Show(){
		if (info == DeckInfo.STATUS) {
			info = DeckInfo.SKILL;
		} else {
			info = DeckInfo.STATUS;
		}

		foreach (GameObject status in statuss) {
			if (info == DeckInfo.STATUS) {
				status.SetActive (true);
			} else {
				status.SetActive (false);
			}
		}

		foreach (GameObject skill in skills) {
			if (info == DeckInfo.STATUS) {
				skill.SetActive (false);
			} else {
				skill.SetActive (true);
			}
		}
	}

	void MovetoMonsterDetail(){
		FindObjectOfType<UIStateScene>().MovetoMonsterDetail(data);
	}
}
