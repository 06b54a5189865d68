/*
 * Passes a point and a speed to the CameraController on the main camera, which must carry that
 * component.
 */
using UnityEngine;

/// <summary>
/// クエストのカメラ操作の共通処理
/// </summary>
public static class CameraUtils
{
	/// <summary>
	/// メインカメラを指定位置が画面中央に来るよう動かす
	/// </summary>
	public static void CameraMoveToPoint(Vector3 _position, float _camera_speed)
	{
		Camera.main.GetComponent<CameraController>().PointMove(_position, _camera_speed);
	}
}
