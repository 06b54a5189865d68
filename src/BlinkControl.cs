/*
 * Once StartBlink runs, toggles every listed widget between full and zero alpha at each interval.
 */
using UnityEngine;

/// <summary>
/// 画面のロードが終わったら、登録したウィジェットを点滅させる
/// </summary>
public class BlinkControl : MonoBehaviour
{
	public UIWidget[] widgets;
	public float interval = 0.5f;

	private bool visible = true;

	public void StartBlink()
	{
		// Cancelling first keeps repeated StartBlink calls from stacking timers.
		CancelInvoke("Blink");
		InvokeRepeating("Blink", interval, interval);
	}

	void Blink()
	{
		visible = !visible;
		foreach (UIWidget widget in widgets)
		{
			widget.alpha = visible ? 1f : 0f;
		}
	}
}
