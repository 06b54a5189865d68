/// <summary>
/// AssetManager.AssetLoad の読み込み種別
/// </summary>
public enum QUEST_ASSET_TYPE
{
	NORMAL	= 1
}
