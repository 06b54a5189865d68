/*
 * Shows one recipe. SetData casts the UIData to RecipeData, and SetByRecipeData stores it and
 * calls ShowData. ShowData writes the id, the result item's name and description, and the cost,
 * then fills the ingredient slots. The gold counter gets the cost and the player's gold, both
 * parsed from strings.
 */
using System;
using System.Linq;
using UnityEngine;

public class UIRecipeStatus : UIStatus
{
	public Label recipe_id;
	
	public Label recipe_name;

	public Label recipe_description;

	public Label recipe_cost;

	public NumberSet recipe_gold;

	public UIItemStatus[] ingredients;

	public UIItemStatus results;

	RecipeData data;
	public override void SetData(UIData data)
	{
		SetByRecipeData(data as RecipeData);
	}

	public void SetByRecipeData(RecipeData recipe_data)
	{
		data = recipe_data;
		
		ShowData();
		
	}

	public void ShowData()
	{
		recipe_id.text = "No." + data.RecipeId;
		
		recipe_name.text = data.resultData.ItemName + Localize.Get ("s512_s1_msg_recipeattach");
		
		recipe_description.text = data.resultData.ItemDescription;
		
		recipe_cost.text = data.RecipeCost;
		if (recipe_gold != null && recipe_gold.number != null)
		{
			recipe_gold.SetNumber(int.Parse(data.RecipeCost), long.Parse(GameManager.playerStatus.Gold));
		}

		if (ingredients != null && ingredients.Length > 0)
		{
			// Slot q shows ingredient q, and slots past the ingredient count are cleared and
			// hidden. For example, 4 slots with 2 ingredients leave slots 2 and 3 inactive.
			for (int q = 0; q < ingredients.Length; q++)
			{
				if (ingredients[q] != null)
				{
					if (q < data.ingredientData.Count)
					{
						ingredients[q].gameObject.SetActive(true);
						ingredients[q].SetByItemData ((data as RecipeData).ingredientData[q]);
					}
					else
					{
						ingredients[q].Clear();
						ingredients[q].gameObject.SetActive(false);
					}
				}
			}
		}

		if (results != null)
		{
			results.SetByItemData((data as RecipeData).resultData);
		}
	}
	public void Clear() {
	}
}
