/*
 * Saves party (deck) layouts through char/setUserParty and parses the returned parties into
 * ApiSetUserPartyResult and flat row lists, which it can mirror into the local database. One of
 * three SetPostData variants builds request_data and sets insertDB. Selecting a deck by id leaves
 * insertDB false, while sending an empty deck or a full layout sets it true. SetResult fills
 * apiResult, DeckLists (one list of slot rows per party) and CharacterList (leftover character
 * fields), and hands the user section to GameManager.playerStatus. When insertDB is true, InsertDB
 * then rewrites the deck tables from DeckLists and inserts character rows from CharacterList.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ApiSetUserParty : ApiController
{
    public ApiSetUserPartyResult apiResult;

    /// <summary>
    /// Filled by SetResult with one inner list per party in the response. Each row holds user_id,
    /// user_char_id, party_id, section_id and position_id for one slot, which is the shape MapData
    /// reads.
    /// </summary>
    public List<List<Hashtable>> DeckLists;
    /// <summary>
    /// Filled by SetResult with one hashtable per slot's char data, holding only the keys not
    /// copied into the five named CharData fields, plus user_id and user_char_id.
    /// </summary>
    public List<Hashtable> CharacterList;
    /// <summary>
    /// Set by whichever SetPostData overload ran last and read by SetResult to decide whether
    /// InsertDB runs.
    /// </summary>
    private bool insertDB;

    public ApiSetUserParty()
    {
    }

    public IEnumerator Request()
    {
        OnSetInformation += this.SetUrl;
        OnSetResult += this.SetResult;
        yield return StartCoroutine(ApiRequest(0));
    }


    private void SetUrl()
    {
        api_type = "char/";
        api_name = "setUserParty";
        request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
    }

    /// <summary>
    /// Selects an existing deck by id; insertDB is cleared, so the response is parsed but nothing
    /// is written to the local tables.
    /// </summary>
    public void SetPostData(string _deck_id)
    {
        insertDB = false;
        Hashtable data = new Hashtable();
        data.Add("selected_id", _deck_id);
        request_data = ApiDataSerializer<Hashtable>(data);
    }

    /// <summary>
    /// Sends a single deck with no slots and marks the response for local storage; for example,
    /// deck 3 becomes {party: {party_3: {party_id: 3}}}.
    /// </summary>
    public void SetPostDataEmptyDeck(int _deck_no)
    {
        insertDB = true;
        Hashtable deckData = new Hashtable();
        deckData.Add("party_" + _deck_no, new Hashtable()); 
        ((Hashtable)deckData["party_" + _deck_no]).Add("party_id", _deck_no); 

        Hashtable data = new Hashtable(); 
        data.Add("party", deckData); 
        request_data = ApiDataSerializer<Hashtable>(data);
    }

    /// <summary>
    /// Builds {party: {party_N: {party_id: N, order: {section_id, char: {user_char_id}}}}} from the
    /// entries. Entries sharing a deck_no share one party_N table, and deck_order values become
    /// integer keys under it.
    /// </summary>
    public void SetPostData(IEnumerable<DeckMakingInformation> _deck_making_information_list)
    {
        insertDB = true;

        Hashtable dataB = new Hashtable();

        Hashtable deckB = new Hashtable();

        foreach (DeckMakingInformation deckInfo in _deck_making_information_list)
        {
            Hashtable charData = new Hashtable();
            charData.Add("user_char_id", deckInfo.player_character_id);

            if (!deckB.ContainsKey("party_" + deckInfo.deck_no))
            {
                deckB.Add("party_" + deckInfo.deck_no, new Hashtable());
                ((Hashtable)deckB["party_" + deckInfo.deck_no]).Add("party_id", deckInfo.deck_no);
            }

            // When two entries share a deck number and order, the first one is kept and later ones
            // are dropped. For example, deck 2 with orders 1 and 3 gives party_2 with key 1
            // (section 1) and key 3 (section 2).
            if (!((Hashtable)deckB["party_" + deckInfo.deck_no]).ContainsKey(deckInfo.deck_order))
            {
                ((Hashtable)deckB["party_" + deckInfo.deck_no]).Add(deckInfo.deck_order, new Hashtable());
                ((Hashtable)((Hashtable)deckB["party_" + deckInfo.deck_no])[deckInfo.deck_order]).Add("section_id", GetSectionIDByDeckOrder(deckInfo.deck_order));
                ((Hashtable)((Hashtable)deckB["party_" + deckInfo.deck_no])[deckInfo.deck_order]).Add("char", charData);
            }

        }

        dataB.Add("party", deckB);

        request_data = ApiDataSerializer<Hashtable>(dataB);
        
    }

    /// <summary>
    /// Order 1 maps to section 1, and every other order, including 0 and negatives, maps to section
    /// 2. MapData later stores section_id as leader_flag.
    /// </summary>
    private int GetSectionIDByDeckOrder(int _deck_order)
    {
        switch (_deck_order)
        {
            case 1: return 1;
            default: return 2;
        }
    }

    /// <summary>
    /// Builds new lists on each call, so earlier DeckLists and CharacterList are replaced rather
    /// than extended.
    /// </summary>
    private void SetResult()
    {
        List<List<Hashtable>> deckLists = new List<List<Hashtable>>();
        List<Hashtable> characterList = new List<Hashtable>();
        ApiSetUserPartyResult temp_apiResult = new ApiSetUserPartyResult();

        foreach (System.Collections.DictionaryEntry de in (System.Collections.IDictionary)ResultData)
        {
            if (null == de.Value)
            {
                continue;
            }

            switch (de.Key.ToString())
            {
                case "party":
                    foreach (System.Collections.DictionaryEntry de_party in (System.Collections.IDictionary)de.Value)
                    {
                        if (null == de_party.Value)
                        {
                            continue;
                        }

                        ApiSetUserPartyResult.Party party = new ApiSetUserPartyResult.Party();
                        // The party key with its prefix removed becomes party_no (party_2 gives
                        // "2"), and it is used as the party_id of every row for this party.
                        party.party_no = de_party.Key.ToString().Replace("party_", string.Empty);

                        // Each party in the response yields exactly one Deck, so party.deck_list
                        // always has a single entry.
                        ApiSetUserPartyResult.Deck deck = new ApiSetUserPartyResult.Deck();
                        List<Hashtable> deckList = new List<Hashtable>();

                        foreach (System.Collections.DictionaryEntry de_deck in (System.Collections.IDictionary)de_party.Value)
                        {
                            if (null == de_deck.Value)
                            {
                                continue;
                            }

                            // party_id and cost_sum describe the deck, and every other key is
                            // treated as a slot. deck_number is overwritten per slot, so it ends
                            // as the key of the last slot visited.
                            switch (de_deck.Key.ToString())
                            {
                                case "party_id":
                                    deck.party_id = de_deck.Value.ToString();
                                    break;

                                case "cost_sum":
                                    deck.cost_sum = de_deck.Value.ToString();
                                    break;

                                default:
                                    deck.deck_number = de_deck.Key.ToString();

                                    ApiSetUserPartyResult.DeckData deckData = new ApiSetUserPartyResult.DeckData();
                                    Hashtable characterData = new Hashtable();

                                    // Each slot value must be a dictionary, otherwise the cast
                                    // throws InvalidCastException and SetResult stops before
                                    // apiResult is assigned.
                                    foreach (System.Collections.DictionaryEntry de_deckData in (System.Collections.IDictionary)de_deck.Value)
                                    {
                                        if (null == de_deckData.Value)
                                        {
                                            continue;
                                        }

                                        switch (de_deckData.Key.ToString())
                                        {
                                            case "section_id":
                                                deckData.section_id = de_deckData.Value.ToString();
                                                break;

                                            case "position_id":
                                                deckData.position_id = de_deckData.Value.ToString();
                                                break;

                                            case "char":
                                                Hashtable char_data = new Hashtable();
                                                foreach (System.Collections.DictionaryEntry de_char in (System.Collections.IDictionary)de_deckData.Value)
                                                {
                                                    if (null == de_char.Value)
                                                    {
                                                        continue;
                                                    }

                                                    // user_id and user_char_id go into the named fields
                                                    // and also, through the default branch below, into
                                                    // char_data. The five listed keys go only into named
                                                    // fields.
                                                    if ("user_id" == de_char.Key.ToString())
                                                    {
                                                        deckData.char_data.user_id = de_char.Value.ToString();
                                                    }
                                                    else if ("user_char_id" == de_char.Key.ToString())
                                                    {
                                                        deckData.char_data.user_char_id = de_char.Value.ToString();
                                                    }

                                                    switch (de_char.Key.ToString())
                                                    {
                                                        case "atk_range_list":
                                                            deckData.char_data.atk_range_list = de_char.Value.ToString();
                                                            break;

                                                        case "char_talent":
                                                            deckData.char_data.char_talent = de_char.Value.ToString();
                                                            break;

                                                        case "accessory":
                                                            deckData.char_data.accessory = de_char.Value.ToString();
                                                            break;

                                                        case "evolution":
                                                            deckData.char_data.evolution = de_char.Value.ToString();
                                                            break;

                                                        case "char_skill":
                                                            deckData.char_data.char_skill = de_char.Value.ToString();
                                                            break;

                                                        default:
                                                            char_data.Add(de_char.Key.ToString(), de_char.Value);
                                                            break;
                                                    }
                                                }

                                                // A slot without a char entry adds nothing to
                                                // CharacterList, but it still adds a row to deckList
                                                // with null ids.
                                                characterList.Add(char_data);
                                                break;
                                        }
                                    }

                                    // Fields the slot lacked are stored as null here, and MapData
                                    // calls ToString on them.
                                    characterData.Add("user_id", deckData.char_data.user_id);
                                    characterData.Add("user_char_id", deckData.char_data.user_char_id);
                                    characterData.Add("party_id", party.party_no);
                                    characterData.Add("section_id", deckData.section_id);
                                    characterData.Add("position_id", deckData.position_id);

                                    deckList.Add(characterData);

                                    deck.deck_data.Add(deckData);
                                    break;
                            }
                        }

                        // Added even when the party had no slots, which leaves an empty list that
                        // InsertDB inserts as an empty batch.
                        deckLists.Add(deckList);

                        party.deck_list.Add(deck);
                        temp_apiResult.party.Add(party);
                    }
                    break;
                case "user":
                    GameManager.playerStatus.SetDataByApiResult((System.Collections.IDictionary)de.Value);
                    break;
            }
        }

        apiResult = temp_apiResult;

        DeckLists = deckLists;
        CharacterList = characterList;

        // Runs only after the new lists are assigned, because InsertDB reads the DeckLists and
        // CharacterList fields, not the locals.
        if (insertDB)
        {
            InsertDB();
        }
	}

    /// <summary>
    /// Clears quest_deck and t_player_deck, then inserts each party's mapped rows into both tables
    /// with one Insert call per party, so both tables get the same rows. Character rows are
    /// re-keyed through DBMap.MapKeyCharacterData, keys it maps to an empty string are dropped, and
    /// all rows go into t_quest_player_character in one call.
    /// </summary>
    private void InsertDB()
    {
        DBManager db = DBTransfer.dbManager;

        db.ClearTable("quest_deck");
        db.ClearTable("t_player_deck");

        foreach (List<Hashtable> deckList in DeckLists)
        {
            List<Hashtable> insertList = new List<Hashtable>();

            foreach (Hashtable record in deckList)
            {
                insertList.Add(MapData(record));
            }

            db.Insert("quest_deck", insertList);
            db.Insert("t_player_deck", insertList);
        }

        List<Hashtable> insertCharacterList = new List<Hashtable>();

        foreach (Hashtable record in CharacterList)
        {
            Hashtable data = new Hashtable();

            foreach (string key in record.Keys)
            {
                if (string.Empty == DBMap.MapKeyCharacterData(key)) continue;
                // Values are stored as strings; SetResult puts no null values into these records,
                // because it skips null char entries while parsing.
                data.Add(DBMap.MapKeyCharacterData(key), record[key].ToString());
            }

            insertCharacterList.Add(data);
        }

        db.Insert("t_quest_player_character", insertCharacterList);
    }

    /// <summary>
    /// Converts a DeckLists row into a deck table row. For example, party_id "2", position_id "1"
    /// and section_id "1" give deck_no 2, deck_order 1 and leader_flag "1". Every field must be
    /// present, and party_id and position_id must be integer text, because ToString and int.Parse
    /// are applied directly.
    /// </summary>
    private Hashtable MapData(Hashtable _record)
    {
        Hashtable ht = new Hashtable();
        ht.Add("player_id", _record["user_id"].ToString());
        ht.Add("deck_no", int.Parse(_record["party_id"].ToString()));
        ht.Add("deck_order", int.Parse(_record["position_id"].ToString()));
        ht.Add("player_character_id", _record["user_char_id"].ToString());
        ht.Add("leader_flag", _record["section_id"].ToString());
        return ht;
    }
}

/// <summary>
/// Typed view of the parties from the latest setUserParty response, built fresh by each SetResult
/// call.
/// </summary>
public class ApiSetUserPartyResult
{
    public List<Party> party;
    public PlayerData player;

    public ApiSetUserPartyResult()
    {
        party = new List<Party>();
        player = new PlayerData();
    }

    public class Party
    {
        public string party_no;
        public List<Deck> deck_list = new List<Deck>();
    }

    public class Deck
    {
        public string deck_number;
        public string party_id;
        public string cost_sum;

        public List<DeckData> deck_data = new List<DeckData>();
    }

    public class DeckData
    {
        public string section_id;
        public string position_id;

        public CharData char_data = new CharData();

        public class CharData
        {
            public string user_id;
            public string user_char_id;

            public string atk_range_list;
            public string char_talent;
            public string accessory;
            public string evolution;
            public string char_skill;
        }
    }

    public class PlayerData
    {
        public string next_lv_exp;
        public string lv_exp;
        public string tutorial_frag;
    }
}
