/*
 * Each mark follows either a base or a character, and Update refreshes its visibility and map
 * position every frame. The sprite name is built from the color index it was given, and SetBoss
 * swaps it for the boss sprite at 1.5 times the scale.
 */
using UnityEngine;

/// <summary>
/// ミニマップ上のキャラクター・拠点のマーク（0:自分 1:味方1 2:味方2 3:敵）
/// </summary>
public class QuestMinimapCharacter : MonoBehaviour
{
	[System.NonSerialized] public CharacterManager character;
	[System.NonSerialized] public BaseManager baseManager;
	public UISprite mark;

	QuestMinimap minimap;
	int color;

	public void SetCharacter(CharacterManager cm, int _color, QuestMinimap _minimap)
	{
		color = _color;
		character = cm;
		minimap = _minimap;
		// Links the character back to its mark.
		cm.minimapCharacter = this;
		mark.spriteName = "minimap_" + color;
	}

	public void SetBase(BaseManager bm, int _color, QuestMinimap _minimap)
	{
		color = _color;
		baseManager = bm;
		minimap = _minimap;
		mark.spriteName = "minimap_base_" + color;
	}

	/// <summary>
	/// ボスのマークにする
	/// </summary>
	public void SetBoss()
	{
		mark.spriteName = "minimap_boss";
		transform.localScale = Vector3.one * 1.5f;
	}

	/// <summary>
	/// ダメージを受けた後：倒れていたらマークを消す
	/// </summary>
	public void Attacked()
	{
		// Reads character, so this is meant only for character marks.
		if (0 >= character.characterData.CurrentHP || !character.characterData.SubsistenceFlag) {
			// Sets alpha instead of enabled, because Update rewrites enabled every frame.
			mark.alpha = 0f;
		}
	}

	void Update()
	{
		if (null != baseManager) {
			// Base marks follow the base's SubsistenceFlag, and their position is updated even
			// while hidden.
			mark.enabled = baseManager.baseData.SubsistenceFlag;
			transform.localPosition = minimap.ToMapPosition(baseManager.transform.position);
			return;
		}
		CharacterData data = character.characterData;
		mark.enabled = data.InvokeFlag && data.SubsistenceFlag && data.ActiveFlag;
		// Position is updated only while visible, so a hidden mark keeps its last spot.
		if (mark.enabled) {
			transform.localPosition = minimap.ToMapPosition(character.transform.position);
		}
	}
}
