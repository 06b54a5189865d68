/*
 * Stores purchase records in t_player_purchase by turning a PurchaseItem into a column table.
 * Every write is followed by DBTransfer.Save for the table, which the class summary describes as
 * storing it on local storage.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 課金履歴（t_player_purchase）を扱うモデル。書き込みはストレージ上DBにも保存する
/// </summary>
public class PurchaseModel
{
	Hashtable ToRecord (InAppPurchaseManager.PurchaseItem _item)
	{
		Hashtable record = new Hashtable ();
		record ["history_id"] = _item.historyId;
		record ["type"] = _item.type;
		record ["product_id"] = _item.productId;
		record ["receipt"] = _item.receipt;
		record ["signeture"] = _item.signeture;
		record ["status"] = _item.status;
		record ["state"] = _item.state;
		record ["completion_flag"] = _item.completion_flag;
		// updated_at is stamped when the record is built, so each insert or update gets the
		// current Unix time.
		record ["updated_at"] = Utils.CurrentUnixTime ().ToString ();
		return record;
	}

	public void InsertPurchaseTransactionData (InAppPurchaseManager.PurchaseItem _item)
	{
		DBTransfer.dbManager.Insert ("t_player_purchase", ToRecord (_item));
		DBTransfer.Save ("t_player_purchase");
	}

	/// <summary> 課金履歴IDが一致する履歴を更新する </summary>
	public void UpdatePurchaseTransactionData (InAppPurchaseManager.PurchaseItem _item)
	{
		Hashtable record = ToRecord (_item);
		ArrayList argvs = new ArrayList ();
		// This order must match the placeholders in the UPDATE below, with history_id last for the
		// WHERE clause.
		foreach (string column in new string[] { "type", "product_id", "receipt", "signeture", "status", "state", "completion_flag", "updated_at", "history_id" }) {
			argvs.Add (record [column]);
		}
		DBTransfer.dbManager.Update ("UPDATE t_player_purchase SET type = ?, product_id = ?, receipt = ?, signeture = ?, status = ?, state = ?, completion_flag = ?, updated_at = ? WHERE history_id = ?;", argvs);
		DBTransfer.Save ("t_player_purchase");
	}

	public void ClearPurchaseTransactionData ()
	{
		// Removes every purchase row, finished or not.
		DBTransfer.dbManager.ClearTable ("t_player_purchase");
		DBTransfer.Save ("t_player_purchase");
	}

	/// <summary> 課金履歴を完了にする </summary>
	public void SetPurchaseComplete (string _history_id)
	{
		ArrayList argvs = new ArrayList ();
		argvs.Add (_history_id);
		DBTransfer.dbManager.Update ("UPDATE t_player_purchase SET completion_flag = 1 WHERE history_id = ?;", argvs);
		DBTransfer.Save ("t_player_purchase");
	}

	/// <summary> 完了していない課金履歴 </summary>
	public List<Hashtable> GetPurchaseUnFinishedTransactionDataAll ()
	{
		// Rows marked done by SetPurchaseComplete (completion_flag 1) no longer appear here.
		return DBTransfer.dbManager.Select ("SELECT * FROM t_player_purchase WHERE completion_flag = 0;");
	}
}
