/// <summary>
/// ダウンロードするアセットバンドルの種別（ASSET_TYPE と同じ値）
/// （int で保持する値と比較・switch するため const int で定義）
/// </summary>
public static class DOWNLOAD_ASSET_BUNDLE_TYPE
{
	/// <summary>
	/// The values run from 0 to 32 with no gaps. DownloadManager takes one of them as its type
	/// argument, uses it to build the bundle URL and stores it as text in each transaction's
	/// assetType.
	/// </summary>
	public const int ACCESSORY = 0;
	public const int CHARACTER = 1;
	public const int EFFECT = 2;
	public const int ITEM = 3;
	public const int AREA = 4;
	public const int STAGE = 5;
	public const int FIELD = 6;
	public const int ACTIVE_SKILL_EFFECT = 7;
	public const int DIRECTION_BACKGROUND = 8;
	public const int DIRECTION_EFFECT = 9;
	public const int ATTACK_HIT_EFFECT = 10;
	public const int DROP_EFFECT = 11;
	public const int FIELD_PARTS = 12;
	public const int FIELD_UNIQUE_PARTS = 13;
	public const int FIELD_GIMMICK_PARTS = 14;
	public const int BACKGROUND_MUSIC = 15;
	public const int SE = 16;
	public const int ICON_CHARACTER_CIRCLE = 17;
	/// <summary>
	/// MonsterImage's default iconAssetType returns the literal 18, which is this value.
	/// Renumbering this constant would not change that property.
	/// </summary>
	public const int ICON_CHARACTER_SQUARE = 18;
	public const int THUMBNAIL_ACCESSORY = 19;
	public const int THUMBNAIL_INGREDIENT = 20;
	public const int TEXTURE_FIELD_PARTS = 21;
	public const int ICON_CHARACTER_SCENARIO = 22;
	public const int THUMBNAIL_RECIPE = 23;
	public const int TEXTURE_WORLD = 24;
	public const int TEXTURE_AREA = 25;
	public const int TEXTURE_AREA_MAP = 26;
	public const int TEXTURE_STAGE = 27;
	public const int TEXTURE_WORLD_LIST = 28;
	public const int TEXTURE_AREA_LIST = 29;
	public const int TEXTURE_QUEST = 30;
	public const int TEXTURE_GACHA = 31;
	public const int TEXTURE_TIPS = 32;
}
