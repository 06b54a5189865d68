/*
 * Friend-list thumbnail. LoadData shows the given profile, or the grid's profile at listId, and
 * hides the thumbnail when there is none. OnButtonL routes each button by its object name to the
 * scene that owns it. It acts only when eventTarget is that scene's type and a profile is loaded.
 */
using UnityEngine;


public class UIThumFriend : UIThum
{
	UIProfileData data;
	public UIProfileStatus status;
	
	[HideInInspector]
	public bool btnLock = false;
	
	public override void LoadData(UIData uidata = null)
	{
		if (uidata == null && listId >= 0 && listId < grid.datas.Length && grid.datas[listId] != null) {
			uidata = grid.datas[listId];
		}
		
		data = uidata as UIProfileData;
		
		if (data == null) {
			HideThum ();
			return;
		}
		
		ShowThum ();
		status.SetByProfileData (data);
	}
	

	void OnButtonL (GameObject btn)
	{
		// Button names not listed here are ignored.
		switch (btn.name) {
		case "Btn_Cancel":
			FriendRequestMain frm = (eventTarget as FriendRequestMain);
			if(frm!= null && data != null)
				frm.CancleFriend (data);
			break;
		case "Btn_Approval":
			FriendRequestedMain fedm = (eventTarget as FriendRequestedMain);
			if(fedm!= null && data != null)
				fedm.ApprovalFriend (data);
			break;
		case "Btn_Refuse":
			FriendRequestedMain frmd = (eventTarget as FriendRequestedMain);
			if(frmd!= null && data != null)
				frmd.RefuseFriend (data);
			break;
		case "Btn_Lock":
			FriendListMain flm = (eventTarget as FriendListMain);
			if(flm!= null && data != null)
				flm.LockFriend (data);
			break;
		case "Btn_Remove":
			FriendListMain flmr = (eventTarget as FriendListMain);
			if(flmr!= null && data != null)
				flmr.RemoveFriend (data);
			break;
		default:
			break;
		}
	}
	
}
