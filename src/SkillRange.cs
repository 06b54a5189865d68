/*
 * Tests positions against a skill area on the flat plane, with height removed by Flat. A positive
 * angle makes a sector from Origin toward Center, limited by RangeRadius from Origin; otherwise it
 * is a circle of RangeRadius around Center.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// アクティブスキルの効果範囲
/// 扇形（RangeRadian > 0）：使用者から Center の方向へ、半径 RangeRadius・角度 RangeRadian
/// 円形：Center を中心に半径 RangeRadius
/// </summary>
public class SkillRange
{
	public Vector3 Origin;			// スキル使用者の位置
	public Vector3 Center;			// 範囲の中心（扇形なら向き）
	public float RangeRadius;		// 半径
	public float RangeRadian;		// 扇形の角度（度）、0 なら円形

	public SkillRange(Vector3 _origin, Vector3 _center, float _range_radius, float _range_radian)
	{
		Origin = _origin;
		Center = _center;
		RangeRadius = _range_radius;
		RangeRadian = _range_radian;
	}

	/// <summary>
	/// 位置が範囲に入っているか（高さは見ない）
	/// </summary>
	public bool Contains(Vector3 _position)
	{
		if (0f < RangeRadian) {
			Vector3 to_position = Flat(_position - Origin);
			if (RangeRadius < to_position.magnitude) {
				return false;
			}
			// A point exactly at Origin has no direction, so it counts as inside; an angle of 90
			// accepts up to 45 degrees on either side of the direction to Center.
			return to_position == Vector3.zero || RangeRadian / 2f >= Vector3.Angle(Flat(Center - Origin), to_position);
		}
		return RangeRadius >= Flat(_position - Center).magnitude;
	}

	/// <summary>
	/// 範囲に入っているキャラクター
	/// </summary>
	public List<CharacterManager> GetInRangeCharacters(IEnumerable<CharacterManager> _characters)
	{
		return _characters.Where(cm => Contains(cm.transform.position)).ToList();
	}

	private static Vector3 Flat(Vector3 _vector)
	{
		_vector.y = 0f;
		return _vector;
	}
}
