/*
 * Shows an enemy's attribute match against the selected character: the compatibility from
 * CharacterUtils maps to good, bad or none, and none hides the label.
 */
using UnityEngine;

/// <summary>
/// 敵キャラクター頭上の、選択中のキャラクターとの属性相性表示
/// </summary>
public class CharacterConditionLabel : MonoBehaviour
{
	public UISprite sprite;

	/// <summary>相性表示なし</summary>
	public const int CONDITION_NONE = 1;
	/// <summary>有利</summary>
	public const int CONDITION_GOOD = 2;
	/// <summary>不利</summary>
	public const int CONDITION_BAD = 3;

	private CharacterManager characterManager;

	/// <summary>
	/// 選択中のキャラクターから見た相性を表示する
	/// </summary>
	public void Set(CharacterManager _selected_character_manager)
	{
		if (null == characterManager) {
			// The owning character is read from the parent once and then cached.
			characterManager = transform.parent.GetComponent<CharacterManager>();
		}
		switch (CharacterUtils.GetCompatible(_selected_character_manager, characterManager)) {
		case (int)NetworkDefine.DAMAGE_INFO.COMPATIBLE_HIT:
			Set(CONDITION_GOOD);
			break;
		case (int)NetworkDefine.DAMAGE_INFO.COMPATIBLE_BAD:
			Set(CONDITION_BAD);
			break;
		default:
			Set(CONDITION_NONE);
			break;
		}
	}

	public void Set(int _condition)
	{
		gameObject.SetActive(CONDITION_NONE != _condition);
		// The sprite name is built from the number, for example condition_2 for good.
		sprite.spriteName = "condition_" + _condition;
	}
}
