/*
 * Colours a character's HP gauge by side and refreshes its fill every frame from the parent
 * character's current and maximum HP.
 */
using UnityEngine;

/// <summary>
/// キャラクター頭上のHPゲージ
/// </summary>
public class CharacterHp : MonoBehaviour
{
	public UISprite gauge;

	/// <summary>0:自分 1:味方1 2:味方2 3:敵</summary>
	private static readonly Color[] colors = { new Color(0.2f, 0.6f, 1f), new Color(0.3f, 0.9f, 0.3f), new Color(1f, 0.8f, 0.2f), new Color(1f, 0.3f, 0.3f) };

	private CharacterManager characterManager;

	public void SetColor(int _color)
	{
		// Out-of-range values are clamped, so 7 uses the enemy colour and -1 uses the first
		// colour.
		gauge.color = colors[Mathf.Clamp(_color, 0, colors.Length - 1)];
	}

	void Update()
	{
		if (null == characterManager) {
			characterManager = transform.parent.GetComponent<CharacterManager>();
		}
		CharacterData data = characterManager.characterData;
		// For example, 30 of 120 HP fills a quarter of the gauge; a maximum of zero gives an empty
		// gauge instead of dividing by zero.
		gauge.fillAmount = 0 < data.CurrentMaxHP ? Mathf.Clamp01((float)data.CurrentHP / data.CurrentMaxHP) : 0f;
	}
}
