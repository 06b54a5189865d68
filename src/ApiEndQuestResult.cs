/*
 * Describes the parsed result of clearing a quest: player level before and after, first-clear
 * flags for the quest and the mission, updated characters and items, and friend status entries.
 * The constructor and field initializers allocate every nested container, so a parser can fill
 * lists and call PlayerInfo.SetDataByApiResult without null checks. Flags and numbers are kept as
 * strings, with "0" and "1" for the yes/no flags.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// クエストクリア処理
/// </summary>
public class ApiEndQuestResult 
{

    // ユーザー情報
    public PlayerLevel player_lv;

    // クエストを初クリアしたかどうか[0]初クリアしていない [1]初クリアした
    public string first_clear;

    // ミッションを初クリアしたかどうか[0]初クリアしていない [1]初クリアした
    public string misson_first_comp;

    // 更新されたキャラクター
    public List<ApiCharacterBaseData> updated_chars;

    // 更新されたアイテム
    public UpdatedItem updated_item;
    /// <summary>
    /// Initialized at declaration, so it is an empty list rather than null even before any insert
    /// data arrives.
    /// </summary>
    public List<Hashtable> CharacterInsertData = new List<Hashtable>();

    // フレンドステータスリスト
    public List<FriendStatus> friend_status;

    public ApiEndQuestResult() 
    {
        player_lv = new PlayerLevel();
        updated_chars = new List<ApiCharacterBaseData>();
        updated_item = new UpdatedItem();
        friend_status = new List<FriendStatus>();
    }

    // 更新されたユーザー情報
    public class PlayerLevel 
    {
        // レベルが上がったかどうか[0]上がっていない [1]上がった
        public string is_lv_up;
        /// <summary>
        /// Both snapshots exist from construction, so SetDataByApiResult can fill the before and
        /// after values separately.
        /// </summary>
        public PlayerInfo befor = new PlayerInfo();
        public PlayerInfo after = new PlayerInfo();
    }

    public class PlayerInfo
    {
        // レベル
        public string lv;
        // 獲得経験値
        public string exp;
        // 体力
        public string max_stamina;
        // 次のレベルまで必要な経験値
        public string next_lv_exp;
        // 減算していないネクスト経験値
        public string lv_exp;
        public string cost;
        public string max_friend;

        /// <summary>
        /// Copies only the seven recognized keys into the matching fields and ignores any other
        /// key. A key absent from _item leaves its field untouched, so a reused PlayerInfo keeps
        /// its earlier values. For example, {lv: 12, exp: 340, rank: 3} sets lv to "12" and exp to
        /// "340" and drops rank. A recognized key with a null value throws, because ToString is
        /// called on it.
        /// </summary>
        public void SetDataByApiResult(IDictionary _item)
        {
            foreach (DictionaryEntry data in _item)
            {
                switch (data.Key.ToString())
                {
                    case "lv":
                        lv = data.Value.ToString();
                        break;
                    case "exp":
                        exp = data.Value.ToString();
                        break;
                    case "max_stamina":
                        max_stamina = data.Value.ToString();
                        break;
                    case "cost":
                        cost = data.Value.ToString();
                        break;
                    case "max_friend":
                        max_friend = data.Value.ToString();
                        break;
                    case "next_lv_exp":
                        next_lv_exp = data.Value.ToString();
                        break;
                    case "lv_exp":
                        lv_exp = data.Value.ToString();
                        break;
                }
            }

        }
    }

    // フレンドステータス
    public class FriendStatus 
    {
        // ユーザーID
        public string user_id;
        // フレンドかどうか
        public string is_friend;
        // 申請済みのフレンドかどうか
        public string is_request;
        // 申請がきているかどうか
        public string is_requested;
        // フレンド申請の残り回数
        public string can_request_cnt;
    }

    // 更新された所持品
    public class UpdatedItem 
    {
        // キャラ以外の被っていないアイテム
        public List<ItemData> update_item = new List<ItemData>();

        // カテゴリ別の総数
        public List<CategorySum> category_sum = new List<CategorySum>();
    }

    // カテゴリ別の総数
    public class CategorySum 
    {
        // カテゴリID
        public string object_category;

        // 総数
        public string count;
    }
}
