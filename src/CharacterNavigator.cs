/*
 * Records a swipe as a path on the field and draws it with a LineRenderer. SetPlayerNavigator
 * starts the path at the character's ground position and hands the same list to the character's
 * move positions, so each point that Update adds through a raycast also lands there. Recording
 * stops when the tracked finger lifts, and ReSet and SetLine swap in a new list.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// キャラクターの移動線：スワイプした指の跡をフィールド上の点列（line_center_list）にして描く
/// </summary>
public class CharacterNavigator : MonoBehaviour
{
	/// <summary>点を追加する間隔</summary>
	private const float POINT_INTERVAL = 0.5f;

	/// <summary>線の高さ</summary>
	private const float LINE_HEIGHT = 0.1f;

	private const string MATERIAL_PATH = "Contents/Models/Characters/Options/CharacterNavigator/Materials/Line";

	/// <summary>移動線の点列</summary>
	public List<Vector3> line_center_list = new List<Vector3>();

	/// <summary>1:移動 2:攻撃</summary>
	public int color = 1;

	private LineRenderer line;
	private Camera navigator_camera;
	/// <summary>
	/// -1 means that no finger is tracked.
	/// </summary>
	private int finger_id = -1;
	private bool navigating;
	private CharacterManager characterManager;

	void Awake()
	{
		line = gameObject.AddComponent<LineRenderer>();
		line.SetWidth(0.2f, 0.2f);
		line.SetVertexCount(0);
	}

	/// <summary>
	/// 指の動きの記録を始める（点列はキャラクターの移動位置リストと共有する）
	/// </summary>
	public void SetPlayerNavigator(Camera _camera, int _finger_id, CharacterManager _character_manager)
	{
		navigator_camera = _camera;
		finger_id = _finger_id;
		characterManager = _character_manager;
		navigating = true;
		SetColor(1);

		Vector3 start = characterManager.transform.position;
		start.y = 0f;
		line_center_list = new List<Vector3>() { start };
		characterManager.characterData.CharacterMovePositions = line_center_list;
		DrawLine();
	}

	void Update()
	{
		if (!navigating) {
			return;
		}
		bool touching = false;
		foreach (Touch touch in Input.touches) {
			if (touch.fingerId != finger_id) {
				continue;
			}
			touching = true;
			Ray ray = navigator_camera.ScreenPointToRay(touch.position);
			RaycastHit hit;
			// Only hits on the FieldBase layer count; the mask is a single bit, so layer 8, for
			// example, gives 256.
			if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("FieldBase"))) {
				AddPoint(hit.point);
			}
		}
		if (!touching) {
			Stop();
		}
	}

	private void AddPoint(Vector3 _point)
	{
		// Points are flattened to y = 0 before their spacing is measured.
		_point.y = 0f;
		if (Constants.CHARACTER_SWIPE_LINE_MAX_NUM <= line_center_list.Count) {
			return;
		}
		// A point closer than 0.5 to the last one is skipped: starting from (0,0,0), a touch at
		// (0.3,0,0.3) is about 0.42 away and is dropped.
		if (POINT_INTERVAL > Vector3.Distance(line_center_list[line_center_list.Count - 1], _point)) {
			return;
		}
		line_center_list.Add(_point);
		DrawLine();
	}

	/// <summary>
	/// 指の記録をやめる（線は残す）
	/// </summary>
	public void Stop()
	{
		navigating = false;
		finger_id = -1;
	}

	/// <summary>
	/// 線を消して記録をやめる
	/// </summary>
	public void ReSet()
	{
		Stop();
		line_center_list = new List<Vector3>();
		DrawLine();
	}

	/// <summary>
	/// 線の色（1:移動 2:攻撃）
	/// </summary>
	public void SetColor(int _color)
	{
		color = _color;
		// The colour number is appended to the path, so 1 loads Line1 and 2 loads Line2.
		line.material = Resources.Load(MATERIAL_PATH + color) as Material;
	}

	/// <summary>
	/// 点列を線にする（移動中は残りの経路）
	/// </summary>
	public void SetLine(List<Vector3> _positions)
	{
		line_center_list = new List<Vector3>(_positions);
		DrawLine();
	}

	/// <summary>
	/// チュートリアルで決まった線を描くための準備
	/// </summary>
	public void LineTutorial(CharacterManager _character_manager)
	{
		characterManager = _character_manager;
		Stop();
		SetColor(1);
	}

	private void DrawLine()
	{
		line.SetVertexCount(line_center_list.Count);
		for (int i = 0; i < line_center_list.Count; i++) {
			// Each vertex is lifted by 0.1 so the line sits above the field.
			line.SetPosition(i, line_center_list[i] + Vector3.up * LINE_HEIGHT);
		}
	}
}
