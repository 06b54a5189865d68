using UnityEngine;

/// <summary>
/// 演出エフェクト (読み込み済みのアセットバンドル) を子として作る
/// </summary>
public class AssetLoadEffect : AssetLoad
{
	//! 最後に作ったエフェクト
	[System.NonSerialized]
	public GameObject effect;

	public void SetEffect(string effect_id)
	{
		effect = LoadChild(AssetType.EFFECT, effect_id);
	}
}
