/*
 * Totals the character cost of one deck with a single SQL query that joins deck slots to player
 * characters and then to the character master.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// プレイヤーのデッキ（t_player_deck）を扱うモデル
/// </summary>
public class DeckModel
{
	/// <summary> デッキに入っているキャラクターのコストの合計 </summary>
	public int GetDeckCostByDeckNo (int _deck_no)
	{
		ArrayList argvs = new ArrayList ();
		argvs.Add (_deck_no);
		List<Hashtable> records = DBTransfer.dbManager.Select (@"
			SELECT SUM(CAST(m.character_cost AS INTEGER)) AS cost
			FROM t_player_deck d
			JOIN t_player_character c ON c.player_character_id = d.player_character_id
			JOIN m_character m ON m.character_id = c.character_id
			WHERE d.deck_no = ?;", argvs);
		// SUM over no matching rows gives one row with a NULL cost, so the null check makes an
		// empty deck return 0 instead of reaching int.Parse.
		object cost = records [0] ["cost"];
		return cost == null ? 0 : int.Parse (cost.ToString ());
	}
}
