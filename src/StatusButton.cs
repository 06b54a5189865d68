/*
 * Switches a slot between empty, where the text shows and the monster view is cleared, and filled,
 * where the monster shows and the label is hidden.
 */
using UnityEngine;

/// <summary>
/// モンスターを載せるボタン (強化画面の素材枠): 空の時は文字、載せた時はモンスター
/// </summary>
public class StatusButton : MonoBehaviour
{
	public UIMonsterStatus status;
	public UILabel label;

	/// <summary>空にして文字を出す</summary>
	public void SetButton(string text)
	{
		status.Clear();
		label.text = text;
		label.alpha = 1f;
	}

	/// <summary>モンスターを載せる</summary>
	public void SetButton(UICharacterData data)
	{
		status.SetByCharData(data);
		label.text = string.Empty;
		label.alpha = 0f;
	}
}
