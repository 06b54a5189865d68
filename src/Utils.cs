/*
 * Static helpers: Unix time in seconds, parsing of numbers and Vector3 strings, head edits on
 * lists, flat XZ distance and angle checks, lasso selection of characters, and enabling or
 * disabling every UIButton below an object. Vector3 text uses the invariant culture both ways, so
 * ListVector3ToString output reads back through StringToListVector3.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// 共通の便利関数
/// </summary>
public static class Utils
{
	static readonly DateTime UnixEpoch = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	#region 時刻

	/// <summary> 現在のUNIX時間（秒） </summary>
	public static long CurrentUnixTime ()
	{
		return GetUnixTime (DateTime.UtcNow);
	}

	public static long GetUnixTime (DateTime _date_time)
	{
		// A Local or Unspecified time is first converted to UTC (Unspecified is taken as local),
		// and the cast truncates toward zero, so 1.9 seconds past the epoch gives 1.
		return (long)(_date_time.ToUniversalTime () - UnixEpoch).TotalSeconds;
	}

	/// <summary> UNIX時間（秒）を端末の現地時刻にする </summary>
	public static DateTime ConvertUnixTimeToDateTime (long _unix_time)
	{
		// Inverse of GetUnixTime but in the device's time zone; 0 gives the epoch expressed as
		// local time.
		return UnixEpoch.AddSeconds (_unix_time).ToLocalTime ();
	}

	#endregion

	#region 変換

	public static int BoolToInt (bool _value)
	{
		return _value ? 1 : 0;
	}

	public static bool IntToBool (int _value)
	{
		return _value != 0;
	}

	/// <summary> 数値にできない文字列は0 </summary>
	public static int StringToInt (string _value)
	{
		int value;
		// TryParse leaves value at 0 on failure, including null, so "12a" gives 0.
		int.TryParse (_value, out value);
		return value;
	}

	/// <summary> "(x, y, z)" または "x,y,z" を Vector3 にする（空は Vector3.zero） </summary>
	public static Vector3 StringToVector3 (string _value)
	{
		if (string.IsNullOrEmpty (_value)) {
			return Vector3.zero;
		}
		// Only outer parentheses and spaces are trimmed; the leading space in " 2.5" is accepted
		// by float.Parse, so "(1, 2.5, 3)" gives (1, 2.5, 3). Fewer than three parts throws, extra
		// parts are ignored.
		string[] values = _value.Trim ('(', ')', ' ').Split (',');
		return new Vector3 (
			float.Parse (values [0], CultureInfo.InvariantCulture),
			float.Parse (values [1], CultureInfo.InvariantCulture),
			float.Parse (values [2], CultureInfo.InvariantCulture));
	}

	/// <summary> Vector3 の列を "(x, y, z);(x, y, z)" にする </summary>
	public static string ListVector3ToString (List<Vector3> _list)
	{
		List<string> values = new List<string> ();
		foreach (Vector3 v in _list) {
			values.Add ("(" + v.x.ToString (CultureInfo.InvariantCulture) + ", " + v.y.ToString (CultureInfo.InvariantCulture) + ", " + v.z.ToString (CultureInfo.InvariantCulture) + ")");
		}
		// An empty list gives an empty string, which StringToListVector3 turns back into an empty
		// list.
		return string.Join (";", values);
	}

	public static List<Vector3> StringToListVector3 (string _value)
	{
		List<Vector3> list = new List<Vector3> ();
		if (string.IsNullOrEmpty (_value)) {
			return list;
		}
		// An empty segment, such as one after a trailing ';', becomes Vector3.zero through
		// StringToVector3.
		foreach (string v in _value.Split (';')) {
			list.Add (StringToVector3 (v));
		}
		return list;
	}

	#endregion

	#region リスト

	/// <summary> 先頭の要素を取り除く </summary>
	public static void Shift<T> (ref List<T> _list)
	{
		// An empty list is left unchanged, where RemoveAt(0) would throw.
		if (_list.Count > 0) {
			_list.RemoveAt (0);
		}
	}

	/// <summary> 先頭に要素を加える </summary>
	public static void UnShift<T> (ref List<T> _list, T _value)
	{
		_list.Insert (0, _value);
	}

	#endregion

	#region 位置

	public static Vector3 SetPositionYToZero (Vector3 _position)
	{
		return new Vector3 (_position.x, 0f, _position.z);
	}

	/// <summary> 2点が距離より離れているか（高さは見ない）：移動はこれが true の間ポイントに向かって進む </summary>
	public static bool CheckDistance (Vector3 _from, Vector3 _to, float _distance)
	{
		// The test is strict, so (0,5,0) and (3,0,4), 5 apart on XZ, give false for distance 5.
		return Vector3.Distance (SetPositionYToZero (_from), SetPositionYToZero (_to)) > _distance;
	}

	/// <summary> defence の正面から見た offence の方向の角度（0〜180） </summary>
	public static float GetForwardAngle (Transform _offence, Transform _defence)
	{
		// Both vectors are flattened so height differences do not change the angle; when offence
		// stands directly above defence the direction is zero and Vector3.Angle gives 0.
		Vector3 direction = SetPositionYToZero (_offence.position - _defence.position);
		return Vector3.Angle (SetPositionYToZero (_defence.forward), direction);
	}

	/// <summary> なぞった範囲（XZ平面の多角形）の中にいるキャラクターを選択する </summary>
	public static void CourtSelectCheck (List<Vector3> _court_positions, GameObject _characters)
	{
		// Fewer than three points cannot enclose an area, so nothing is selected.
		if (_court_positions.Count < 3 || _characters == null) {
			return;
		}
		foreach (CharacterManager character in _characters.GetComponentsInChildren<CharacterManager> ()) {
			Vector3 p = character.transform.position;
			bool inside = false;
			// Even-odd ray cast on XZ: j trails i, so every edge including the closing one from
			// last to first point is tested, and each edge crossed to the right of p flips inside;
			// an odd count means p is inside.
			for (int i = 0, j = _court_positions.Count - 1; i < _court_positions.Count; j = i++) {
				Vector3 a = _court_positions [i];
				Vector3 b = _court_positions [j];
				// The straddle test runs first and guarantees a.z differs from b.z, so the
				// division never divides by zero.
				if ((a.z > p.z) != (b.z > p.z) && p.x < (b.x - a.x) * (p.z - a.z) / (b.z - a.z) + a.x) {
					inside = !inside;
				}
			}
			if (inside) {
				// Characters outside the shape are not deselected.
				character.Select ();
			}
		}
	}

	#endregion

	#region ボタン

	/// <summary> 子孫のボタンを押せなくする </summary>
	public static void LockButtons (GameObject _target, bool _include_inactive)
	{
		// With _include_inactive true, buttons under inactive objects are changed as well.
		foreach (UIButton button in _target.GetComponentsInChildren<UIButton> (_include_inactive)) {
			button.isEnabled = false;
		}
	}

	/// <summary> 子孫のボタンを押せるようにする </summary>
	public static void UnLockButtons (GameObject _target, bool _include_inactive)
	{
		foreach (UIButton button in _target.GetComponentsInChildren<UIButton> (_include_inactive)) {
			button.isEnabled = true;
		}
	}

	#endregion
}
