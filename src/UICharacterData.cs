/*
 * Combines a character's stats, active and passive skills, equipped accessory and special-data
 * rows into one display object. SetData first passes the row to the stats, then to each skill or
 * accessory only when its ID or name column is present. It then reloads the unique evolutions from
 * the master table by character ID. CopyThisData copies the nested objects, so edits made to them
 * through the copy do not reach the original.
 */
using System.Collections;
using System.Collections.Generic;

//========================================
/*! @brief モンスター一覧・詳細に表示するキャラクターのデータ */
//========================================
public class UICharacterData : UIData
{
	public UICharacterBaseData Character = new UICharacterBaseData();   //!< キャラクターのステータス
	public UIActiveSkillData ActiveSkill = new UIActiveSkillData();     //!< アクティブスキル
	public UIPassiveSkillData PassiveSkill = new UIPassiveSkillData();  //!< パッシブスキル
	public UIAccessoryData Accessory = new UIAccessoryData();           //!< 装備中の付加アイテム
	public List<Hashtable> characterSpecialDataList = new List<Hashtable>();   //!< キャラクター特殊情報（character_id / character_type / val1 / val2）

	/// <summary>
	/// Hashtable（DBの列名のキー）からキャラクター・スキル・付加アイテムの値をセットする
	/// </summary>
	public void SetData(Hashtable _data)
	{
		Character.SetData(_data);
		// A row without skill columns leaves the existing skill data untouched rather than
		// resetting it.
		if (_data.ContainsKey("character_active_skill_id") || _data.ContainsKey("character_active_skill_name")) {
			ActiveSkill.SetData(_data);
		}
		if (_data.ContainsKey("character_passive_skill_id") || _data.ContainsKey("character_passive_skill_name")) {
			PassiveSkill.SetData(_data);
		}
		if (_data.ContainsKey("accessory_id")) {
			Accessory.SetData(_data);
		}
		SetUniqueEvolutionDataList();
	}

	/// <summary>
	/// キャラクター特殊情報をセットする
	/// </summary>
	public void SetCharacterSpecialDataList(List<Hashtable> _list)
	{
		characterSpecialDataList = _list;
	}

	/// <summary>
	/// 中身をコピーして返す
	/// </summary>
	public UICharacterData CopyThisData()
	{
		UICharacterData newOne = (UICharacterData)MemberwiseClone();
		// blockData comes from UIData and gets its own list, while characterSpecialDataList is not
		// copied and stays shared.
		newOne.blockData = new List<int>(blockData);
		newOne.Character = Character.CopyThisData();
		newOne.ActiveSkill = ActiveSkill.CopyThisData();
		newOne.PassiveSkill = PassiveSkill.CopyThisData();
		newOne.Accessory = Accessory.CopyThisData();
		return newOne;
	}

	/// <summary>
	/// キャラクターが素材になるユニーク進化をマスター（m_character_unique_evolution）から読む
	/// </summary>
	private void SetUniqueEvolutionDataList()
	{
		// The list is replaced on each call, so repeated SetData calls do not pile up entries.
		// With no database or a CharacterID of "0", it stays empty.
		Character.characterUniqueEvolutionDataList = new List<UICharacterUniqueEvolutionData>();
		if (DBTransfer.dbManager == null || Character.CharacterID == "0") {
			return;
		}
		ArrayList argvs = new ArrayList();
		argvs.Add(Character.CharacterID);
		// The ID is bound twice, once for each ? in the query, so a match in either source column
		// counts.
		argvs.Add(Character.CharacterID);
		List<Hashtable> records = DBTransfer.dbManager.Select(@"
			SELECT * FROM m_character_unique_evolution
			WHERE unique_evolution_source_character_id_1 = ? OR unique_evolution_source_character_id_2 = ?;", argvs);
		foreach (Hashtable record in records) {
			UICharacterUniqueEvolutionData unique = new UICharacterUniqueEvolutionData();
			unique.SetData(record);
			// 数値の列に入っているIDの桁をキャラクターIDに揃える
			unique.SourceCharacterId1 = unique.SourceCharacterId1.PadLeft(Character.CharacterID.Length, '0');
			unique.SourceCharacterId2 = unique.SourceCharacterId2.PadLeft(Character.CharacterID.Length, '0');
			Character.characterUniqueEvolutionDataList.Add(unique);
		}
	}
}
