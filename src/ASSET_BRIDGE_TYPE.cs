/// <summary>
/// フィールドパーツのアセット種別（FieldPartsData.asset_type、12:通常/13:ユニーク/14:ギミック）のうち橋
/// </summary>
public enum ASSET_BRIDGE_TYPE
{
	BLOCKBRIDGE	= 15	// 上を通れるブロック（障害物に数えない）
}
