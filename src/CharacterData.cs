/*
 * Holds one battle character's full state for a quest: identity, stats, movement, attack, AI,
 * skill and evolution values, and flags. SetQuestCharacterData fills the fields from a Hashtable
 * row, using IntParse and three JSON list helpers. SetCharacterDataToDB writes them back under the
 * same keys to the quest_character_data table. InitializeCharacterData resets the fields to
 * defaults. Search and contact ranges are divided by ten when loaded and multiplied by ten when
 * saved. Separate helpers flatten the start position, keep a short history of positions and scale
 * HP and ATK by a status-up.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// MonoBehaviour that carries the data. The nested static classes and the constants below give
/// names to the integer codes stored in its int fields.
/// </summary>
public class CharacterData : MonoBehaviour {
    /// <summary>
    /// Each nested class defines only the codes listed in it. An int field can still hold any other
    /// value loaded from a row, because nothing here checks it against these constants.
    /// </summary>
    public static class MOVE_TYPE { public const int NONE = 0; }   // CharacterMoveType の値
    public static class CHARACTER_STATUS_CLASS { public const int NONE = 0, INITIALIZE = 1, STANDBY = 2, READY = 3, START = 4, PLAY = 5, PAUSE = 6, STOP = 7, RESULT = 8, END = 9; }   // CharacterStatus の値（CharacterConst.STATUS_*）
    public static class CHARACTER_SELECT_STATUS { public const int NONE = 0, SELECT = 1, SELECT_ON_MOVE = 2; }  // CharacterSelectStatus の値
    public static class CONTROL_TYPE { public const int AI = 2; }                                               // CharacterControlType の値
    /// <summary>
    /// The movement components compare CharacterActionType against these values. STAY is 1, MOVE is
    /// 2 and ATTACK is 3.
    /// </summary>
    public static class CHARACTER_ACTION_TYPE { public const int NONE = 0, STAY = 1, MOVE = 2, ATTACK = 3; }     // CharacterActionType の値（ACTION_TYPE）
    public static class CHARACTER_ACTION_STATUS { public const int STOP = 2; }                                  // CharacterActionStatus の値
    public static class MOVE_STATUS { public const int NONE = 0, AI_POSITION_SEARCH = 1, MOVE = 2, REMOVE = 3; } // CharacterMoveStatus の値
    public static class ATTACK_STATUS { public const int NONE = 0, PLAY = 1; }                                  // CharacterAttackStatus の値
    public static class CONTACT_TARGET_TYPE { public const int NONE = 0; }                                      // ContactTargetType の値
    public static class CHARACTER_AI_STATUS { public const int ORIGIN = 0; }                                    // CharacterAIStatus の値
    /// <summary>
    /// Only NOT_SELECTED has a name here. The other values in the trailing comment are plain
    /// numbers in CharacterAISelectStatus.
    /// </summary>
    public static class AI_SELECT_STATUS { public const int NOT_SELECTED = 1; }                                 // CharacterAISelectStatus の値[1:選択中/2:選択済み]
    public static class ATTACK_CONTROL_TYPE { public const int ANY = 0, INTERRUPT = 1; }                         // CharacterAttackControlType の値
    /// <summary>
    /// IDLE is bound to the CharacterConst idle animation value, so it tracks that constant rather
    /// than holding its own number.
    /// </summary>
    public static class CHARACTER_ANIMATION_STATUS { public const int IDLE = CharacterConst.CHARACTER_ANIMATION_STATUS_IDLE_NONE_DAMAGE_LOOP; }
    // 移動コンポーネント（CharacterMovePoint/Positions/Homing）用の値
    public const int CONTROL_PC = CONTROL_TYPE.AI, Status_Wait = CHARACTER_STATUS_CLASS.STANDBY;
    /// <summary>
    /// Action_Wait and Action_Move are aliases of STAY and MOVE, so they equal 1 and 2.
    /// </summary>
    public const int Action_Wait = CHARACTER_ACTION_TYPE.STAY, Action_Move = CHARACTER_ACTION_TYPE.MOVE;
    /// <summary>
    /// Move_Wait equals MOVE_TYPE.NONE, which is 0. Move_Move and Move_Point both equal 1, so
    /// comparing a field with either constant gives the same result.
    /// </summary>
    public const int Move_Wait = MOVE_TYPE.NONE, Move_Move = 1, Move_Point = 1, Move_Vector = 2, Move_Move_Homing = 3;
    /// <summary>
    /// MOVE_NON and Move_Status_Wait are both 0. The Move_Status_* constants run from 0 (wait) to 5
    /// (end) in the order a move goes through.
    /// </summary>
    public const int MOVE_NON = MOVE_STATUS.NONE, Move_Status_Wait = 0, Move_Status_Start = 1, Move_Status_Progress = 2, Move_Status_Contact = 3, Move_Status_AttackWait = 4, Move_Status_End = 5;
    /// <summary>
    /// Codes for what a moving character has hit: 0 nothing, 1 another character, 2 a base.
    /// </summary>
    public const int Move_Hit_Status_Non = 0, Move_Hit_Status_Character = 1, Move_Hit_Status_Base = 2;
    /// <summary>
    /// Animation aliases taken directly from CharacterConst, so they stay equal to the idle and
    /// move loop values defined there.
    /// </summary>
    public const int Animation_WAIT = CharacterConst.CHARACTER_ANIMATION_STATUS_IDLE_NONE_DAMAGE_LOOP, Animation_MOVE = CharacterConst.CHARACTER_ANIMATION_STATUS_MOVE_LOOP;
    /// <summary>
    /// Assigned in SetQuestCharacterData. SetTargetGameObjectForQuest reads
    /// characterManager.questManager, so that load must run first.
    /// </summary>
    public CharacterManager characterManager;      // キャラクター共通情報

    //*** 共通 ***//
    [HideInInspector] public float CharacterElapsedTime = 0f;
    /// <summary>
    /// Loaded from character_control_type and saved back under the same key.
    /// InitializeCharacterData resets it to 0.
    /// </summary>
    [HideInInspector] public int CharacterControlType = 0;              // キャラクター操作種類[0:Player/1:Observer/2:Cpu]
    [HideInInspector] public int CharacterSelectStatus = 0;             // キャラクター選択状態[0:未選択/1:選択]
    /// <summary>
    /// Held as a string, not a number. It defaults to "0" and is copied from the row with
    /// ToString().
    /// </summary>
    [HideInInspector] public string PhotonID = "0";                     // PhotonID(内部ID)
    [HideInInspector] public int PlayerNo = 0;                          // プレイヤーNo[0:指定/1:プレイヤー1/2:プレイヤー2]
    [HideInInspector] public int InvokeNo = 0;                          // 召喚No[0:指定/1:召喚1/2:召喚2/3:召喚3/4:召喚4/5:召喚4]
    [HideInInspector] public string TeamID = "0";                       // team_template からのID
    /// <summary>
    /// SetQuestCharacterData forces team_type to "0" in the incoming row before reading it, so
    /// after a load this is always 0.
    /// </summary>
    [HideInInspector] public int TeamType = 0;                          // チームタイプ[0:player/1:enemy]
    [HideInInspector] public string PlayerID = "0";                     // ユーザーID
    [HideInInspector] public int PlayerType = 0;                        // player タイプ[0:player/1:cpu/2:ai]
    [HideInInspector] public string DeckID = "0";                       // deck からのID
    [HideInInspector] public int DeckNo = 0;                            // Deck Type [0:指定/1:Deck1/2:Deck2]
    [HideInInspector] public int DeckOrder = 0;                         // デッキ配置順(最大5)
    [HideInInspector] public string PositionTemplateID = "0";           // positiontemplate からのID
    [HideInInspector] public string PlayerCharacterID = "0";            // plr_chara_detail からのID
    [HideInInspector] public string CharacterID = "0";                  // ユニット character からのID
    /// <summary>
    /// This field is not hidden, so it shows in the inspector. It is reset to an empty string, not
    /// "0".
    /// </summary>
    public string CharacterName = string.Empty;                         // 名前
    [HideInInspector] public string CharacterDescription = string.Empty;// 説明
    [HideInInspector] public int CharacterAttribute = 0;                // 属性[1:火/2:水/3:地/4:風]
    [HideInInspector] public int CharacterAttributeGroup = 0;           // 属性グループ[1:A/2:B/3:C/4:D]
    [HideInInspector] public int CharacterAttributeRank = 0;            // 属性ランク[1:S/2:A/3:B]
    [HideInInspector] public int CharacterRarity = 0;                   // レアリティ[1～10:★1～10]
    [HideInInspector] public int CharacterMaxLV = 0;                    // 基本MAXLV
    [HideInInspector] public int CharacterLV = 0;                       // LV
    [HideInInspector] public int CharacterLvExp = 0;                    // 現在レベルの取得経験値
    [HideInInspector] public int CharacterNextLvExp = 0;                // 次のレベルまで当付き経験値
    [HideInInspector] public int CharacterEXP = 0;                      // EXP
    [HideInInspector] public int CharacterHP = 0;                       // HP
    [HideInInspector] public int CharacterATK = 0;                      // ATK
    [HideInInspector] public int CharacterCost = 0;                     // COST
    [HideInInspector] public int CharacterSkillLv = 0;                  // SkillLv
    /// <summary>
    /// Kept in world units. The row holds ten times this value: a stored 25 loads as 2.5. In TOWER
    /// mode it is forced to 0 whatever the row says.
    /// </summary>
    [HideInInspector] public float CharacterSearchRange = 0f;           // SERARCH　RANGE
    [HideInInspector] public float CharacterSearchAngle = 0f;           // SERARCH　ANGLE
    /// <summary>
    /// Also a tenth of the stored value: a row value of 15 gives 1.5. Unlike the search range it is
    /// parsed with float.Parse, so a fractional row value such as 15.5 is accepted.
    /// </summary>
    [HideInInspector] public float CharacterContactRange = 0f;          // CONTACT　RANGE
    [HideInInspector] public float CharacterContactAngle = 0f;          // CONTACT　ANGLE
    [HideInInspector] public int CharacterAtkRangeType = 0;             // Attack RangeType [0:all/1:ater]
    /// <summary>
    /// Each point adds 10 to CurrentHP and CurrentMaxHP when a row is loaded.
    /// </summary>
    [HideInInspector] public int CharacterHpAdition = 0;                // HP　Adition
    /// <summary>
    /// Each point adds 5 to CurrentATK and CurrentMaxATK when a row is loaded.
    /// </summary>
    [HideInInspector] public int CharacterAtkAdition = 0;               // ATK　Adition
    [HideInInspector] public int CharacterSpeed = 0;                    // Speed　[速度]
    [HideInInspector] public int CharacterAttackControlType = 0;        // 攻撃コントロールタイプ[0:Type1/1:Type2/2:Type3/3:Type4/4:Human]
    [HideInInspector] public int CharacterQuestPoint = 0;               // クエストポイント
    [HideInInspector] public int CharacterAISelectStatus = 0;           // AI選択状態
    /// <summary>
    /// Set on load to CharacterHP + CharacterHpAdition * 10. For example, HP 1000 with an addition
    /// of 3 gives 1030. It is saved under current_hp, but the load does not read that key back.
    /// </summary>
    public int CurrentHP = 0;                                           // 現在HP
    /// <summary>
    /// SetCharacterBaseStatusUp scales this value and then copies it into CurrentHP.
    /// </summary>
    public int CurrentMaxHP = 0;                                        // 現在MaxHP
    /// <summary>
    /// Set on load to CharacterATK + CharacterAtkAdition * 5. It is saved under current_atk, but a
    /// load recomputes it instead of reading that key.
    /// </summary>
    public int CurrentATK = 0;                                          // 現在ATK
    public int CurrentMaxATK = 0;                                       // 現在MaxATK
    /// <summary>
    /// Only SetCharacterBaseStatusUp computes this value. The load does not set it, and
    /// InitializeCharacterData sets it to 0.
    /// </summary>
    public float CharacterBasicDamage = 0f;                             // 基礎ダメージ（MaxATK/10）
    [HideInInspector] public int CharacterStatus = 0;                   // キャラクター状態[0:Standby/1:OnMove/2:OnAttack/3:Stop/4:Dead/5:Victory]
    [HideInInspector] public int CharacterActionType = 0;               // キャラクター行動種別[0:移動/1:攻撃]
    [HideInInspector] public int CharacterActionStatus = 0;             // キャラクター行動状態[0:未実行/1:対象確定/2:実行完了]
    [HideInInspector] public int CharacterEvolutionStatus = 0;          // キャラクター進化状態[0:Not/1:Evolutionable/2:Reservation/3:Evoluted/4:Clone]

    [HideInInspector] public int CharacterMoveType = 0;                 // 移動タイプ[0:戻り/1:ノーマル移動/2:強制移動]
    [HideInInspector] public int CharacterMoveStatus = 0;               // 移動状態[0:探索前/1:移動ポイント確定/2:移動完了]
    [HideInInspector] public int CharacterAttackStatus = 0;             // 攻撃状態[0:探索前/1:攻撃対象確定/2:攻撃完了]
    [HideInInspector] public int CharacterMoveTargetType = 0;           // 移動対象のキャラクタータイプ[0:味方キャラクター/1:敵キャラクター/2:基地]
    [HideInInspector] public int ContactTargetType = 0;                 // 遭遇対象のキャラクタータイプ[0:味方キャラクター/1:敵キャラクター/2:基地]
    [HideInInspector] public int CharacterAIType = 0;                   // キャラクターのAIType[0:Player/1:Obserber/2:CPU/3:Friend]
    [HideInInspector] public int CharacterAIStatus = 0;                 // キャラクターのAIStatus[0:待機/1:移動/2:攻撃]
    [HideInInspector] public int ActiveSkillCount = 0;                  // スキル発動回数
    [HideInInspector] public int ActiveSkillDefeatedCount = 0;          // アクティブスキル箇所討伐数
    [HideInInspector] public int AttackBehindCount = 0;                 // 背後攻撃カウント

    [HideInInspector] public float EvolutionElapsedTime = 0;            // 進化経過時間
    [HideInInspector] public float EvolutionCoolTime = 0;               // 進化クールタイム
    /// <summary>
    /// The boolean flags from here on are stored in the row as integers and converted with
    /// Utils.IntToBool on load and Utils.BoolToInt on save.
    /// </summary>
    [HideInInspector] public bool HostFlag = false;                     // ホスト用単体フラグ
    [HideInInspector] public bool LeaderFlag = false;                   // リーダー用単体フラグ
    [HideInInspector] public bool SelfFlag = false;                     // 自身用単体フラグ(自身=プレイヤー1)
    [HideInInspector] public bool AllyFlag = false;                     // 味方用単体フラグ
    [HideInInspector] public bool SelectFlag = false;                   // 選択状態フラグ
    [HideInInspector] public bool InvokeFlag = false;                   // 召喚フラグ
    [HideInInspector] public bool CloneFlag = false;                    // クローンフラグ
    [HideInInspector] public bool EvolutionCoolTimeFlag = false;        // 進化クールタイムフラグ
    /// <summary>
    /// Left visible in the inspector, unlike the other flags.
    /// </summary>
    public bool EvolutionReservedFlag = false;                          // 進化予約フラグ
    [HideInInspector] public bool EvolutedCharacterFlag = false;        // 進化元キャラクターフラグ
    /// <summary>
    /// Neither SetQuestCharacterData nor SetCharacterDataToDB touches this flag, so its value is
    /// never written to the row.
    /// </summary>
    [HideInInspector] public bool OnEvolutionFlag = false;              // 進化実行中フラグ
    /// <summary>
    /// Reset by InitializeCharacterData but not stored in the row.
    /// </summary>
    [HideInInspector] public bool Hp0Flag = false;                      // Hp0到達フラグ
    /// <summary>
    /// Filled from the row's id key and written back as the id of the saved row.
    /// InitializeCharacterData does not clear it.
    /// </summary>
    [HideInInspector] public string Id = string.Empty;                  // ゲーム内部ID

    //*** 移動 ***//
    [HideInInspector] public bool AttackFlag = false;                   // 攻撃実行中フラグ
    /// <summary>
    /// Runtime-only attack state. It is neither loaded nor saved here.
    /// </summary>
    [HideInInspector] public float CurrentAttackTimeSpan = 0f;          // 現在の攻撃間隔
    /// <summary>
    /// Object reference to the move target, resolved from CharacterMoveTargetID by
    /// SetTargetGameObjectForQuest. Only the ID is stored in the row.
    /// </summary>
    public GameObject CharacterMoveTarget;                              // 移動対象
    /// <summary>
    /// Resolved the same way from contact_target_id. The object reference itself is not saved.
    /// </summary>
    [HideInInspector] public GameObject ContactTarget;                  // 遭遇対象
    [HideInInspector] public int EvolutionInformationID = 0;            // 進化対象ID
    [HideInInspector] public BaseManager AiAttackBaseTarget;            // Ai攻撃基地対象
    [HideInInspector] public CharacterManager AiAttackTarget;           // Ai攻撃対象
    [HideInInspector] public GameObject CharacterEvolutionTarget;       // 進化対象(進化時間を加算するキャラクター)
    /// <summary>
    /// Both InitializeCharacterData and SetQuestCharacterData copy CharacterSpeed into this field
    /// as their last step.
    /// </summary>
    [HideInInspector] public int CurrentSpeed = 0;                      // 現在のスピード
    [HideInInspector] public float CharacterAttackTimeSpan = 0f;        // 攻撃間隔

    // 入手情報関連
    [HideInInspector] public bool isEvolution = false;                  // 交換での進化入手
    [HideInInspector] public bool isBoss = false;                       // ボスキャラ入手

    [HideInInspector] public string CharacterSeriesID = "0";            // 作品ID
    [HideInInspector] public string CharacterAttackHitEffectID = "0";   // 攻撃Hitエフェクトタイプ
    /// <summary>
    /// SetCharacterFirstPosition zeroes y before storing it. SetQuestCharacterData assigns the
    /// parsed row value directly, so y stays as stored.
    /// </summary>
    [HideInInspector] public Vector3 CharacterFirstPosition = Vector3.zero; // 初期配置値
    /// <summary>
    /// Saved as a JSON array by MiniJSON and read back through SetSearchList.
    /// </summary>
    [HideInInspector] public List<string> CharacterSearchList = new List<string>();        // SeathCharacter
    [HideInInspector] public List<string> CharacterContactList = new List<string>();       // ContactCharacter
    /// <summary>
    /// Saved as a JSON array and read back through SetEvolutedCharacterList.
    /// </summary>
    [HideInInspector] public List<string> EvolutedCharacterList = new List<string>();      // Evoluted_character_list
    [HideInInspector] public string CharacterAccessoryId = "0";                 // accessory_information からのID
    /// <summary>
    /// Set to 1 on both load and initialize. It is not stored in the row.
    /// </summary>
    [HideInInspector] public float AccessoryCoefficient = 1f;         // アクセサリ係数
    [HideInInspector] public string CharacterStartedAt = string.Empty;                     // 開始時刻
    [HideInInspector] public string CharacterStoppedAt = string.Empty;                     // 中断時刻
    [HideInInspector] public string CharacterEndedAt = string.Empty;                       // 終了時刻

    /// <summary>
    /// Starts at 1, the idle code in the trailing comment. InitializeCharacterData restores this
    /// default.
    /// </summary>
    [HideInInspector] public int CharacterAnimationStatus = 1;                             // キャラクター動作状態[0:Run/1:Idle/2:Attack 3:Down/4:Down/5:Hp0]
    [HideInInspector] public int CharacterNewAnimationStatus = 1;                          // 移動用状態保存変数
    [HideInInspector] public Vector3 CharacterPosition = Vector3.zero;                     // キャラクター位置
    [HideInInspector] public Vector3 CharacterRotation = Vector3.zero;                     // キャラクター方向
    [HideInInspector] public Vector3 CharacterScale = Vector3.one;                         // キャラクタースケール
    [HideInInspector] public Vector3 CharacterMovePointer = Vector3.zero;                  // 移動ポインター
    [HideInInspector] public Vector3 CharacterNewMovePointer = Vector3.zero;               // 移動ポインター（新）
    /// <summary>
    /// Saved with Utils.ListVector3ToString and read back with Utils.StringToListVector3.
    /// </summary>
    [HideInInspector] public List<Vector3> CharacterMovePositions = new List<Vector3>();   // 移動用ポインタ群
    /// <summary>
    /// Reset to a new empty list by InitializeCharacterData. It is not saved to the row.
    /// </summary>
    [HideInInspector] public List<Vector3> CharacterAvoidanceRoute = new List<Vector3>();  // 回避用ポインタ群
    [HideInInspector] public string CharacterMoveTargetID = "0";                           // 移動対象ID
    [HideInInspector] public string ContactTargetID = "0";                                 // 遭遇対象ID
    [HideInInspector] public string CharacterChangeAiID = "0";                             // ChangeAiID

    /// <summary>
    /// Created with the component, so it is never null at start. Neither reset nor load replaces
    /// this instance.
    /// </summary>
    [HideInInspector] public CharacterActiveSkill characterActiveSkill = new CharacterActiveSkill(); // アクティブスキル
    [HideInInspector] public string CharacterActiveSkillID = "0";       // ActiveSkill のID
    [HideInInspector] public string CharacterPassiveSkillID = "0";      // PassiveSkill のID
    /// <summary>
    /// InitializeCharacterData sets these three skill factors to 1, while SetQuestCharacterData
    /// sets them to 100. None of them is saved.
    /// </summary>
    [HideInInspector] public float ActiveSkillAtkUp = 1;                // ActiveSKill 効果ATK上昇
    [HideInInspector] public float ActiveSkillDamageUp = 1;             //  ActiveSKill 効果被ダメージ上昇
    [HideInInspector] public float ActiveSkillSpeedUp = 1;              // ActiveSKill 効果スピード係数

    // 進化用
    [HideInInspector] public string EvolutionBaseCharacterID = "0";     // 母体とするキャラクターのID
    [HideInInspector] public string EvolutionMaterialCharacterID = "0"; // 材料とするキャラクターのID
    /// <summary>
    /// Starts true from the field initializer. InitializeCharacterData sets it to false, and a load
    /// takes it from active_flag.
    /// </summary>
    [HideInInspector] public bool ActiveFlag = true;                    // 進化可能フラグ
    /// <summary>
    /// Same pattern: true at creation, false after InitializeCharacterData, and read from
    /// subsistence_flag on load.
    /// </summary>
    [HideInInspector] public bool SubsistenceFlag = true;               // 進化素材存続フラグ
    /// <summary>
    /// InitializeCharacterData sets this to true rather than false. It is neither loaded nor saved.
    /// </summary>
    [HideInInspector] public bool ControlFlag = true;                   // 進化対象操作フラグ

    /// <summary>
    /// Constructed here but not started by any method in this class.
    /// </summary>
    [HideInInspector] public Stopwatch CharacterTimer = new Stopwatch();     // CharacterTimer


    private Hashtable src_data = new Hashtable();           // データベースより取得したキャラクター情報

    // 召喚元
    [HideInInspector] public string InvokeEffectID = string.Empty;      // 召喚エフェクトタイプ

    /// <summary>
    /// Visible in the inspector. Neither lock-on ID is loaded or saved here.
    /// </summary>
    public string CharacterLockOnTargetID = string.Empty;                        // ロックオン対象
    public string CharacterLockOnBaseTargetID = string.Empty;                    // ロックオン基地対象

    /// <summary>
    /// Filled by SetCharacterMoveHistoryList, which skips duplicates and trims the list back to ten
    /// entries.
    /// </summary>
    [HideInInspector] public List<Vector3> CharacterMoveHistoryList = new List<Vector3>();  // 移動履歴リスト(Ai用)

    // 移動用
    [HideInInspector] public string OnMoveContactCharacterID = string.Empty;                // エネミー!!
    [HideInInspector] public string CharacterOnMoveLockOnTargetID = string.Empty;           // ロックオン対象(移動中)
    [HideInInspector] public List<string> CharacterOnMoveLockOnTargetIDList = new List<string>(); // ロックオン対象リスト(移動中)

    /// <summary>
    /// Runtime-only list. It is not part of the saved row.
    /// </summary>
    [HideInInspector] public List<CharacterDropData> characterDropData = new List<CharacterDropData>();   // アイテムドロップリスト
    /// <summary>
    /// Runtime-only list of base IDs. It is not saved.
    /// </summary>
    [HideInInspector] public List<string> BaseContactList = new List<string>();                           // 遭遇中の基地Idリスト
    [HideInInspector] public BaseManager BaseContactTarget = new BaseManager();                               // 遭遇対象基地

    // ランダム初期配置用
    public void SetCharacterFirstPosition(Vector3 _first_position) {
        // Vector3 is a struct, so zeroing y here changes only the local copy, not the caller's
        // vector. The stored start position always lies on y = 0.
        _first_position.y = 0f;
        this.CharacterFirstPosition = _first_position;
    }

    /// <summary>
    /// Restores the defaults listed in the field declarations. The lists get new empty instances,
    /// so any list a caller already holds keeps its old contents. Id, characterManager, the
    /// GameObject targets and the history list are not reset.
    /// </summary>
    public void InitializeCharacterData() {
        this.CharacterElapsedTime = 0f;
        this.CharacterControlType = 0;
        this.CharacterSelectStatus = 0;
        this.PhotonID = "0";
        this.PlayerNo = 0;
        this.InvokeNo = 0;
        this.TeamID = "0";
        this.TeamType = 0;
        this.PlayerID = "0";
        this.PlayerType = 0;
        this.DeckID = "0";
        this.DeckNo = 0;
        this.DeckOrder = 0;
        this.PositionTemplateID = "0";
        this.PlayerCharacterID = "0";
        this.CharacterID = "0";
        this.CharacterName = string.Empty;
        this.CharacterDescription = string.Empty;
        this.CharacterAttribute = 0;
        this.CharacterAttributeGroup = 0;
        this.CharacterAttributeRank = 0;
        this.CharacterRarity = 0;
        this.CharacterMaxLV = 0;
        this.CharacterLV = 0;
        this.CharacterLvExp = 0;
        this.CharacterNextLvExp = 0;
        this.CharacterEXP = 0;
        this.CharacterHP = 0;
        this.CharacterATK = 0;
        this.CharacterCost = 0;
        this.CharacterSkillLv = 0;
        this.CharacterSeriesID = "0";
        this.CharacterSpeed = 0;
        this.CharacterAttackControlType = 0;
        this.CharacterActiveSkillID = "0";
        this.CharacterPassiveSkillID = "0";
        this.CharacterAttackHitEffectID = "0";
        this.CharacterSearchRange = 0;
        this.CharacterSearchAngle = 0;
        this.CharacterContactRange = 0;
        this.CharacterContactAngle = 0;
        this.CharacterAtkRangeType = 0;
        this.CharacterHpAdition = 0;
        this.CharacterAtkAdition = 0;
        this.CharacterFirstPosition = Vector3.zero;
        this.CharacterQuestPoint = 0;
        this.CharacterSearchList = new List<string>();
        this.CharacterContactList = new List<string>();
        this.EvolutedCharacterList = new List<string>();
        this.CharacterAccessoryId = "0";
        this.AccessoryCoefficient = 1f;
        this.CurrentHP = 0;
        this.CurrentMaxHP = 0;
        this.CurrentATK = 0;
        this.CurrentMaxATK = 0;
        this.CharacterBasicDamage = 0;
        this.CharacterStartedAt = string.Empty;
        this.CharacterStoppedAt = string.Empty;
        this.CharacterEndedAt = string.Empty;
        this.CharacterStatus = 0;
        this.CharacterActionType = 0;
        this.CharacterActionStatus = 0;
        this.CharacterAnimationStatus = 1;
        this.CharacterNewAnimationStatus = 1;
        this.CharacterEvolutionStatus = 0;
        this.CharacterPosition = Vector3.zero;
        this.CharacterRotation = Vector3.zero;
        this.CharacterScale = Vector3.one;
        this.CharacterMoveType = 0;
        this.CharacterMoveStatus = 0;
        this.CharacterMovePointer = Vector3.zero;
        this.CharacterNewMovePointer = Vector3.zero;
        this.CharacterAttackStatus = 0;
        this.CharacterMovePositions = new List<Vector3>();
        this.CharacterAvoidanceRoute = new List<Vector3>();
        this.CharacterMoveTargetType = 0;
        this.CharacterMoveTargetID = "0";
        this.ContactTargetType = 0;
        this.ContactTargetID = "0";
        this.CharacterChangeAiID = "0";
        this.CharacterAIType = 0;
        this.CharacterAIStatus = 0;
        this.ActiveSkillAtkUp = 1f;
        this.ActiveSkillDamageUp = 1f;
        this.ActiveSkillSpeedUp = 1f;
        this.ActiveSkillCount = 0;
        this.ActiveSkillDefeatedCount = 0;
        this.AttackBehindCount = 0;
        this.EvolutionBaseCharacterID = "0";
        this.EvolutionMaterialCharacterID = "0";
        this.EvolutionElapsedTime = 0f;
        this.HostFlag = false;
        this.LeaderFlag = false;
        this.SelfFlag = false;
        this.AllyFlag = false;
        this.SelectFlag = false;
        // These two flags start true at creation but become false here, so a reset object differs
        // from a newly added component.
        this.ActiveFlag = false;
        this.SubsistenceFlag = false;
        this.InvokeFlag = false;
        this.CloneFlag = false;
        this.EvolutionCoolTimeFlag = false;
        this.EvolutionReservedFlag = false;
        this.EvolutedCharacterFlag = false;
        // ControlFlag is the only flag this reset sets to true.
        this.ControlFlag = true;
        this.Hp0Flag = false;
        // CharacterSpeed was set to 0 earlier in this method, so CurrentSpeed always ends at 0
        // here.
        this.CurrentSpeed = CharacterSpeed;
    }

    /// <summary>
    /// Copies one row into the fields and keeps the manager reference. Every key read with
    /// ToString() or a (string) cast must be present, because a null value throws there. Keys read
    /// through IntParse give 0 when missing, and Convert.ToSingle on null gives 0. The current HP
    /// and ATK are derived from base values plus additions rather than read from the row.
    /// </summary>
    public void SetQuestCharacterData( CharacterManager _character_manager, Hashtable _data ) {
        this.characterManager = _character_manager;
        _data["team_type"] = "0";   // チームタイプを固定
        this.Id = _data[ "id" ].ToString();
        this.CharacterElapsedTime = Convert.ToSingle(_data["character_elapsed_time"]);
        this.CharacterControlType = IntParse(_data["character_control_type"]);
        this.CharacterSelectStatus = IntParse(_data["character_select_status"]);
        this.PhotonID = _data["photon_id"].ToString();
        this.PlayerNo = IntParse(_data["player_no"]);
        this.InvokeNo = IntParse(_data["invoke_no"]);
        this.TeamID = _data["team_id"].ToString();
        this.TeamType = IntParse(_data["team_type"]);
        this.PlayerID = _data["player_id"].ToString();
        this.PlayerType = IntParse(_data["player_type"]);
        this.DeckID = _data["deck_id"].ToString();
        this.DeckNo = IntParse(_data["deck_no"]);
        this.DeckOrder = IntParse(_data["deck_order"]);
        this.PositionTemplateID = _data["position_template_id"].ToString();
        this.PlayerCharacterID = _data["player_character_id"].ToString();
        this.CharacterID = _data["character_id"].ToString();
        this.CharacterName = (_data["character_name"].ToString());
        this.CharacterDescription = (_data["character_description"].ToString());
        this.CharacterAttribute = IntParse(_data["character_attribute"]);
        this.CharacterAttributeGroup = IntParse(_data["character_attribute_group"]);
        this.CharacterAttributeRank = IntParse(_data["character_attribute_rank"]);
        this.CharacterRarity = IntParse(_data["character_rarity"]);
        this.CharacterMaxLV = IntParse(_data["character_max_lv"]);
        this.CharacterLV = IntParse(_data["character_lv"]);
        this.CharacterLvExp = IntParse(_data["character_lv_exp"]);
        this.CharacterNextLvExp = IntParse(_data["character_next_lv_exp"]);
        this.CharacterEXP = IntParse(_data["character_exp"]);
        this.CharacterHP = IntParse(_data["character_hp"]);
        this.CharacterATK = IntParse(_data["character_atk"]);
        this.CharacterCost = IntParse(_data["character_cost"]);
        this.CharacterSkillLv = IntParse(_data["character_skill_lv"]);
        this.CharacterSeriesID = _data["character_series_id"].ToString();
        // The row value is parsed as an integer and divided by ten: 25 becomes 2.5. A fractional
        // value such as "25.5" makes int.Parse throw.
        this.CharacterSearchRange = IntParse(_data["character_search_range"].ToString()) / 10f;
        // In TOWER mode the parsed range is overwritten with 0, so the stored value has no effect
        // in that mode.
        if( GameManager.GamePlayMode == GameMode.TOWER ) {  // 感知距離0固定
            this.CharacterSearchRange = 0f;
        }
        this.CharacterSearchAngle = IntParse(_data["character_search_angle"]);
        // float.Parse uses the current culture, so the decimal separator in the row has to match
        // that culture.
        this.CharacterContactRange = float.Parse(_data["character_contact_range"].ToString()) / 10f;
        this.CharacterContactAngle = IntParse(_data["character_contact_angle"]);
        this.CharacterAtkRangeType = IntParse(_data["character_atk_range_type"]);
        this.CharacterHpAdition = IntParse(_data["character_hp_addition"]);
        this.CharacterAtkAdition = IntParse(_data["character_atk_addition"]);
        this.CharacterSpeed = IntParse(_data["character_speed"]);
        this.CharacterAttackControlType = IntParse(_data["character_attack_control_type"]);
        this.CharacterActiveSkillID = _data["character_active_skill_id"].ToString();
        this.CharacterPassiveSkillID = _data["character_passive_skill_id"].ToString();
        this.CharacterAttackHitEffectID = _data["character_attack_hit_effect_id"].ToString();
        // The (string) cast throws InvalidCastException if the value is not a string. The same
        // applies to every position and pointer key below.
        this.CharacterFirstPosition = Utils.StringToVector3((string)_data["character_first_position"]);
        this.CharacterQuestPoint = IntParse(_data["character_quest_point"]);
        // The three list keys go through helpers that treat the exact text "[]" as an empty list
        // and pass anything else to MiniJSON.
        this.CharacterSearchList = SetSearchList(_data["character_search_list"].ToString());
        this.CharacterContactList = SetContactList(_data["character_contact_list"].ToString());
        this.EvolutedCharacterList = SetEvolutedCharacterList(_data["evoluted_character_list"].ToString());
        this.CharacterAccessoryId = _data["character_accessory_id"].ToString();
        // Current and max HP start equal. For example, with character_hp 800 and an addition of 2,
        // both become 820.
        this.CurrentHP = CharacterHP + (CharacterHpAdition * 10);
        this.CurrentMaxHP = CharacterHP + (CharacterHpAdition * 10);
        // For example, ATK 200 with an addition of 4 gives 220 for both CurrentATK and
        // CurrentMaxATK.
        this.CurrentATK = CharacterATK + (CharacterAtkAdition * 5);
        this.CurrentMaxATK = CharacterATK + (CharacterAtkAdition * 5);
        this.AccessoryCoefficient = 1f;
        this.CharacterStartedAt = _data["character_started_at"].ToString();
        this.CharacterStoppedAt = _data["character_stopped_at"].ToString();
        this.CharacterEndedAt = _data["character_ended_at"].ToString();
        this.CharacterStatus = IntParse(_data["character_status"]);
        this.CharacterActionType = IntParse(_data["character_action_type"]);
        this.CharacterActionStatus = IntParse(_data["character_action_status"]);
        this.CharacterAnimationStatus = IntParse(_data["character_animation_status"]);
        this.CharacterNewAnimationStatus = IntParse(_data["character_new_animation_status"]);
        this.CharacterEvolutionStatus = IntParse(_data["character_evolution_status"]);
        this.CharacterPosition = Utils.StringToVector3((string)_data["character_position"]);
        this.CharacterRotation = Utils.StringToVector3((string)_data["character_rotation"]);
        this.CharacterScale = Utils.StringToVector3((string)_data["character_scale"]);
        this.CharacterMoveType = IntParse(_data["character_move_type"]);
        this.CharacterMoveStatus = IntParse(_data["character_move_status"]);
        this.CharacterMovePointer = Utils.StringToVector3((string)_data["character_move_pointer"]);
        this.CharacterNewMovePointer = Utils.StringToVector3((string)_data["character_new_move_pointer"]);
        this.CharacterMovePositions = Utils.StringToListVector3((string)_data["character_move_positions"]);
        this.CharacterMoveTargetType = IntParse(_data["character_move_target_type"]);
        this.CharacterMoveTargetID = _data["character_move_target_id"].ToString();
        this.CharacterAttackStatus = IntParse(_data["character_attack_status"]);
        this.ContactTargetType = IntParse(_data["contact_target_type"]);
        this.ContactTargetID = _data["contact_target_id"].ToString();
        this.CharacterChangeAiID = _data["character_change_ai_id"].ToString();
        this.CharacterAIType = IntParse(_data["character_ai_type"]);
        this.CharacterAIStatus = IntParse(_data["character_ai_status"]);
        // All three skill factors are set to 100 here, not 1 as in InitializeCharacterData. No row
        // value is read for them.
        this.ActiveSkillAtkUp = 100f;
        this.ActiveSkillDamageUp = 100f;
        this.ActiveSkillSpeedUp = 100f;
        this.EvolutionBaseCharacterID = _data["evolution_base_character_id"].ToString();
        this.EvolutionMaterialCharacterID = _data["evolution_material_character_id"].ToString();
        this.EvolutionElapsedTime = Convert.ToSingle(_data["evolution_elapsed_time"]);
        // IntParse turns the stored 0/1 into an int, and Utils.IntToBool converts it to a flag. A
        // missing flag key loads as IntToBool(0).
        this.HostFlag = Utils.IntToBool(IntParse(_data["host_flag"]));
        this.LeaderFlag = Utils.IntToBool(IntParse(_data["leader_flag"]));
        this.SelfFlag = Utils.IntToBool(IntParse(_data["self_flag"]));
        this.AllyFlag = Utils.IntToBool(IntParse(_data["ally_flag"]));
        this.SelectFlag = Utils.IntToBool(IntParse(_data["select_flag"]));
        this.ActiveFlag = Utils.IntToBool(IntParse(_data["active_flag"]));
        this.SubsistenceFlag = Utils.IntToBool(IntParse(_data["subsistence_flag"]));
        this.InvokeFlag = Utils.IntToBool(IntParse(_data["invoke_flag"]));
        this.CloneFlag = Utils.IntToBool(IntParse(_data["clone_flag"]));
        this.EvolutionCoolTimeFlag = Utils.IntToBool(IntParse(_data["evolution_cool_time_flag"]));
        this.EvolutionReservedFlag = Utils.IntToBool(IntParse(_data["evolution_reserved_flag"]));
        this.EvolutedCharacterFlag = Utils.IntToBool(IntParse(_data["evoluted_character_flag"]));
        // Runs after CharacterSpeed has been assigned, so CurrentSpeed starts at the loaded speed.
        this.CurrentSpeed = CharacterSpeed;
    }

    /// <summary>
    /// Returns 0 for null. Otherwise it parses the value's ToString() as an integer, so an empty
    /// string or a decimal such as "2.5" throws FormatException.
    /// </summary>
    public int IntParse( object _data ) {
        if( _data == null ) {
            return 0;
        }
        return int.Parse( _data.ToString() );
    }

    // DB保存用
    public void SetCharacterDataToDB( bool _insert_flag = false ) {
        Hashtable _data = new Hashtable();
        _data[ "id" ] = Id;
        _data[ "character_elapsed_time" ] = CharacterElapsedTime;
        _data[ "character_control_type" ] = CharacterControlType;
        _data[ "character_select_status" ] = CharacterSelectStatus;
        _data[ "photon_id" ] = PhotonID;
        _data[ "player_no" ] = PlayerNo;
        _data[ "invoke_no" ] = InvokeNo;
        _data[ "team_id" ] = TeamID;
        _data[ "team_type" ] = TeamType;
        _data[ "player_id" ] = PlayerID;
        _data[ "player_type" ] = PlayerType;
        _data[ "deck_id" ] = DeckID;
        _data[ "deck_no" ] = DeckNo;
        _data[ "deck_order" ] = DeckOrder;
        _data[ "position_template_id" ] = PositionTemplateID;
        _data[ "player_character_id" ] = PlayerCharacterID;
        _data[ "character_id" ] = CharacterID;
        _data[ "character_name" ] = CharacterName;
        _data[ "character_description" ] = CharacterDescription;
        _data[ "character_attribute" ] = CharacterAttribute;
        _data[ "character_attribute_group" ] = CharacterAttributeGroup;
        _data[ "character_attribute_rank" ] = CharacterAttributeRank;
        _data[ "character_rarity" ] = CharacterRarity;
        _data[ "character_max_lv" ] = CharacterMaxLV;
        _data[ "character_lv" ] = CharacterLV;
        _data[ "character_lv_exp" ] = CharacterLvExp;
        _data[ "character_next_lv_exp" ] = CharacterNextLvExp;
        _data[ "character_exp" ] = CharacterEXP;
        _data[ "character_hp" ] = CharacterHP;
        _data[ "character_atk" ] = CharacterATK;
        _data[ "character_cost" ] = CharacterCost;
        _data[ "character_skill_lv" ] = CharacterSkillLv;
        _data[ "character_series_id" ] = CharacterSeriesID;
        // Reverses the division by ten from the load: 2.5 is stored as 25. The stored value is a
        // float, not an int.
        _data[ "character_search_range" ] = CharacterSearchRange * 10f;
        _data[ "character_search_angle" ] = CharacterSearchAngle;
        // Also multiplied by ten, mirroring the load: 1.55 becomes 15.5.
        _data[ "character_contact_range" ] = CharacterContactRange * 10f;
        _data[ "character_contact_angle" ] = CharacterContactAngle;
        _data[ "character_atk_range_type" ] = CharacterAtkRangeType;
        _data[ "character_hp_addition" ] = CharacterHpAdition;
        _data[ "character_atk_addition" ] = CharacterAtkAdition;
        _data[ "character_speed" ] = CharacterSpeed;
        _data[ "character_attack_control_type" ] = CharacterAttackControlType;
        _data[ "character_active_skill_id" ] = CharacterActiveSkillID;
        _data[ "character_passive_skill_id" ] = CharacterPassiveSkillID;
        _data[ "character_attack_hit_effect_id" ] = CharacterAttackHitEffectID;
        // Stored as Vector3.ToString() text, which the load turns back into a vector with
        // Utils.StringToVector3.
        _data[ "character_first_position" ] = CharacterFirstPosition.ToString();
        _data[ "character_quest_point" ] = CharacterQuestPoint ;
        // Each string list becomes a JSON array. An empty list serializes to "[]", which the load
        // maps straight back to a new empty list.
        _data[ "character_search_list" ] = MiniJSON.Json.Serialize( CharacterSearchList );
        _data[ "character_contact_list" ] = MiniJSON.Json.Serialize( CharacterContactList );
        _data[ "evoluted_character_list" ] = MiniJSON.Json.Serialize( EvolutedCharacterList );
        _data[ "character_accessory_id" ] = CharacterAccessoryId;
        _data[ "current_hp" ] = CurrentHP;
        _data[ "current_atk" ] = CurrentATK;
        _data[ "character_started_at" ] = CharacterStartedAt;
        _data[ "character_stopped_at" ] = CharacterStoppedAt;
        _data[ "character_ended_at" ] = CharacterEndedAt;
        _data[ "character_status" ] = CharacterStatus;
        _data[ "character_action_type" ] = CharacterActionType;
        _data[ "character_action_status" ] = CharacterActionStatus;
        _data[ "character_animation_status" ] = CharacterAnimationStatus;
        _data[ "character_new_animation_status" ] = CharacterNewAnimationStatus;
        _data[ "character_evolution_status" ] = CharacterEvolutionStatus;
        _data[ "character_position" ] = CharacterPosition.ToString();
        _data[ "character_rotation" ] = CharacterRotation.ToString();
        _data[ "character_scale" ] = CharacterScale.ToString();
        _data[ "character_move_type" ] = CharacterMoveType;
        _data[ "character_move_status" ] = CharacterMoveStatus;
        _data[ "character_move_pointer" ] = CharacterMovePointer.ToString();
        _data[ "character_new_move_pointer" ] = CharacterNewMovePointer.ToString();
        _data[ "character_move_positions" ] = Utils.ListVector3ToString( CharacterMovePositions );
        _data[ "character_move_target_type" ] = CharacterMoveTargetType;
        _data[ "character_move_target_id" ] = CharacterMoveTargetID;
        _data[ "character_attack_status" ] = CharacterAttackStatus;
        _data[ "contact_target_type" ] = ContactTargetType;
        _data[ "contact_target_id" ] = ContactTargetID;
        _data[ "character_change_ai_id" ] = CharacterChangeAiID;
        _data[ "character_ai_type" ] = CharacterAIType;
        _data[ "character_ai_status" ] = CharacterAIStatus;
        // Written as a fixed 1 on every save. No field supplies it.
        _data[ "offensive_strength_up_rate" ] = 1;
        _data[ "evolution_base_character_id" ] = EvolutionBaseCharacterID;
        _data[ "evolution_material_character_id" ] = EvolutionMaterialCharacterID;
        _data[ "evolution_elapsed_time" ] = EvolutionElapsedTime;
        _data[ "host_flag" ] = Utils.BoolToInt(HostFlag);
        _data[ "leader_flag" ] = Utils.BoolToInt(LeaderFlag);
        _data[ "self_flag" ] = Utils.BoolToInt(SelfFlag);
        _data[ "ally_flag" ] = Utils.BoolToInt(AllyFlag);
        _data[ "select_flag" ] = Utils.BoolToInt(SelectFlag);
        _data[ "active_flag" ] = Utils.BoolToInt(ActiveFlag);
        _data[ "subsistence_flag" ] = Utils.BoolToInt(SubsistenceFlag);
        _data[ "invoke_flag" ] = Utils.BoolToInt(InvokeFlag);
        _data[ "clone_flag" ] = Utils.BoolToInt(CloneFlag);
        _data[ "evolution_cool_time_flag" ] = Utils.BoolToInt(EvolutionCoolTimeFlag);
        _data[ "evolution_reserved_flag" ] = Utils.BoolToInt(EvolutionReservedFlag);
        _data[ "evoluted_character_flag" ] = Utils.BoolToInt(EvolutedCharacterFlag);

        // The default false updates an existing row. Pass true only when the row does not exist
        // yet, so that Insert is used.
        if( _insert_flag ) {
            DBTransfer.dbManager.Insert( "quest_character_data", _data );
        } else {
            DBTransfer.dbManager.Update( "quest_character_data", _data );
        }
    }


    /// <summary>
    /// The exact text "[]" returns a new empty list without calling MiniJSON. Any other text,
    /// including "[ ]", is deserialized and cast to List&lt;string&gt;.
    /// </summary>
    private List<string> SetSearchList( string _data ) {
        if( "[]" != _data ) {
            return ( List<string> )MiniJSON.Json.Deserialize( _data.ToString() );
        } else {
            return new List<string>();
        }
    }

    /// <summary>
    /// Same shortcut as SetSearchList: exact "[]" gives an empty list, and anything else goes
    /// through MiniJSON and the cast.
    /// </summary>
    private List<string> SetContactList( string _data ) {
        if( "[]" != _data ) {
            return ( List<string> )MiniJSON.Json.Deserialize( _data.ToString() );
        } else {
            return new List<string>();
        }
    }

    /// <summary>
    /// Same logic as the two helpers above, applied to the evoluted_character_list value.
    /// </summary>
    private List<string> SetEvolutedCharacterList( string _data ) {
        if( "[]" != _data ) {
            return ( List<string> )MiniJSON.Json.Deserialize( _data.ToString() );
        } else {
            return new List<string>();
        }
    }

    // 移動履歴取得
    public void SetCharacterMoveHistoryList(Vector3 _position) {
        // 存在する場合はreturn
        if( CharacterMoveHistoryList.Contains(_position) ) {
            // A position already in the list is ignored, so the history never holds duplicates and
            // is left unchanged on a repeat.
            return;
        }

        // The list is passed by ref, so UnShift works on this field itself.
        Utils.UnShift<Vector3>(ref CharacterMoveHistoryList, _position);

        // 最大リスト数(10)以上の場合削除する
        if( 10 < CharacterMoveHistoryList.Count ) {
            // When the count reaches 11, the entry at index 10 (the eleventh) is removed, leaving
            // 10 entries.
            CharacterMoveHistoryList.RemoveAt(10);
        }
    }

    /// <summary>
    /// Replaces the list with a new instance. Code still holding the old list keeps its entries.
    /// </summary>
    public void ResetCharacterMoveHistoryList() {
        CharacterMoveHistoryList = new List<Vector3>();
    }

    /// <summary>
    /// Resolves the stored target IDs to GameObjects through characterManager.questManager, so
    /// SetQuestCharacterData must have set characterManager first. Both type values are unboxed
    /// with (int), so they must be boxed ints, not the strings IntParse would accept. If a lookup
    /// yields null, reading .gameObject throws.
    /// </summary>
    public void SetTargetGameObjectForQuest(Hashtable _data) {
        CharacterMoveTargetType = (int)_data["character_move_target_type"];

        CharacterMoveTarget = CharacterModel.GetCharacterManagerById( characterManager.questManager, (string)_data["character_move_target_id"] ).gameObject;
        ContactTargetType = (int)_data["contact_target_type"];
        ContactTarget = CharacterModel.GetCharacterManagerById( characterManager.questManager, (string)_data["contact_target_id"] ).gameObject;
    }

    public void SetCharacterBaseStatusUp(CharacterStatusUp _status_up) {
        // The multiplier is applied to the current maximum, and the (int) cast drops the fraction.
        // For example, 1030 × 1.5 = 1545. Calling the method again compounds the increase.
        CurrentMaxHP = (int)( CurrentMaxHP * _status_up.hp );
        // HP is refilled to the new maximum, so any damage taken so far is cleared.
        CurrentHP = CurrentMaxHP;
        // For example, 220 × 1.2 = 264.0, which is cast to 264. Current ATK is then set to match.
        CurrentMaxATK = (int)( CurrentMaxATK * _status_up.atk );
        CurrentATK = CurrentMaxATK;
        // Both operands are ints, so the division truncates before the float is stored. A max ATK
        // of 264 gives 26, not 26.4.
        CharacterBasicDamage = CurrentMaxATK / 10;
    }
}
