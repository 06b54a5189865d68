using UnityEngine;

//========================================
/*! @brief クエスト待機部屋データ */
//========================================
public class QuestRoomData : UIData
{
    //Variable
    public string room_id;              //!< 部屋ID
    public string quest_id;             //!< クエストID
    public string stage_id;             //!< ステージID
    public string stage_name;           //!< ステージ名
    public string start_flag;           //!< スタートフラグ
    public string icon_id;              //!< アイコンID
    public bool room_lock;              //!< 部屋のロック状態

    public UIQuestData quest_data;      //!< クエストデータ
    /// <summary>
    /// A room holds the host plus two further member slots. A slot the caller leaves unset stays
    /// null.
    /// </summary>
    public UIRoomMemberData roomHost;   //!< 部屋ホストデータ
    public UIRoomMemberData roomMember1;//!< 部屋メンバー1データ
    public UIRoomMemberData roomMember2;//!< 部屋メンバー2データ
}
