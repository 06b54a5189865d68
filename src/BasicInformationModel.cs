/*
 * Returns the lowest-id basic_information row, or, when the table is empty, a new Hashtable with
 * only a store_url key so callers reading that key still find an entry.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 基本情報マスター（basic_information）を扱うモデル
/// </summary>
public class BasicInformationModel
{
	/// <summary> 基本情報（store_url など）のレコード </summary>
	public Hashtable BasicInformation ()
	{
		List<Hashtable> records = DBTransfer.dbManager.Select ("SELECT * FROM basic_information ORDER BY id LIMIT 1;");
		if (records.Count > 0)
			return records [0];
		// マスター取得前（初回起動）
		Hashtable record = new Hashtable ();
		record ["store_url"] = string.Empty;
		return record;
	}
}
