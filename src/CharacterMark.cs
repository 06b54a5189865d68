using UnityEngine;

/// <summary>
/// キャラクター・拠点の足元のマーク（0,1:自分 2,3:味方1 4,5:味方2 6:その他、偶数はリーダー）
/// </summary>
public class CharacterMark : MonoBehaviour
{
	public UISprite sprite;

	public void Set(int _sprite_num)
	{
		sprite.spriteName = "mark_" + _sprite_num;
	}
}
