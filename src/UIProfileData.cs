/*
 * Holds a player's profile for the UI: basic user fields, the leader character, crohn records, a
 * friend link and two friend request records. Two methods fill parts of it from API dictionaries.
 * SetCrohnDataByApiResult copies one crohn record field by field.
 * SetLeaderCharacterDataByApiResult translates the leader's keys into a Hashtable and a list of
 * char_special entries, then passes both to the leader's UICharacterData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIProfileData: UIData
{
	#region プレイヤープロフィールデータ
	public string			user_id;
	public string			user_name;
	public string			user_rank;
	public string			user_comment;
	public string			last_login;
	public string			friend_max;
	public string			friend_num;
	public string			user_hp_sum;
	public string			user_atk_sum;
	public string			today_gift;

	/*
	 * リーダーキャラクター
	 */
	public LeaderCharacter	leaderCharacter = new LeaderCharacter();

	public class LeaderCharacter
	{
		//プレイヤーキャラクターデータ
		public string		created_at;
		public string		updated_at;

		public string		crohn_lv_limit_over;

		/// <summary>
		/// Created eagerly so that SetLeaderCharacterDataByApiResult can call into it without a
		/// null check.
		/// </summary>
		public UICharacterData Data = new UICharacterData();
	}

	/*
	 * クローン
	 */
	public Crohn		crohn = new Crohn();

	public class Crohn
	{
		public List<CrohnBaseData>			from	= new List<CrohnBaseData>();
		public List<CrohnBaseData>			to		= new List<CrohnBaseData>();
	}

	public class CrohnBaseData
	{
		/// <summary>
		/// Each field reads "0" until SetCrohnDataByApiResult overwrites it.
		/// </summary>
		public string			id						= "0";
		public string			from_user_id			= "0";
		public string			from_user_char_id		= "0";
		public string			to_user_id				= "0";
		public string			to_user_char_id			= "0";
		public string			result_char_id			= "0";
		public string			char_id					= "0";
		public string			lv						= "0";
		public string			hp_addition				= "0";
		public string			atk_addition			= "0";
		public string			skill_lv				= "0";
		public string			crohn_src_cnt			= "0";
		public string			gold					= "0";
		public string			comment					= "0";
		public string			apply_limit_time		= "0";
		public string			crohn_end_time			= "0";
		public string			created_at				= "0";
		public string			updated_at				= "0";

		/// <summary>
		/// Each value is cast with (string). A missing key assigns null over the "0" default, and a
		/// non-string value, such as a boxed number, throws InvalidCastException.
		/// </summary>
		public void SetCrohnDataByApiResult(IDictionary _item)
		{
			id					= (string)_item["id"];
			from_user_id		= (string)_item["from_user_id"];
			from_user_char_id	= (string)_item["from_user_char_id"];
			to_user_id			= (string)_item["to_user_id"];
			to_user_char_id		= (string)_item["to_user_char_id"];
			result_char_id		= (string)_item["result_char_id"];
			char_id				= (string)_item["char_id"];
			lv					= (string)_item["lv"];
			hp_addition			= (string)_item["hp_addition"];
			atk_addition		= (string)_item["atk_addition"];
			skill_lv			= (string)_item["skill_lv"];
			crohn_src_cnt		= (string)_item["crohn_src_cnt"];
			gold				= (string)_item["gold"];
			comment				= (string)_item["comment"];
			apply_limit_time	= (string)_item["apply_limit_time"];
			crohn_end_time		= (string)_item["crohn_end_time"];
			created_at			= (string)_item["created_at"];
			updated_at			= (string)_item["updated_at"];
		}
	}

	/*
	 * フレンドリスト
	 */
	public Friend	friend = new Friend();

	public class Friend
	{
		public string		user_id;
		public string		user_id_friend;
		public string		lock_flg;
		public string		created_at;
	}

	public Request	request = new Request();
	/*
	 * フレンド申請
	 */
	public class Request
	{
		public string		user_id_from;
		public string		user_id_to;
		public string		created_at;
	}

	/// <summary>
	/// Has the same Request shape as request above; both start as empty instances.
	/// </summary>
	public Request	requested = new Request();

	#endregion
	#region APIのデータを詰めるメソッド
	/*
	 * リーダー設定キャラクターデータの設定
	 */
	public void SetLeaderCharacterDataByApiResult(IDictionary _item)
	{
		// hash collects the character fields under internal key names, and char_special collects
		// one Hashtable per special entry.
		Hashtable hash = new Hashtable();
		List<Hashtable> char_special = new List<Hashtable>();

		foreach (DictionaryEntry item in _item)
		{
			if ( item.Value == null )
				continue;

			//キャラクター本体のデータ
			if ( string.Empty != DBMap.MapKeyCharacterData(item.Key.ToString()) )
			{
				// Hashtable.Add throws ArgumentException on a duplicate key, so two response keys
				// that map to the same name abort the method.
				hash.Add(DBMap.MapKeyCharacterData(item.Key.ToString()), item.Value.ToString());
				continue;
			}

			switch( item.Key.ToString() )
			{
				//キャラクター本体以外のデータ(JPAPIのキー、各値は直接masterManagerにマップされてるのでここでマッピング)
				case "skill_max_lv":
					hash.Add("character_active_skill_max_lv", item.Value.ToString());
					break;
				case "char_skill":
					// char_skill is used only when it is a dictionary; any other shape is ignored.
					if(item.Value as IDictionary != null)	//hashだった場合の処理
					{
						foreach (DictionaryEntry _val in item.Value as IDictionary)
						{
							if ( _val.Value == null )
								continue;

							switch(_val.Key.ToString())
							{
								case "name":
									hash.Add("character_active_skill_name", _val.Value.ToString());
									break;
								case "description":
									hash.Add("character_active_skill_description", _val.Value.ToString());
									break;
								case "need_tension":
									hash.Add("character_active_skill_need_tension", _val.Value.ToString());
									break;
							}
						}
					}
					break;
				case "char_special":
					// Each element must be a dictionary. An entry with no matching keys still adds
					// an empty Hashtable.
					foreach (IDictionary special_data in item.Value as IList)
					{
						Hashtable hash_data = new Hashtable();
						foreach (DictionaryEntry _val in special_data)
						{
							if ( _val.Value == null )
								continue;

							switch (_val.Key.ToString())
							{
								case "char_id":
									hash_data.Add("character_id", _val.Value.ToString());
									break;
								case "type":
									hash_data.Add("character_type", _val.Value.ToString());
									break;
								case "val1":
									hash_data.Add("val1", _val.Value.ToString());
									break;
								case "val2":
									hash_data.Add("val2", _val.Value.ToString());
									break;
							}
						}
						char_special.Add(hash_data);
					}
					break;

				//キャラクタｰ関連外
				case "crohn_lv_limit_over":
					// These values go straight onto leaderCharacter instead of into hash.
					leaderCharacter.crohn_lv_limit_over = item.Value.ToString();
					break;
				case "created_at":
					leaderCharacter.created_at = item.Value.ToString();
					break;
				case "updated_at":
					leaderCharacter.updated_at = item.Value.ToString();
					break;
			}
		}

		// The hash is applied before the special list, and neither call is reached if an earlier
		// step throws.
		leaderCharacter.Data.SetData(hash);
		
		leaderCharacter.Data.SetCharacterSpecialDataList(char_special);
	}
	#endregion
}
