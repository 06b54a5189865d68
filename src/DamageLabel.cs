/*
 * Shows a damage or healing number on a UILabel. SetDamageNumber picks the text, colour and scale,
 * and MoveDamageLabel adds a MoveAnimation that carries the label for ANIMATION_TIME seconds.
 */
using UnityEngine;

/// <summary>
/// ダメージ・回復量の表示（表示後 MoveAnimation が消す）
/// </summary>
public class DamageLabel : MonoBehaviour
{
	public UILabel label;

	/// <summary>表示時間</summary>
	private const float ANIMATION_TIME = 0.6f;

	/// <summary>
	/// 数値を設定する（マイナスはダメージ、プラスは回復）
	/// </summary>
	public void SetDamageNumber(int _damage, bool _critical)
	{
		label.text = Mathf.Abs(_damage).ToString();
		// Positive values are healing and stay green even when critical. For example, -120
		// critical shows "120" in yellow at 1.5 scale, and 30 shows "30" in green.
		if (0 < _damage) {
			label.color = Color.green;
		} else if (_critical) {
			label.color = Color.yellow;
		} else {
			label.color = Color.white;
		}
		if (_critical) {
			label.transform.localScale = Vector3.one * 1.5f;
		}
	}

	/// <summary>
	/// 開始位置から終了位置へ動かす
	/// </summary>
	public void MoveDamageLabel(Vector3 _start, Vector3 _end)
	{
		gameObject.AddComponent<MoveAnimation>().SetMoveAnimationByDamageLabel(_start, _end, ANIMATION_TIME);
	}
}
