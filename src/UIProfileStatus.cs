/*
 * Displays a user's profile from a UIProfileData: id, name, rank, comment, time since last login,
 * totals, friend counts, and the leader character through a nested UIMonsterStatus. Data arrives
 * through SetData, through SetByProfileData, or through SetByUserId, which requests it
 * asynchronously and then passes the result to SetByProfileData; all three end in ShowData. When
 * the data is an ApiSearchByIdResult, the hit point and attack totals are recomputed from its
 * active party and override the values just shown. The stored data is also passed on by the apply
 * button handler.
 */
using UnityEngine;
using System.Collections;
using System;

public class UIProfileStatus : UIStatus
{
	private UIProfileData data;

	public Label user_id;
	public Label user_name;
	public Label user_rank;
	public Label user_rank_attach;
	public Label user_comment;

	public Label user_login;
	public Label user_login_attach;

	public Label user_hp_sum;
	public Label user_atk_sum;
	public Label friend_num;
	public Label friend_max;
	public Label friend;
	public UIMonsterStatus leaderCharacter;
	public GameObject button;

	public override void SetData (UIData _data)
	{
		SetByProfileData(_data as UIProfileData);
	}

	public void SetByProfileData (UIProfileData profile_data)
	{
		data     = profile_data;

		ShowData();
	}

	public void ShowData ()
	{
		// Zero-pads the id to nine digits, e.g. "1234" becomes "000001234". The id must parse as
		// an int.
		user_id.text          = int.Parse(data.user_id).ToString("D9");
		user_name.text        = data.user_name;
		user_rank.text        = data.user_rank;

		user_rank_attach.text = Localize.Get ("profile_rank") + " " +data.user_rank;

		user_comment.text     = data.user_comment;

		//	アクセス時間の計算
		//	1時間未満　→　N分前にログイン
		//	1日未満　→　N時間前にログイン
		//	それ以上　→　N日前にログイン
		user_login.text           = data.last_login;
		
		// Each count is truncated to whole units, e.g. 90 minutes gives 1 with the hour unit, and
		// 30 hours gives 1 with the day unit.
		TimeSpan span = System.DateTime.Now - UIUtils.ConvertTime (data.last_login);

		int days    = (int)span.TotalDays;
		int hour    = (int)span.TotalHours;
		int minutes = (int)span.TotalMinutes;
		
		if (days > 0)
		{
			user_login_attach.text = Localize.Get ("profile_unitbefore", days.ToString (), Localize.Get ("profile_day"));
		}
		else if (hour > 0)
		{
			user_login_attach.text = Localize.Get ("profile_unitbefore", hour.ToString (), Localize.Get ("profile_hour"));
		}
		else
		{
			user_login_attach.text = Localize.Get ("profile_unitbefore", minutes.ToString (), Localize.Get ("profile_minute"));
		}
		
		user_hp_sum.text      = data.user_hp_sum;
		user_atk_sum.text     = data.user_atk_sum;

		friend_num.text       = data.friend_num;
		friend_max.text 	  = data.friend_max;
		
		friend.text = data.friend_num + "/" + data.friend_max;
		
		if (leaderCharacter != null) {
			// The leader goes through SetByCharData, so that panel also forwards the data to its
			// own target.
			leaderCharacter.SetByCharData(data.leaderCharacter.Data);
		}

		ApiSearchByIdResult original_data = data as ApiSearchByIdResult;
		if(original_data != null)
		{
			int _sum_hp = 0;
			int _sum_atk = 0;
			// Sums the base HP and ATK of each selected party member, ignoring plus points. An
			// empty selection shows 0 for both.
			foreach(var selected_data in original_data.active_party.selected)
			{
				_sum_hp += int.Parse(selected_data.info.Character.CharacterHP);
				_sum_atk += int.Parse(selected_data.info.Character.CharacterATK);
			}
			user_hp_sum.text = _sum_hp.ToString();
			user_atk_sum.text = _sum_atk.ToString();
			user_rank.text = original_data.user_rank;
			
		}

		if (button != null)
		{
			if (FriendUtils.isFriend(data.user_id) == true) {
				// 既にフレンド申請済みか?
				UIUtils.GrayOutButton(button, ButtonSize.MIDDLE, ButtonColor.GRAY);
			}
		}
	
	}

	public void Clear()
	{
		user_id.text      = string.Empty;
		user_name.text    = string.Empty;
		user_rank.text    = string.Empty;
		user_comment.text = string.Empty;
		user_login.text   = string.Empty;
		user_hp_sum.text  = string.Empty;
		user_atk_sum.text = string.Empty;
		friend_num.text   = string.Empty;
		friend_max.text	  = string.Empty;

		friend.text       = string.Empty;
		
		if(leaderCharacter != null) leaderCharacter.Clear ();
	}

	/// <summary>
	/// user_idによって初期化する
	/// </summary>
	public void SetByUserId(string id)
	{
		StartCoroutine(GetUserInfo(id));
	}
	
	/// <summary>
	/// apiを叩いてユーザー情報を取得する、取得したデータで初期化する
	/// </summary>
	IEnumerator GetUserInfo(string id)
	{
		// Each call adds a new ApiSearchById component to this object and waits for its request to
		// finish. If the response status check fails, the display is left as it was.
		var api_search = this.gameObject.AddComponent<ApiSearchById>();
		api_search.SetPostData(id, "0");
		yield return StartCoroutine(api_search.Request());

		if (!api_search.CheckResponseStatus ()) {
			yield break;
		}

		SetByProfileData (api_search.apiResult);
	}

	private void ButtonClick(GameObject btn)
	{
		ButtonInfomation p_info = btn.GetComponent<ButtonInfomation>();
		GameManager.staticManager.audioController.SePlay(p_info.audio_clip);
	}

	private void OnButtonL(GameObject btn)
	{
		// Acts only for Btn_Apply, and only after profile data has been set and while a
		// BattleUIMain exists in the scene.
		if (btn.name == "Btn_Apply" && data != null)
		{
			BattleUIMain battle = FindObjectOfType<BattleUIMain>();
			if(battle != null)
				battle.ApplyFriend(data);
		}
	}
}
