/*
 * Adds frame time to time only while running; TimerStop pauses without resetting, so a later
 * TimerStart continues the same total.
 */
using UnityEngine;

/// <summary>
/// キャラクターが場に出ている時間を数える
/// </summary>
public class CharacterTimer : MonoBehaviour
{
	private bool running;

	/// <summary>場に出ている時間（秒）</summary>
	public float time;

	public void TimerStart()
	{
		running = true;
	}

	public void TimerStop()
	{
		running = false;
	}

	public bool isRunning()
	{
		return running;
	}

	void Update()
	{
		if (running) {
			time += Time.deltaTime;
		}
	}
}
