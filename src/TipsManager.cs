/*
 * Loads every m_tips row of one type, shows one tip's name and description, and sets showing once
 * a tip is displayed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ダウンロード中・クエスト開始前に出すヒント (m_tips)
/// </summary>
public class TipsManager : MonoBehaviour
{
	//! m_tips.tips_type
	public enum TYPE
	{
		DOWNLOAD = 1,
		QUEST = 2
	}

	public UILabel title;
	public UILabel description;

	//! ヒントを表示中 (ローディング表示を消さない)
	public bool showing = false;

	/// <summary>
	/// 種類のヒントを表示する。tips_id が 0 か見つからないときはその種類からランダムに選ぶ
	/// </summary>
	public void SetTips(TYPE type, int tips_id)
	{
		ArrayList bind = new ArrayList();
		bind.Add(((int)type).ToString());
		List<Hashtable> tips = DBTransfer.dbManager.Select("SELECT * FROM m_tips WHERE tips_type = ?;", bind);
		// With no tips of that type, the labels keep their old text and showing is left unchanged.
		if (tips.Count == 0)
		{
			return;
		}

		// IDs are compared as strings, and a tips_id of 0 or an unknown one falls through to a
		// random pick: three rows give Random.Range(0, 3), which is index 0, 1 or 2.
		Hashtable tip = tips.Find(t => t["tips_id"].ToString() == tips_id.ToString());
		if (tip == null)
		{
			tip = tips[Random.Range(0, tips.Count)];
		}
		title.text = tip["tips_name"].ToString();
		description.text = tip["tips_description"].ToString();
		showing = true;
	}
}
