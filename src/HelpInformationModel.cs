/*
 * Reads the help master table for a three-level help screen. Large categories come from
 * help_information_category_id, middle entries from sequence_no within one category, and a detail
 * row is selected by both keys. Each method issues one parameterised SQL query and returns the raw
 * rows as hashtables keyed by column name or alias.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ヘルプ情報マスター（m_help_information）を扱うモデル
/// 大カテゴリ：help_information_category_id　中カテゴリ：sequence_no　詳細：name / content
/// </summary>
public class HelpInformationModel
{
	/// <summary> カテゴリのヘルプ情報（利用規約・著作・クレジットなどの文書） </summary>
	public List<Hashtable> GetHelpInformationByCategoryID (int _category_id)
	{
		ArrayList argvs = new ArrayList ();
		argvs.Add (_category_id);
		// Rows come back ordered by sequence_no, giving every document in the category in display
		// order.
		return DBTransfer.dbManager.Select ("SELECT * FROM m_help_information WHERE help_information_category_id = ? ORDER BY sequence_no;", argvs);
	}

	/// <summary> 大カテゴリの一覧（id / name） </summary>
	public List<Hashtable> GetUIHelpLargeCategoryMasterDataAll ()
	{
		// GROUP BY gives one row per category id, with the name taken from that category's grouped
		// rows.
		return DBTransfer.dbManager.Select (@"
			SELECT help_information_category_id AS id, help_information_category_name AS name
			FROM m_help_information
			GROUP BY help_information_category_id
			ORDER BY help_information_category_id;");
	}

	/// <summary> 大カテゴリ内の中カテゴリの一覧（id / name / help_information_category_name） </summary>
	public List<Hashtable> GetUIHelpMiddleCategoryMasterDataAll (int _large_id)
	{
		ArrayList argvs = new ArrayList ();
		argvs.Add (_large_id);
		// The middle-level id is the sequence_no, which is the same value the detail query below
		// expects as its second key.
		return DBTransfer.dbManager.Select (@"
			SELECT sequence_no AS id, name, help_information_category_name
			FROM m_help_information
			WHERE help_information_category_id = ?
			ORDER BY sequence_no;", argvs);
	}

	/// <summary> 中カテゴリの詳細（name / content） </summary>
	public List<Hashtable> GetUIHelpDetailCategoryMasterDataAll (int _large_id, int _middle_id)
	{
		ArrayList argvs = new ArrayList ();
		argvs.Add (_large_id);
		argvs.Add (_middle_id);
		// The two keys together are expected to pick one row, but a list is returned. It is empty
		// when the pair is unknown.
		return DBTransfer.dbManager.Select (@"
			SELECT name, content, help_information_category_name
			FROM m_help_information
			WHERE help_information_category_id = ? AND sequence_no = ?;", argvs);
	}
}
