/*
 * Static helpers for the monster screens. The yes/no checks read string flags and lists from the
 * Character of a UICharacterData, so every UIData passed in must be one. Master lookups go through
 * DBTransfer.dbManager: the evolution flag, the special rows and the growth curve used for
 * experience. The label helpers turn raw values into display text. SetStaticLabel must run once
 * the language is known, because until then the "no skill" texts stay "-".
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// モンスター画面で使う判定・表示の決まり
/// </summary>
public static class MonsterUtils
{
	// スキルが無い時の表示 (SetStaticLabel で言語に合わせる)
	public static string noActiveskillName = "-";
	public static string noActiveskillDescription = "-";
	public static string noPassiveskillName = "-";
	public static string noPassiveskillDescription = "-";

	/// <summary>
	/// スキルが無い時の表示を今の言語で読み込む
	/// </summary>
	public static void SetStaticLabel()
	{
		// Overwrites the "-" defaults with the localized text. Call it again after a language
		// change to refresh them.
		noActiveskillName = Localize.Get("NoActiveSkillName");
		noActiveskillDescription = Localize.Get("NoActiveSkillDescription");
		noPassiveskillName = Localize.Get("NoPassiveSkillName");
		noPassiveskillDescription = Localize.Get("NoPassiveSkillDescription");
	}

	#region 判定
	/// <summary>クローンしたキャラか</summary>
	public static bool isClone(UIData data)
	{
		// The flags are strings, so only exactly "1" counts as set. The `as` cast gives null for
		// any other UIData type, and reading Character then throws.
		return (data as UICharacterData).Character.CloneFlag == "1";
	}

	/// <summary>お気に入り (ロック) 登録したキャラか</summary>
	public static bool isFavorite(UIData data)
	{
		return (data as UICharacterData).Character.LockFlag == "1";
	}

	/// <summary>どれかのデッキに入っているか</summary>
	public static bool isInParty(UIData data)
	{
		// One deck entry is enough to count as in a party. The list must exist, because Count is
		// read without a null check.
		return (data as UICharacterData).Character.playerDeckDataList.Count > 0;
	}

	/// <summary>リーダーか</summary>
	public static bool isLeader(UIData data)
	{
		// Compares the player-character ID as a string with the leader ID held in the global
		// player status.
		return (data as UICharacterData).Character.PlayerCharacterID == GameManager.playerStatus.LeaderCharacterID;
	}

	/// <summary>レベルが最大か</summary>
	public static bool isMaxLv(UIData data)
	{
		UICharacterData character = data as UICharacterData;
		// Both levels are stored as strings and int.Parse throws on non-numeric text. For example,
		// LV "30" with MaxLV "30" gives true.
		return int.Parse(character.Character.CharacterLV) >= int.Parse(character.Character.CharacterMaxLV);
	}

	/// <summary>進化できないキャラか (マスターの進化フラグが 1 でない)</summary>
	public static bool isEvolutionLock(UIData data)
	{
		List<Hashtable> rows = DBTransfer.dbManager.Select("SELECT character_evolution_flg FROM m_character WHERE character_id = ?",
			new ArrayList { (data as UICharacterData).Character.CharacterID });
		// A missing row, a null column or any value other than "1" all count as locked. For
		// example, a flag of "0" returns true.
		return rows.Count == 0 || rows[0]["character_evolution_flg"] == null || rows[0]["character_evolution_flg"].ToString() != "1";
	}

	/// <summary>
	/// キャラ特殊情報 (m_character_special) に種類が入っているか
	/// 2: 売却できない、3: 強化素材にできない
	/// </summary>
	public static bool isSpecial(UIData data, int type)
	{
		// Scans only the special rows already loaded onto the data and makes no query. The type is
		// compared as a string, so type 2 matches "2".
		foreach (Hashtable special in (data as UICharacterData).characterSpecialDataList)
		{
			if (special["character_type"].ToString() == type.ToString())
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the first matching master row, or null when none exists.
	/// </summary>
	static Hashtable GetSpecial(string character_id, int type)
	{
		List<Hashtable> rows = DBTransfer.dbManager.Select("SELECT val1, val2 FROM m_character_special WHERE character_id = ? AND character_type = ?",
			new ArrayList { character_id, type.ToString() });
		return rows.Count > 0 ? rows[0] : null;
	}

	/// <summary>
	/// モンスターの大きさ 1～5 (キャラ特殊情報の種類 1 の val1、無ければ 1)
	/// </summary>
	public static int GetMonsterSize(string character_id)
	{
		Hashtable special = GetSpecial(character_id, 1);
		int size;
		// A missing row, a null val1 or an unparsable value all give 1. A parsed value is clamped,
		// so "8" becomes 5 and "0" becomes 1.
		if (special == null || special["val1"] == null || !int.TryParse(special["val1"].ToString(), out size))
		{
			return 1;
		}
		return Mathf.Clamp(size, 1, 5);
	}
	#endregion

	#region 経験値
	/// <summary>
	/// レベルの経験値
	/// </summary>
	/// <returns>[0]: そのレベルまでの累計経験値、[1]: そのレベルから次のレベルまでの経験値</returns>
	public static int[] CharacterLvToExp(int lv, UICharacterData data)
	{
		// Joins the character to its growth row through character_lv_grow_type.
		List<Hashtable> rows = DBTransfer.dbManager.Select(@"SELECT g.* FROM m_character c
			INNER JOIN m_character_grow g ON g.id = c.character_lv_grow_type WHERE c.character_id = ?",
			new ArrayList { data.Character.CharacterID });
		int[] exp = new int[2];
		// With no growth row the result is {0, 1}, so the per-level amount is still not zero.
		if (rows.Count == 0)
		{
			exp[1] = 1;
			return exp;
		}
		Hashtable grow = rows[0];
		// Sums the step costs of levels 1 to lv-1. For example, lv 3 adds NextLvExp(1) and
		// NextLvExp(2), and lv 1 or below leaves the total at 0.
		for (int i = 1; i < lv; i++)
		{
			exp[0] += NextLvExp(i, grow);
		}
		// Clamped to at least 1, so a curve that yields 0 or less still reports a positive step.
		exp[1] = Mathf.Max(1, NextLvExp(lv, grow));
		return exp;
	}

	/// <summary>
	/// 次のレベルまでの経験値 (m_character_grow)
	/// 計算タイプ 1 (通常): オフセット + 基本値 × レベル^係数1 × 係数2
	/// その他 (線形): オフセット + 基本値 × レベル × 係数1 + 係数2
	/// </summary>
	static int NextLvExp(int lv, Hashtable grow)
	{
		// Missing or unparsable columns fall back: offset and base to 0, both coefficients to 1.
		float offset = ToFloat(grow["character_grow_offset_exp"], 0f);
		float base_exp = ToFloat(grow["character_grow_base_exp"], 0f);
		float coefficient1 = ToFloat(grow["character_grow_coefficient_1"], 1f);
		float coefficient2 = ToFloat(grow["character_grow_coefficient_2"], 1f);
		// A missing calculate type is read as 1, the power formula.
		if (ToFloat(grow["character_grow_calculate_type"], 1f) == 1f)
		{
			// Example: offset 10, base 5, coefficient1 2, coefficient2 1 at lv 3 gives 10 + 5 × 3²
			// × 1 = 55.
			return Mathf.FloorToInt(offset + base_exp * Mathf.Pow(lv, coefficient1) * coefficient2);
		}
		// The same values on the linear formula give 10 + 5 × 3 × 2 + 1 = 41.
		return Mathf.FloorToInt(offset + base_exp * lv * coefficient1 + coefficient2);
	}

	static float ToFloat(object value, float default_value)
	{
		float result;
		// Parses with the invariant culture, so "1.5" is read the same on every device locale.
		if (value == null || !float.TryParse(value.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result))
		{
			return default_value;
		}
		return result;
	}
	#endregion

	#region 表示
	/// <summary>属性アイコンのスプライト名</summary>
	public static string GetAttributeSprite(string attribute)
	{
		return "icon_attribute_" + attribute;
	}

	/// <summary>属性の色 (1: 火、2: 水、3: 地、4: 風、5: 光)</summary>
	public static Color GetAttributeColor(string attribute)
	{
		// Any attribute outside "1" to "5" falls through to white.
		switch (attribute)
		{
		case "1":
			return new Color(1f, 0.35f, 0.25f);
		case "2":
			return new Color(0.3f, 0.6f, 1f);
		case "3":
			return new Color(0.8f, 0.6f, 0.3f);
		case "4":
			return new Color(0.4f, 1f, 0.4f);
		case "5":
			return new Color(1f, 0.95f, 0.5f);
		}
		return Color.white;
	}

	/// <summary>
	/// レアリティの表示
	/// </summary>
	/// <param name="type">1: "★3"、2: "★★★"</param>
	public static string RareToLabel(string rarity, int type)
	{
		int num;
		// Non-numeric text, zero and negative values all give an empty label.
		if (!int.TryParse(rarity, out num) || num <= 0)
		{
			return string.Empty;
		}
		// Only type 2 repeats the star, so "3" becomes "★★★". Every other type gives "★3".
		if (type == 2)
		{
			return new string('★', num);
		}
		return "★" + num;
	}

	/// <summary>
	/// 符号付きの数値 ("+5"、"-3")、0 の時は zero_text
	/// </summary>
	public static string IntToPMLabel(int value, string zero_text)
	{
		if (value == 0)
		{
			return zero_text;
		}
		// Negative values already carry their minus sign from ToString.
		return value > 0 ? "+" + value : value.ToString();
	}

	public static string IntToPMLabel(string value, string zero_text)
	{
		int num;
		// Text that does not parse is shown as zero_text, the same as 0.
		if (!int.TryParse(value, out num))
		{
			return zero_text;
		}
		return IntToPMLabel(num, zero_text);
	}
	#endregion

	#region デバッグ
	/// <summary>
	/// デバッグ用: キャラマスターから num 体のキャラを作る
	/// </summary>
	public static List<UICharacterData> MakeDebugCharacterDataList(int num)
	{
		// Builds from the whole character master.
		List<UICharacterData> master = new UICharacterManager().SetSimpleCharacterMasterDataAll();
		List<UICharacterData> list = new List<UICharacterData>();
		// Stops at num, or right away when the master is empty. i % Count wraps around, so with 3
		// masters and num 5 the sources are 0, 1, 2, 0, 1.
		for (int i = 0; i < num && master.Count > 0; i++)
		{
			UICharacterData data = master[i % master.Count].CopyThisData() as UICharacterData;
			// Numbers the entries "1" to num, so repeated masters still get distinct
			// PlayerCharacterIDs.
			data.Character.PlayerCharacterID = (i + 1).ToString();
			list.Add(data);
		}
		return list;
	}
	#endregion
}
