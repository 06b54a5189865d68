//========================================
/*! @brief キャラクターが入っているデッキの情報 */
//========================================
public class UIPlayerDeckData
{
	public string PlayerCharacterId = "0";  //!< プレイヤーキャラクターID
	public string No = "0";                 //!< デッキ番号（1〜）
	/// <summary>
	/// No parsing or range check happens here; the "0" defaults remain until a caller assigns
	/// values.
	/// </summary>
	public string Order = "0";              //!< デッキ内の順番（1〜5）
}
