/*
 * Stores the player's profile values as strings and fills them from a Hashtable whose keys carry a
 * "player_" prefix. SetDataByApiResult turns a raw API dictionary into that Hashtable by renaming
 * its keys through DBMap.MapKeyPlayerData and a few fixed cases. It then passes the table to
 * SetStatus and asks the status manager to show the new values. SetStatus overwrites a field only
 * when its key holds a non-empty value, so any field the response leaves out keeps its earlier
 * value. CharacterNum and AccessoryNum load their counts lazily on first read.
 */
using System.Collections;
using System.Collections.Generic;

public class PlayerStatus
{
	/// <summary>
	/// Holds the table most recently passed to SetStatus. Each call replaces it rather than merging
	/// into it, so it contains only the keys of the latest update.
	/// </summary>
	public Hashtable data        = new Hashtable();
	/// <summary>
	/// Becomes true at the end of the first SetStatus call. Nothing in this class sets it back to
	/// false.
	/// </summary>
	public bool initialized_flag = false;

	/// <summary>
	/// Every profile value is kept as a string that starts as "0". Numeric uses must parse it, as
	/// GetPlayerIDForDisplay does for ID.
	/// </summary>
	public string ID = "0";
	public string Name = "0";
	public string LV = "0";
	public string EXP = "0";
	public string Gold = "0";
	public string GachaPoint = "0";
	public string Karma = "0";
	public string Crystal = "0";
	public string CrystalCharge = "0";
	public string CrystalFree = "0";
	public string MaxStamina = "0";
	public string FriendCount = "0";
	public string MaxFriend = "0";
	public string MaxItem = "0";
	public string MaxCharacter = "0";
	public string Cost = "0";
	public string LeaderCharacterID = "0";
	public string LastLogin = "0";
	public string Comment = "0";
	public string TrophyID = "0";
	public string IsAdult = "0";
	public string StaminaVal = "0";
	public string StaminaRecoveryTime = "0";
	public string StaminaAllRecoveryTime = "0";
	public string GiftCount = "0";
	public string FriendGiftCount = "0";
	public string AchievementCount = "0";
	public string FriendRequestCount = "0";
	public string IsTodayLogin = "0";
	public string NextLvExp = "0";
	public string LvExp = "0";
	public string CloneId = "0";
	public string TutorialFlag = "0";
    public string ActiveDeckNo = "0";
    public string ActiveWorldNo = "0";
    public string ActiveAreaNo = "0";
    public string ActiveStageNo = "0";
    public string ActiveQuestNo = "0";

    /// <summary>
    /// A value of 0 means "not loaded yet". If the user really has zero characters, each read of
    /// CharacterNum runs the CharacterModel query again.
    /// </summary>
    private int _CharacterNum = 0;
    public int CharacterNum
    {
        get
        {
            if (_CharacterNum == 0)
            {
                // The first read with no cached count builds a CharacterModel and caches its
                // count. An assignment through the setter bypasses this query, unless the assigned
                // value is 0.
                _CharacterNum = new CharacterModel().UIGetUserCharacterNum();
            }

            return _CharacterNum;
        }
        set
        { _CharacterNum = value; }
    }

    /// <summary>
    /// Uses the same 0-means-unloaded rule as _CharacterNum.
    /// </summary>
    private int _AccessoryNum = 0;
    public int AccessoryNum
    {
        get
        {
            if (_AccessoryNum == 0)
            {
                // Takes the count of ApiGetUserItem.ItemList at the time of the first non-zero
                // read. Later changes to that list are not seen unless the setter is used.
                _AccessoryNum = ApiGetUserItem.ItemList.Count;
            }

            return _AccessoryNum;
        }
        set
        { _AccessoryNum = value; }
    }
    public void SetStatus( Hashtable _data ) 
	{
        // The table is stored before the lookups because ConvertDataToString reads this field
        // rather than the argument.
        data = _data;

        // ConvertDataToString returns an empty string for a missing key, a null value or an empty
        // value, so this check skips all three. Each block below follows the same pattern for its
        // own key.
        if ( !string.IsNullOrEmpty(ConvertDataToString("player_id")) )
		{
            ID = ConvertDataToString("player_id");
		}

        if ( !string.IsNullOrEmpty(ConvertDataToString("player_name")) )
		{
            Name = ConvertDataToString("player_name");
		}

        if ( !string.IsNullOrEmpty(ConvertDataToString("player_lv")) )
		{
            LV = ConvertDataToString("player_lv");
		}

        if ( !string.IsNullOrEmpty(ConvertDataToString("player_exp")) )
		{
            EXP = ConvertDataToString("player_exp");
		}

        if ( !string.IsNullOrEmpty(ConvertDataToString("player_gold")) )
		{
            Gold = ConvertDataToString("player_gold");
		}

        if ( !string.IsNullOrEmpty(ConvertDataToString("player_gacha_point")) )
		{
            GachaPoint = ConvertDataToString("player_gacha_point");
		}

        if (!string.IsNullOrEmpty(ConvertDataToString("player_karma")))
		{
            Karma = ConvertDataToString("player_karma");
		}

        if ( !string.IsNullOrEmpty(ConvertDataToString("player_crystal")) )
		{
            Crystal = ConvertDataToString("player_crystal");
		}

        if ( !string.IsNullOrEmpty(ConvertDataToString("player_crystal_charge")) )
		{
            CrystalCharge = ConvertDataToString("player_crystal_charge");
		}

        if ( !string.IsNullOrEmpty(ConvertDataToString("player_crystal_free")) )
		{
            CrystalFree = ConvertDataToString("player_crystal_free");
		}

        if ( !string.IsNullOrEmpty(ConvertDataToString("player_max_stamina")) )
		{
            MaxStamina = ConvertDataToString("player_max_stamina");
		}

        if ( !string.IsNullOrEmpty(ConvertDataToString("player_max_friend")) )
		{
            MaxFriend = ConvertDataToString("player_max_friend");
		}

        if ( !string.IsNullOrEmpty(ConvertDataToString("player_max_item")) )
		{
            MaxItem = ConvertDataToString("player_max_item");
		}

        if ( !string.IsNullOrEmpty(ConvertDataToString("player_max_character")) )
		{
            MaxCharacter = ConvertDataToString("player_max_character");
		}

        if ( !string.IsNullOrEmpty(ConvertDataToString("player_cost")) )
		{
            Cost = ConvertDataToString("player_cost");
		}

        if ( !string.IsNullOrEmpty(ConvertDataToString("player_leader_character_id")) )
		{
            LeaderCharacterID = ConvertDataToString("player_leader_character_id");
		}

        if ( !string.IsNullOrEmpty(ConvertDataToString("player_last_login")) )
		{
            LastLogin = ConvertDataToString("player_last_login");
		}

        if ( !string.IsNullOrEmpty(ConvertDataToString("player_comment")) )
		{
            Comment = ConvertDataToString("player_comment");
		}

        if ( !string.IsNullOrEmpty(ConvertDataToString("player_trophy_id")) )
		{
            TrophyID = ConvertDataToString("player_trophy_id");
		}

        if ( !string.IsNullOrEmpty(ConvertDataToString("player_is_adult")) )
		{
            IsAdult = ConvertDataToString("player_is_adult");
		}

        if ( !string.IsNullOrEmpty(ConvertDataToString("player_stamina_val")) )
		{
            StaminaVal = ConvertDataToString("player_stamina_val");
		}

        if ( !string.IsNullOrEmpty(ConvertDataToString("player_stamina_recovery_time")) )
		{
            StaminaRecoveryTime = ConvertDataToString("player_stamina_recovery_time");
		}

        if ( !string.IsNullOrEmpty(ConvertDataToString("player_stamina_all_recovery_time")) )
		{
            StaminaAllRecoveryTime = ConvertDataToString("player_stamina_all_recovery_time");
		}

        if ( !string.IsNullOrEmpty(ConvertDataToString("player_gift_count")) )
		{
            GiftCount = ConvertDataToString("player_gift_count");
		}

        if ( !string.IsNullOrEmpty(ConvertDataToString("player_friend_gift_count")) )
		{
            FriendGiftCount = ConvertDataToString("player_friend_gift_count");
		}

        if ( !string.IsNullOrEmpty(ConvertDataToString("player_is_today_login")) )
		{
            IsTodayLogin = ConvertDataToString("player_is_today_login");
		}

        if ( !string.IsNullOrEmpty(ConvertDataToString("player_next_lv_exp")) )
		{
            NextLvExp = ConvertDataToString("player_next_lv_exp");
		}

        if ( !string.IsNullOrEmpty(ConvertDataToString("player_lv_exp")) )
		{
            LvExp = ConvertDataToString("player_lv_exp");
		}

        if ( !string.IsNullOrEmpty(ConvertDataToString("player_clone_character_id")) )
		{
            CloneId = ConvertDataToString("player_clone_character_id");
		}

        // This key has no "player_" prefix, and SetDataByApiResult adds it under the same bare
        // name.
        if (!string.IsNullOrEmpty(ConvertDataToString("tutorial_flag")))
        {
            TutorialFlag = ConvertDataToString("tutorial_flag");
        }

        // Set only after every field has been copied, so a true flag means at least one full
        // SetStatus pass has run.
        initialized_flag = true;
	}
	public string GetPlayerIDForDisplay()
	{
		// Pads the numeric ID to nine digits, so "123" becomes "000000123". int.Parse throws a
		// FormatException if ID is not an integer string.
		return int.Parse(ID).ToString("D9");
	}

    private string ConvertDataToString(string _key)
    {
        // Both checks are needed: a present key can still map to null, and calling ToString on
        // that null would throw.
        if (data.ContainsKey(_key) && data[_key] != null)
        {
            return data[_key].ToString();
        }

        return string.Empty;
    }

    public void SetDataByApiResult( IDictionary _item )
    {
        // Builds a fresh table for each call, so keys from earlier API results never carry over
        // into data.
        Hashtable status = new Hashtable();
        
        foreach( DictionaryEntry entry in _item )
        {
            // Entries with null values are dropped here, so SetStatus keeps the earlier value for
            // those fields.
            if ( entry.Value != null )
            {
                // A non-empty mapping is treated as the stored key. MapKeyPlayerData is called a
                // second time to get it. Hashtable.Add throws an ArgumentException if two API keys
                // map to the same name.
                if (string.Empty != DBMap.MapKeyPlayerData(entry.Key.ToString()))
                {
                    status.Add( DBMap.MapKeyPlayerData(entry.Key.ToString()), entry.Value.ToString() );
                }
                else
                {
                    // Keys that DBMap does not map are handled here by name. Any name not listed
                    // below is ignored.
                    switch (entry.Key.ToString())
                    {
                        case "stamina":
                        // The value of "stamina" must be a nested dictionary. Each of its sub-keys
                        // is prefixed with "stamina_" and mapped again, so a sub-key "val" is
                        // looked up as "stamina_val".
                        foreach (DictionaryEntry stamina_entry in (IDictionary)entry.Value)
                        {
                            status.Add(DBMap.MapKeyPlayerData("stamina_" + stamina_entry.Key), stamina_entry.Value.ToString());
                        }
                        break;

                        case "next_lv_exp":
                        // These keys are written straight under the names that SetStatus reads,
                        // without going through DBMap.
                        status.Add("player_next_lv_exp", entry.Value.ToString());
                        break;

                        case "lv_exp":
                        status.Add("player_lv_exp", entry.Value.ToString());
                        break;

                        case "tutorial_flag":
                        status.Add("tutorial_flag", entry.Value.ToString());
                        break;

                        default:
                        break;
                    }
                }
            }
        }

        // Copies the built table into the fields before the display refresh below, so
        // ShowInfomation reads the updated values.
        SetStatus( status );
        GameManager.staticManager.statusManager.ShowInfomation();
    }
}
