/*
 * Downloads master data from the server and copies it into local database tables. Request hooks
 * SetUrl onto OnSetInformation and runs ApiRequest, which sends the request through the base
 * controller, fires the optional whenRecieved callback, stops on a connection or parse error, and
 * otherwise runs CoroutineSetResult. That coroutine checks ResultData one section key at a time.
 * For each section present, a Set method flattens its nested payload into Hashtable rows, keeps
 * them in the matching public list, and clears and refills one table through InsertDB; the table
 * name is appended to table_name_list. SaveTo later hands that accumulated list to
 * DBTransfer.Save, while SetPostData builds the request body from the locally stored master update
 * time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CielaSpike;

public class ApiGetMaster : ApiController
{
    /// <summary>
    /// Each list holds the rows most recently written to its table by this instance. A list stays
    /// null unless its section appeared in a handled response, and it is replaced, not merged, each
    /// time that section arrives.
    /// </summary>
    public List<Hashtable> MasterBasicInformationList;
    public List<Hashtable> MasterApplicationLanguageList;
    public List<Hashtable> MasterCharacterList;
    public List<Hashtable> MasterCharacterActiveSkillList;
    public List<Hashtable> MasterCharacterActiveSkillEffectSetList;
    public List<Hashtable> MasterCharacterActiveSkillEffectList;
    public List<Hashtable> MasterCharacterPassiveSkillList;
    public List<Hashtable> MasterCharacterPassiveSkillSetList;
    public List<Hashtable> MasterCharacterPassiveSkillEffectList;
    public List<Hashtable> MasterCharacterUniqueEvolutionList;
    public List<Hashtable> MasterCharacterGrowList;
    public List<Hashtable> MasterCharacterAttackRangeList;
    public List<Hashtable> MasterCharacterPositionTemplateList;
    public List<Hashtable> MasterAccessoryList;
    public List<Hashtable> MasterIngredientList;
    public List<Hashtable> MasterRecipeSetList;
    public List<Hashtable> MasterRecipeDetailList;
    public List<Hashtable> MasterCommonSetList;
    public List<Hashtable> MasterAssetVersionList;
    public List<Hashtable> MasterCharacterSpecialList;
    public List<Hashtable> MasterTipsList;
    public List<Hashtable> MasterSeriesList;
    public List<Hashtable> MasterScenarioList;
    public List<Hashtable> MasterQuestBonusList;
    public List<Hashtable> MasterQuestTacticsList;
    public List<Hashtable> MasterQuestTacticsChangeList;
    public List<Hashtable> MasterQuestTacticsDetailList;
    public List<Hashtable> MasterHelpInformationList;

    /// <summary>
    /// Set to true whenever a handled response carries an "asset_ver" section, even an empty one;
    /// nothing in this class sets it back to false.
    /// </summary>
    public bool AssetBundleUpdatedFlag;
    /// <summary>
    /// Names of the tables rewritten while handling responses, plus t_application_status. SaveTo
    /// reads it. This class only appends to it and never clears it, so a reused instance keeps the
    /// names from earlier responses.
    /// </summary>
    private List<string> table_name_list = new List<string>();
    /// <summary>
    /// Optional callback. ApiRequest invokes it right after the base request returns and before the
    /// connection status is checked, so it also runs when the connection failed.
    /// </summary>
    private Action whenRecieved = null;

    /// <summary>
    /// Stores the callback and returns this instance, so the call can be chained directly into
    /// Request.
    /// </summary>
    public ApiGetMaster WhenDataRecieved(Action _whenRecieved)
    {
        this.whenRecieved = _whenRecieved;
        return this;
    }

    /// <summary>
    /// SetUrl is subscribed before ApiRequest starts, because ApiRequest invokes OnSetInformation
    /// before sending and needs request_url filled. Each call to Request adds one more
    /// subscription, but SetUrl writes the same three fields every time, so repeated invocations
    /// give the same URL.
    /// </summary>
    public IEnumerator Request()
    {
        this.OnSetInformation += this.SetUrl;
        yield return StartCoroutine(this.ApiRequest());
    }

    private void SetUrl()
    {
        this.api_type = "tutorial/";
        this.api_name = "getMaster";
        this.request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
    }

    /// <summary>
    /// Builds a request body with the single key "client_updated", taken from the timestamp that
    /// CoroutineSetResult stores through SetClientMasterUpdatedAt. The yield break only makes this
    /// an iterator. It finishes at once without waiting a frame.
    /// </summary>
    public IEnumerator SetPostData()
    {
        Hashtable _request_data = new Hashtable();

        ApplicationModel application_model = new ApplicationModel();

        string master_data_last_updated_at  = application_model.GetMasterDataLastUpdatedAt();

        // The value is passed through as read. If nothing has been stored yet, whatever
        // GetMasterDataLastUpdatedAt returns for that case is sent unchanged.
        _request_data.Add("client_updated"         , master_data_last_updated_at);

        this.request_data = ApiDataSerializer(_request_data);

        yield break;
    }

    /// <summary>
    /// The steps run in a fixed order: register as the current API, fill the URL, run the base
    /// request, fire the callback, stop on a connection error, parse, stop on a parse error, write
    /// the tables, then fill the progress bar. error_response_type is used only when handing off to
    /// ConnectionErrorHandler.
    /// </summary>
    public override IEnumerator ApiRequest(int error_response_type = 0)
    {
        // Set before anything else so that code reading GameManager.CurrentApi during the request
        // sees this instance.
        GameManager.CurrentApi = this;

        // Without this invocation, request_url and the api names would stay unset for this
        // request, because SetUrl runs only through this event.
        if (this.OnSetInformation != null) this.OnSetInformation();

        yield return StartCoroutine(this.APIBaseRequest());

        if (this.whenRecieved != null) this.whenRecieved();

        switch (this.ConnectionStatus)
        {
            case (int)ApiController.ConnectionStatusTypes.ConnectionError :
                // The handler is started but not awaited. This coroutine ends here, so no parsing,
                // table writes or progress update happen for a failed connection.
                StartCoroutine(ConnectionErrorHandler(error_response_type));
                yield break;
        }

        // Runs the shared response handling before any section is read. A ParseError status from
        // it skips the table writes below.
        this.ResponseHandler(this.response_data, true);

        if (this.ApiResponseStatus == (int)ApiController.ApiResponseStatusTypes.ParseError) yield break;

        // The result step is started through StartCoroutineAsync from the imported CielaSpike
        // namespace and awaited with yield return, so the progress bar is filled only after every
        // section has been written.
        yield return this.StartCoroutineAsync(this.CoroutineSetResult());

        // The progress bar is optional. When none is assigned, the request completes without any
        // UI update.
        if (null != progress_bar)
        {
            progress_bar.value = 1f;
        }
    }

    /// <summary>
    /// Every section key is optional and is handled in the fixed order below. Each present section
    /// immediately replaces its table's contents and then records the table name. Except for
    /// "char_special", each section value is cast directly to IDictionary or IList. A value of the
    /// other shape throws and halts this coroutine, leaving the sections already written in place
    /// and the later ones untouched. The update time and status flags are written only after all
    /// sections succeed.
    /// </summary>
    private IEnumerator CoroutineSetResult()
    {
        // The download domains are applied before any table is touched. They come from the same
        // response but are not stored in a table or in table_name_list.
        if (this.ResultData.ContainsKey("resource_domain"))
        {
            SystemSettingManager.download_asset_bundle_setting.SetSetting(this.ResultData["resource_domain"].ToString());
        }

        if (this.ResultData.ContainsKey("resource_img_domain"))
        {
            SystemSettingManager.download_image_setting.SetSetting(this.ResultData["resource_img_domain"].ToString());
        }

        // Unlike the other sections, base_info also updates several GameManager values directly,
        // not only its table.
        if (this.ResultData.ContainsKey("base_info"))
        {
            this.SetBaseInfo ((IDictionary) this.ResultData["base_info"]);
            // Each name recorded here must match the table name passed to InsertDB by the Set
            // method just called, because SaveTo passes these names on to DBTransfer.Save.
            this.table_name_list.Add("basic_information");
        }

        if (this.ResultData.ContainsKey("char"))
        {
            this.SetMasterCharacterList((IDictionary) this.ResultData["char"]);
            this.table_name_list.Add("m_character");
        }

        if (this.ResultData.ContainsKey("char_skill"))
        {
            this.SetMasterCharacterActiveSkillList((IDictionary) this.ResultData["char_skill"]);
            this.table_name_list.Add("m_character_active_skill");
        }

        if (this.ResultData.ContainsKey("active_set"))
        {
            // Sections arrive in two shapes. "active_set" is a list of records, while "char_skill"
            // above is a dictionary whose values are the records. The cast used for each key must
            // match its shape.
            this.SetMasterCharacterActiveSkillSetList((IList) this.ResultData["active_set"]);
            this.table_name_list.Add("m_character_active_skill_effect_set");
        }

        if (this.ResultData.ContainsKey("active_effect"))
        {
            // This section is nested one level deeper than "char_skill". It is a dictionary of
            // dictionaries of records, and SetMasterCharacterActiveSkillEffectList flattens both
            // levels.
            this.SetMasterCharacterActiveSkillEffectList((IDictionary) this.ResultData["active_effect"]);
            this.table_name_list.Add("m_character_active_skill_effect");
        }

        if (this.ResultData.ContainsKey("char_talent"))
        {
            this.SetMasterCharacterPassiveSkillList ((IList) this.ResultData["char_talent"]);
            this.table_name_list.Add("m_character_passive_skill");
        }

        if (this.ResultData.ContainsKey("passive_set"))
        {
            this.SetMasterCharacterPassiveSkillSetList((IList) this.ResultData["passive_set"]);
            this.table_name_list.Add("m_character_passive_skill_set");
        }

        if (this.ResultData.ContainsKey("passive_effect"))
        {
            this.SetMasterCharacterPassiveSkillEffectList((IDictionary) this.ResultData["passive_effect"]);
            this.table_name_list.Add("m_character_passive_skill_effect");
        }

        if (this.ResultData.ContainsKey("evolution"))
        {
            this.SetMasterEvolutionUniqueList((IDictionary) this.ResultData["evolution"]);
            this.table_name_list.Add("m_character_unique_evolution");
        }

        if (this.ResultData.ContainsKey("char_grow"))
        {
            this.SetMasterCharacterGrowList((IDictionary) this.ResultData["char_grow"]);
            this.table_name_list.Add("m_character_grow");
        }

        if (this.ResultData.ContainsKey("atk_range"))
        {
            this.SetMasterCharacterAttackRangeList((IDictionary) this.ResultData["atk_range"]);
            this.table_name_list.Add("m_character_attack_range");
        }

        if (this.ResultData.ContainsKey("position_template"))
        {
            this.SetMasterCharacterPositionTemplateList((IList)this.ResultData["position_template"]);
            this.table_name_list.Add("m_character_position_template");
        }

        if (this.ResultData.ContainsKey("accessory"))
        {
            this.SetMasterAccessoryList((IDictionary) this.ResultData["accessory"]);
            this.table_name_list.Add("m_accessory");
        }

        if (this.ResultData.ContainsKey("material"))
        {
            this.SetMasterIngredientList((IDictionary) this.ResultData["material"]);
            this.table_name_list.Add("m_ingredient");
        }

        if (this.ResultData.ContainsKey("craft_set"))
        {
            this.SetMasterRecipeSetList((IList) this.ResultData["craft_set"]);
            this.table_name_list.Add("m_recipe_set");
        }

        if (this.ResultData.ContainsKey("craft_detail"))
        {
            this.SetMasterRecipeDetailList((IList) this.ResultData["craft_detail"]);
            this.table_name_list.Add("m_recipe_detail");
        }

        if (this.ResultData.ContainsKey("common_set_list"))
        {
            this.SetMasterCommonSetList((IList) this.ResultData["common_set_list"]);
            this.table_name_list.Add("m_common_set");
        }

        if (this.ResultData.ContainsKey("ui_lang_list"))
        {
            this.SetMasterApplicationLanguageList((IList) this.ResultData["ui_lang_list"]);
            this.table_name_list.Add("m_application_language");
        }

        if (this.ResultData.ContainsKey("asset_ver"))
        {
            // The flag is raised before the rows are written and depends only on the key being
            // present, not on how many versions the list holds.
            this.AssetBundleUpdatedFlag = true;
            this.SetMasterAssetVersionList((IList) this.ResultData["asset_ver"]);
            this.table_name_list.Add("m_asset_version");
        }

        if (this.ResultData.ContainsKey("char_special"))
        {
            // This is the only section whose shape is tested first. If the value is not a
            // dictionary (for example an array or null), the section is skipped entirely: the
            // table is not cleared, the list keeps its previous value, and no name is recorded.
            var record = this.ResultData["char_special"] as IDictionary;

            if (record != null)
            {
                this.SetMasterCharacterSpecialList((IDictionary) this.ResultData["char_special"]);
                this.table_name_list.Add("m_character_special");
            }
        }

        if (this.ResultData.ContainsKey("tips"))
        {
            this.SetMasterTipsList((IDictionary) this.ResultData["tips"]);
            this.table_name_list.Add("m_tips");
        }

        if (this.ResultData.ContainsKey("series"))
        {
            this.SetMasterSeriesList((IDictionary) this.ResultData["series"]);
            this.table_name_list.Add("m_series");
        }

        if (this.ResultData.ContainsKey("scenario_list"))
        {
            this.SetMasterScenarioList((IList) this.ResultData["scenario_list"]);
            this.table_name_list.Add("m_scenario_list");
        }

        if (this.ResultData.ContainsKey("quest_bouns"))
        {
            // The key is read exactly as spelled here, and its rows are written to m_quest_bonus.
            this.SetMasterQuestBonusList((IList) this.ResultData["quest_bouns"]);
            this.table_name_list.Add("m_quest_bonus");
        }

        if (this.ResultData.ContainsKey("enemy_tactics"))
        {
            this.SetMasterQuestTacticsList((IList) this.ResultData["enemy_tactics"]);
            // The three tactics tables are named without the m_ prefix. The names recorded here
            // match the ones their Set methods pass to InsertDB.
            this.table_name_list.Add("quest_tactics");
        }

        if (this.ResultData.ContainsKey("tactics_change"))
        {
            this.SetMasterQuestTacticsChangeList((IList) this.ResultData["tactics_change"]);
            this.table_name_list.Add("quest_tactics_change");
        }

        if (this.ResultData.ContainsKey("enemy_tactics_detail"))
        {
            this.SetMasterQuestTacticsDetailList((IList) this.ResultData["enemy_tactics_detail"]);
            this.table_name_list.Add("quest_tactics_detail");
        }

        if (this.ResultData.ContainsKey("help"))
        {
            this.SetMasterHelpInformationList((IDictionary) this.ResultData["help"]);
            this.table_name_list.Add("m_help_information");
        }

        // "master_update_time" is read from ResultStatus without a presence check, so a response
        // lacking it throws at this point, after all the sections above are already written.
        string master_update_time = this.ResultStatus["master_update_time"].ToString();
        ApplicationModel          application_model = new ApplicationModel();
        application_model.SetClientMasterUpdatedAt(master_update_time);
        // t_application_status is recorded on every successful result because the update time is
        // stored on every pass, whether or not any master section was present.
        this.table_name_list.Add("t_application_status");

        // The same timestamp is mirrored into GameManager, so in-memory code and the stored value
        // agree after this point.
        GameManager.MasterUpdatedTime = master_update_time;

        // マスタ更新完了時にリセット
        ApiController.MasterUpdateStatus = ApiController.MasterUpdateStatusValue.NoMasterUpdateRequired;

        GameManager.CheckMasterUpdatedTimeFlag = true;

        yield break;
    }

    /// <summary>
    /// Passes every table name recorded so far to DBTransfer.Save. The table data itself was
    /// already written through DBTransfer.dbManager by InsertDB; _dbManager is only handed on. When
    /// no response has been handled yet, the list is empty and nothing is saved.
    /// </summary>
    public IEnumerator SaveTo(DBManager _dbManager)
    {
        if (this.table_name_list != null && 0 < this.table_name_list.Count)
        {
            DBTransfer.Save(_dbManager, this.table_name_list);
        }

        yield break;
    }

    /// <summary>
    /// The two expand limits are required. A missing key throws a NullReferenceException, and a
    /// non-numeric value throws a FormatException before any row is built. "judging_ver" is
    /// optional, and GameManager.CheckVersion keeps its old value when the key is absent.
    /// </summary>
    private void SetBaseInfo(IDictionary _records)
    {
        GameManager.MaxExpandBoxNum  = int.Parse(_records["char_expand_limit"].ToString());
        GameManager.MaxExpandItemNum = int.Parse(_records["accessory_expand_limit"].ToString());

        if (_records.Contains("judging_ver"))
        {
            GameManager.CheckVersion = _records["judging_ver"].ToString();
        }

        // base_info is one flat dictionary, so it becomes exactly one row. Server keys are renamed
        // through DBMap.MapKeyBasicInformation.
        List<Hashtable> record_list = new List<Hashtable>();
        Hashtable       record      = new Hashtable();

        foreach (DictionaryEntry data in _records)
        {
            // Null values are dropped. Keys the map turns into an empty string are also dropped,
            // so only mapped columns reach the table. If two server keys map to the same column,
            // Hashtable.Add throws an ArgumentException.
            if (data.Value == null) continue;
            if (string.Empty == DBMap.MapKeyBasicInformation(data.Key.ToString())) continue;

            record.Add(DBMap.MapKeyBasicInformation(data.Key.ToString()), data.Value);
        }

        // store_url falls back to the current GameManager.StoreURL when the server omits it or
        // sends an empty value. For example, if the server sends "" and StoreURL already holds a
        // link, the row stores that existing link instead of "".
        if (record.ContainsKey("store_url"))
        {
            if (string.IsNullOrEmpty(record["store_url"].ToString()))
            {
                record["store_url"] = GameManager.StoreURL;
            }
        }
        else
        {
            record.Add("store_url", GameManager.StoreURL);
        }

        record_list.Add(record);

        MasterBasicInformationList = record_list;

        // The table is cleared before the single row is inserted, so basic_information never holds
        // more than this one row after the call.
        this.InsertDB("basic_information", this.MasterBasicInformationList);

        BasicInformationModel basic_information_model = new BasicInformationModel();
        // StoreURL is read back from the database rather than from the local row, so it reflects
        // what BasicInformationModel returns after the insert.
        GameManager.StoreURL = basic_information_model.BasicInformation()["store_url"].ToString();
    }

    /// <summary>
    /// The payload is a dictionary of id to record. The outer id is discarded, and only the inner
    /// fields, renamed by DBMap.MapKeyCharacterData, become columns. For example, {"101": {"a": 1,
    /// "b": null}}, with "a" mapped and "b" null, gives one row holding only the mapped "a". A
    /// record whose fields are all dropped still adds an empty row. An empty section clears the
    /// table and inserts nothing.
    /// </summary>
    private void SetMasterCharacterList(IDictionary _records)
    {
        List<Hashtable> record_list = new List<Hashtable>();

        foreach (DictionaryEntry data in _records)
        {
            Hashtable   record       = new Hashtable();
            // Each value must itself be a dictionary. Any other shape throws an
            // InvalidCastException here and stops the section before InsertDB runs, so the table
            // keeps its old rows.
            IDictionary record_value = (IDictionary) data.Value;

            foreach (DictionaryEntry record_detail in record_value)
            {
                if (record_detail.Value == null) continue;
                if (string.Empty == DBMap.MapKeyCharacterData(record_detail.Key.ToString())) continue;

                record.Add(DBMap.MapKeyCharacterData(record_detail.Key.ToString()),record_detail.Value);
            }

            record_list.Add(record);
        }

        if (record_list == null) return;

        MasterCharacterList = record_list;

        this.InsertDB("m_character", this.MasterCharacterList);
    }

    /// <summary>
    /// Same id-to-record flattening as the character list, with column names from
    /// DBMap.MapKeyActiveSkillData, rewriting m_character_active_skill.
    /// </summary>
    private void SetMasterCharacterActiveSkillList(IDictionary _records)
    {
        List<Hashtable> record_list = new List<Hashtable>();

        foreach (DictionaryEntry data in _records)
        {
            Hashtable   record       = new Hashtable();
            IDictionary record_value = (IDictionary) data.Value;

            foreach (DictionaryEntry record_detail in record_value)
            {
                if (record_detail.Value == null) continue;
                if (string.Empty == DBMap.MapKeyActiveSkillData(record_detail.Key.ToString())) continue;

                record.Add(DBMap.MapKeyActiveSkillData(record_detail.Key.ToString()),record_detail.Value);
            }

            record_list.Add(record);
        }

        if (record_list == null) return;

        MasterCharacterActiveSkillList = record_list;

        InsertDB("m_character_active_skill", MasterCharacterActiveSkillList);
    }

    /// <summary>
    /// The payload is a plain list of records, so there is no id level to discard. Each list item
    /// must be a dictionary, or the foreach cast throws. Columns come from
    /// DBMap.MapKeyActiveSkillEffectSetData.
    /// </summary>
    private void SetMasterCharacterActiveSkillSetList(IList _records)
    {
        List<Hashtable> record_list = new List<Hashtable>();

        foreach (IDictionary data in _records)
        {
            Hashtable record_value = new Hashtable();

            foreach (DictionaryEntry record_detail in data)
            {
                if (record_detail.Value == null) continue;
                if (string.Empty == DBMap.MapKeyActiveSkillEffectSetData(record_detail.Key.ToString())) continue;

                record_value.Add(DBMap.MapKeyActiveSkillEffectSetData(record_detail.Key.ToString()),
                                 record_detail.Value);
            }

            record_list.Add(record_value);
        }

        if (record_list == null) return;

        MasterCharacterActiveSkillEffectSetList = record_list;

        InsertDB("m_character_active_skill_effect_set", MasterCharacterActiveSkillEffectSetList);
    }

    /// <summary>
    /// Flattens two levels of nesting. Both the outer and middle keys are discarded, and each
    /// innermost dictionary becomes one row. For example, {"1": {"a": {...}, "b": {...}}, "2":
    /// {"c": {...}}} yields three rows in m_character_active_skill_effect.
    /// </summary>
    private void SetMasterCharacterActiveSkillEffectList(IDictionary _records)
    {
        List<Hashtable> record_list = new List<Hashtable>();

        foreach (DictionaryEntry data in _records)
        {
            IDictionary effect_records = (IDictionary) data.Value;

            foreach (DictionaryEntry record_data in effect_records)
            {
                Hashtable   record       = new Hashtable();
                IDictionary record_value = (IDictionary) record_data.Value;

                foreach (DictionaryEntry record_detail in record_value)
                {
                    if (record_detail.Value == null) continue;
                    if (string.Empty == DBMap.MapKeyActiveSkillEffectData(record_detail.Key.ToString())) continue;

                    record.Add(DBMap.MapKeyActiveSkillEffectData(record_detail.Key.ToString()),
                               record_detail.Value);
                }

                record_list.Add(record);
            }
        }

        if (record_list == null) return;

        MasterCharacterActiveSkillEffectList = record_list;

        InsertDB("m_character_active_skill_effect", MasterCharacterActiveSkillEffectList);
    }

    /// <summary>
    /// The payload is a list of records. Each item becomes one row with columns renamed by
    /// DBMap.MapKeyPassiveSkillData; null and unmapped fields are skipped.
    /// </summary>
    private void SetMasterCharacterPassiveSkillList(IList _records)
    {
        List<Hashtable> record_list = new List<Hashtable>();

        foreach (IDictionary data in _records)
        {
            Hashtable record = new Hashtable();

            foreach (DictionaryEntry record_detail in data)
            {
                if (record_detail.Value == null) continue;
                if (string.Empty == DBMap.MapKeyPassiveSkillData(record_detail.Key.ToString())) continue;

                record.Add(DBMap.MapKeyPassiveSkillData(record_detail.Key.ToString()), record_detail.Value);
            }

            record_list.Add(record);
        }

        if (record_list == null) return;

        MasterCharacterPassiveSkillList = record_list;

        InsertDB("m_character_passive_skill", MasterCharacterPassiveSkillList);
    }

    /// <summary>
    /// The payload is a list of records mapped through DBMap.MapKeyPassiveSkillSetData, and it
    /// fully replaces m_character_passive_skill_set.
    /// </summary>
    private void SetMasterCharacterPassiveSkillSetList(IList _records)
    {
        List<Hashtable> record_list = new List<Hashtable>();

        foreach (IDictionary data in _records)
        {
            Hashtable record_value = new Hashtable();

            foreach (DictionaryEntry record_detail in data)
            {
                if (record_detail.Value == null) continue;
                if (string.Empty == DBMap.MapKeyPassiveSkillSetData(record_detail.Key.ToString())) continue;

                record_value.Add(DBMap.MapKeyPassiveSkillSetData(record_detail.Key.ToString()),
                                 record_detail.Value);
            }

            record_list.Add(record_value);
        }

        if (record_list == null) return;

        MasterCharacterPassiveSkillSetList = record_list;

        InsertDB("m_character_passive_skill_set", MasterCharacterPassiveSkillSetList);
    }

    /// <summary>
    /// The payload is an id-to-record dictionary. Ids are discarded, and fields are renamed by
    /// DBMap.MapKeyPassiveSkillEffectData.
    /// </summary>
    private void SetMasterCharacterPassiveSkillEffectList(IDictionary _records)
    {
        List<Hashtable> record_list = new List<Hashtable>();

        foreach (DictionaryEntry data in _records)
        {
            Hashtable   record       = new Hashtable();
            IDictionary record_value = (IDictionary) data.Value;

            foreach (DictionaryEntry record_detail in record_value)
            {
                if (record_detail.Value == null) continue;
                if (string.Empty == DBMap.MapKeyPassiveSkillEffectData(record_detail.Key.ToString())) continue;

                record.Add(DBMap.MapKeyPassiveSkillEffectData(record_detail.Key.ToString()),record_detail.Value);
            }

            record_list.Add(record);
        }

        if (record_list == null) return;

        MasterCharacterPassiveSkillEffectList = record_list;

        InsertDB("m_character_passive_skill_effect", MasterCharacterPassiveSkillEffectList);
    }

    /// <summary>
    /// The payload is an id-to-record dictionary mapped through
    /// DBMap.MapKeyCharacterUniqueEvolutionData into m_character_unique_evolution.
    /// </summary>
    private void SetMasterEvolutionUniqueList(IDictionary _records)
    {
        List<Hashtable> record_list = new List<Hashtable>();

        foreach (DictionaryEntry data in _records)
        {
            Hashtable   record       = new Hashtable();
            IDictionary record_value = (IDictionary) data.Value;

            foreach (DictionaryEntry record_detail in record_value)
            {
                if (record_detail.Value == null) continue;
                if (string.Empty == DBMap.MapKeyCharacterUniqueEvolutionData(record_detail.Key.ToString())) continue;

                record.Add(DBMap.MapKeyCharacterUniqueEvolutionData(record_detail.Key.ToString()),record_detail.Value);
            }

            record_list.Add(record);
        }

        if (record_list == null) return;

        MasterCharacterUniqueEvolutionList = record_list;

        InsertDB("m_character_unique_evolution", MasterCharacterUniqueEvolutionList);
    }

    /// <summary>
    /// The payload is an id-to-record dictionary mapped through DBMap.MapKeyCharacterGrowData. Each
    /// record gives one row regardless of its outer key.
    /// </summary>
    private void SetMasterCharacterGrowList(IDictionary _records)
    {
        List<Hashtable> record_list = new List<Hashtable>();

        foreach (DictionaryEntry data in _records)
        {
            Hashtable   record       = new Hashtable();
            IDictionary record_value = (IDictionary) data.Value;

            foreach (DictionaryEntry record_detail in record_value)
            {
                if (record_detail.Value == null) continue;
                if (string.Empty == DBMap.MapKeyCharacterGrowData(record_detail.Key.ToString())) continue;

                record.Add(DBMap.MapKeyCharacterGrowData(record_detail.Key.ToString()),record_detail.Value);
            }

            record_list.Add(record);
        }

        if (record_list == null) return;

        MasterCharacterGrowList = record_list;

        InsertDB("m_character_grow", MasterCharacterGrowList);
    }

    /// <summary>
    /// The payload is an id-to-record dictionary mapped through DBMap.MapKeyAttackRangeData into
    /// m_character_attack_range.
    /// </summary>
    private void SetMasterCharacterAttackRangeList(IDictionary _records)
    {
        List<Hashtable> record_list = new List<Hashtable>();

        foreach (DictionaryEntry data in _records)
        {
            Hashtable   record       = new Hashtable();
            IDictionary record_value = (IDictionary) data.Value;

            foreach (DictionaryEntry record_detail in record_value)
            {
                if (record_detail.Value == null) continue;
                if (string.Empty == DBMap.MapKeyAttackRangeData(record_detail.Key.ToString())) continue;

                record.Add(DBMap.MapKeyAttackRangeData(record_detail.Key.ToString()),record_detail.Value);
            }

            record_list.Add(record);
        }

        if (record_list == null) return;

        MasterCharacterAttackRangeList = record_list;

        InsertDB("m_character_attack_range", MasterCharacterAttackRangeList);
    }

    /// <summary>
    /// The payload is a list of records. Column names come from
    /// DBMap.MapKeyCharacterPosiitonTemplateData, called by that exact name.
    /// </summary>
    private void SetMasterCharacterPositionTemplateList(IList _records)
    {
        List<Hashtable> record_list = new List<Hashtable>();

        foreach (IDictionary data in _records)
        {
            Hashtable record = new Hashtable();

            foreach (DictionaryEntry record_detail in data)
            {
                if (record_detail.Value == null) continue;
                if (string.Empty == DBMap.MapKeyCharacterPosiitonTemplateData(record_detail.Key.ToString())) continue;

                record.Add(DBMap.MapKeyCharacterPosiitonTemplateData(record_detail.Key.ToString()), record_detail.Value);
            }

            record_list.Add(record);
        }

        if (record_list == null) return;

        MasterCharacterPositionTemplateList = record_list;

        InsertDB("m_character_position_template", MasterCharacterPositionTemplateList);
    }

    /// <summary>
    /// The payload is an id-to-record dictionary mapped through DBMap.MapKeyAccessoryData. An empty
    /// dictionary leaves m_accessory empty.
    /// </summary>
    private void SetMasterAccessoryList(IDictionary _records)
    {
        List<Hashtable> record_list = new List<Hashtable>();

        foreach (DictionaryEntry data in _records)
        {
            Hashtable   record       = new Hashtable();
            IDictionary record_value = (IDictionary) data.Value;

            foreach (DictionaryEntry record_detail in record_value)
            {
                if (record_detail.Value == null) continue;
                if (string.Empty == DBMap.MapKeyAccessoryData(record_detail.Key.ToString())) continue;

                record.Add(DBMap.MapKeyAccessoryData(record_detail.Key.ToString()),record_detail.Value);
            }

            record_list.Add(record);
        }

        if (record_list == null) return;

        MasterAccessoryList = record_list;

        InsertDB("m_accessory", MasterAccessoryList);
    }

    /// <summary>
    /// The "material" section is an id-to-record dictionary stored as m_ingredient, with columns
    /// from DBMap.MapKeyMasterIngredientData.
    /// </summary>
    private void SetMasterIngredientList(IDictionary _records)
    {
        List<Hashtable> record_list = new List<Hashtable>();

        foreach (DictionaryEntry data in _records)
        {
            Hashtable   record       = new Hashtable();
            IDictionary record_value = (IDictionary) data.Value;

            foreach (DictionaryEntry record_detail in record_value)
            {
                if (record_detail.Value == null) continue;
                if (string.Empty == DBMap.MapKeyMasterIngredientData(record_detail.Key.ToString())) continue;

                record.Add(DBMap.MapKeyMasterIngredientData(record_detail.Key.ToString()),record_detail.Value);
            }

            record_list.Add(record);
        }

        if (record_list == null) return;

        MasterIngredientList = record_list;

        InsertDB("m_ingredient", MasterIngredientList);
    }

    /// <summary>
    /// The "craft_set" section is a list of records stored as m_recipe_set, with columns from
    /// DBMap.MapKeyMasterRecipeSetData.
    /// </summary>
    private void SetMasterRecipeSetList(IList _records)
    {
        List<Hashtable> record_list = new List<Hashtable>();

        foreach (IDictionary data in _records)
        {
            Hashtable record_value = new Hashtable();

            foreach (DictionaryEntry record_detail in data)
            {
                if (record_detail.Value == null) continue;
                if (string.Empty == DBMap.MapKeyMasterRecipeSetData(record_detail.Key.ToString())) continue;

                record_value.Add(DBMap.MapKeyMasterRecipeSetData(record_detail.Key.ToString()), record_detail.Value);
            }

            record_list.Add(record_value);
        }

        if (record_list == null) return;

        MasterRecipeSetList = record_list;

        InsertDB("m_recipe_set", MasterRecipeSetList);
    }

    /// <summary>
    /// The "craft_detail" section is a list of records stored as m_recipe_detail, with columns from
    /// DBMap.MapKeyMasterRecipeDetailData.
    /// </summary>
    private void SetMasterRecipeDetailList(IList _records)
    {
        List<Hashtable> record_list = new List<Hashtable>();

        foreach (IDictionary data in _records)
        {
            Hashtable record_value = new Hashtable();

            foreach (DictionaryEntry record_detail in data)
            {
                if (record_detail.Value == null) continue;
                if (string.Empty == DBMap.MapKeyMasterRecipeDetailData(record_detail.Key.ToString())) continue;

                record_value.Add(DBMap.MapKeyMasterRecipeDetailData(record_detail.Key.ToString()), record_detail.Value);
            }

            record_list.Add(record_value);
        }

        if (record_list == null) return;

        MasterRecipeDetailList = record_list;

        InsertDB("m_recipe_detail", MasterRecipeDetailList);
    }

    /// <summary>
    /// The "common_set_list" section is a list of records stored as m_common_set, with columns from
    /// DBMap.MapKeyCommonSetData.
    /// </summary>
    private void SetMasterCommonSetList(IList _records)
    {
        List<Hashtable> record_list = new List<Hashtable>();

        foreach (IDictionary data in _records)
        {
            Hashtable record_value = new Hashtable();

            foreach (DictionaryEntry record_detail in data)
            {
                if (record_detail.Value == null) continue;
                if (string.Empty == DBMap.MapKeyCommonSetData(record_detail.Key.ToString())) continue;

                record_value.Add(DBMap.MapKeyCommonSetData(record_detail.Key.ToString()), record_detail.Value);
            }

            record_list.Add(record_value);
        }

        if (record_list == null) return;

        MasterCommonSetList = record_list;

        InsertDB("m_common_set", MasterCommonSetList);
    }

    /// <summary>
    /// The "ui_lang_list" section is a list of records stored as m_application_language, with
    /// columns from DBMap.MapKeyApplicationLanguageData.
    /// </summary>
    private void SetMasterApplicationLanguageList(IList _records)
    {
        List<Hashtable> record_list = new List<Hashtable>();

        foreach (IDictionary data in _records)
        {
            Hashtable record_value = new Hashtable();

            foreach (DictionaryEntry record_detail in data)
            {
                if (record_detail.Value == null) continue;
                if (string.Empty == DBMap.MapKeyApplicationLanguageData(record_detail.Key.ToString())) continue;

                record_value.Add(DBMap.MapKeyApplicationLanguageData(record_detail.Key.ToString()), record_detail.Value);
            }

            record_list.Add(record_value);
        }

        if (record_list == null) return;

        MasterApplicationLanguageList = record_list;

        InsertDB("m_application_language", MasterApplicationLanguageList);

        // Labels are cleared only after the new language rows are in the table, so any labels
        // Localize held from the old rows are discarded once replacements exist.
        Localize.ClearLabels();
    }

    /// <summary>
    /// The "asset_ver" section is a list of records stored as m_asset_version, with columns from
    /// DBMap.MapKeyMasterAssetVersionData.
    /// </summary>
    private void SetMasterAssetVersionList(IList _records)
    {
        List<Hashtable> record_list = new List<Hashtable>();

        foreach (IDictionary data in _records)
        {
            Hashtable record_value = new Hashtable();

            foreach (DictionaryEntry record_detail in data)
            {
                if (record_detail.Value == null) continue;
                if (string.Empty == DBMap.MapKeyMasterAssetVersionData(record_detail.Key.ToString())) continue;

                record_value.Add(DBMap.MapKeyMasterAssetVersionData(record_detail.Key.ToString()), record_detail.Value);
            }

            record_list.Add(record_value);
        }

        if (record_list == null) return;

        MasterAssetVersionList = record_list;

        InsertDB("m_asset_version", MasterAssetVersionList);
    }

    /// <summary>
    /// The payload is a dictionary whose values are lists of records. Outer keys are discarded, and
    /// every record in every list becomes one row. For example, {"10": [{...}, {...}], "11":
    /// [{...}]} yields three rows. Each value must be an IList, or the cast throws.
    /// </summary>
    private void SetMasterCharacterSpecialList(IDictionary _records)
    {
        List<Hashtable> record_list = new List<Hashtable>();

        foreach (DictionaryEntry data in _records)
        {
            foreach (IDictionary _record in (IList) data.Value)
            {
                Hashtable record_value = new Hashtable();

                foreach (DictionaryEntry record in _record)
                {
                    if (record.Value == null) continue;
                    if (DBMap.MapKeyCharacterSpecialData(record.Key.ToString()) == string.Empty) continue;

                    record_value.Add(DBMap.MapKeyCharacterSpecialData(record.Key.ToString()), record.Value);
                }

                record_list.Add(record_value);
            }
        }

        if (record_list == null) return;

        MasterCharacterSpecialList = record_list;

        InsertDB("m_character_special", MasterCharacterSpecialList);
    }

    /// <summary>
    /// The "tips" section is an id-to-record dictionary mapped through DBMap.MapKeyTipsData into
    /// m_tips.
    /// </summary>
    private void SetMasterTipsList(IDictionary _records)
    {
        List<Hashtable> record_list = new List<Hashtable>();

        foreach (DictionaryEntry data in _records)
        {
            Hashtable   record       = new Hashtable();
            IDictionary record_value = (IDictionary) data.Value;

            foreach (DictionaryEntry record_detail in record_value)
            {
                if (record_detail.Value == null) continue;
                if (DBMap.MapKeyTipsData(record_detail.Key.ToString()) == string.Empty) continue;

                record.Add(DBMap.MapKeyTipsData(record_detail.Key.ToString()),record_detail.Value);
            }

            record_list.Add(record);
        }

        if (record_list == null) return;

        MasterTipsList = record_list;

        InsertDB("m_tips", MasterTipsList);
    }

    /// <summary>
    /// The "series" section is an id-to-record dictionary mapped through DBMap.MapKeySeriesData
    /// into m_series.
    /// </summary>
    private void SetMasterSeriesList(IDictionary _records)
    {
        List<Hashtable> record_list = new List<Hashtable>();

        foreach (DictionaryEntry data in _records)
        {
            Hashtable   record       = new Hashtable();
            IDictionary record_value = (IDictionary) data.Value;

            foreach (DictionaryEntry record_detail in record_value)
            {
                if (record_detail.Value == null) continue;
                if (DBMap.MapKeySeriesData(record_detail.Key.ToString()) == string.Empty) continue;

                record.Add(DBMap.MapKeySeriesData(record_detail.Key.ToString()),record_detail.Value);
            }

            record_list.Add(record);
        }

        if (record_list == null) return;

        MasterSeriesList = record_list;

        InsertDB("m_series", MasterSeriesList);
    }

    /// <summary>
    /// The payload is a list of records mapped through DBMap.MapKeyScenarioListData, plus one
    /// column the server does not send.
    /// </summary>
    private void SetMasterScenarioList(IList _records)
    {
        List<Hashtable> record_list = new List<Hashtable>();

        foreach (IDictionary data in _records)
        {
            Hashtable   record       = new Hashtable();

            foreach (DictionaryEntry record_detail in data)
            {
                if (record_detail.Value == null) continue;
                if (string.Empty == DBMap.MapKeyScenarioListData(record_detail.Key.ToString())) continue;

                record.Add(DBMap.MapKeyScenarioListData(record_detail.Key.ToString()), record_detail.Value);
            }

            // Every row gets read_status 0. Because InsertDB clears the table first, each reload
            // of this section leaves every scenario at 0. If a server field ever mapped to
            // "read_status", this Add would throw an ArgumentException for the duplicate key.
            record.Add("read_status",0);
            record_list.Add(record);
        }

        if (record_list == null) return;

        MasterScenarioList = record_list;

        InsertDB("m_scenario_list", MasterScenarioList);
    }

    /// <summary>
    /// No DBMap lookup is used here. Server keys become column names verbatim, and only null values
    /// are dropped. The same holds for the three tactics sections below.
    /// </summary>
    private void SetMasterQuestBonusList(IList _records)
    {
        List<Hashtable> record_list = new List<Hashtable>();

        foreach (IDictionary data in _records)
        {
            Hashtable   record       = new Hashtable();

            foreach (DictionaryEntry record_detail in data)
            {
                if (record_detail.Value == null) continue;

                record.Add(record_detail.Key.ToString(), record_detail.Value);
            }

            record_list.Add(record);
        }

        if (record_list == null) return;

        MasterQuestBonusList = record_list;

        InsertDB("m_quest_bonus", MasterQuestBonusList);
    }

    /// <summary>
    /// The "enemy_tactics" records are copied with their keys unchanged into quest_tactics. Null
    /// fields are omitted from the row.
    /// </summary>
    private void SetMasterQuestTacticsList(IList _records)
    {
        List<Hashtable> record_list = new List<Hashtable>();

        foreach (IDictionary data in _records)
        {
            Hashtable   record       = new Hashtable();

            foreach (DictionaryEntry record_detail in data)
            {
                if (record_detail.Value == null) continue;

                record.Add(record_detail.Key.ToString(), record_detail.Value);
            }

            record_list.Add(record);
        }

        if (record_list == null) return;

        MasterQuestTacticsList = record_list;

        InsertDB("quest_tactics", MasterQuestTacticsList);
    }

    /// <summary>
    /// The "tactics_change" records are copied with their keys unchanged into quest_tactics_change.
    /// </summary>
    private void SetMasterQuestTacticsChangeList(IList _records)
    {
        List<Hashtable> record_list = new List<Hashtable>();

        foreach (IDictionary data in _records)
        {
            Hashtable   record       = new Hashtable();

            foreach (DictionaryEntry record_detail in data)
            {
                if (record_detail.Value == null) continue;

                record.Add(record_detail.Key.ToString(), record_detail.Value);
            }

            record_list.Add(record);
        }

        if (record_list == null) return;

        MasterQuestTacticsChangeList = record_list;

        InsertDB("quest_tactics_change", MasterQuestTacticsChangeList);
    }

    /// <summary>
    /// The "enemy_tactics_detail" records are copied with their keys unchanged into
    /// quest_tactics_detail.
    /// </summary>
    private void SetMasterQuestTacticsDetailList(IList _records)
    {
        List<Hashtable> record_list = new List<Hashtable>();

        foreach (IDictionary data in _records)
        {
            Hashtable   record       = new Hashtable();

            foreach (DictionaryEntry record_detail in data)
            {
                if (record_detail.Value == null) continue;

                record.Add(record_detail.Key.ToString(), record_detail.Value);
            }

            record_list.Add(record);
        }

        if (record_list == null) return;

        MasterQuestTacticsDetailList = record_list;

        InsertDB("quest_tactics_detail", MasterQuestTacticsDetailList);
    }

    /// <summary>
    /// The payload maps a category id to {"category_name", "content"}, where content is a list of
    /// items holding "sequence", "name" and "description". Each item becomes one row carrying its
    /// category id and name, with description stored under "content". For example, category "3"
    /// with two items gives two rows, both with category id "3". These keys are required, and a
    /// missing one throws.
    /// </summary>
    private void SetMasterHelpInformationList(IDictionary _records)
    {
        List<Hashtable> record_list = new List<Hashtable>();

        foreach (DictionaryEntry _record in _records)
        {
            string help_information_category_id = _record.Key.ToString();
            string help_information_category_name = ((IDictionary)_record.Value)["category_name"].ToString();

            IList record_content = (IList)((IDictionary)_record.Value)["content"];

            foreach (IDictionary data in record_content)
            {
                Hashtable record = new Hashtable();
                record.Add("help_information_category_id", help_information_category_id);
                record.Add("help_information_category_name", help_information_category_name);
                // Values are stored as strings, so sequence_no holds the text form of whatever
                // number the server sent.
                record.Add("sequence_no", data["sequence"].ToString());
                record.Add("name",        data["name"].ToString());
                record.Add("content",     data["description"].ToString());
                record_list.Add(record);
            }
        }

        if (record_list == null) return;

        MasterHelpInformationList = record_list;

        InsertDB("m_help_information", MasterHelpInformationList);
    }

    /// <summary>
    /// Writes through the shared DBTransfer.dbManager, not the manager later passed to SaveTo. The
    /// table is emptied before inserting, so a section always replaces all existing rows and never
    /// merges with them. An empty list leaves the table empty.
    /// </summary>
    private void InsertDB(string _table_name, List<Hashtable> _record_list)
    {
        DBManager dbManager = DBTransfer.dbManager;

        dbManager.ClearTable(_table_name);
        dbManager.Insert(_table_name, _record_list);
    }
}
