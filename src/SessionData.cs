/*
 * Groups one parameter object per scene, each created along with its SessionData, so none of these
 * fields is null while the instance exists. Scenes hand values to one another by writing and
 * reading the fields of these nested classes. Nothing in this class resets them, so a value stays
 * until a scene overwrites it. Most reference fields start null and flags start false, with a few
 * explicit starting numbers noted at their fields.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//========================================
/*! @brief 各シーンで使用する変数を管理するクラス */
//========================================
public class SessionData
{
    /// <summary>
    /// is_asset_bundle_to_down_load starts false, and both bundle lists stay null until assigned.
    /// </summary>
    public FirstDownloadSceneParam FirstDownloadScene = new FirstDownloadSceneParam();
    /// <summary>
    /// The field is named TopPageScene but holds UserPlicySceneParam. Both yes flags start false
    /// and the three transfer strings start null.
    /// </summary>
    public UserPlicySceneParam TopPageScene = new UserPlicySceneParam();
    /// <summary>
    /// session_user_id and banner_list both start null.
    /// </summary>
    public MyPageSceneParam MyPageScene = new MyPageSceneParam();
    /// <summary>
    /// The support player ID starts null and session_is_start_scenario starts false.
    /// </summary>
    public QuestEnterSceneParam QuestEnterScene = new QuestEnterSceneParam();
    /// <summary>
    /// room_status and error_code both start at 0; error_code holds 0 until a code is written.
    /// </summary>
    public QuestRoomSceneParam QuestRoomScene = new QuestRoomSceneParam();
    /// <summary>
    /// data stays null until a user-list result is stored.
    /// </summary>
    public QuestPartySelectSceneParam QuestPartySelectScene = new QuestPartySelectSceneParam();
    /// <summary>
    /// All five values, including the order, are strings with no initializer. They are null until
    /// set, and a reader must parse any number in them.
    /// </summary>
    public ScenarioSceneParam ScenarioScene = new ScenarioSceneParam();
    /// <summary>
    /// The accessory ID list has no initializer, so it is null rather than empty until assigned;
    /// the other fields start null.
    /// </summary>
    public QuestSceneParam QuestScene = new QuestSceneParam();
    /// <summary>
    /// This and the next two parameter objects hold only ID strings, all null at the start.
    /// </summary>
    public CharacterListSelectSceneParam CharacterListSelectScene = new CharacterListSelectSceneParam();
    public UserDeckListSelectSceneParam UserDeckListSelectScene = new UserDeckListSelectSceneParam();
    public UserDeckListCharacterSelectSceneParam UserDeckListCharacterSelectScene = new UserDeckListCharacterSelectSceneParam();
    /// <summary>
    /// selectedDeckNum starts at -1 rather than 0, so 0 does not mean unselected; cost starts at 0.
    /// </summary>
    public MonsterDeckMakingSceneParam MonsterDeckMakingScene = new MonsterDeckMakingSceneParam();
    /// <summary>
    /// base_data_player_char_id starts null and last_state starts at 0.
    /// </summary>
    public MonsterElaborationSceneParam MonsterElaborationScene = new MonsterElaborationSceneParam();
    /// <summary>
    /// apiResult, character_infomation and the images array all start null.
    /// </summary>
    public MonsterElaborationAniSceneParam MonsterElaborationAniScene = new MonsterElaborationAniSceneParam();
    /// <summary>
    /// Both character IDs start null and clickBtn starts at 0.
    /// </summary>
    public MonsterEvolutionSceneParam MonsterEvolutionScene = new MonsterEvolutionSceneParam();
    /// <summary>
    /// unique starts false and the three character data fields start null.
    /// </summary>
    public MonsterEvolutionAniSceneParam MonsterEvolutionAniScene = new MonsterEvolutionAniSceneParam();
    /// <summary>
    /// scene_state and scene_state_history start at 1, while btnEmpty and btnCancel start at 0.
    /// </summary>
    public MonsterCloneSceneParam MonsterCloneScene = new MonsterCloneSceneParam();
    /// <summary>
    /// character_infomation starts null.
    /// </summary>
    public MonsterDetailSceneParam MonsterDetailScene = new MonsterDetailSceneParam();
    /// <summary>
    /// apiResult has no initializer, so it is null until assigned.
    /// </summary>
    public FriendSceneParam FriendScene = new FriendSceneParam();
    /// <summary>
    /// The field is spelled MonsterDictoinaryScene; lastPage starts at 1, not 0.
    /// </summary>
    public MonsterDictionarySceneParam MonsterDictoinaryScene = new MonsterDictionarySceneParam();
    /// <summary>
    /// item_infomation starts null.
    /// </summary>
    public ItemDetailSceneParam ItemDetailScene = new ItemDetailSceneParam();
    /// <summary>
    /// manaGacha starts false, apiResult null and animationNum 0.
    /// </summary>
    public GachaAniSceneParam GachaAniScene = new GachaAniSceneParam();
    /// <summary>
    /// userid starts null.
    /// </summary>
    public ProfileSceneParam ProfileScene = new ProfileSceneParam();
    /// <summary>
    /// age starts at 0.
    /// </summary>
    public ShopSceneParam ShopScene = new ShopSceneParam();

    /// <summary>
    /// FirstDownloadSceneで使用する変数
    /// </summary>
    public class FirstDownloadSceneParam
    {
        //! アセットバンドル一括ダウンロード正しく完了したフラグ
        public bool is_asset_bundle_to_down_load = false;
        //! アセットバンドルリスト
        public List<Hashtable> asset_bundle_list;
        //! アセットバンドル情報（トランザクション用）
        public List<TransactionAssetVersion> transaction_asset_bundle_list;
    }

    /// <summary>
    /// UserPolicySceneで使用する変数
    /// </summary>
    public class UserPlicySceneParam
    {
        //! 引継ぎするかどうか
        public bool session_transfer_yes = false;
        //! 新規はじめから 
        public bool session_new_start_user = false;
        //! ゲストユーザーのトランスファーID
        public string session_user_transfer_id = null;
        //! ゲストユーザーのトランスファーPW
        public string session_user_transfer_pass = null;
        //! ゲストユーザーのトランスファー文章
        public string session_user_transfer_sentence = null;
        //! 引継アリが選択されたかどうか
        public bool session_user_transfer_yes = false;
    }

    /// <summary>
    /// マイページで使用する変数
    /// </summary>
    public class MyPageSceneParam
    {
        //! ユーザーID
        public string session_user_id = null;
        /// <summary>
        /// Null until a list of ApiGetInfoContents.Result is assigned, not an empty list, so
        /// readers must check for null.
        /// </summary>
        public List<ApiGetInfoContents.Result> banner_list = null;
    } 

    /// <summary>
    /// クエストエンターシーンで使用する変数
    /// </summary>
    public class QuestEnterSceneParam
    {
        //! サポートプレイヤーID
        public string session_support_player_id = null;
        //! ストーリーを読んでからスタートするクエストかどうか
        public bool session_is_start_scenario = false;
    }

    /// <summary>
    /// クエスト部屋一覧で使用する変数
    /// </summary>
    public class QuestRoomSceneParam
    {
        //! 部屋のステータス（0:入室可能 1:ゲーム中）
        public int room_status = 0;
        //! 入室前にサーバとの同期が取れてない場合に利用、エラーコードが入る
        public int error_code = 0;
    }

    /// <summary>
    /// クエストパーティセレクトシーンで使用する変数
    /// </summary>
    public class QuestPartySelectSceneParam
    {
        /// <summary>
        /// ユーザーリスト取得APIの結果データ
        /// </summary>
        public ApiGetUserList.ApiGetUserListResult data = null;
    }

    /// <summary>
    /// ストーリーシーンで使用する変数
    /// </summary>
    public class ScenarioSceneParam
    {
        //! シナリオ再生処理用のtype
        public string session_type;
        //! シナリオ再生処理用のfunction_id
        public string session_function_id;
        //! シナリオ再生処理用のtarget_id
        public string session_target_id;
        //! シナリオ再生処理用のorder
        public string session_order;
        //! シナリオ終了後のシーン
        public string session_next_scene;
    }

    /// <summary>
    /// クエストシーンで使用する変数
    /// </summary>
    public class QuestSceneParam
    {
        //! クエストID
        public string session_quest_id = null;
        //! パーティのデッキID
        public string session_deck_id = null;
        //! サポートプレイヤーID
        public string session_support_player_id = null;
        //! サポートキャラの付加アイテムIDリスト
        public List<string> session_support_character_accessory_id_list;
        //! サポートキャラのパッシブスキルID
        public string session_support_character_passive_skill_id = null;
        //! APIレスポンステキスト（マルチ用）
        public string session_api_response_text;
    }

    /// <summary>
    /// キャラリスト詳細で使用する変数
    /// </summary>
    public class CharacterListSelectSceneParam
    {
        //! ユーザーID
        public string session_user_id = null;
        //! キャラID
        public string session_character_id = null;
    }

    /// <summary>
    /// ユーザデッキ一覧で使用する変数
    /// </summary>
    public class UserDeckListSelectSceneParam
    {
        //! ユーザID
        public string session_user_id = null;
        //! デッキID
        public string session_deck_id = null;
    }

    /// <summary>
    /// ユーザデッキ編成キャラクター一覧で使用する変数
    /// </summary>
    public class UserDeckListCharacterSelectSceneParam
    {
        //! ユーザID
        public string session_user_id = null;
        //! デッキID
        public string session_deck_id = null;
        //! キャラID
        public string session_character_id = null;
    }

    /// <summary>
    /// モンスターデッキ編成で使用する変数
    /// </summary>
    public class MonsterDeckMakingSceneParam
    {
        //! 選択されたデッキ番号 ( -1:未選択 )
        public int selectedDeckNum = -1;

        /// <summary>
        /// データ更新用のコスト
        /// </summary>
        public int cost = 0;
    }

    /// <summary>
    /// モンスター強化で使用する変数
    /// </summary>
    public class MonsterElaborationSceneParam
    {
        //! モンスター強化で戻ってきたときに素材になるキャラのID
        public string base_data_player_char_id;
        //! モンスター強化の画面状態
        public int last_state;
    }

    /// <summary>
    /// モンスター強化演出シーンで使用する変数
    /// </summary>
    public class MonsterElaborationAniSceneParam
    {
        //! 強化APIのレスポンスデータ
        public ApiCombineResult apiResult = null;

        //! 強化のベースキャラのデータ
        public UICharacterData character_infomation = null;

        //! キャラ画像まとめ
        public Texture[] images;
    }

    /// <summary>
    /// モンスター進化で使用する変数
    /// </summary>
    public class MonsterEvolutionSceneParam
    {
        //! 進化の素材キャラ選択で使用する素材指定時のベースのID
        public string base_data_player_char_id = null;
        //! 進化の素材キャラ選択で進化素材を選択したときに保持するキャラのID
        public string material_data_player_char_id = null;

        /// <summary>
        /// 画像の演出状態
        /// </summary>
		public int clickBtn = 0;
    }

    /// <summary>
    /// モンスター進化演出シーンで使用する変数
    /// </summary>
    public class MonsterEvolutionAniSceneParam
    {
        //! unique判定
        public bool unique = false;
        //! 進化で素材になるキャラ情報
        public UICharacterData base_data = null;
        //! 進化で消えるキャラ情報
        public UICharacterData material_data = null;
        //! 進化後のキャラ情報
        public UICharacterData result_data = null;
    } 

    /// <summary>
    /// モンスター仲間にするで使用する変数
    /// </summary>
    public class MonsterCloneSceneParam
    {
        //! 空いてる欄確認時のデッキ情報
        public int btnEmpty;

        //! 空いてる欄確認時のキャンセルボタンのデッキ情報
        public int btnCancel;

        //! モンスター仲間にする確認で戻ってきた時の画面状態
        public int scene_state_history = 1;

        //! モンスター仲間にする画面で空いてるところがないと判定された時に使用する
        public int scene_state = 1;
    }
    

    /// <summary>
    /// モンスター詳細で使用する変数
    /// </summary>
    public class MonsterDetailSceneParam
    {
        //! 選択されたモンスター（プレイヤーのキャラ・ランダムで選ばれたキャラ）の情報
        public UICharacterData character_infomation = null;
    }

    /// <summary>
    /// フレンドで使用する変数
    /// </summary>
    public class FriendSceneParam
    {
        /// <summary>
        /// フレンド情報取得APIの結果データ
        /// </summary>
        public ApiGetFriendInfoResult apiResult;
    }

    //! モンスター図鑑で使用する変数
    public class MonsterDictionarySceneParam
    {
        //! モンスター詳細に遷移したときのページを保持
        public int lastPage = 1;
    }

    /// <summary>
    /// アイテム詳細で使用する変数
    /// </summary>
    public class ItemDetailSceneParam
    {
        //! 選択されたアイテムの情報
        public ItemData item_infomation = null;
    }

    /// <summary>
    /// ガチャ演出シーンで使用する変数
    /// </summary>
    public class GachaAniSceneParam
    {
        //! マナガチャ
        public bool manaGacha = false;
        //! APIのレスポンスデータ
        public ApiExcuteGachaResult apiResult = null;
        //! どの演出に変更されたか
        public int animationNum;
    }

    /// <summary>
    /// プロフィールで使用する変数
    /// </summary>
    public class ProfileSceneParam
    {
        //! ユーザーID
        public string userid = null;
    }

    /// <summary>
    /// ショップで使用する変数
    /// </summary>
    public class ShopSceneParam
    {
        //! 年齢制限確認
        public int age = 0;
    }
}
