/*
 * Fills a support-player card from a user-list result. It shows the name, rank, comment, gacha
 * points, time since last login, the player's character and a friend ribbon. The character fields
 * are copied into a new UICharacterData so the monster view can show them.
 */
using UnityEngine;
using System;


public class UISupportStatus : UIStatus {
	private ApiGetUserList.ApiGetUserListResult data;
	
	public Label support_name;

	public Label support_rank;
	
	public Label support_rank_attach;

	public Label support_comment;

	public Label support_login;
	
	public Label support_gacha_p;

	public SwitchObjects support_count;
	
	public UIMonsterStatus monsterStatus;
	
	public SwitchObjects isFriendRibbon;

	public override void SetData(UIData supportData)
	{
		SetSupportData(supportData as ApiGetUserList.ApiGetUserListResult);
	}
	
	public void SetSupportData(ApiGetUserList.ApiGetUserListResult supportData){
		data = supportData;
		
		support_name.text = data.player_name;
		
		support_rank.text = data.player_rank;

		support_rank_attach.text = Localize.Get ("profile_rank") + " " + data.player_rank;

		support_comment.text = data.player_comment; 
		
		support_gacha_p.text = data.get_gacha_point;
		
		// The login age uses the largest whole unit above zero. For example, 30 hours gives
		// TotalDays 1 and shows 1 day, and 90 minutes shows 1 hour. Anything under an hour shows
		// minutes, including 0.
		TimeSpan support_time = DateTime.Now - UIUtils.ConvertTime (data.player_last_login_at);

		int diffDate = (int)support_time.TotalDays;
		int diffHour = (int)support_time.TotalHours;
		int diffMin = (int)support_time.TotalMinutes;
		
		if (diffDate > 0) {
			support_login.text = Localize.Get ("profile_unitbefore", new string[]{diffDate.ToString(),Localize.Get ("profile_day")});
		} else if (diffHour > 0) {
			support_login.text = Localize.Get ("profile_unitbefore", new string[]{diffHour.ToString(),Localize.Get ("profile_hour")});
		} else {
			support_login.text = Localize.Get ("profile_unitbefore", new string[]{diffMin.ToString() ,Localize.Get ("profile_minute")});
		}
		
		UICharacterData cd = new UICharacterData ();
		cd.Character.CharacterLV = data.character_lv;
		cd.Character.CharacterID = data.character_id;
		cd.Character.CharacterHP = data.character_hp;
		cd.Character.CharacterATK = data.character_atk;
		cd.Character.CharacterRarity = data.character_rarity;
		cd.Character.CharacterPlayerId = data.player_character_id;

		if (monsterStatus != null) {
			monsterStatus.SetByCharData (cd);
		}
		
		// The ribbon flag is 1 for a friend and 0 otherwise.
		if(FriendUtils.isFriend(data.player_id)){
			isFriendRibbon.i_flag = 1;
		}else{
			isFriendRibbon.i_flag = 0;
		}
	}
}
