/*
 * Builds display lists of owned accessories, owned ingredients and all recipes by joining item
 * rows (item_type, item_id, item_count) with master rows read through DBTransfer.dbManager.
 * GetMaster turns the first matching master row into a Hashtable of strings, MakeItem wraps that
 * as ItemData or AccessoryData, and GetPossession sums owned counts from ApiGetUserItem.ItemList.
 * The two owned lists read the item_list passed in, but recipe counts always come from
 * ApiGetUserItem.ItemList, so that list must already be loaded. Accessories are also paired with
 * the characters that equip them.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 所持アイテム (ApiGetUserItem.ItemList) とマスターから、付加アイテム・素材とレシピの表示データを作る
/// </summary>
public static class UIitem
{
	public const string CATEGORY_INGREDIENT = "2";
	public const string CATEGORY_ACCESSORY = "4";

	/// <summary>
	/// 所持している付加アイテム (一つずつ)、装備しているモンスター付き
	/// </summary>
	public static List<AccessoryData> GetPlayerAccessoryData(List<Hashtable> item_list)
	{
		// 付加アイテムを装備しているモンスター
		List<Hashtable> equipped = DBTransfer.dbManager.Select(@"SELECT pc.player_character_id, pc.character_id, pc.character_accessory_id, c.character_name
			FROM t_player_character pc LEFT JOIN m_character c ON c.character_id = pc.character_id
			WHERE pc.character_accessory_id IS NOT NULL AND pc.character_accessory_id != '' AND pc.character_accessory_id != '0'
			ORDER BY pc.id");

		List<AccessoryData> list = new List<AccessoryData>();
		foreach (Hashtable item in item_list)
		{
			// Rows of any other type are skipped; each accessory row becomes one AccessoryData,
			// and item_type, item_id and item_count must be present, since ToString and int.Parse
			// throw otherwise.
			if (item["item_type"].ToString() != CATEGORY_ACCESSORY)
			{
				continue;
			}
			AccessoryData accessory = new AccessoryData();
			accessory.ItemType = CATEGORY_ACCESSORY;
			accessory.ItemId = item["item_id"].ToString();
			accessory.ItemNumber = int.Parse(item["item_count"].ToString());
			// With no master row the name and description are left unset here; otherwise they are
			// copied from old_data after it has read the master.
			Hashtable master = GetMaster(CATEGORY_ACCESSORY, accessory.ItemId);
			if (master != null)
			{
				accessory.old_data.SetData(master);
				accessory.ItemName = accessory.old_data.Name;
				accessory.ItemDescription = accessory.old_data.Description;
			}
			// Each equipping character is claimed by one accessory row and then removed, so
			// duplicate ids get different characters: two rows for id 7 and two characters wearing
			// 7 give each row one character, and a third row would get none.
			foreach (Hashtable character in equipped)
			{
				if (character["character_accessory_id"].ToString() == accessory.ItemId)
				{
					accessory.PlayerCharacterId = character["player_character_id"].ToString();
					accessory.characterId = character["character_id"].ToString();
					// The LEFT JOIN gives a null name when the character has no m_character row.
					accessory.characterName = character["character_name"] == null ? string.Empty : character["character_name"].ToString();
					// The break right after Remove ends the foreach before it can enumerate the
					// changed list, which would throw.
					equipped.Remove(character);
					break;
				}
			}
			list.Add(accessory);
		}
		return list;
	}

	/// <summary>
	/// 所持している素材 (所持数付き)
	/// </summary>
	public static List<ItemData> GetPlayerIngredientData(List<Hashtable> item_list)
	{
		List<ItemData> list = new List<ItemData>();
		foreach (Hashtable item in item_list)
		{
			if (item["item_type"].ToString() == CATEGORY_INGREDIENT)
			{
				// MakeItem fills name and description from m_ingredient; the count comes from this
				// row alone, not summed like GetPossession.
				ItemData ingredient = MakeItem(CATEGORY_INGREDIENT, item["item_id"].ToString());
				ingredient.ItemNumber = int.Parse(item["item_count"].ToString());
				list.Add(ingredient);
			}
		}
		return list;
	}

	/// <summary>
	/// レシピのマスターすべて: 作れる物と素材 (所持数付き)
	/// </summary>
	public static List<RecipeData> GetRecipeMasterData()
	{
		List<RecipeData> list = new List<RecipeData>();
		// One RecipeData per m_recipe_set row in recipe_set_id order; each result and ingredient
		// costs further queries through MakeItem and GetMaster.
		foreach (Hashtable recipe in DBTransfer.dbManager.Select("SELECT * FROM m_recipe_set ORDER BY recipe_set_id"))
		{
			RecipeData data = new RecipeData();
			data.RecipeId = recipe["recipe_set_id"].ToString();
			data.RecipeCost = recipe["recipe_set_cost_gold"].ToString();
			// The result's category decides whether resultData is an AccessoryData or a plain
			// ItemData.
			data.resultData = MakeItem(recipe["recipe_set_result_object_category"].ToString(), recipe["recipe_set_result_id"].ToString());
			data.resultData.ItemNumber = GetPossession(data.resultData.ItemType, data.resultData.ItemId);

			// Starts true and becomes false once any ingredient is short, so a recipe with no
			// detail rows stays true; needing 3 and owning 2 gives false.
			data.ItemPossessionFlag = true;
			ArrayList argvs = new ArrayList();
			argvs.Add(data.RecipeId);
			foreach (Hashtable detail in DBTransfer.dbManager.Select("SELECT * FROM m_recipe_detail WHERE recipe_set_id = ? ORDER BY id", argvs))
			{
				ItemData ingredient = MakeItem(detail["recipe_detail_source_object_category"].ToString(), detail["recipe_detail_source_id"].ToString());
				ingredient.ItemNumberRecipe = int.Parse(detail["recipe_detail_source_num"].ToString());
				ingredient.ItemNumber = GetPossession(ingredient.ItemType, ingredient.ItemId);
				if (ingredient.ItemNumber < ingredient.ItemNumberRecipe)
				{
					data.ItemPossessionFlag = false;
				}
				data.ingredientData.Add(ingredient);
			}
			list.Add(data);
		}
		return list;
	}

	// 付加アイテムは AccessoryData、それ以外は ItemData
	static ItemData MakeItem(string category, string id)
	{
		// Accessory categories get AccessoryData so old_data can be filled and callers can cast.
		ItemData item = category == CATEGORY_ACCESSORY ? new AccessoryData() : new ItemData();
		item.ItemType = category;
		item.ItemId = id;
		Hashtable master = GetMaster(category, id);
		if (master == null)
		{
			return item;
		}
		if (category == CATEGORY_ACCESSORY)
		{
			(item as AccessoryData).old_data.SetData(master);
			// These columns must exist in the master row or ToString on the missing value throws;
			// present values are never null because GetMaster replaces null with an empty string.
			item.ItemName = master["accessory_name"].ToString();
			item.ItemDescription = master["accessory_description"].ToString();
		}
		else
		{
			item.ItemName = master["ingredient_name"].ToString();
			item.ItemDescription = master["ingredient_description"].ToString();
		}
		return item;
	}

	static Hashtable GetMaster(string category, string id)
	{
		ArrayList argvs = new ArrayList();
		argvs.Add(id);
		// Any category other than accessory, including unknown ones, is looked up in m_ingredient.
		List<Hashtable> rows = category == CATEGORY_ACCESSORY
			? DBTransfer.dbManager.Select("SELECT * FROM m_accessory WHERE accessory_id = ?", argvs)
			: DBTransfer.dbManager.Select("SELECT * FROM m_ingredient WHERE ingredient_id = ?", argvs);
		if (rows.Count == 0)
		{
			return null;
		}
		// 値は文字列で扱う
		Hashtable master = new Hashtable();
		foreach (DictionaryEntry column in rows[0])
		{
			// Only the first matching row is used; null columns become empty strings so later
			// ToString calls on them cannot throw.
			master[column.Key] = column.Value == null ? string.Empty : column.Value.ToString();
		}
		return master;
	}

	// 所持数 (ApiGetUserItem.ItemList の合計)
	static int GetPossession(string category, string id)
	{
		int num = 0;
		foreach (Hashtable item in ApiGetUserItem.ItemList)
		{
			if (item["item_type"].ToString() == category && item["item_id"].ToString() == id)
			{
				// Rows with the same type and id add up, so counts 2 and 5 give 7; no match gives
				// 0.
				num += int.Parse(item["item_count"].ToString());
			}
		}
		return num;
	}
}
