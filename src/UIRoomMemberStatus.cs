/*
 * Shows one room member's name, rank, ready state and leader model. SetMemberData sets the ready
 * text at once, then starts GetMemberData, which fills data.detail from the local player's status,
 * from placeholders for an empty slot, or from a server lookup by id. Each call bumps
 * memberRequestSerial, so a lookup that ends after a newer call drops its result instead of
 * showing stale data. In the QuestRoomInside scene the filled data is written back into the
 * matching PhotonUtils room slot, and then ShowInfomation draws it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class UIRoomMemberStatus : UIStatus{
	public UIRoomMemberData data;
	/// <summary>
	/// Incremented on each SetMemberData call. A running coroutine compares its captured copy
	/// against it to see whether a newer call has superseded it.
	/// </summary>
	private int memberRequestSerial;
	public Label userName;
	
	public Label userRank;

	public Label userReady;

	public GameObject PartyButton;
	
	public Monster3dModel model;
	
	public override void SetData(UIData memberData)
	{
		SetMemberData(memberData as UIRoomMemberData);
	}
	
	public void SetMemberData(UIRoomMemberData memberData){
		if (memberData != null)
		{
			data = memberData;
			memberRequestSerial++;

			StartCoroutine(GetMemberData(data.userId));
			
			// An empty slot shows "-" in white. Otherwise the text is localized ready in yellow
			// (1,1,0) or not ready in light red (1,0.5,0.5).
			if (data.userId == string.Empty) {
				userReady.text = "-";
				if (userReady.label != null) {
					userReady.label.color = new Color (1.0f, 1.0f, 1.0f);
				}
			} else if (data.userReady) {
				userReady.text = Localize.Get ("QuestReady");
				if (userReady.label != null) {
					userReady.label.color = new Color (1.0f, 1.0f, 0.0f);
				}
			} else {
				userReady.text = Localize.Get ("QuestNotReady");
				if (userReady.label != null) {
					userReady.label.color = new Color (1.0f, 0.5f, 0.5f);
				}
			}
		}
	}
	
	IEnumerator GetMemberData(string id){
		int serial = memberRequestSerial;
		UICharacterManager cm = new UICharacterManager();
		
		data.detail = new UIRoomMemberData.DataDetail();
		
		// For the local player only the leader fills the party, and party slots 1 to 4 are
		// blanked.
		if (id == GameManager.playerStatus.ID) {
			data.detail.userName = GameManager.playerStatus.Name;
			data.detail.userRank = GameManager.playerStatus.LV;
			data.detail.leaderCharacterId = cm.SetPlayerCharacterData (2, GameManager.playerStatus.LeaderCharacterID).Character.CharacterID;
			data.detail.activeParty [0] = cm.SetPlayerCharacterData (2, GameManager.playerStatus.LeaderCharacterID).Character.CharacterID;	//Leader
			data.detail.activeParty [1] = string.Empty;
			data.detail.activeParty [2] = string.Empty;
			data.detail.activeParty [3] = string.Empty;
			data.detail.activeParty [4] = string.Empty;

			if (PartyButton != null) {
				UIUtils.GrayOutButton (PartyButton, ButtonSize.MIDDLE, ButtonColor.BLUE);
				PartyButton.GetComponentInChildren<UILabel> ().text = Localize.Get ("QuestRoomPartyMaking");
				PartyButton.name = "Btn_MakingParty";
			}
		} else if (id == string.Empty) {
			data.detail.userName = "-";
			data.detail.userRank = "-";
			
			for (int i=0;i<data.detail.activeParty.Length;i++) {
				data.detail.activeParty [i] = string.Empty;
			}

			if (PartyButton != null) {
				UIUtils.GrayOutButton (PartyButton, ButtonSize.MIDDLE, ButtonColor.GRAY);
				PartyButton.GetComponentInChildren<UILabel> ().text = Localize.Get ("QuestRoomPartyInfo");
				PartyButton.name = "Btn_PartyInfo";
			}
		} else {
			ApiSearchById api = gameObject.AddComponent<ApiSearchById> ();
			api.SetPostData (id, "1");
			yield return StartCoroutine (api.Request ());
			// A newer SetMemberData call ran during the request, so the component is removed and
			// nothing is shown.
			if (serial != memberRequestSerial) {
				Destroy (api);
				yield break;
			}
			
			ApiSearchByIdResult apiResult = api.apiResult;
			
			userName.text = apiResult.user_name;
			
			userRank.text = apiResult.user_rank;
			
			// detail is replaced with a fresh instance that holds only the server result's name,
			// rank and leader.
			data.detail = new UIRoomMemberData.DataDetail();
			data.detail.userName = apiResult.user_name;
			data.detail.userRank = apiResult.user_rank;
			data.detail.leaderCharacterId = apiResult.leaderCharacter.Data.Character.CharacterID;
			
			if(apiResult.is_friend == "1"){
				FriendUtils.AddFriend(id);
			}

			if (PartyButton != null) {
				UIUtils.GrayOutButton (PartyButton, ButtonSize.MIDDLE, ButtonColor.YELLOW);
				PartyButton.GetComponentInChildren<UILabel> ().text = Localize.Get ("QuestRoomPartyInfo");
				PartyButton.name = "Btn_PartyInfo";
			}
			
			Destroy (api);
		}
		
		// The room slot is matched by user id. If no slot matches, nothing is written back.
		if (Application.loadedLevelName == "QuestRoomInside") {
			if(id == PhotonUtils.roomData.roomHost.userId){
				PhotonUtils.roomData.roomHost = data;
			}else if(id == PhotonUtils.roomData.roomMember1.userId){
				PhotonUtils.roomData.roomMember1 = data;
			}else if(id == PhotonUtils.roomData.roomMember2.userId){
				PhotonUtils.roomData.roomMember2 = data;
			}
		}
		
		ShowInfomation ();
	}

	void ShowInfomation(){
		userName.text = data.detail.userName;
		
		userRank.text = data.detail.userRank;
		
		model.id = data.detail.leaderCharacterId;
	}
}
