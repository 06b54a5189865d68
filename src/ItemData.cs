//========================================
/*! @brief アイテム（素材など）のデータ */
//========================================
public class ItemData : UIData
{
	/// <summary>
	/// The string fields default to "0" or empty and the counts default to 0, so an unset item
	/// reads as type and ID "0" rather than null.
	/// </summary>
	public string ItemType = "0";               //!< アイテム種別（2:素材 4:付加アイテム）
	public string ItemId = "0";                 //!< アイテムID
	public string ItemName = string.Empty;      //!< アイテム名
	public string ItemDescription = string.Empty;   //!< 説明
	public int ItemNumber;                      //!< 所持数
	public int ItemNumberRecipe;                //!< レシピで使う数
}
