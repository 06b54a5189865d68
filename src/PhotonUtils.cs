/*
 * Keeps the shared multiplayer room state in roomData and converts it to and from Photon room
 * properties and room-name strings. Reading the properties back builds a new QuestRoomData but
 * reuses existing member objects by user ID, then replaces roomData. GetNumber and the ready lists
 * read roomData directly, so it must be set before they are called.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// マルチクエストの部屋情報と Photon の変換
/// 部屋名は「部屋ID_ホストID_クエストID_アイコンID_公開(1)/非公開(0)」
/// </summary>
public static class PhotonUtils
{
	/// <summary>入っている部屋の情報</summary>
	public static QuestRoomData roomData;

	/// <summary>部屋に入っている間はメニューのホームを隠す</summary>
	public static bool hideMenuHome = false;

	/// <summary>クエストを始める人数</summary>
	public static int memberCount = 0;

	/// <summary>
	/// 5桁の部屋ID
	/// </summary>
	public static string MakeRandomRoomName()
	{
		// Random.Range with ints excludes the upper bound, so the result is 10000 to 99999, always
		// five digits.
		return Random.Range(10000, 100000).ToString();
	}

	/// <summary>
	/// roomData を部屋のカスタムプロパティにする
	/// </summary>
	public static ExitGames.Client.Photon.Hashtable ConvertRoomdataToPhotonHashtable()
	{
		ExitGames.Client.Photon.Hashtable table = new ExitGames.Client.Photon.Hashtable();
		table["room_id"] = roomData.room_id;
		table["quest_id"] = roomData.quest_id;
		table["stage_id"] = roomData.stage_id;
		table["stage_name"] = roomData.stage_name;
		table["start_flag"] = roomData.start_flag;
		table["icon_id"] = roomData.icon_id;
		table["room_lock"] = roomData.room_lock;
		// Members are stored flat as id/ready pairs, so all three member objects must be non-null
		// here.
		table["host_id"] = roomData.roomHost.userId;
		table["host_ready"] = roomData.roomHost.userReady;
		table["member1_id"] = roomData.roomMember1.userId;
		table["member1_ready"] = roomData.roomMember1.userReady;
		table["member2_id"] = roomData.roomMember2.userId;
		table["member2_ready"] = roomData.roomMember2.userReady;
		return table;
	}

	/// <summary>
	/// 部屋のカスタムプロパティから roomData を作り直す（同じクエスト・同じメンバーの詳細は引き継ぐ）
	/// </summary>
	public static QuestRoomData ConvertPhotonHashtableToRoomdata(ExitGames.Client.Photon.Hashtable _table)
	{
		QuestRoomData data = new QuestRoomData();
		data.room_id = _table["room_id"].ToString();
		data.quest_id = _table["quest_id"].ToString();
		data.stage_id = _table["stage_id"].ToString();
		data.stage_name = _table["stage_name"].ToString();
		data.start_flag = _table["start_flag"].ToString();
		data.icon_id = _table["icon_id"].ToString();
		// The bool casts need these values stored as bool, which ConvertRoomdataToPhotonHashtable
		// does.
		data.room_lock = (bool)_table["room_lock"];
		data.roomHost = GetMember(_table["host_id"].ToString(), (bool)_table["host_ready"]);
		data.roomMember1 = GetMember(_table["member1_id"].ToString(), (bool)_table["member1_ready"]);
		data.roomMember2 = GetMember(_table["member2_id"].ToString(), (bool)_table["member2_ready"]);
		// quest_data is not among the properties, so it carries over only while the quest ID stays
		// the same.
		if (null != roomData && roomData.quest_id == data.quest_id) {
			data.quest_data = roomData.quest_data;
		}
		// The GetMember calls above run before this assignment, so they still search the previous
		// roomData.
		roomData = data;
		return data;
	}

	private static UIRoomMemberData GetMember(string _user_id, bool _ready)
	{
		UIRoomMemberData member = null;
		// An empty ID marks a free slot and always gets a fresh member object.
		if (null != roomData && string.Empty != _user_id) {
			member = new UIRoomMemberData[] { roomData.roomHost, roomData.roomMember1, roomData.roomMember2 }
				.FirstOrDefault(m => null != m && _user_id == m.userId);
		}
		if (null == member) {
			member = new UIRoomMemberData(_user_id);
		}
		// On a reused member this also changes the ready state seen through the previous roomData.
		member.userReady = _ready;
		return member;
	}

	/// <summary>
	/// 部屋一覧の部屋名から部屋情報を作る
	/// </summary>
	public static QuestRoomData ConvertRoomNameToRoomData(string _room_name)
	{
		// Expects at least five parts. For example, "12345_u1_100_7_1" gives room 12345, host u1,
		// quest 100, icon 7 and room_lock false, because only "0" sets the lock.
		string[] parts = _room_name.Split('_');
		QuestRoomData data = new QuestRoomData();
		data.room_id = parts[0];
		data.roomHost = new UIRoomMemberData(parts[1]);
		data.roomMember1 = new UIRoomMemberData(string.Empty);
		data.roomMember2 = new UIRoomMemberData(string.Empty);
		data.quest_id = parts[2];
		data.icon_id = parts[3];
		data.room_lock = "0" == parts[4];
		data.start_flag = "0";
		return data;
	}

	/// <summary>
	/// 部屋での番号（0:ホスト 1:メンバー1 2:メンバー2）、空文字なら自分
	/// </summary>
	public static int GetNumber(string _player_id)
	{
		// An empty ID means the local player. An ID found in neither member slot returns 0, the
		// same as the host.
		string id = string.Empty == _player_id ? GameManager.playerStatus.ID : _player_id;
		if (null != roomData.roomMember1 && id == roomData.roomMember1.userId) {
			return 1;
		}
		if (null != roomData.roomMember2 && id == roomData.roomMember2.userId) {
			return 2;
		}
		return 0;
	}

	/// <summary>
	/// 準備ができているプレイヤーのID
	/// </summary>
	public static List<string> GetReadyPlayerIdList()
	{
		// Reads userId on every member without a null check, and keeps only occupied slots that
		// are ready.
		return new UIRoomMemberData[] { roomData.roomHost, roomData.roomMember1, roomData.roomMember2 }
			.Where(m => string.Empty != m.userId && m.userReady)
			.Select(m => m.userId).ToList();
	}

	/// <summary>
	/// 準備ができているプレイヤー
	/// </summary>
	public static List<PhotonPlayer> GetReadyPlayerList()
	{
		List<string> ready_ids = GetReadyPlayerIdList();
		// Matches Photon players by their "player_id" custom property, which each listed player
		// must have.
		return PhotonNetwork.playerList.Where(p => ready_ids.Contains(p.customProperties["player_id"].ToString())).ToList();
	}
}
