/*
 * Looks up one text from the language master by type and key, and returns the key itself when no
 * row matches.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 言語マスター（m_application_language）を扱うモデル
/// </summary>
public class LanguageModel
{
	/// <summary> テキストタイプとキーの文言（指定言語のものを優先）。無ければキーを返す </summary>
	public string GetText (string _type_id, string _detail_id, int _language_id)
	{
		ArrayList argvs = new ArrayList ();
		argvs.Add (_type_id);
		argvs.Add (_detail_id);
		argvs.Add (_language_id.ToString ());
		// Sorting by the comparison DESC puts the requested language's row first. If there is
		// none, a row in another language is used, and LIMIT keeps one row.
		List<Hashtable> records = DBTransfer.dbManager.Select (@"
			SELECT application_language_text
			FROM m_application_language
			WHERE application_language_type = ? AND application_language_key = ?
			ORDER BY application_language_id = ? DESC
			LIMIT 1;", argvs);
		return records.Count > 0 ? (string)records [0] ["application_language_text"] : _detail_id;
	}
}
