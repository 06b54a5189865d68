/*
 * Hides its GameObject on Start, then uses Invoke to show it after active_true_timer seconds and
 * hide it after active_false_timer seconds; CancelSetTimer removes both pending calls.
 */
using UnityEngine;

public class ScenarioShow : MonoBehaviour
{
	/**
	 * 画像が表示されるまでの時間を指定する。
	 */
	public float active_true_timer = 0.0f;

	/**
	 * 画像が消えるまでの時間を指定する。
	 */
	public float active_false_timer = 0.0f;

	void Start()
	{
		// 画像を非表示にしておく。
		gameObject.SetActive(false);

		// 画像の表示、非表示の Timer を指定。
		Invoke( "SetActiveTrueTimer", active_true_timer );
		Invoke( "SetActiveFalseTimer", active_false_timer );
	}

	public void SetActiveTrueTimer()
	{
		gameObject.SetActive(true);
	}

	public void SetActiveFalseTimer()
	{
		gameObject.SetActive(false);
	}

	/**
	 * Timerをキャンセル
	 */ 
	public void CancelSetTimer()
	{
		// Timer を止める。
		CancelInvoke( "SetActiveTrueTimer" );
		CancelInvoke( "SetActiveFalseTimer" );
	}
}
