using System.Collections;
using System.Collections.Generic;

/// <summary>
/// クエストのプレイヤー（quest_player）を扱うモデル
/// 敵のプレイヤーは player_type 2（ApiStartQuest が ec* の ID で登録する）
/// </summary>
public class PlayerModel
{
	/// <summary> 人のプレイヤー </summary>
	public List<Hashtable> GetQuestPlayer ()
	{
		return DBTransfer.dbManager.Select ("SELECT * FROM quest_player WHERE player_type <> 2 ORDER BY player_no, id;");
	}

	/// <summary> 敵のプレイヤー </summary>
	public List<Hashtable> GetQuestNPCPlayer ()
	{
		return DBTransfer.dbManager.Select ("SELECT * FROM quest_player WHERE player_type = 2 ORDER BY id;");
	}
}
