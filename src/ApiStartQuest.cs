/*
 * Starts a single-player quest on the server and stores the response as static quest state and
 * local database rows. The caller fills request_data with a SetPostData overload and then runs
 * Request, which hooks SetUrl and SetResult into the base controller before running its request
 * coroutine. SetResult clears missions, first-clear bonuses and win/lose conditions, reads the
 * quest block including player status, recipe and lose-tip values, then turns each floor into a
 * floor row plus enemy, deck and drop rows or field parts. InsertDB then clears and fills the
 * floor, enemy and drop tables, adds deck rows, hands the AI set ids to QuestModel and builds
 * quest_player rows for enemy decks. The nested QuestResultCondition holds one parsed win or lose
 * condition and is also used by the multiplayer start.
 */
using System.Collections;
using System;
using System.Collections.Generic;

public class ApiStartQuest : ApiController {

    /// <summary>
    /// Floor rows built from the response's floor fields, nested detail excluded, each with
    /// done_flag 0.
    /// </summary>
    public List<Hashtable> QuestInvokeList;

    /// <summary>
    /// One row per enemy entry, in floor and detail order; key renaming to columns happens in
    /// InsertDB.
    /// </summary>
    public List<Hashtable> QuestEnemyList;

    public List<Hashtable> QuestPlayerList;

    /// <summary>
    /// Deck rows that put each enemy into the deck of its floor's ec-prefixed player.
    /// </summary>
    public List<Hashtable> QuestDeckList;

    public List<Hashtable> QuestTacticsChangeList;

    public List<Hashtable> QuestTacticsList;

    public List<Hashtable> QuestTacticsDetailList;

    /// <summary>
    /// Parallel to QuestEnemyList: the list at index i holds the drops of the enemy at index i,
    /// since both are added in the same loop pass.
    /// </summary>
    public List<List<Hashtable>> QuestCharacterDropList;

    /// <summary>
    /// Filled only from floors of type 3, 6 or 7 and never cleared, so repeated SetResult calls on
    /// one instance accumulate parts.
    /// </summary>
    public List<QuestData.QuestFieldParts> result_quest_field_parts_list = new List<QuestData.QuestFieldParts> ();

    /// <summary>
    /// Unique tactics_change_set_id values across all enemy entries, in first-seen order.
    /// </summary>
    public List<string> ai_change_set_id_list = new List<string> ();

    public ApiStartQuest ()
    {
    }

    /// <summary>
    /// SetUrl and SetResult are added as handlers before ApiRequest(0) runs, and this coroutine
    /// waits for that request to finish.
    /// </summary>
    public IEnumerator Request ()
    {
        this.OnSetInformation += new DelegateSetInformation (this.SetUrl);
        this.OnSetResult += new DelegateSetResult (this.SetResult);
        yield return this.StartCoroutine (this.ApiRequest (0));
        yield break;
    }

    private void SetUrl ()
    {
        this.api_type = "quest/";
        this.api_name = "startQuest";
        // No separator is inserted between the configured url and quest/startQuest, so the setting
        // must supply the trailing one.
        this.request_url = "http://" + SystemSettingManager.api_setting.url + this.api_type + this.api_name;
    }

    /// <summary>
    /// Bonus pairs are sent as strings under bouns_params, so {3: 50} becomes {"3": "50"}; with a
    /// null bonus dictionary an empty table is still sent.
    /// </summary>
    public void SetPostData (string _quest_id, string session_support_player_id, 
        List<string> session_support_character_accessory_id_list, 
        string session_support_character_passive_skill_id, 
        Dictionary<int, int> session_quest_bonus = null)
    {
        Hashtable hashtable = new Hashtable ();
        if (session_quest_bonus != null) {
            foreach (KeyValuePair<int, int> keyValuePair in session_quest_bonus) {
                hashtable.Add (keyValuePair.Key.ToString (), keyValuePair.Value.ToString ());
            }
        }
        Hashtable hashtable2 = new Hashtable ();
        hashtable2.Add ("quest_id", _quest_id);
        hashtable2.Add ("support_user_id", session_support_player_id);
        // The accessory ids go in as a list, while the other support values are single strings.
        hashtable2.Add ("support_accessory_id", session_support_character_accessory_id_list);
        hashtable2.Add ("support_char_talent_id", session_support_character_passive_skill_id);
        hashtable2.Add ("bouns_params", hashtable);
        this.request_data = base.ApiDataSerializer (hashtable2);
    }

    /// <summary>
    /// Sends only the quest id, with no support or bonus keys.
    /// </summary>
    public void SetPostData (string _quest_id)
    {
        Hashtable hashtable = new Hashtable ();
        hashtable.Add ("quest_id", _quest_id);
        this.request_data = base.ApiDataSerializer (hashtable);
    }

    /// <summary>
    /// Test request with integer quest_id 1 and is_debug 1.
    /// </summary>
    public void SetPostDataDebug ()
    {
        Hashtable hashtable = new Hashtable ();
        hashtable.Add ("quest_id", 1);
        hashtable.Add ("is_debug", 1);
        this.request_data = base.ApiDataSerializer (hashtable);
    }

    /// <summary>
    /// Resetting happens ahead of the status check, so after a failed call the mission and
    /// condition state is empty instead of stale.
    /// </summary>
    public void SetResult ()
    {
        QuestData.missionManager = new MissionManager ();
        QuestData.firstComlete = new List<CompleteBonus> ();
        QuestManager.questResultConditionList = new List<QuestResultCondition> ();
        if (this.ApiResponseStatus != 0) {
            return;
        }
        QuestManager.ManageID = this.ResultData ["manage_id"].ToString ();
        foreach (DictionaryEntry dictionaryEntry in (IDictionary)this.ResultData["quest"]) {
            string text = dictionaryEntry.Key.ToString ();
            if (text != null) {
                switch (text) {
                case "win_condition":
                    // A value that is not a list is skipped, so a missing or null condition block
                    // leaves no conditions of that kind.
                    IList list = dictionaryEntry.Value as IList;
                    if (list != null) {
                        foreach (IDictionary dictionary in (IEnumerable)((IList)dictionaryEntry.Value)) {
                            QuestResultCondition questResultCondition = new QuestResultCondition ();
                            // Status 1 marks a win condition; the lose conditions below use 2.
                            questResultCondition.Initialize (dictionary, 1);
                            QuestManager.questResultConditionList.Add (questResultCondition);
                        }
                    }
                    break;
                case "lose_condition":
                    IList list2 = dictionaryEntry.Value as IList;
                    if (list2 != null) {
                        foreach (IDictionary dictionary2 in (IEnumerable)((IList)dictionaryEntry.Value)) {
                            QuestResultCondition questResultCondition2 = new QuestResultCondition ();
                            questResultCondition2.Initialize (dictionary2, 2);
                            QuestManager.questResultConditionList.Add (questResultCondition2);
                        }
                    }
                    break;
                case "mission":
                    // Each value of the mission dictionary is parsed into a MissionBaseData; the
                    // keys themselves are ignored.
                    IDictionary dictionary3 = dictionaryEntry.Value as IDictionary;
                    if (dictionary3 != null) {
                        foreach (object obj in dictionary3) {
                            DictionaryEntry dictionaryEntry2 = (DictionaryEntry)obj;
                            MissionBaseData missionBaseData = new MissionBaseData ();
                            missionBaseData.SetDataByApiResult ((IDictionary)dictionaryEntry2.Value);
                            QuestData.missionManager.DataList.Add (missionBaseData);
                        }
                    }
                    break;
                case "mission_comp_bouns":
                    IList list3 = dictionaryEntry.Value as IList;
                    if (list3 != null) {
                        foreach (IDictionary dictionary4 in list3) {
                            CompleteBonus completeBonus = new CompleteBonus ();
                            completeBonus.SetData (dictionary4);
                            QuestData.missionManager.completeBonus.Add (completeBonus);
                        }
                    }
                    break;
                case "exp":
                    // int.Parse requires exp to be an integer string.
                    QuestData.get_exp = int.Parse (dictionaryEntry.Value.ToString ());
                    break;
                case "first_clear_bouns":
                    IList list4 = dictionaryEntry.Value as IList;
                    if (list4 != null) {
                        foreach (IDictionary dictionary5 in list4) {
                            CompleteBonus completeBonus2 = new CompleteBonus ();
                            completeBonus2.SetData (dictionary5);
                            QuestData.firstComlete.Add (completeBonus2);
                        }
                    }
                    break;
                case "clear_get_craft_set_id":
                    // Stored as a string whatever its type in the response.
                    QuestData.firstComleteRecipe = dictionaryEntry.Value.ToString ();
                    break;
                case "user":
                    // The user block updates the shared player status directly from this response.
                    GameManager.playerStatus.SetDataByApiResult ((IDictionary)dictionaryEntry.Value);
                    break;
                case "lose_tips":
                    QuestData.QuestLoseTipId = dictionaryEntry.Value.ToString ();
                    break;
                }
            }
        }
        List<Hashtable> list5 = new List<Hashtable> ();
        List<Hashtable> list6 = new List<Hashtable> ();
        List<Hashtable> list7 = new List<Hashtable> ();
        List<Hashtable> list8 = new List<Hashtable> ();
        List<Hashtable> list9 = new List<Hashtable> ();
        List<Hashtable> list10 = new List<Hashtable> ();
        List<List<Hashtable>> list11 = new List<List<Hashtable>> ();
        // Counter for enemy floors only, so the third floor of type 1 gets player id ec3
        // regardless of its floor_order.
        int num = 1;
        foreach (IDictionary dictionary6 in (IEnumerable)((IList)this.ResultData["floor"])) {
            Hashtable hashtable = new Hashtable ();
            foreach (object obj2 in dictionary6) {
                DictionaryEntry dictionaryEntry3 = (DictionaryEntry)obj2;
                // Null values and the detail list are dropped from the floor row; detail is a
                // nested list handled per enemy below.
                if (dictionaryEntry3.Value != null) {
                    if ("detail" != dictionaryEntry3.Key.ToString ()) {
                        hashtable.Add (dictionaryEntry3.Key.ToString (), dictionaryEntry3.Value);
                    }
                }
            }
            // The cast requires floor_type to arrive as a string. Type 0 adds nothing more, 1
            // builds enemies, 3, 6 and 7 build field parts, and every type still gets its floor
            // row at the end of the loop.
            int num2 = int.Parse ((string)hashtable ["floor_type"]);
            if (num2 != 0) {
                if (num2 != 1) {
                    if (num2 == 3 || num2 == 6 || num2 == 7) {
                        QuestData.QuestFieldParts questFieldParts = new QuestData.QuestFieldParts ();
                        questFieldParts.floorOrder = int.Parse (hashtable ["floor_order"].ToString ());
                        // Position comes from pos_1 as row and pos_2 as column; target_id is used
                        // twice, as the int part id and as the string model id.
                        questFieldParts.rowNo = int.Parse (hashtable ["pos_1"].ToString ());
                        questFieldParts.columnNo = int.Parse (hashtable ["pos_2"].ToString ());
                        questFieldParts.fieldPartsID = int.Parse (hashtable ["target_id"].ToString ());
                        questFieldParts.type = int.Parse (hashtable ["floor_type"].ToString ());
                        questFieldParts.modelID = hashtable ["target_id"].ToString ();
                        this.result_quest_field_parts_list.Add (questFieldParts);
                    }
                } else {
                    IList list12 = (IList)dictionary6 ["detail"];
                    string text2 = "ec" + num;
                    foreach (IDictionary dictionary7 in (IEnumerable)list12) {
                        Hashtable hashtable2 = new Hashtable ();
                        Hashtable hashtable3 = new Hashtable ();
                        List<Hashtable> list13 = new List<Hashtable> ();
                        foreach (object obj3 in dictionary7) {
                            DictionaryEntry dictionaryEntry4 = (DictionaryEntry)obj3;
                            string text3 = dictionaryEntry4.Key.ToString ();
                            // Keys listed here are left out of the flat enemy row; get_char_id and
                            // drop instead produce drop rows for this enemy.
                            switch (text3) {
                            case "atk_range_list":
                                continue;
                            case "char_talent":
                                continue;
                            case "char_skill":
                                continue;
                            case "accessory":
                                continue;
                            case "evolution":
                                continue;
                            case "get_char_id":
                                // Only entries whose char_get parses to 1 yield a character drop,
                                // with type 5, level 1 and count 1, targeting the entry's
                                // get_char_id.
                                if (int.Parse (dictionary7 ["char_get"].ToString ()) == 1) {
                                    Hashtable hashtable4 = new Hashtable ();
                                    hashtable4.Add ("quest_character_drop_name", "キャラ");
                                    hashtable4.Add ("quest_character_drop_description", string.Empty);
                                    hashtable4.Add ("quest_character_drop_type", 5);
                                    hashtable4.Add ("quest_character_drop_target_id", dictionaryEntry4.Value.ToString ());
                                    hashtable4.Add ("quest_character_drop_character_lv", 1);
                                    hashtable4.Add ("quest_character_drop_disp_rare_flg", 0);
                                    hashtable4.Add ("quest_character_drop_sum", 1);
                                    list13.Add (hashtable4);
                                }
                                continue;
                            case "drop":
                            {
                                // A drop value that is not a list adds no rows.
                                IList list14 = dictionaryEntry4.Value as IList;
                                if (list14 != null) {
                                    foreach (IDictionary dictionary8 in (IEnumerable)((IList)dictionaryEntry4.Value)) {
                                        Hashtable hashtable5 = new Hashtable ();
                                        foreach (object obj4 in dictionary8) {
                                            DictionaryEntry dictionaryEntry5 = (DictionaryEntry)obj4;
                                            if (dictionaryEntry5.Value != null) {
                                                // Response keys are renamed to drop-table columns;
                                                // keys without a mapping, which return an empty
                                                // string, and null values are skipped, and values
                                                // are stored as strings.
                                                if (string.Empty != DBMap.MapKeyQuestCharacterDropData (dictionaryEntry5.Key.ToString ())) {
                                                    hashtable5.Add (DBMap.MapKeyQuestCharacterDropData (dictionaryEntry5.Key.ToString ()), dictionaryEntry5.Value.ToString ());
                                                }
                                            }
                                        }
                                        list13.Add (hashtable5);
                                    }
                                }
                                continue;
                            }
                            case "tactics":
                                continue;
                            case "tactics_change":
                                continue;
                            }
                            hashtable2.Add (dictionaryEntry4.Key.ToString (), dictionaryEntry4.Value);
                            // tactics_change_set_id is both copied to the enemy row and recorded
                            // once in ai_change_set_id_list.
                            if ("tactics_change_set_id" == dictionaryEntry4.Key.ToString () && !this.ai_change_set_id_list.Contains (dictionaryEntry4.Value.ToString ())) {
                                this.ai_change_set_id_list.Add (dictionaryEntry4.Value.ToString ());
                            }
                        }
                        // player_character_id joins ec, floor_order, an underscore and id, so
                        // floor_order 2 and id 5 give ec2_5. Without enemy_id the key is never set
                        // and reading it for the deck row below fails.
                        if (hashtable2.ContainsKey ("enemy_id")) {
                            hashtable2.Add ("floor_order", hashtable ["floor_order"]);
                            hashtable2.Add ("position_template_id", hashtable ["position_template_id"]);
                            hashtable2.Add ("player_character_id", string.Concat (new object[] {
                                "ec",
                                hashtable2 ["floor_order"],
                                "_",
                                hashtable2 ["id"]
                            }));
                        }
                        hashtable3.Add ("player_id", text2);
                        hashtable3.Add ("deck_no", 2);
                        // set_order must be present and numeric; it becomes the enemy's deck
                        // position.
                        hashtable3.Add ("deck_order", int.Parse (hashtable2 ["set_order"].ToString ()));
                        hashtable3.Add ("deck_id", string.Empty);
                        hashtable3.Add ("player_character_id", hashtable2 ["player_character_id"].ToString ());
                        // Drop rows get the enemy's player_character_id here, once it has been
                        // built above.
                        foreach (Hashtable hashtable6 in list13) {
                            hashtable6.Add ("quest_character_drop_player_character_id", hashtable2 ["player_character_id"].ToString ());
                        }
                        // id has already gone into player_character_id and is removed before
                        // InsertDB maps the enemy row's keys.
                        if (hashtable2.ContainsKey ("id")) {
                            hashtable2.Remove ("id");
                        }
                        list11.Add (list13);
                        list9.Add (hashtable3);
                        list6.Add (hashtable2);
                    }
                    // Incremented after the whole floor, so all enemies of a floor share one deck
                    // player.
                    num++;
                }
            }
            hashtable.Add ("done_flag", 0);
            list5.Add (hashtable);
        }
        this.QuestInvokeList = list5;
        this.QuestDeckList = list9;
        this.QuestEnemyList = list6;
        this.QuestTacticsChangeList = list10;
        this.QuestTacticsList = list7;
        this.QuestTacticsDetailList = list8;
        this.QuestCharacterDropList = list11;
        // QuestData receives the same list object this instance keeps adding to.
        QuestData.QuestFieldPartsList = this.result_quest_field_parts_list;
        this.InsertDB ();
    }

    private void InsertDB ()
    {
        // The floor, enemy and drop tables are cleared before being filled; quest_deck is appended
        // to without a clear here.
        DBTransfer.dbManager.ClearTable ("quest_floor_list");
        DBTransfer.dbManager.Insert ("quest_floor_list", this.QuestInvokeList);
        DBTransfer.dbManager.Insert ("quest_deck", this.QuestDeckList);
        DBTransfer.dbManager.ClearTable ("t_enemy_character");
        List<Hashtable> list = new List<Hashtable> ();
        foreach (Hashtable hashtable in this.QuestEnemyList) {
            Hashtable hashtable2 = new Hashtable ();
            // Keys are renamed through DBMap.MapKeyEnemyData; a key mapping to an empty string is
            // dropped and each value is stored as a string.
            foreach (string text in hashtable.Keys) {
                if (string.Empty != DBMap.MapKeyEnemyData (text)) {
                    hashtable2.Add (DBMap.MapKeyEnemyData (text), hashtable [text].ToString ());
                }
            }
            list.Add (hashtable2);
        }
        // All enemy rows go in with one insert after every row is built.
        DBTransfer.dbManager.Insert ("t_enemy_character", list);
        DBTransfer.dbManager.ClearTable ("t_quest_character_drop");
        // Each enemy's drop list is inserted separately, empty lists included.
        foreach (List<Hashtable> list2 in this.QuestCharacterDropList) {
            DBTransfer.dbManager.Insert ("t_quest_character_drop", list2);
        }
        QuestModel questModel = new QuestModel ();
        questModel.SetTransactionCharacterAi (this.ai_change_set_id_list);
        // DISTINCT collapses the one deck row per enemy to one row per player id.
        string statement = "\n\t\t\tSELECT\n\t\t\t\tDistinct player_id\n\t\t\tFROM\n\t\t\t\tquest_deck;\n\t\t";
        List<Hashtable> list3 = DBTransfer.dbManager.Select (statement, null);
        List<Hashtable> list4 = new List<Hashtable> ();
        foreach (Hashtable hashtable3 in list3) {
            Hashtable hashtable4 = new Hashtable ();
            // Only ids starting with ec count as enemy players and get team_id "2", player_type 2,
            // a name equal to the id and photon_id "0"; deck ids ec1 and ec2 yield two such rows.
            if (System.Text.RegularExpressions.Regex.IsMatch (hashtable3 ["player_id"].ToString (), "^ec")) {
                hashtable4.Add ("team_id", 2.ToString ());
                hashtable4.Add ("player_id", hashtable3 ["player_id"].ToString ());
                hashtable4.Add ("player_type", 2);
                hashtable4.Add ("player_name", hashtable3 ["player_id"].ToString ());
                hashtable4.Add ("photon_id", "0");
                list4.Add (hashtable4);
            }
        }
        // All quest_player rows are written with a single insert.
        DBTransfer.dbManager.Insert ("quest_player", list4);
    }

    /// <summary>
    /// Holds one win or lose condition parsed from the quest response.
    /// </summary>
    public class QuestResultCondition
    {

        public int status;

        public int type;

        public string target_id;

        public string value_1;

        public string value_2;

        public QuestResultCondition ()
        {
        }

        /// <summary>
        /// status comes from the caller, which passes 1 for win and 2 for lose; type is parsed as
        /// an int and the other fields stay strings. Keys not listed are ignored, and missing ones
        /// leave their field at its default of 0 or null.
        /// </summary>
        public void Initialize (IDictionary _data, int _status)
        {
            this.status = _status;
            foreach (DictionaryEntry dictionaryEntry in _data) {
                switch (dictionaryEntry.Key.ToString ()) {
                case "type":
                    this.type = int.Parse (dictionaryEntry.Value.ToString ());
                    break;
                case "target_id":
                    this.target_id = dictionaryEntry.Value.ToString ();
                    break;
                case "val_1":
                    this.value_1 = dictionaryEntry.Value.ToString ();
                    break;
                case "val_2":
                    this.value_2 = dictionaryEntry.Value.ToString ();
                    break;
                }
            }
        }
    }
}
