/*
 * Collects a quest's outcome for the result screen. SetDataStartQuest snapshots the player's stats
 * into playerResult.before. SetDataEndQuest must run after it, because it computes get_exp as
 * after.exp minus before.exp; it also copies the updated character IDs, the updated items and the
 * friend statuses from the end-quest response. PlayerResult.SetData and SetGoldData fill the
 * missions and gold separately from their managers.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// クエスト結果（プレイヤーの成長・ミッション・ゴールド、入手モンスター・アイテム、フレンド申請）
/// </summary>
public class QuestResult
{
	public PlayerResult			playerResult		= new PlayerResult();
	public GetMonsterResult		getMonsterResult	= new GetMonsterResult();
	public GetItemResult		getItemResult		= new GetItemResult();
	public FriendRequestResult	friendRequestResult	= new FriendRequestResult();

	/// <summary>クエスト開始時のプレイヤー情報を保持する</summary>
	public void SetDataStartQuest()
	{
		PlayerStatus status = GameManager.playerStatus;
		// The chained assignment stores the new object in playerResult.before and in the local
		// variable at the same time.
		ApiEndQuestResult.PlayerInfo before = playerResult.before = new ApiEndQuestResult.PlayerInfo();
		before.lv			= status.LV;
		before.exp			= status.EXP;
		before.max_stamina	= status.MaxStamina;
		before.next_lv_exp	= status.NextLvExp;
		before.lv_exp		= status.LvExp;
		before.cost			= status.Cost;
		before.max_friend	= status.MaxFriend;
	}

	/// <summary>クエスト終了（endQuest）の結果をセットする</summary>
	public void SetDataEndQuest(QuestManager _quest_manager, ApiEndQuestResult _result)
	{
		playerResult.after				= _result.player_lv.after;
		// The flag is true only when is_lv_up is exactly "1".
		playerResult.is_level_up_flag	= "1" == _result.player_lv.is_lv_up;
		// Both exp strings are parsed as ints. For example, before 1200 and after 1500 give 300. A
		// non-numeric value throws FormatException.
		playerResult.get_exp			= int.Parse(playerResult.after.exp) - int.Parse(playerResult.before.exp);
		// Only each updated character's ID is kept.
		getMonsterResult.character		= _result.updated_chars.Select(c => new GetMonsterResult.Character { id = c.Character.CharacterID }).ToList();
		getItemResult.item				= _result.updated_item.update_item;
		friendRequestResult.friend_status = _result.friend_status;
	}

	public class PlayerResult
	{
		public ApiEndQuestResult.PlayerInfo before	= new ApiEndQuestResult.PlayerInfo();	// クエスト前
		public ApiEndQuestResult.PlayerInfo after	= new ApiEndQuestResult.PlayerInfo();	// クエスト後
		public bool			is_level_up_flag;
		public int			get_exp;
		public int			get_goald;
		public List<Mission> mission = new List<Mission>();

		/// <summary>ミッション（MissionManager.MissionList の判定後）</summary>
		public void SetData(MissionManager _mission_manager)
		{
			// player_history is true for any value other than "0", and clear_flag is true when the
			// mission's rank appears in clear_ranks.
			mission = _mission_manager.DataList.Select(m => new Mission {
				title			= m.name,
				player_history	= "0" != m.player_history,
				clear_flag		= _mission_manager.clear_ranks.Contains(m.rank)
			}).ToList();
		}

		/// <summary>拾ったゴールド（ドロップのカテゴリ0）</summary>
		public void SetGoldData(QuestManager _quest_manager)
		{
			// Adds up the sum field of every drop with category 0. For example, drops of 100 and
			// 250 give 350, and no such drops give 0.
			get_goald = _quest_manager.characterDropData.Where(d => d.object_category == 0).Sum(d => d.sum);
		}
	}

	public class Mission
	{
		public string	title;
		public bool		player_history;	// 前回までにクリア済み
		public bool		clear_flag;		// 今回クリア
	}

	public class GetMonsterResult
	{
		public List<Character> character = new List<Character>();
		/// <summary>
		/// Holds only the ID, with no other character data.
		/// </summary>
		public class Character { public string id; }	// キャラマスターID
	}

	public class GetItemResult
	{
		public List<ItemData> item = new List<ItemData>();
	}

	public class FriendRequestResult
	{
		public List<ApiEndQuestResult.FriendStatus> friend_status = new List<ApiEndQuestResult.FriendStatus>();
	}
}

/// <summary>結果画面の情報</summary>
[System.Serializable]
public class ResultUI
{
	public GameObject[]				resultTweens;
	public System.Collections.Generic.List<TweenPosition> resultTweenPositions;
	public UIProgressBar exp_slider;
	public UILabel			exp_num;
	public UILabel			exp_next_num;
	public UILabel			gold_num;
	public ParticleSystem	gold_effect;
	public MissionStars[]	missions;
	public Texture2D[]		rareIcon;
	public GameObject		new_effect;
	public UIMonsterStatus[]		monsterIcon;
	public UIItemStatus[]	itemIcon;
	public UIProfileStatus	support;
	public UIProfileStatus	member1;
	public UIProfileStatus	member2;
	public UILabel			get_gacha_point;
	public UILabel			gacha_point;
}

[System.Serializable]
public class MissionStars
{
	public GameObject		background;
	public GameObject		star_clear;
	public Animation		effect;
	public ParticleSystem	star_effect;
	public UILabel			mission;
}
