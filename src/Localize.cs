/*
 * Looks up display text by key from the language master, reading all rows once into a static table
 * on first use, and fills numbered placeholders such as {0} with the arguments' text.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 言語マスター（m_application_language）の文言をキーで引く
/// 文言中の {0} {1} ... を引数で置き換える
/// </summary>
public static class Localize
{
	//! キー → 文言（初回に言語マスターから読み込む）
	static Dictionary<string, string> labels;

	public static string Get (string _key, params object[] _args)
	{
		if (labels == null) {
			LoadLabels ();
		}
		string text;
		if (!labels.TryGetValue (_key, out text)) {
			// An unknown key is returned as its own text, so a missing entry shows its key.
			text = _key;
		}
		for (int i = 0; i < _args.Length; i++) {
			text = text.Replace ("{" + i + "}", _args [i] == null ? string.Empty : _args [i].ToString ());
		}
		return text;
	}

	/// <summary> 読み込んだ文言を破棄する（言語マスター更新時） </summary>
	public static void ClearLabels ()
	{
		labels = null;
	}

	static void LoadLabels ()
	{
		labels = new Dictionary<string, string> ();
		ArrayList argvs = new ArrayList ();
		argvs.Add (I18nLabel.SelectedLanguageType ().ToString ());
		// Sorting on the language match with DESC puts the selected language's rows first, so the
		// first-row-per-key check below lets them win over other languages.
		List<Hashtable> records = DBTransfer.dbManager.Select ("SELECT application_language_key, application_language_text FROM m_application_language ORDER BY application_language_id = ? DESC, id;", argvs);
		foreach (Hashtable record in records) {
			string key = (string)record ["application_language_key"];
			if (key != null && !labels.ContainsKey (key)) {
				labels.Add (key, (string)record ["application_language_text"] ?? string.Empty);
			}
		}
	}
}
