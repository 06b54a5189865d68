/*
 * Shows a RecipeData through the UIRecipeStatus on the same object, falling back to
 * grid.datas[listId] and hiding the thumbnail for any other data.
 */
using UnityEngine;

public class UIThumRecipe : UIThum {
	public override void LoadData (UIData uidata = null)
	{
		if (uidata == null && listId >= 0 && listId < grid.datas.Length && grid.datas [listId] != null) {
			uidata = grid.datas [listId];
		}
		RecipeData recipe_data = uidata as RecipeData;
		if (recipe_data != null) {
			ShowThum ();
			GetComponent<UIRecipeStatus> ().SetByRecipeData (recipe_data);
		} else {
			HideThum ();
		}
	}
}
