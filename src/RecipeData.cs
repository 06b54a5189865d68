/*
 * Holds one accessory recipe for display: its set ID and gold cost as text defaulting to "0",
 * whether all materials are held, the material items and the item produced.
 */
using System.Collections.Generic;

//========================================
/*! @brief 付加アイテム作成レシピのデータ */
//========================================
public class RecipeData : UIData
{
	public string RecipeId = "0";                               //!< レシピセットID
	public string RecipeCost = "0";                             //!< 作成に必要なゴールド
	public bool ItemPossessionFlag;                             //!< 素材が揃っているか
	public List<ItemData> ingredientData = new List<ItemData>();    //!< 素材
	public ItemData resultData = new ItemData();                //!< 作成されるアイテム
}
