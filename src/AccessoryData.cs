//========================================
/*! @brief 所持している付加アイテムのデータ */
//========================================
public class AccessoryData : ItemData
{
	public string PlayerCharacterId = string.Empty;     //!< 装備しているプレイヤーキャラクターID（空なら未装備）
	public string characterId = string.Empty;           //!< 装備しているキャラクターID
	public string characterName = string.Empty;         //!< 装備しているキャラクター名
	public UIAccessoryData old_data = new UIAccessoryData();    //!< 付加アイテムのマスター情報

	/// <summary>
	/// 中身をコピーして返す
	/// </summary>
	public AccessoryData CopyThisData()
	{
		// MemberwiseClone copies field references, so the block list and the master data are
		// replaced below to keep the copy from sharing them with the source.
		AccessoryData newOne = (AccessoryData)MemberwiseClone();
		newOne.blockData = new System.Collections.Generic.List<int>(blockData);
		newOne.old_data = old_data.CopyThisData();
		return newOne;
	}
}
