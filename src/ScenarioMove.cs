/*
 * Moves a GameObject at constant speed along the line between from_position and to_position,
 * stepped each frame in Update while move_flag is set. InitializeScenarioMove schedules SetStart
 * after start_delay and, if duration is positive, SetEnd after start_delay plus duration.
 * wrap_mode decides what happens when each leg of move_duration seconds ends. CancelSetTimer drops
 * any pending SetStart or SetEnd.
 */
using UnityEngine;

public class ScenarioMove : MonoBehaviour
{
	/**
	 * ループの繰返し方を指定する。
	 */
	public WrapMode wrap_mode = WrapMode.Default;

	/**
	 * 移動開始までの時間を指定する。
	 */
	public float start_delay = 0.0f;

	/**
	 * object が存在しつづける時間を指定する。
	 * 0.0fの場合、存在しつづける。
	 */
	public float duration = 0.0f;

	/**
	 * 指定位置まで移動する時間を指定する。
	 */
	public float move_duration = 0.0f;

	/**
	 * 移動したい位置を指定する。
	 */
	public Vector3 from_position;
	public Vector3 to_position;

	/**
	 * モブの種類を取得する。
	 */
	public string type;

	/**
	 * シナリオデータで移動の処理をするかどうかを取得する。
	 */
	private bool move_flag = false;


	/**
	 * シナリオデータで移動している状態を取得する。
	 * 1 : 移動中
	 * 2 : 戻る
	 * 3 : 移動終了
	 */
	private int scenario_move_status = 0;

	// 経過時間を取得する。
	private float time = 0.0f;

	void Start()
	{
	}

	void Update()
	{
		if ( move_flag )
		{
			// 移動する速度を取得する
			float move_speed = Vector3.Distance(to_position, from_position) / move_duration;

			// 移動する方向を取得する。
			Vector3 move_direction = (to_position - from_position).normalized;

			// 移動する方向を逆にする。
			if ( 2 == scenario_move_status )
			{
				// Status 2 is the return leg of PingPong, so the object travels back along the
				// same line.
				move_direction *= -1;
			}

			// Objects of type "jump" keep their facing; every other type turns toward the point it
			// is heading for.
			if ( "jump" != type )
			{
				// 振り向く動作
				if ( 2 == scenario_move_status )
					gameObject.transform.LookAt(from_position);
				else
					gameObject.transform.LookAt(to_position);
			}

			// 移動処理。
			gameObject.transform.position += move_direction * move_speed * Time.deltaTime;

			// 経過時間の追加。
			time += Time.deltaTime;

			// Example: a distance of 10 with move_duration 2 gives a speed of 5 per second, and
			// the leg ends once time reaches 2; only Loop snaps the position, so Once and PingPong
			// keep wherever the last frame left it.
			if ( move_duration <= time )
			{
				switch ( wrap_mode )
				{
				// 移動が終わったら、停止する。
				case WrapMode.Once:
					move_flag = false;
					scenario_move_status = 3;
					break;
				// 移動が終わったら繰り返す。
				case WrapMode.Loop:
					// Jumps back to the start so each repeat covers the same path.
					gameObject.transform.position = from_position;
					break;
				// 往復する。
				case WrapMode.PingPong:
					if ( 2 == scenario_move_status )
						scenario_move_status = 1;
					else
						scenario_move_status = 2;
					break;
				}

				// 時間をリセット
				time = 0.0f;
			}
		}
	}

	/**
	 * 移動の Timer を指定する。
	 */
	public void InitializeScenarioMove()
	{
		// 移動開始までの時間を指定する。
		Invoke("SetStart", start_delay);
		
		// 移動を終了するまでの時間を指定する。
		if ( 0.0f < duration )
			Invoke("SetEnd", start_delay + duration);
	}

	private void SetStart()
	{
		move_flag = true;
		scenario_move_status = 1;
	}

	private void SetEnd()
	{
		move_flag = false;
		scenario_move_status = 3;
	}

	/**
	 * Timerをキャンセル
	 */
	public void CancelSetTimer()
	{
		// Timer を止める。
		CancelInvoke( "SetStart" );
		CancelInvoke( "SetEnd" );
	}
}
