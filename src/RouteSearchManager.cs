/*
 * Finds a path around field blocks by treating beacons within LINK_DISTANCE of each other as
 * linked. It runs Dijkstra from the beacon nearest the start to the beacon nearest the goal, and
 * SimpleRoute leaves the resulting beacon list, or null, in simple_route.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// フィールドパーツ（ブロック）を回り込む経路探索
/// ブロックの周りのビーコンを近いもの同士でつなぎ、出発点に一番近いビーコンから目的地に一番近いビーコンまでの最短経路を求める
/// </summary>
public class RouteSearchManager
{
	/// <summary>隣り合うビーコンとみなす距離（ビーコンはブロック角から FieldPartsData.offset 離れて並ぶ）</summary>
	private const float LINK_DISTANCE = 2.1f;

	/// <summary>回り込む経路（見つからなければ null）</summary>
	public List<Vector3> simple_route;

	public void SimpleRoute(List<Vector3> _beacon_list, Vector3 _start, Vector3 _goal)
	{
		simple_route = null;
		if (null == _beacon_list || 0 == _beacon_list.Count) {
			return;
		}
		int count = _beacon_list.Count;
		int start = Nearest(_beacon_list, _start);
		int goal = Nearest(_beacon_list, _goal);

		// ダイクストラ法
		float[] cost = Enumerable.Repeat(float.MaxValue, count).ToArray();
		int[] previous = Enumerable.Repeat(-1, count).ToArray();
		bool[] done = new bool[count];
		// The start beacon's cost includes the walk from the real start point, so every later cost
		// is a total distance.
		cost[start] = Vector3.Distance(_start, _beacon_list[start]);
		while (true) {
			int current = -1;
			for (int i = 0; i < count; i++) {
				if (!done[i] && float.MaxValue > cost[i] && (-1 == current || cost[i] < cost[current])) {
					current = i;
				}
			}
			// Stops once the goal is the cheapest open beacon, since its cost is then final, or
			// when no open beacon is reachable.
			if (-1 == current || goal == current) {
				break;
			}
			done[current] = true;
			for (int i = 0; i < count; i++) {
				float distance = Vector3.Distance(_beacon_list[current], _beacon_list[i]);
				if (done[i] || LINK_DISTANCE < distance) {
					continue;
				}
				if (cost[current] + distance < cost[i]) {
					cost[i] = cost[current] + distance;
					previous[i] = current;
				}
			}
		}
		// An unreachable goal leaves simple_route null.
		if (float.MaxValue == cost[goal]) {
			return;
		}

		simple_route = new List<Vector3>();
		// Walks the previous links back from the goal and inserts each beacon at the front, so the
		// list runs from the start beacon to the goal beacon. The start and goal points themselves
		// are not included, and when both share a beacon the list holds just that one beacon.
		for (int i = goal; -1 != i; i = previous[i]) {
			simple_route.Insert(0, _beacon_list[i]);
		}
	}

	private static int Nearest(List<Vector3> _beacon_list, Vector3 _position)
	{
		int nearest = 0;
		for (int i = 1; i < _beacon_list.Count; i++) {
			// The strict less-than keeps the lower index on ties.
			if (Vector3.Distance(_beacon_list[i], _position) < Vector3.Distance(_beacon_list[nearest], _position)) {
				nearest = i;
			}
		}
		return nearest;
	}
}
