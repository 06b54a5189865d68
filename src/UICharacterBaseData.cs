/*
 * Holds a character's display values as strings. Each defaults to "0", except skill level "1" and
 * an empty image ID. It also holds the character's deck memberships and unique evolutions. SetData
 * overwrites fields from a Hashtable keyed by column name and keeps the current value for any key
 * that is absent or null, so partial rows can be applied one after another. CopyThisData returns a
 * copy whose two lists are new objects holding the same elements.
 */
using System.Collections;
using System.Collections.Generic;

//========================================
/*! @brief キャラクターのステータス（キャラクターマスター＋プレイヤーキャラクター） */
//========================================
public class UICharacterBaseData
{
	public string PlayerCharacterID = "0";          //!< プレイヤーキャラクターID
	public string CharacterPlayerId = "0";          //!< 所持プレイヤーID
	public string CharacterID = "0";                //!< キャラクターID
	/// <summary>
	/// SetData never writes this field, so it keeps whatever value was set elsewhere.
	/// </summary>
	public string CharacterImageId = string.Empty;  //!< 表示する画像のキャラクターID（空ならCharacterID）
	public string CharacterName = "0";              //!< キャラクター名
	public string CharacterDescription = "0";       //!< 説明文
	public string CharacterSeriesName = "0";        //!< シリーズ名
	public string CharacterAttribute = "0";         //!< 属性
	public string CharacterAttributeGroup = "0";    //!< 属性グループ
	public string CharacterNextAttributeGroup = "0";//!< 進化後の属性グループ
	public string CharacterAttributeRank = "0";     //!< 属性ランク
	public string CharacterRarity = "0";            //!< レアリティ
	public string CharacterCost = "0";              //!< コスト
	public string CharacterLV = "0";                //!< レベル
	public string CharacterMaxLV = "0";             //!< 最大レベル
	public string CharacterEXP = "0";               //!< 経験値
	public string CharacterNextLvEXP = "0";         //!< 次のレベルに必要な経験値
	public string CharacterHP = "0";                //!< HP
	public string CharacterATK = "0";               //!< 攻撃力
	public string CharacterMaxHP = "0";             //!< 最大HP
	public string CharacterMaxATK = "0";            //!< 最大攻撃力
	public string CharacterPlusHP = "0";            //!< 加算HP
	public string CharacterPlusATK = "0";           //!< 加算攻撃力
	public string CharacterSkillLv = "1";           //!< スキルレベル
	public string CharacterEvoluteTension = "0";    //!< 進化に必要なテンション
	public string CharacterSellValue = "0";         //!< 売却額
	public string CharacterComboValue = "0";        //!< 錬成時の値
	public string LockFlag = "0";                   //!< ロックフラグ（0:解除 1:保護中）
	public string CloneFlag = "0";                  //!< クローン技術フラグ

	/// <summary>
	/// SetData fills neither list; CopyThisData gives the copy its own lists with the same entries.
	/// </summary>
	public List<UIPlayerDeckData> playerDeckDataList = new List<UIPlayerDeckData>();                                    //!< 入っているデッキ
	public List<UICharacterUniqueEvolutionData> characterUniqueEvolutionDataList = new List<UICharacterUniqueEvolutionData>();  //!< ユニーク進化

	/// <summary>
	/// Holds the row from the latest SetData; SetString reads from it, so it must be set before any
	/// SetString call.
	/// </summary>
	private Hashtable src_data = new Hashtable();

	/// <summary>
	/// Hashtable（DBの列名のキー）の値をセットする。無いキーの値は変えない
	/// </summary>
	public void SetData(Hashtable _data)
	{
		// The table is kept by reference, not copied, and only the SetString calls that follow
		// read from it.
		src_data = _data;
		// For example, a row holding only character_id = "105" changes CharacterID to "105" and
		// leaves every other field as it was.
		PlayerCharacterID = SetString("player_character_id", PlayerCharacterID);
		CharacterPlayerId = SetString("player_id", CharacterPlayerId);
		CharacterID = SetString("character_id", CharacterID);
		CharacterName = SetString("character_name", CharacterName);
		CharacterDescription = SetString("character_description", CharacterDescription);
		CharacterSeriesName = SetString("series_name", CharacterSeriesName);
		CharacterAttribute = SetString("character_attribute", CharacterAttribute);
		CharacterAttributeGroup = SetString("character_attribute_group", CharacterAttributeGroup);
		CharacterNextAttributeGroup = SetString("character_next_attribute_group", CharacterNextAttributeGroup);
		CharacterAttributeRank = SetString("character_attribute_rank", CharacterAttributeRank);
		CharacterRarity = SetString("character_rarity", CharacterRarity);
		CharacterCost = SetString("character_cost", CharacterCost);
		CharacterLV = SetString("character_lv", CharacterLV);
		CharacterMaxLV = SetString("character_max_lv", CharacterMaxLV);
		CharacterEXP = SetString("character_exp", CharacterEXP);
		CharacterNextLvEXP = SetString("character_next_lv_exp", CharacterNextLvEXP);
		CharacterHP = SetString("character_hp", CharacterHP);
		CharacterATK = SetString("character_atk", CharacterATK);
		CharacterMaxHP = SetString("character_max_hp", CharacterMaxHP);
		CharacterMaxATK = SetString("character_max_atk", CharacterMaxATK);
		// Column names differ from field names here: the addition columns feed PlusHP and PlusATK,
		// and sell_val and elaboration_val feed SellValue and ComboValue.
		CharacterPlusHP = SetString("character_hp_addition", CharacterPlusHP);
		CharacterPlusATK = SetString("character_atk_addition", CharacterPlusATK);
		CharacterSkillLv = SetString("character_skill_lv", CharacterSkillLv);
		CharacterEvoluteTension = SetString("character_evolute_tension", CharacterEvoluteTension);
		CharacterSellValue = SetString("character_sell_val", CharacterSellValue);
		CharacterComboValue = SetString("character_elaboration_val", CharacterComboValue);
		LockFlag = SetString("character_lock_flg", LockFlag);
		CloneFlag = SetString("character_clone_flg", CloneFlag);
	}

	/// <summary>
	/// 中身をコピーして返す
	/// </summary>
	public UICharacterBaseData CopyThisData()
	{
		// MemberwiseClone copies every string field, and strings are immutable, so only the lists
		// need new instances. The UIPlayerDeckData and evolution objects inside them, and
		// src_data, are still shared with the original.
		UICharacterBaseData newOne = (UICharacterBaseData)MemberwiseClone();
		newOne.playerDeckDataList = new List<UIPlayerDeckData>(playerDeckDataList);
		newOne.characterUniqueEvolutionDataList = new List<UICharacterUniqueEvolutionData>(characterUniqueEvolutionDataList);
		return newOne;
	}

	private string SetString(string _key, string _default)
	{
		// ToString is applied to whatever the table holds, so a numeric 3 becomes "3"; a missing
		// key or a null value returns _default.
		return src_data.ContainsKey(_key) && src_data[_key] != null ? src_data[_key].ToString() : _default;
	}
}
