/*
 * Destroys its own GameObject after a given delay in seconds, also kept in time.
 */
using UnityEngine;

/// <summary>
/// 指定時間後に自身のゲームオブジェクトを破棄する（非アクティブでも破棄される）
/// </summary>
public class AutoDestroy : MonoBehaviour
{
	public float time;

	public void SetAutoDestory(float _time)
	{
		time = _time;
		Destroy(gameObject, time);
	}
}
