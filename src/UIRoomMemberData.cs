//========================================
/*! @brief マルチクエストの部屋のメンバーデータ */
//========================================
public class UIRoomMemberData : UIData
{
	public string userId;           //!< ユーザーID（空なら空き枠）
	public bool userReady;          //!< 準備完了
	/// <summary>
	/// Left null by the constructor until a caller assigns it.
	/// </summary>
	public DataDetail detail;       //!< 表示用の詳細

	public UIRoomMemberData(string _user_id)
	{
		// Only the ID is set here; userReady starts false.
		userId = _user_id;
	}

	/// <summary>
	/// メンバーの表示用の詳細
	/// </summary>
	public class DataDetail
	{
		/// <summary>
		/// These fields show "-" until real values are assigned.
		/// </summary>
		public string userName = "-";                   //!< ユーザー名
		public string userRank = "-";                   //!< ランク
		public string leaderCharacterId = string.Empty; //!< リーダーキャラクターID
		/// <summary>
		/// Five slots, all null until they are filled.
		/// </summary>
		public string[] activeParty = new string[5];    //!< パーティのキャラクターID
	}
}
