/*
 * Holds the data for one quest. Each instance carries the quest's master row as strings, read
 * through QuestModel by SetQuestData. The static fields carry the running quest's shared state
 * (floor list, party characters, result status, seal ratios), and every instance and caller sees
 * the same values. The nested QuestFloor converts one floor row between a Hashtable and typed
 * fields, in both directions, with the same keys; QuestFieldParts is a plain record for one field
 * cell. ClearQuestData resets most of the static state and some QuestManager statics, and empties
 * the quest tables, so a quest's data stays until it runs.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

//========================================
/*! @brief クエストの全情報を保持するクラス */
//========================================
public class QuestData
{
    //========================================
    /*! @brief フィールド情報を保持するクラス */
    //========================================
    public class QuestFieldParts
    {
        //コンストラクタ
        public QuestFieldParts(){}

        /// <summary>
        /// Plain record with no logic: floorOrder ties the cell to a QuestFloor with the same
        /// order, and rowNo/columnNo place it on the grid whose size QuestFieldSizeW/H give.
        /// </summary>
        public int floorOrder;        //!< 床オーダー
        public int rowNo;           //!< 行No
        public int columnNo;        //!< 列No
        public int fieldPartsID;    //!< フィールドパーツID
        public int type;            //!< タイプ
        public string modelID;      //!< フィールドモデルID
        public int status;          //!< ステータス
    }

    //========================================
    /*! @brief 床情報を保持するクラス */
    //========================================
    public class QuestFloor
    {
        //コンストラクタ
        public QuestFloor(){}
        /// <summary>
        /// These enum values share the int floorType with QuestFloor_Type below (1 and 7), so one
        /// floorType can be checked against either set; no value in the two sets collides.
        /// </summary>
        public enum FLOOR_TYPE { PLAYER_BASE = 4, ENEMY_BASE = 5 }   //!< floorType の値（QUEST_FLOOR_TYPE）
        public int floorOrder;                  //!< 床オーダー
        public int floorType;                   //!< タイプ
        public int entryTime;                   //!< 出現時間
        public int entryEnemyCount;             //!< 出現数
        /// <summary>
        /// Position, direction and the entry values stay as strings exactly as read from the row,
        /// so any numeric parsing falls to the code that uses them.
        /// </summary>
        public string positionX;                //!< 位置X
        public string positionY;                //!< 位置Y
        public string positionZ;                //!< 位置Z
        public string direction;                //!< 方角
        public int scale;                       //!< スケール
        /// <summary>
        /// Each ID field keeps the row's text as given; an empty or "0" string is stored unchanged.
        /// </summary>
        public string targetID;               //!< 対象キャラID
        public string dropSetID;              //!< ドロップセットID
        public string positionTemplateID;     //!< 配置テンプレートID
        public int bossWarningType;             //!< ボス警告表示ID
        public int entryType;                   //!< 出現条件
        public string entryValue1;            //!< 出現判定値１
        public string entryValue2;            //!< 出現判定値２
        public string entryValue3;            //!< 出現判定値３
        public string entryValue4;            //!< 出現判定値４
        /// <summary>
        /// Compared against the class constants FALSE (0) and TRUE (1).
        /// </summary>
        public int doneFlag;                    //!< 出現判定フラグ

        /// <summary>
        /// ハッシュテーブルの値をセット
        /// </summary>
        /// <param name="_data">ハッシュテーブル</param>
        public void SetData(Hashtable _data)
        {
            // Every key must be present: a missing key makes the indexer return null and ToString
            // throws NullReferenceException, and a non-integer text for an int field makes
            // int.Parse throw FormatException, leaving the fields already assigned changed and the
            // rest untouched.
            this.floorOrder = int.Parse(_data["floor_order"].ToString());
            this.floorType = int.Parse(_data["floor_type"].ToString());
            this.entryTime = int.Parse(_data["entry_time"].ToString());
            this.entryEnemyCount = int.Parse(_data["entry_enemy_cnt"].ToString());
            // String fields take ToString of whatever object is stored, so a boxed int 3 becomes
            // "3".
            this.positionX = _data["pos_1"].ToString();
            this.positionY = _data["pos_2"].ToString();
            this.positionZ = _data["pos_3"].ToString();
            this.direction = _data["direction"].ToString();
            this.scale = int.Parse(_data["scale"].ToString());
            this.targetID = _data["target_id"].ToString();
            this.dropSetID = _data["drop_set_id"].ToString();
            this.positionTemplateID = _data["position_template_id"].ToString();
            this.bossWarningType = int.Parse(_data["boss_warning_type"].ToString());
            this.entryType = int.Parse(_data["entry_type"].ToString());
            this.entryValue1 = _data["entry_val_1"].ToString();
            this.entryValue2 = _data["entry_val_2"].ToString();
            this.entryValue3 = _data["entry_val_3"].ToString();
            this.entryValue4 = _data["entry_val_4"].ToString();
            this.doneFlag = int.Parse(_data["done_flag"].ToString());
        }

        /// <summary>
        /// floorデータのハッシュテーブルを取得
        /// </summary>
        /// <returns>ハッシュテーブル</returns>
        public Hashtable GetHashtable()
        {
            // Builds a fresh table each call with the same keys SetData reads, so GetHashtable
            // followed by SetData reproduces the object; int fields go in as boxed ints, which
            // SetData turns back through ToString and int.Parse.
            Hashtable table = new Hashtable();
            // Add throws on a duplicate key, which cannot happen here because the table is new and
            // every key below is distinct.
            table.Add("floor_order", this.floorOrder);
            table.Add("floor_type", this.floorType);
            table.Add("entry_time", this.entryTime);
            table.Add("entry_enemy_cnt", this.entryEnemyCount);
            table.Add("pos_1", this.positionX);
            table.Add("pos_2", this.positionY);
            table.Add("pos_3", this.positionZ);
            table.Add("direction", this.direction);
            table.Add("scale", this.scale);
            table.Add("target_id", this.targetID);
            table.Add("drop_set_id", this.dropSetID);
            table.Add("position_template_id", this.positionTemplateID);
            table.Add("boss_warning_type", this.bossWarningType);
            table.Add("entry_type", this.entryType);
            table.Add("entry_val_1", this.entryValue1);
            table.Add("entry_val_2", this.entryValue2);
            table.Add("entry_val_3", this.entryValue3);
            table.Add("entry_val_4", this.entryValue4);
            table.Add("done_flag", this.doneFlag);
            return table;
        }
    }

    // 定数（値は QuestEnums.cs の同名の列挙、QuestModel の列挙に合わせる）
    public const int FALSE = 0, TRUE = 1;                                           //!< doneFlag の値
    /// <summary>
    /// QuestPlayMode starts at 1, which equals both QUEST_MODE_OFFLINE and QUEST_PLAY_MODE.SINGLE.
    /// </summary>
    public const int QUEST_MODE_OFFLINE = 1, QUEST_MODE_ONLINE = 2;                 //!< QuestPlayMode の値（QUEST_PLAY_MODE）
    public static class QUEST_PLAY_MODE { public const int SINGLE = 1; }
    /// <summary>
    /// Holds codes for the QuestStatus instance field.
    /// </summary>
    public static class QUEST_STATUS_CLASS { public const int READY = 2, PLAY = 4; }            //!< QuestStatus の値（QUEST_STATE）
    public static class QUEST_RESULT_STATUS { public const int VICTORY = 1, DEFEAT = 2; }       //!< QuestResultStatus の値（QUEST_RESULT）
    /// <summary>
    /// Same codes as QUEST_RESULT_STATUS.VICTORY and DEFEAT (1 and 2), so either name matches a
    /// stored QuestResultStatus.
    /// </summary>
    public const int QUEST_RESULT_STATUS_WIN = 1, QUEST_RESULT_STATUS_LOSE = 2;
    /// <summary>
    /// Win and lose condition types below reuse the numbers 1 to 8, so a type value means something
    /// only together with this status.
    /// </summary>
    public const int QQRSW_WIN_CONDITION = 1, QQRSL_LOSE_CONDITION = 2;            //!< 結果条件の status（QUEST_RESULT_CONDITION_STATE）
    //! 結果条件の type（QUEST_RESULT_CONDITION_TYPE）
    public const int QQRSW_CHARACTER_ALL_RATIO = 1, QQRSW_CHARACTER_COUNT = 2, QQRSW_CHARACTER_FLOORORDER = 3, QQRSW_BASE_ALL_RATIO = 4,
        QQRSW_BASE_COUNT = 5, QQRSW_BASE_FLOORORDER = 6, QQSRW_PLAYER_TIMELIMIT = 7, QQRSW_CHARACTER_MY_ALL_RATIO = 8;
    /// <summary>
    /// Numbered the same as the win-side types; for example type 7 means the time limit on either
    /// side.
    /// </summary>
    public const int QQRSL_CHARACTER_ALL_RATIO = 1, QQRSL_CHARACTER_COUNT = 2, QQRSL_CHARACTER_FLOORORDER = 3, QQRSL_BASE_ALL_RATIO = 4,
        QQRSL_BASE_COUNT = 5, QQRSL_BASE_FLOORORDER = 6, QQRSL_PLAYER_TIMELIMIT = 7, QQRSL_CHARACTER_MY_ALL = 8;
    public const int QU_ADVANCE_RATIO_TYPE_WIN = 1, QU_ADVANCE_RATIO_TYPE_LOSE = 2; //!< 封印達成率の種別（QUEST_ADVANCE_RATIO_TYPE）
    /// <summary>
    /// Ratios here run so that 1f is the full 100%; to show it as a percent, multiply by 100 (1f
    /// gives 100).
    /// </summary>
    public const float QU_ADVANCE_RATIO_TIMEOVER = 1f;                              //!< 時間切れ（敵側達成率100%）
    /// <summary>
    /// Shares the floorType field with QuestFloor.FLOOR_TYPE (4 and 5).
    /// </summary>
    public static class QuestFloor_Type { public const int FLOOR = 1, GIMMICK = 7; } //!< floorType の値（QUEST_FLOOR_TYPE）
    /// <summary>
    /// Codes for QuestFloor.entryType; 0 means the floor has no entry condition.
    /// </summary>
    public const int QU_ENTRY_NON_CONDITION = 0, FLOOR_DEAL_ANDNOFOR = 1, FLOOR_DEAL_ORNOFOR = 2, FLOOR_TIME_ANDNOFOR = 3, FLOOR_TIME_ORNOFOR = 4; //!< entryType の値（QUEST_ENTRY_TYPE）
    public const int QU_SITUATION_QUEST_START = 1, QU_SITUATION_ACTIVATION = 2;    //!< フロア出現の状況（QUEST_FLOOR_INVOKE_SITUATION）
    /// <summary>
    /// When entryTime or entryEnemyCount equals this 0, that value is not specified.
    /// </summary>
    public const int QU_DEFAULT_ADDITIONAL_VALUE = 0;                               //!< 出現時間・出現数の指定なし
    public const int START_FLOOR_NO = 4;                                            //!< 敵フロアの開始番号（1～3はプレイヤー）
    /// <summary>
    /// Deck positions, one for the single-player count and one for the multiplayer count.
    /// </summary>
    public const int NEW_CHARACTER = 5, NEW_CHARACTER_MULTI = 3;                    //!< 控え（倒された時に出る）キャラのデッキ順
    public const int ONLINE_CONTINUE_LIMIT = 10;                                    //!< マルチのコンティニュー待ち（秒）
    /// <summary>
    /// Key strings for player custom properties; the continue key starts from the string "0".
    /// </summary>
    public const string PLAYER_CUSTOM_PROPERTY_KEY_QUEST_MAIN = "in_quest_main", PLAYER_CUSTOM_PROPERTY_KEY_QUEST_MAIN_API = "in_quest_main_api",
        PLAYER_CUSTOM_PROPERTY_KEY_QUEST_CONTINUE = "quest_continue", PLAYER_CUSTOM_PROPERTY_VALUE_QUEST_CONTINUE_INIT = "0";

    //フラグ関連
    public static bool areaFinalQuest              = false;    //!< エリア最後のクエストフラグ
    /// <summary>
    /// ClearQuestData does not reset areaFinalQuest, isEventQuest or QuestPlayMode, so they hold
    /// whatever was last assigned.
    /// </summary>
    public static bool isEventQuest                = false;    //!< イベントクエストかどうか
    public static int QuestPlayMode                = 1;        //!< プレイモード
    /// <summary>
    /// Kept as an int flag rather than a bool; ClearQuestData resets it to 0.
    /// </summary>
    public static int IsMasterClient               = 0;        //!< 判定(0:シングル/クライアント 1:マスタークライアント)
    public static int QuestCharacterCount          = 0;        //!< パーティキャラの数
    /// <summary>
    /// Static even though SetQuestResultStatus is an instance method, so a call on any instance
    /// changes the result seen everywhere.
    /// </summary>
    public static int QuestResultStatus            = 0;        //!< 結果ステータス

    // variable
    public static List<QuestFloor> QuestFloorList  = new List<QuestFloor>();                       //!< 床情報リスト
    /// <summary>
    /// Instance fields stay null until SetQuestData runs; after it, a column the row lacks, or
    /// holds as null, reads as "0" instead of null.
    /// </summary>
    public string  StageID;                                               //!< ステージID
    public string  QuestID;                                               //!< クエストID
    public string  QuestType;                                             //!< クエスト種類
    public string  QuestName;                                             //!< クエスト名
    public string  QuestDescription;                                      //!< クエスト内容
    public string  QuestStartAt;                                          //!< クエスト開始時間
    public string  QuestEndAt;                                            //!< クエスト終了時間
    public string  QuestStamina;                                          //!< 必要スタミナ
    public string  QuestExp;                                              //!< 報酬経験値
    public string  QuestLV;                                               //!< Lv
    public string  QuestMapID;                                            //!< マップID
    public string  QuestClearRewardFlag;                                  //!< クリア報酬有無
    public string  QuestBonusNeedCharacter;                               //!< コンプリートボーナス必要キャラ
    public string  QuestBonusDropSetID;                                   //!< コンプリートボーナスドロップ
    public string  QuestClearGetIngrediantSetID;                          //!< クリアボーナスアイテム
    public string  QuestBgmName;                                          //!< BGM名
    public string  QuestBossBgmName;                                      //!< ボスBGM名
    public string  QuestCampaign;                                         //!< キャンペーン
    public string  QuestWinCondition;                                     //!< 勝利条件
    public string  QuestLoseCondition;                                    //!< 敗北条件
    public string  QuestCondition;                                        //!< 継続条件
    public string  QuestFieldSizeW;                                       //!< フィールドサイズ横
    public string  QuestFieldSizeH;                                       //!< フィールドサイズ縦
    public string  QuestPlayerClearHistory;                               //!< プレイヤー履歴
    /// <summary>
    /// Kept as a string like the other master columns; anything that needs a number must parse it.
    /// </summary>
    public string  QuestTimeLimit;                                        //!< 制限時間

    /// <summary>
    /// Null both at start and after ClearQuestData, so every reader must check for null before use.
    /// </summary>
    public static List<QuestFieldParts> QuestFieldPartsList = null;       //!< フィールド情報リスト
    public static FieldPartsManager QuestFieldPartsManager = null;        //!< フィールドマネージャー
    /// <summary>
    /// Set only through SetQuestInMemoryDBManager; ClearQuestData does not touch it, and it clears
    /// its tables through DBTransfer.dbManager instead.
    /// </summary>
    public static DBManager QuestInMemoryDBManager = null;                //!< DBマネージャー
    /// <summary>
    /// ClearQuestData replaces this list with a new one, so a reference taken earlier still points
    /// to the old contents.
    /// </summary>
    public static List<CharacterData> QuestCharacterDataList = new List<CharacterData>();//!< キャラリスト
    /// <summary>
    /// Along with firstClear, QuestContinueCountDown, get_exp, the first-complete fields,
    /// missionManager and QuestLoseTipId, this is left alone by ClearQuestData and carries over
    /// between quests unless set elsewhere.
    /// </summary>
    public static List<Hashtable> scenarioData = null;                      //!< シナリオ
    /// <summary>
    /// The one state value kept per instance rather than static; it takes the QUEST_STATUS_CLASS
    /// codes.
    /// </summary>
    public int QuestStatus;                                                 //!< クエストステータス
    public static bool firstClear = false;                                  //!< 初回クリアフラグ
    public static int QuestContinueCountDown = 0;                           //!< 抜けたらコンティニュー用カウントダウン
    /// <summary>
    /// This side's float ratio and the enemy's are kept apart from the int percent; all three
    /// return to 0 in ClearQuestData.
    /// </summary>
    public static float AdvanceRatioValue = 0;                              //!< 封印達成率:自分側
    public static int AdvanceRatioPercent = 0;                              //!< 封印達成率（%）
    public static float EnemyAdvanceRatioValue = 0;                         //!< 封印達成率:敵側
    /// <summary>
    /// Kept as an int; ClearQuestData resets it to 0.
    /// </summary>
    public static int CharacterTouchStatus = 0;                             //!< クエスト中にキャラに触れているかどうか（報酬用）
    public static int get_exp;                                              //!< 獲得経験値
    public static List<CompleteBonus> firstComlete;                         //!< 初回コンプリートボーナス
    public static string firstComleteRecipe;                                //!< 初回コンプリートレシピ
    /// <summary>
    /// Created once when the class is first used and never replaced here, so one MissionManager
    /// lives for the whole session.
    /// </summary>
    public static MissionManager missionManager = new MissionManager();  //!< ミッションマネージャー
    public static string QuestLoseTipId;                                    //!< 敗北時TipsID

    //! キャラ図鑑のキャラリスト
    public static List<string> book_character_id = new List<string>();

    //! 新規にドロップしたキャラのリスト
    public static List<string> new_character_id = new List<string>();

    // method --------------------
    /// <summary>
    /// DBマネージャー取得
    /// </summary>
    /// <param name="_db_manager"></param>
    public static void SetQuestInMemoryDBManager(DBManager _db_manager)
    {
        // Replaces any earlier manager with no check, so passing null clears it.
        QuestInMemoryDBManager = _db_manager;
    }

    /// <summary>
    /// 結果ステータスをセット
    /// </summary>
    /// <param name="_quest_result_status">結果ステータス</param>
    public void SetQuestResultStatus(int _quest_result_status)
    {
        // Writes the static field, not instance state.
        QuestResultStatus = _quest_result_status;
    }
    
    //========================================
    /*!
    @brief 検索した値を変数に格納する

    インスタンス生成時に変数にDBから検索した値を格納します

    @param  _quest_id           クエストID
    */
    //========================================
    public void SetQuestData(string _quest_id)
    {
        // A new QuestModel is made on each call; the returned table holds one quest row keyed by
        // column name.
        QuestModel model = new QuestModel();
        // GetData needs a non-null table: if the lookup returns null, the first GetData call
        // throws at ContainsKey.
        Hashtable _quest_result_table = model.GetQuestDataByQuestID(_quest_id);

        // Each assignment goes through GetData, so a missing column becomes "0" even for text
        // fields such as QuestName.
        this.StageID                    = GetData(_quest_result_table, "stage_id");
        this.QuestID                    = GetData(_quest_result_table, "quest_id");
        this.QuestType                  = GetData(_quest_result_table, "quest_type");
        this.QuestName                  = GetData(_quest_result_table, "quest_name");
        this.QuestDescription           = GetData(_quest_result_table, "quest_description");
        this.QuestStartAt               = GetData(_quest_result_table, "quest_start_at");
        this.QuestEndAt                 = GetData(_quest_result_table, "quest_end_at");
        this.QuestStamina               = GetData(_quest_result_table, "quest_stamina");
        this.QuestExp                   = GetData(_quest_result_table, "quest_exp");
        this.QuestLV                    = GetData(_quest_result_table, "quest_lv");
        this.QuestMapID                 = GetData(_quest_result_table, "quest_map_id");
        this.QuestClearRewardFlag       = GetData(_quest_result_table, "quest_clear_reward_flg");
        this.QuestBonusNeedCharacter    = GetData(_quest_result_table, "quest_bonus_need_character");
        this.QuestBonusDropSetID        = GetData(_quest_result_table, "quest_bonus_drop_set_id");
        this.QuestClearGetIngrediantSetID = GetData(_quest_result_table, "quest_clear_get_ingrediant_set_id");
        this.QuestBgmName               = GetData(_quest_result_table, "quest_bgm_name");
        this.QuestBossBgmName           = GetData(_quest_result_table, "quest_boss_bgm_name");
        this.QuestCampaign              = GetData(_quest_result_table, "quest_campaign");
        this.QuestWinCondition          = GetData(_quest_result_table, "quest_win_condition");
        this.QuestLoseCondition         = GetData(_quest_result_table, "quest_lose_condition");
        this.QuestCondition             = GetData(_quest_result_table, "quest_condition");
        this.QuestFieldSizeW            = GetData(_quest_result_table, "quest_size_width");
        this.QuestFieldSizeH            = GetData(_quest_result_table, "quest_size_height");
        this.QuestPlayerClearHistory    = GetData(_quest_result_table, "quest_player_clear_history");
        this.QuestTimeLimit             = GetData(_quest_result_table, "quest_time_limit");
    }

    //========================================
    /*!
    @brief 値がなかったら０を返す処理

    特定のキーに値がなかったときに０を返します

    @param  _data           テーブルデータ
    @param  _key            キー
    @return value or "0"    値ないなら０
    */
    //========================================
    private string GetData(Hashtable _data, string _key)
    {
        // Tests both conditions because a Hashtable can hold a key whose value is null, and the
        // indexer also returns null for an absent key; checking only one would still let ToString
        // throw.
        if( _data.ContainsKey(_key) && _data[_key] != null )
        {
            // For a stored int 120 this returns "120"; a stored string is returned as is.
            return _data[_key].ToString();
        }

        // Absent and null values both give "0", so callers cannot tell a missing column from one
        // that really holds 0.
        return "0";
    }

    //========================================
    /*! @brief クエストに必要なな値をクリア */
    //========================================
    public void ClearQuestData()
    {
        // The lists here get new instances instead of Clear, so code that kept the old list still
        // sees the previous quest's entries.
        QuestFloorList = new List<QuestFloor>();
        // Also resets quest state owned by QuestManager, so this method must be updated whenever
        // that state changes.
        QuestManager.questResultConditionList = new List<ApiStartQuest.QuestResultCondition>();
        QuestManager.fieldManager = null;
        QuestManager.characterAiList = new List<QuestModel.TransactionCharacterAi>();
        QuestManager.ManageID = string.Empty;
        // Put back to null, not to an empty list, matching its starting value.
        QuestFieldPartsList = null;
        QuestFieldPartsManager = null;
        IsMasterClient = 0;
        QuestCharacterCount = 0;
        QuestResultStatus = 0;
        QuestCharacterDataList = new List<CharacterData>();
        AdvanceRatioValue = 0;
        AdvanceRatioPercent = 0;
        EnemyAdvanceRatioValue = 0;
        CharacterTouchStatus = 0;
        // These two are cleared in place, unlike the lists above, so every holder of the same list
        // reference sees it empty.
        book_character_id.Clear();
        new_character_id.Clear();


        //テーブル初期化
        DBTransfer.dbManager.ClearTable("quest_floor_list");
        // Clears the tables through the static DBTransfer.dbManager, not QuestInMemoryDBManager;
        // the tables are listed by name, so a new quest table is cleared only if it is added here.
        DBTransfer.dbManager.ClearTable("quest_list");
        DBTransfer.dbManager.ClearTable("quest_character");
        DBTransfer.dbManager.ClearTable("quest_character_data");
        DBTransfer.dbManager.ClearTable("quest_player");
        DBTransfer.dbManager.ClearTable("quest_player_status");
        DBTransfer.dbManager.ClearTable("quest_status");
        DBTransfer.dbManager.ClearTable("quest_team");
        DBTransfer.dbManager.ClearTable("quest_team_data");
        DBTransfer.dbManager.ClearTable("quest_team_status");
        DBTransfer.dbManager.ClearTable("quest_transform_list");

        // The three tactics tables are emptied only when GamePlayMode is 1; in any other mode they
        // keep their rows across quests.
        if(GameManager.GamePlayMode == 1 )
        {
            DBTransfer.dbManager.ClearTable("quest_tactics");
            DBTransfer.dbManager.ClearTable("quest_tactics_change");
            DBTransfer.dbManager.ClearTable("quest_tactics_detail");
        }
    }
}
