/*
 * Fetches the quest helper list, turns each friend and non-friend entry into an
 * ApiGetUserListResult with a gacha point value, and rewrites the t_support_character table from
 * them. Request attaches SetUrl and SetResult to the base controller's events and then runs its
 * ApiRequest coroutine, so the URL and the parsing come from those handlers. SetResult fills
 * apiResultList and the private CharacterList side by side and registers names and friends through
 * FriendUtils. It ends by calling InsertDB, which reads CharacterList. Each parsed user's
 * insert_data Hashtable is shared between the result object and CharacterList.
 */
using System.Collections;
using System.Collections.Generic;

public class ApiGetUserList : ApiController
{
	public List<ApiGetUserListResult> apiResultList = new List<ApiGetUserListResult>();
	/// <summary>
	/// Rows for t_support_character. Each entry is the same Hashtable object as the matching
	/// result's insert_data, with get_gacha_point added.
	/// </summary>
	private List<Hashtable> CharacterList = new List<Hashtable>();
	
	
	public ApiGetUserList(){}
	
	public IEnumerator Request()
	{
		this.OnSetInformation += this.SetUrl;
		this.OnSetResult += this.SetResult;
		yield return base.StartCoroutine(this.ApiRequest(0));
	}
	
	private void SetUrl()
	{
		this.api_type = "quest/";
		this.api_name = "getUserList";
		// The URL is the configured host with api_type and api_name appended, so the path ends in
		// quest/getUserList.
		this.request_url = "http://" + SystemSettingManager.api_setting.url + this.api_type + this.api_name;
	}
	public void SetPostData()
	{
	}
	
	private void SetResult()
	{
		// フレンドから獲得するガチャポイント
		string friend_get_gatya_p = ((IDictionary)this.ResultData)["friend_get_gatya_p"].ToString();
		// 非フレンドから獲得するガチャポイント
		string nomal_get_gatya_p = ((IDictionary)this.ResultData)["nomal_get_gatya_p"].ToString();
		
		// Only friend_list and user_list are acted on. Other keys, including the two point values,
		// fall through the switch.
		foreach(DictionaryEntry _record in (IDictionary)this.ResultData)
		{
			if(_record.Value == null)
				continue;
			
			switch(_record.Key.ToString())
			{
				// フレンド一覧
				case "friend_list":
					foreach(IDictionary _user in (IList)_record.Value)
					{
						var result = new ApiGetUserListResult();
						result.SetData(_user);
						// The two lists are handled alike except for which point value is passed
						// in and the AddFriend call.
						var point = this.GetGachaPoint(result.today_supported,friend_get_gatya_p);
						result.get_gacha_point = point;
						this.apiResultList.Add(result);

						var character_data = new Hashtable();
						// After this line, character_data refers to result.insert_data itself, so
						// the get_gacha_point added below also appears in the result's
						// insert_data. The Hashtable created on the line above is not kept.
						character_data = result.insert_data;
						character_data.Add("get_gacha_point",point);
						this.CharacterList.Add(character_data);

						// FriendData登録
						FriendUtils.AddFriend(result.player_id);
						FriendUtils.AddPlayerName(result.player_id,result.player_name);
					}
					break;
					
				// 非フレンド一覧
				case "user_list":
					foreach(IDictionary _user in (IList)_record.Value)
					{
						var result = new ApiGetUserListResult();
						result.SetData(_user);
						var point = this.GetGachaPoint(result.today_supported,nomal_get_gatya_p);
						result.get_gacha_point = point;
						this.apiResultList.Add(result);

						var character_data = new Hashtable();
						character_data = result.insert_data;
						character_data.Add("get_gacha_point",point);
						this.CharacterList.Add(character_data);

						// playerName登録
						FriendUtils.AddPlayerName(result.player_id,result.player_name);
					}
					break;
					
			}
		}
		// InsertDB runs only after every entry is parsed, because it reads the whole
		// CharacterList.
		this.InsertDB();
	}
	
	// ガチャポイント取得判定
	private string GetGachaPoint(int today_supported,string gacha_point)
	{
		string get_gacha_point = string.Empty;
		// Example: today_supported 0 with gacha_point "10" returns "10". Any other value, such as
		// 1, returns "0".
		if(0 == today_supported)
		{
			// 本日貸出していない場合
			get_gacha_point = gacha_point;
		}
		else
		{
			get_gacha_point = "0";
		}
		return get_gacha_point;
	}
	
	/// <summary>
	/// Writes one row per CharacterList entry in a single Insert call. Each key is renamed through
	/// DBMap.MapKeyCharacterData and dropped when that returns an empty string. Every value is
	/// stored as a string.
	/// </summary>
	private void InsertDB()
	{
		// 一旦テーブルを初期化
		DBTransfer.dbManager.ClearTable("t_support_character");
		var characterList = new List<Hashtable>();
		foreach(var characterData in this.CharacterList)
		{
			var record = new Hashtable();
			
			foreach(var key in characterData.Keys)
			{
				if(string.Empty != DBMap.MapKeyCharacterData(key.ToString()))
					record.Add(DBMap.MapKeyCharacterData(key.ToString()),characterData[key].ToString());
			}
			characterList.Add(record);
		}
		DBTransfer.dbManager.Insert("t_support_character",characterList);
	}

	/// <summary>
	/// Holds one user entry from the list response: flat profile fields, the leader character's
	/// stats, and insert_data, the leader character's raw fields kept for the database.
	/// </summary>
	public class ApiGetUserListResult : UIData
	{
		public string player_id;
		public string player_name;
		public string player_rank;
		public string player_comment;
		public string player_last_login_at;
		public string get_gacha_point;
		/// <summary>
		/// Stays 0 unless the entry has today_supported; GetGachaPoint gives the point only while
		/// it is 0.
		/// </summary>
		public int today_supported = 0;
		public List<string> character_accessory_id_list = new List<string>();
		public string player_character_id;
		public string character_id;
		public string character_hp;
		public string character_atk;
		public string character_rarity;
		public string character_passive_skill_id;
		public string character_lv;
		public string character_max_lv;
		public string character_active_skill_lv;
		public bool is_friend = false;

		public Hashtable insert_data = new Hashtable();
	
		/// <summary>
		/// Fills the fields from one server entry, skipping null values and ignoring unlisted keys.
		/// int.Parse on today_supported throws when the value is not an integer string.
		/// </summary>
		public void SetData(IDictionary entry)
		{
			foreach(DictionaryEntry _record in entry)
			{
				if(_record.Value == null)
					continue;
				switch(_record.Key.ToString())
				{
					case "user_id":
						this.player_id = _record.Value.ToString();
						break;
					case "name":
						this.player_name = _record.Value.ToString();
						break;
					case "lv":
						this.player_rank = _record.Value.ToString();
						break;
					case "comment":
						this.player_comment = _record.Value.ToString();
						break;
					case "last_login":
						this.player_last_login_at = _record.Value.ToString();
						break;
					// Every leaderChar field except the skipped structured ones is copied into
					// insert_data as a string under its own key.
					case "leaderChar":
						foreach(DictionaryEntry charRecord in (IDictionary)_record.Value)
						{
							if(charRecord.Value == null)
								continue;
							switch(charRecord.Key.ToString())
							{
								case "atk_range_list":
									break;
								case "char_talent":
									break;
								case "char_skill":
									break;
								case "accessory":
									foreach(IDictionary accessoryList in (IList)charRecord.Value)
									{
										foreach(DictionaryEntry accessory in accessoryList)
										{
											if(accessory.Value == null)
												continue;
											switch(accessory.Key.ToString())
											{
												case "accessory_id":
													// This is written with the indexer, so with several
													// accessories only the last accessory_id is kept.
													this.insert_data[accessory.Key.ToString()] = accessory.Value.ToString();
													break;
											}
										}
									}
									break;
								case "evolution":
									break;
								case "char_special":
									break;
								default:
									this.insert_data.Add(charRecord.Key.ToString(),charRecord.Value.ToString());
									break;
							}
						}
						// These keys are read without null checks, so leaderChar must contain each
						// of them with a non-null value.
						this.player_character_id = ((IDictionary)_record.Value)["user_char_id"].ToString();
						this.character_id = ((IDictionary)_record.Value)["char_id"].ToString();
						this.character_hp = ((IDictionary)_record.Value)["hp"].ToString();
						this.character_atk = ((IDictionary)_record.Value)["atk"].ToString();
						this.character_lv = ((IDictionary)_record.Value)["lv"].ToString();
						this.character_max_lv = ((IDictionary)_record.Value)["max_lv"].ToString();
						this.character_rarity = ((IDictionary)_record.Value)["rarity"].ToString();
						this.character_active_skill_lv = ((IDictionary)_record.Value)["skill_lv"].ToString();
						this.character_passive_skill_id = ((IDictionary)_record.Value)["char_talent_id"].ToString();
						// The as-cast gives null unless the accessory value is a List<string>, so
						// this field can end up null.
						this.character_accessory_id_list = ((IDictionary)_record.Value)["accessory"] as List<string>;
						break;
					case "today_supported":
						this.today_supported = int.Parse(_record.Value.ToString());
						break;
				}
			}
		}
	}
}
