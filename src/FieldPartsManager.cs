/*
 * Builds a grid model of a quest field and answers movement queries on it. InitializeFieldParts
 * reads each cell's quest part into map and route_search_map and creates one FieldPartsData per
 * cell in row-major order. It then joins cells of status 1 that touch above or to the left into
 * numbered blocks, and calls InitializeBeacon to collect each block's beacon positions into
 * beaconPositionList. The route and next-position methods look up a part's block and pick beacons
 * from that list for a CharacterManager, so InitializeFieldParts must have run first. The
 * CheckIfInField group tests or clamps positions against the rectangle spanned by basePosition and
 * the row and column counts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FieldPartsManager : MonoBehaviour
{
	/// <summary>
	/// Gets one entry per grid cell in row-major order, so cell (i, j) sits at index i *
	/// field_column_count + j; the block pass indexes neighbours by that rule.
	/// </summary>
	public List<FieldPartsData> fieldPartsList = new List<FieldPartsData > ();

	public Transform field;
	/// <summary>
	/// One array per row with the parsed part ID of each cell, or 0 where the quest lists no part;
	/// indexes are zero-based while quest rowNo and columnNo are one-based.
	/// </summary>
	public List <int[]> map;
	public List <int[]> subdivision_map;

	public int field_row_count;
	public int field_column_count;
	public Vector3 basePosition;
	/// <summary>
	/// Counter of block IDs handed out while labelling; compaction does not lower it, so it can
	/// exceed the number of blocks that remain.
	/// </summary>
	public int block_count;

	/// <summary>
	/// Beacon positions keyed by block ID, in the offset_id order of the parts they came from.
	/// </summary>
	public Dictionary<int,List<Vector3>> beaconPositionList = new Dictionary<int,List<Vector3>> ();
	/// <summary>
	/// Holds the same part IDs as map, as lists; InitializeFieldParts appends rows to it and does
	/// not clear it first.
	/// </summary>
	public List <List <int>> route_search_map = new List<List<int>> ();

	public void InitializeFieldParts (FieldManager _field_manager)
	{
		FieldData _field_data = _field_manager.fieldData;
		this.field = _field_data.substance.transform;
		this.field_row_count = _field_data.row_count;
		this.field_column_count = _field_data.col_count;
        this.basePosition = _field_data.base_position;
		string field_model_id = _field_manager.fieldData.field_model_id;

		// Without quest parts the method returns before building map or any entries, so map stays
		// null and beaconPositionList stays empty.
		if (QuestData.QuestFieldPartsList == null) {
			return;
		}

		this.map = new List<int[]> ();
		List<int[]> _subdivision_map = new List<int[]> ();

		for (int i = 0; i < this.field_row_count; i++) {
			int[] _map = new int[this.field_column_count];
			int[] _subdivision_map_row = new int[this.field_column_count];
			List <int> route_search_map_row = new List<int> ();
			for (int j = 0; j < this.field_column_count; j++) {
				route_search_map_row.Add (0);
				// Grid indexes are shifted by one to match the quest's one-based row and column
				// numbers; with duplicates, the first match wins.
				QuestData.QuestFieldParts qfp = QuestData.QuestFieldPartsList.Where (q => q.rowNo == (i + 1) && q.columnNo == (j + 1)).Select (q => q).FirstOrDefault ();
				if (qfp == null) {
					_map.SetValue (0, j);
					_subdivision_map_row.SetValue (0, j);
				} else {
					_map.SetValue (int.Parse (qfp.fieldPartsID.ToString ()), j);
					// Only type 3 parts are copied into the subdivision map; every other cell
					// there is 0.
					if (qfp.type == 3) {
						_subdivision_map_row.SetValue (int.Parse (qfp.fieldPartsID.ToString ()), j);
					} else {
						_subdivision_map_row.SetValue (0, j);
					}

					route_search_map_row [j] = int.Parse (qfp.fieldPartsID.ToString ());
				}

			}
			this.map.Add (_map);
			this.route_search_map.Add (route_search_map_row);
			_subdivision_map.Add (_subdivision_map_row);
		}

		for(int i = 0 ; i < map.Count ; i++)
		{
			for(int j = 0 ; j < map[i].Length ; j++)
			{
				int block_id = 0;

				// The first cell always opens block 1, even when its map value is 0.
				if(i == 0 && j == 0)
				{
					this.block_count++;
					block_id = this.block_count;
				}
				// A cell below an entry of status 1 inherits that entry's block ID, found through
				// the row-major index of the cell above.
				if(0 < i && fieldPartsList[(i-1) * this.field_column_count + j].field_parts_status == 1)
				{
					block_id = fieldPartsList[(i-1) * this.field_column_count + j].block_id;
				}

				// Example, assuming filled cells get status 1: A at (0,0) has block 1 and B at
				// (0,2) has block 2; a full row below takes 1 from A, then at (1,2) the cell above
				// gives 2 and the left cell gives 1, so every entry with 1 is relabelled 2.
				if(0 < j && map[i][j] != 0 && fieldPartsList[i * this.field_column_count + j - 1].field_parts_status == 1)
				{
					if(block_id == 0){
						block_id = fieldPartsList[i * this.field_column_count + j - 1].block_id;
					}
					if(block_id != 0)
					{
						int change_block_id = fieldPartsList[i * this.field_column_count + j - 1].block_id;
						if(change_block_id != block_id)
						{
							// Merging scans the whole list, so each relabel costs one pass over
							// all entries created so far.
							for(int k = 0 ; k < fieldPartsList.Count ; k++)
							{
								if(change_block_id == fieldPartsList[k].block_id)
								{
									fieldPartsList[k].SetBlockID(block_id);
								}
							}
						}
					}
				}

				FieldPartsData fieldPartsData = new FieldPartsData ();
				if(map[i][j] != 0)
				{
					if(block_id == 0){
						this.block_count++;
						block_id = this.block_count;
					}

					QuestData.QuestFieldParts qfp = QuestData.QuestFieldPartsList.Where(q => q.rowNo == (i + 1) && q.columnNo == (j + 1)).Select(q => q).FirstOrDefault();
					int floor_order = qfp == null ? 0 : qfp.floorOrder ;
					int type = qfp == null ? 0 : qfp.type ;
					string model_id = qfp == null ? "0" : qfp.modelID ;

					// The ID passed is the list count plus one, which makes each part's id its
					// one-based row-major position.
					fieldPartsData.InitializeData(floor_order , type , field_model_id , model_id , _subdivision_map , map , i, j, (fieldPartsList.Count + 1), block_id, basePosition , gameObject.transform);
				}
				fieldPartsList.Add(fieldPartsData);
			}
		}

		// Compacts the block IDs of status-1 entries to 1..n in ascending order; for example,
		// surviving IDs 2 and 5 become 1 and 2.
		List <int> block_id_list =  fieldPartsList.Where (fp => 1 == fp.field_parts_status).Select (fp => new { fp }).OrderBy (fp => fp.fp.block_id).Select (fp => fp.fp.block_id).Distinct ().ToList ();

		for (int i = 0; i < block_id_list.Count; i++) {
			List<FieldPartsData> block_fieldPartsList = fieldPartsList.Where (fp => block_id_list [i] == fp.block_id).Select (fp => fp).ToList ();
			foreach (FieldPartsData fieldPartsData in block_fieldPartsList) {
				fieldPartsData.block_id = i + 1;
			}
		}

		InitializeBeacon ();
	}

	/// <summary>
	/// Walks the outline of active parts by keeping an active part on the left: it turns left when
	/// the left side is active, turns right and retries from the same cell when the way ahead is
	/// blocked, and otherwise steps forward and numbers the part.
	/// </summary>
	private void SearchNextFieldPartsData (int _offset_id, int _direction, int _row, int _column)
	{
		if (CheckLeftActive (_direction, _row, _column)) {
			_direction = TurnLeft (_direction);
		}
		if (!CheckTopActive (_direction, _row, _column)) {
			_direction = TurnRight (_direction);
			SearchNextFieldPartsData (_offset_id, _direction, _row, _column);
			return;
		}
		FieldPartsData _field_parts_data = ForwardFieldPartsData (_direction, _row, _column);
		// The walk ends on reaching the part already numbered 1.
		if (_field_parts_data.offset_id == 1) {
			return;
		}
		_offset_id++;
		_field_parts_data.SetOffetID (_offset_id);
		SearchNextFieldPartsData (_offset_id, _direction, _field_parts_data.row, _field_parts_data.column);
	}

	private FieldPartsData ForwardFieldPartsData (int _direction ,int _row , int _column)
	{
		Vector2 _forward_field_parts_position = GetFieldPartsSet (_row, _column) [_direction];
		// CheckTopActive has already found an active entry at this position, so the lookup returns
		// an entry.
		FieldPartsData _field_parts_data = fieldPartsList.Where(fp => (int)_forward_field_parts_position.y == fp.row && (int)_forward_field_parts_position.x == fp.column).FirstOrDefault();
		return _field_parts_data;
	}

	private int TurnRight (int _direction)
	{
		return _direction == 3 ? 0 : _direction + 1;
	}

	private int TurnLeft (int _direction)
	{
		return _direction == 0 ? 3 : _direction - 1;
	}

	/// <summary>
	/// Same arithmetic as TurnLeft; used to look left without changing the walking direction.
	/// </summary>
	private int GetLeftDirection (int _direction)
	{
		return _direction == 0 ? 3 : _direction - 1;
	}

	private bool CheckTopActive (int _direction, int _row, int _column)
	{
		List <Vector2> _list = GetFieldPartsSet (_row, _column);
		int count = fieldPartsList.Where (fp => fp.field_parts_status == 1 && _list[_direction].y == fp.row && _list[_direction].x == fp.column).Select (fp => fp).ToList ().Count;
		return 0 < count ? true : false;
	}

	private bool CheckLeftActive (int _direction, int _row, int _column)
	{
		List <Vector2> _list = GetFieldPartsSet (_row, _column);
		int count = fieldPartsList.Where (fp => fp.field_parts_status == 1 && _list[GetLeftDirection (_direction)].y == fp.row && _list[GetLeftDirection (_direction)].x == fp.column).Select (fp => fp).ToList ().Count;
		return 0 < count ? true : false;
	}

	/// <summary>
	/// Index 0 is the row above, 1 the column to the right, 2 the row below and 3 the column to the
	/// left; x holds the column and y the row.
	/// </summary>
	private List <Vector2> GetFieldPartsSet (int _row, int _column)
	{
		List <Vector2> _list = new List <Vector2> ();
		_list.Add (new Vector2 (_column, _row - 1));
		_list.Add (new Vector2 (_column + 1, _row));
		_list.Add (new Vector2 (_column, _row + 1));
		_list.Add (new Vector2 (_column - 1, _row));
		
		return _list;
	}

	public void InitializeBeacon ()
	{
		// Dictionary.Add throws for a key already present, so this may run only once per instance.
		for (int i = 1; i <= this.block_count; i++) {
			// The excluded positions come from every non-BLOCKBRIDGE part in the field, not only
			// from block i, and are rebuilt on each pass.
			IEnumerable<Vector3> blockObjBeaconPositionList = fieldPartsList.Where (fp => ! ((int)ASSET_BRIDGE_TYPE.BLOCKBRIDGE == fp.asset_type)).Select (fp => fp.box_position);
			List<Vector3> blockObjBeaconPositionData = new List<Vector3> ();
			foreach (Vector3 _vec in blockObjBeaconPositionList) {
				blockObjBeaconPositionData.Add(_vec);
			}

			IEnumerable<List<Vector3>> blockObjVertexList = fieldPartsList.Where (fp => ! ((int)ASSET_BRIDGE_TYPE.BLOCKBRIDGE == fp.asset_type)).Select (fp => fp.box_vertex_list);
			List<Vector3> nextMovePosCandidate = new List<Vector3> ();
			foreach (List<Vector3> list in blockObjVertexList) {
				foreach (Vector3 _vec in list) {
					if(!nextMovePosCandidate.Contains(_vec))
					{
						nextMovePosCandidate.Add (_vec);
					}
				}
			}

			IEnumerable<List<Vector3>> beaconList = fieldPartsList.Select (fp => new { fp }).Where (fp => fp.fp.block_id == i).OrderBy (fp => fp.fp.offset_id).Select (fp => fp.fp.beacon_list);
			List<Vector3> result = new List<Vector3> ();
			foreach (List<Vector3> list in beaconList) {
				foreach (Vector3 _vec in list) {
					// A beacon is kept only if it lies inside the field, has not been kept
					// already, and is neither a box vertex nor a box position of any
					// non-BLOCKBRIDGE part.
					if(CheckIfInField(_vec) && !result.Contains(_vec) && !nextMovePosCandidate.Contains(_vec) && !blockObjBeaconPositionData.Contains(_vec))
					{
						result.Add(_vec);
					}
				}
			}

			beaconPositionList.Add (i, result);
		}
	}

	/// <summary>
	/// Tests an open rectangle on x and z: with basePosition at the origin and 5 columns, x must
	/// lie strictly between 0 and 4; y is ignored.
	/// </summary>
	public bool CheckIfInField (Vector3 _position)
	{
        if (this.basePosition.x >= _position.x) {
            return false;
        }
        if (this.basePosition.z >= _position.z) {
            return false;
        }
        if (this.basePosition.z + (1f * (this.field_row_count - 1)) <= _position.z) {
            return false;
        }
        if (this.basePosition.x + (1f * (this.field_column_count - 1)) <= _position.x) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Same test with a 1.1 margin on each side: with 5 columns, x must lie strictly between 1.1
    /// and 2.9.
    /// </summary>
    public bool CheckIfInFieldInside (Vector3 _position)
    {
		if (this.basePosition.x + 1.1f >= _position.x) {
			return false;
		}
		if (this.basePosition.z + 1.1f >= _position.z) {
			return false;
		}
		if (this.basePosition.z + (1f * (this.field_row_count - 1)) - 1.1f <= _position.z) {
			return false;
		}
		if (this.basePosition.x + (1f * (this.field_column_count - 1)) - 1.1f <= _position.x) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Clamps x and z into the 1.1 margin and leaves y alone; with 5 columns, x 0.5 becomes 1.1 and
	/// x 3.5 becomes 2.9.
	/// </summary>
	public Vector3 AdjustIfOutOfField (Vector3 _position)
	{
		Vector3 newPosition = _position;
		if(this.basePosition.x + 1.1f >= _position.x){
			newPosition.x = this.basePosition.x + 1.1f;
		}
		if(this.basePosition.z + 1.1f >= _position.z){
			newPosition.z = this.basePosition.z + 1.1f;
		}
		if(this.basePosition.z + (1f * (this.field_row_count - 1)) - 1.1f <= _position.z){
			newPosition.z = this.basePosition.z + (1f * (this.field_row_count - 1)) - 1.1f;
		}
		if(this.basePosition.x + (1f * (this.field_column_count - 1)) - 1.1f <= _position.x){
			newPosition.x = this.basePosition.x + (1f * (this.field_column_count - 1)) - 1.1f;
		}
		return newPosition;
	}
	
	public void SimpleGetNextMovePosition(int field_parts_id, CharacterManager _character_manager)
	{
		// First throws if no part has this id, and the dictionary indexer throws if the block has
		// no beacon entry.
		int block_id = fieldPartsList.Where (fp => fp.id == field_parts_id).Select (fp => fp.block_id).First ();
		CharacterData _character_data = _character_manager.characterData; 
		List<Vector3> _beaconPositionList = beaconPositionList [block_id].Select  (bp => bp).ToList ();

		if (_beaconPositionList == null || _beaconPositionList.Count == 0) {
			return;
		}

		RouteSearchManager _route_search = new RouteSearchManager ();
		// Routes from the character's current position to the first of its move positions, through
		// the beacons of the part's block.
		_route_search.SimpleRoute (_beaconPositionList, _character_manager.transform.position, _character_manager.characterData.CharacterMovePositions [0]);
		
		if (_route_search.simple_route == null) {
			return;
		}
		
		foreach (Vector3 _simple_route_position in _route_search.simple_route) {
			// Route points are added after any already in CharacterAvoidanceRoute rather than
			// replacing them.
			_character_data.CharacterAvoidanceRoute.Add (_simple_route_position);
		}
	}

	/// <summary>
	/// Works like SimpleGetNextMovePosition, but targets CharacterMovePointer and does not return
	/// early on an empty beacon list.
	/// </summary>
	public void SimpleGetNextMovePoints(int field_parts_id, CharacterManager _character_manager)
	{
		int block_id = fieldPartsList.Where (fp => fp.id == field_parts_id).Select (fp => fp.block_id).First ();
		CharacterData _character_data = _character_manager.characterData; 
		List<Vector3> _beaconPositionList = beaconPositionList [block_id].Select  (bp => bp).ToList ();

		RouteSearchManager _route_search = new RouteSearchManager ();
		_route_search.SimpleRoute (_beaconPositionList, _character_manager.transform.position, _character_manager.characterData.CharacterMovePointer);
		
		if (_route_search.simple_route == null) {
			return;
		}
		
		foreach (Vector3 _simple_route_position in _route_search.simple_route) {
			_character_data.CharacterAvoidanceRoute.Add (_simple_route_position);
		}
	}
	

	public Vector3 GetNextMovePosition (int field_parts_id, CharacterManager _character_manager)
	{
		int block_id = fieldPartsList.Where (fp => fp.id == field_parts_id).Select (fp => fp.block_id).First ();
		CharacterData _character_data = _character_manager.characterData; 
		// Picks the unvisited beacon of the part's block that lies nearest the character.
		List<Vector3> nextBeaconPosition = beaconPositionList [block_id]
			.Select  (bp => new { bp })
			.Where (bp => !_character_data.CharacterMoveHistoryList.Contains (bp.bp))
			.OrderBy (bp => Vector3.Distance (bp.bp, _character_manager.gameObject.transform.position))
			.Select (bp => bp.bp)
			.ToList ();

		// Indexing throws when every beacon of the block is already in the move history.
		Vector3 next_position = nextBeaconPosition [0];
		// Reaching an edge clears the history before recording the new position, so afterwards
		// only that position is in it.
		if (CheckIsEdge (next_position)) {
			_character_data.ResetCharacterMoveHistoryList ();
		}

		_character_data.SetCharacterMoveHistoryList (next_position);

		return next_position;
	}

	/// <summary>
	/// Uses exact float equality: with basePosition at the origin and 5 columns, only x equal to
	/// 0.5 or 3.5 counts as an edge on that axis.
	/// </summary>
	private bool CheckIsEdge (Vector3 _position)
	{
		if (this.basePosition.x + 0.5f == _position.x) {
			return true;
		}
		if (this.basePosition.x - 0.5f + (this.field_column_count -1) == _position.x) {
			return true;
		}
		if (this.basePosition.z == _position.z) {
			return true;
		}
		if (this.basePosition.z + (this.field_row_count -1) == _position.z) {
			return true;
		}
		return false;
	}
}
