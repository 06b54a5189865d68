/*
 * Shows or hides the skill and unite label objects over a character; CanSkill and CanUnite switch
 * each label separately, while Set turns both off.
 */
using UnityEngine;

/// <summary>
/// キャラクター頭上の「スキル可能」「ユナイト可能」表示
/// </summary>
public class CharacterUniteLabel : MonoBehaviour
{
	public GameObject skill_label;
	public GameObject unite_label;

	public void CanSkill(bool _flag)
	{
		skill_label.SetActive(_flag);
	}

	public void CanUnite(bool _flag)
	{
		unite_label.SetActive(_flag);
	}

	/// <summary>
	/// ユナイト実行中：表示を消す
	/// </summary>
	public void Set()
	{
		skill_label.SetActive(false);
		unite_label.SetActive(false);
	}
}
