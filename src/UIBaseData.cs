//========================================
/*! @brief UIデータ作成時の指定 */
//========================================
public class UIBaseData
{
	/// <summary>
	/// キャラクターデータを作成するときのIDの種類（UICharacterManager.SetPlayerCharacterData）
	/// </summary>
	public static class ConvertType
	{
		/// <summary>
		/// These are compile-time int constants, so callers can compare them with an int type code
		/// or use them as switch labels.
		/// </summary>
		public const int PLAYER_CHARACTER_ID = 0;   //!< プレイヤーキャラクターID
		public const int CHARACTER_ID = 1;          //!< キャラクターマスターID
	}
}
