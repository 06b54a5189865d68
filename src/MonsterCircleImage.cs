using UnityEngine;

/// <summary>
/// クエスト中のキャラボタンの丸アイコン
/// </summary>
public class MonsterCircleImage : MonsterImage
{
	/// <summary>アセットバンドルの種類: キャラクターアイコン円形</summary>
	protected override int iconAssetType { get { return 17; } }
}
