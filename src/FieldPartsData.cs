/*
 * Builds one part of a field grid at (row, column). InitializeData stores the maps and position,
 * then by asset type may load a prefab, adds a unit BoxCollider with its four floor corners and,
 * except for gimmicks, places beacons around its corners. Normal parts pick their prefab by
 * matching the 3x3 neighbourhood in map_for_field_parts_type against FieldPartsSituationPattern,
 * and take their texture from model_id. Parts sit at base_position plus row on x and column on z.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FieldPartsData
{
	public GameObject substance;
	public int floor_order;
	public string pattern_id;
	/// <summary>
	/// InitializeData always replaces this, so the default only survives if that method is never
	/// called.
	/// </summary>
	public string model_id = "1001";
	public string parts_model_id; //bg tile
	public Transform parts_base;
	public BoxCollider box;
	/// <summary>
	/// Each InitializeBox call appends four corners, in (-x,+z), (+x,+z), (+x,-z), (-x,-z) order.
	/// </summary>
	public List<Vector3> box_vertex_list = new List<Vector3>();
	public float box_size;
	public List<Vector3> beacon_list = new List<Vector3>();
	public int field_parts_status;
	public int sequence_id;
	public int asset_type;
	
	/// <summary>
	/// map supplies the model ids and the zero cells that trigger beacons. map_for_field_parts_type
	/// supplies the neighbour values matched against the patterns. Both are indexed [row][column].
	/// </summary>
	public List<int[]> map;
	public List<int[]> map_for_field_parts_type;
	public int row;
	public int column;
	public int id;
	public int block_id;
	public int offset_id;
	
	/// <summary>
	/// InitializeSubstanceNormal sets these from the nine cells around (row, column): row−1, then
	/// row, then row+1, each read from column−1 to column+1.
	/// </summary>
	public int fl;
	public int fc;
	public int fr;
	public int ml;
	public int mc;
	public int mr;
	public int bl;
	public int bc;
	public int br;
	
	public Vector3 box_position = Vector3.zero;
	
	private Vector3 base_position;
	
	/// <summary>
	/// This is static, so changing it moves the beacons of every part initialized afterwards.
	/// </summary>
	public static float offset = 1.0f;

	/// <summary>
	/// _map[_row][_column] must exist, or the indexing throws. An _asset_type other than 0, 3, 6 or
	/// 7 only stores the arguments.
	/// </summary>
	public void InitializeData(int _floor_order, int _asset_type, string _model_id, string _parts_model_id, List<int[]> _map_for_field_parts_type, List<int[]> _map, int _row, int _column, int _id, int _block_id, Vector3 _base_position, Transform _parts_base) {
		floor_order = _floor_order;
		field_parts_status = 1;
		// A cell whose text is not "1" names its own model id; e.g. cell 1003 gives "1003", while
		// cell 1 falls back to _model_id.
		model_id = ("1" != _map[_row][_column].ToString()) ? _map[_row][_column].ToString() : _model_id;
		parts_model_id = _parts_model_id;
		map_for_field_parts_type = _map_for_field_parts_type;
		map = _map;
		row = _row;
		column = _column;
		id = _id;
		block_id = _block_id;
		base_position = _base_position;
		parts_base = _parts_base;
		
		switch (_asset_type) {
		case 0:
			//backgound
			InitializeBox();
			InitializeBeacon();
			break;
		case 3:
			//normal
			asset_type = 12;
			InitializeSubstanceNormal();
			InitializeBox();
			InitializeBeacon();
			break;
		case 6:
			//unique
			asset_type = 13;
			InitializeSubstanceUnique();
			InitializeBox();
			InitializeBeacon();
			break;
		case 7:
			//gimmick
			asset_type = 14;
			// Gimmicks get a collider but no beacons.
			InitializeSubstanceGimmick();
			InitializeBox();
			break;
		}
	}
	
	//ブロック 
	public void SetBlockID(int _block_id) {
		block_id = _block_id;
	}

	//オフセットIDの設定
	public void SetOffetID(int _offset_id)
	{
		offset_id=_offset_id;
	}


	//backgroundのBeaconの設定は別のbase positionを参照しているので注意
	private void InitializeSubstanceNormal() {
		//上下左右に配置されているかそのパターンデータをゲットしてから、モデルごとにパターンの番号を導き出し、それに対して、必要なタイルを設置していく
		fl = GetMapValue(row - 1, column - 1, map_for_field_parts_type);	
		fc = GetMapValue(row - 1, column, map_for_field_parts_type);
		fr = GetMapValue(row - 1, column + 1, map_for_field_parts_type);
		ml = GetMapValue(row, column - 1, map_for_field_parts_type);
		mc = GetMapValue(row, column, map_for_field_parts_type);
		mr = GetMapValue(row, column + 1, map_for_field_parts_type);
		bl = GetMapValue(row + 1, column - 1, map_for_field_parts_type);
		bc = GetMapValue(row + 1, column, map_for_field_parts_type);
		br = GetMapValue(row + 1, column + 1, map_for_field_parts_type);
		
		// A -1 in a pattern accepts any value. Every other entry must equal the neighbour at the
		// same index, fl through br.
		Dictionary<int, int[]> pattern_dictionary = FieldPartsSituationPattern();
		foreach (DictionaryEntry data in (IDictionary)pattern_dictionary) {
			int[] pattern_map = (int[])data.Value;
			if(pattern_map[0] != -1 && fl != pattern_map[0]){
				continue;
			}
			if(pattern_map[1] != -1 && fc != pattern_map[1]){
				continue;
			}
			if(pattern_map[2] != -1 && fr != pattern_map[2]){
				continue;
			}
			if(pattern_map[3] != -1 && ml != pattern_map[3]){
				continue;
			}
			if(pattern_map[4] != -1 && mc != pattern_map[4]){
				continue;
			}
			if(pattern_map[5] != -1 && mr != pattern_map[5]){
				continue;
			}
			if(pattern_map[6] != -1 && bl != pattern_map[6]){
				continue;
			}
			if(pattern_map[7] != -1 && bc != pattern_map[7]){
				continue;
			}
			if(pattern_map[8] != -1 && br != pattern_map[8]){
				continue;
			}
			// The first match in enumeration order wins; if none matches, pattern_id keeps its
			// earlier value. Every pattern requires mc to be 1, so a cell whose own value differs
			// matches nothing.
			pattern_id = data.Key.ToString();
			break;
		}
		
		float x = base_position.x ;
		float y = base_position.y ;
		float z = base_position.z ;

		substance = AssetManager.AssetLoad(asset_type, pattern_id);
		substance.name = id.ToString();
		substance.transform.parent = parts_base;
		// Row adds to x and column adds to z; e.g. base (-1.5, 0, -1.5) with row 2 and column 3
		// puts the part at (0.5, 0, 1.5).
		substance.transform.position = new Vector3(x + row, y, z + column);
		substance.transform.rotation = Quaternion.Euler(new Vector3(0, -90, 0));
		substance.transform.localScale = Vector3.one;
		substance.layer = LayerMask.NameToLayer("Objects");		
		substance.isStatic = true;
		box_position = substance.transform.position;
		// The loaded root must carry a MeshRenderer. Otherwise GetComponent returns null and the
		// material access throws.
		substance.GetComponent<MeshRenderer>().material.mainTexture = AssetBundleManager.GetDownloadedTexture2dAssetBundle(21, model_id);
	}
	
	private void InitializeSubstanceUnique() {
		float x = base_position.x ;
		float y = base_position.y ;
		float z = base_position.z ;
		
		// Unique and gimmick parts load parts_model_id directly, with no neighbour matching and no
		// rotation.
		substance = AssetManager.AssetLoad(asset_type, parts_model_id);		
		substance.name = id.ToString();
		substance.transform.parent = parts_base;
		substance.transform.position = new Vector3(x + row, y, z + column);
		substance.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
		substance.transform.localScale = Vector3.one;
		substance.layer = LayerMask.NameToLayer("Objects");		
		substance.isStatic = true;
		box_position = substance.transform.position;
	}

	private void InitializeSubstanceGimmick() {
		float x = base_position.x ;
		float y = base_position.y ;
		float z = base_position.z ;
		
		substance = AssetManager.AssetLoad(asset_type, parts_model_id);		
		substance.name = id.ToString();
		substance.transform.parent = parts_base;
		substance.transform.position = new Vector3(x + row, y, z + column);
		substance.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
		substance.transform.localScale = Vector3.one;
		substance.layer = LayerMask.NameToLayer("Objects");
 
		//レイヤーの変更階層を変更して、フィールドドロップ対象にする
		foreach (
		    Transform transform in substance.transform
		) {
			// Enumerating a Transform visits only its direct children, so deeper descendants keep
			// their own layer.
			transform.gameObject.layer = LayerMask.NameToLayer("Objects");
		}
		
		box_position = substance.transform.position;
	}
	
	//bgの判定範囲調整
	private void InitializeBox() {
		// The root's renderer is preferred. Otherwise the collider goes on the first child with a
		// MeshRenderer, and if there is none the call throws.
		if (null != substance.GetComponent<MeshRenderer>()) {
			box = substance.AddComponent<BoxCollider>();
		} else {
			box = substance.GetComponentInChildren<MeshRenderer>().gameObject.AddComponent<BoxCollider>();
		}
		// The size is in local units, so on a scaled object the collider differs from the 1-unit
		// square the corner list is built from.
		box.size = new Vector3(1.0f,1.0f,1.0f);
		
		// Corners lie at y 0 around the collider's own transform; e.g. a transform at (2, 0, 3)
		// gives (1.5, 3.5), (2.5, 3.5), (2.5, 2.5) and (1.5, 2.5) as x, z.
		box_vertex_list.Add(new Vector3(box.transform.position.x - (box.size.x / 2), 0f, box.transform.position.z + (box.size.z / 2)));
		box_vertex_list.Add(new Vector3(box.transform.position.x + (box.size.x / 2), 0f, box.transform.position.z + (box.size.z / 2)));
		box_vertex_list.Add(new Vector3(box.transform.position.x + (box.size.x / 2), 0f, box.transform.position.z - (box.size.z / 2)));
		box_vertex_list.Add(new Vector3(box.transform.position.x - (box.size.x / 2), 0f, box.transform.position.z - (box.size.z / 2)));
	}
	
	int GetMapValue(int row, int column, List<int[]> map) {
		// Cells outside the map read as 0; e.g. a part on row 0 sees fl, fc and fr as 0.
		if (0 <= row && map.Count > row && 0 <= column && map[row].Length > column) {
			return map[row][column];
		} else {
			return 0;
		}
	}
	
	//地面の判定ビーコン
	public void InitializeBeacon() {
		Vector3 pos = substance.transform.position;
		// Each block checks one diagonal cell of map, after bounds tests. If that cell is 0, three
		// beacons mark its corners other than the one it shares with this part. This block handles
		// the diagonal at row−1, column+1, which is the −x, +z corner.
		if (1 < row && map[row].Length - 1  > column && 0 == map[row - 1][column + 1]) {
			float up_left_x = pos.x - box.size.x / 2;
			float up_left_y = 0f;
			float up_left_z = pos.z + box.size.z / 2;
			
			// With the 1-unit box and offset 1, a part at (2, 0, 3) gives (0.5, 4.5), (1.5, 4.5)
			// and (0.5, 3.5) as x, z. These are the outer corners of the diagonal cell centered at
			// (1, 4).
			Vector3 beacon = new Vector3(up_left_x - offset, up_left_y, up_left_z + offset);
			beacon_list.Add(beacon);
			
			beacon = new Vector3(up_left_x, up_left_y, up_left_z + offset);
			beacon_list.Add(beacon);
			
			beacon = new Vector3(up_left_x - offset, up_left_y, up_left_z);
			beacon_list.Add(beacon);
		} 

		
		// This block handles the diagonal at row+1, column+1, which is the +x, +z corner.
		if (map.Count - 1 > row && map[row].Length - 1 > column && 0 == map[row + 1][column + 1]) {
			float up_right_x = pos.x + box.size.x / 2;
			float up_right_y = 0f;
			float up_right_z = pos.z + box.size.z / 2;
			
			Vector3 beacon = new Vector3(up_right_x + offset, up_right_y, up_right_z + offset);
			beacon_list.Add(beacon);
			
			beacon = new Vector3(up_right_x, up_right_y, up_right_z + offset);
			beacon_list.Add(beacon);
			
			beacon = new Vector3(up_right_x + offset, up_right_y, up_right_z);
			beacon_list.Add(beacon);
		} 

		
		// This block handles the diagonal at row−1, column−1, which is the −x, −z corner.
		if (0 < row && 0 < column && 0 == map[row - 1][column - 1]) {
			float down_left_x = pos.x - box.size.x / 2;
			float down_left_y = 0f;
			float down_left_z = pos.z - box.size.z / 2;
			
			Vector3 beacon = new Vector3(down_left_x - offset, down_left_y, down_left_z - offset);
			beacon_list.Add(beacon);
			
			beacon = new Vector3(down_left_x - offset, down_left_y, down_left_z);
			beacon_list.Add(beacon);
			
			beacon = new Vector3(down_left_x, down_left_y, down_left_z - offset);
			beacon_list.Add(beacon);
		} 

		
		// This block handles the diagonal at row+1, column−1, which is the +x, −z corner.
		if (map.Count - 1 > row && 0 < column && 0 == map[row + 1][column - 1]) {
			float down_right_x = pos.x + box.size.x / 2;
			float down_right_y = 0f;
			float down_right_z = pos.z - box.size.z / 2;
			
			Vector3 beacon = new Vector3(down_right_x + offset, down_right_y, down_right_z - offset);
			beacon_list.Add(beacon);
			
			beacon = new Vector3(down_right_x + offset, down_right_y, down_right_z);
			beacon_list.Add(beacon);
			
			beacon = new Vector3(down_right_x, down_right_y, down_right_z - offset);
			beacon_list.Add(beacon);
		} 
	}

	public  Dictionary<int, int[]> FieldPartsSituationPattern() {
		// Builds a new dictionary on each call: 47 patterns keyed 1001 to 1047, each with nine
		// values in fl, fc, fr, ml, mc, mr, bl, bc, br order. Key 1001 requires all nine cells to
		// be 1. Key 1047 requires only mc to be 1 and the four side neighbours to be 0.
		return new Dictionary<int, int[]>
		{
			{1001, new int[]{1,1,1,1,1,1,1,1,1}},
			{1002, new int[]{-1,0,-1, 0,1,1, -1,1,1}},
			{1003, new int[]{-1,0,-1, 1,1,1, 1,1,1}},
			{1004, new int[]{-1,0,-1, 1,1,0, 1,1,-1}},
			{1005, new int[]{-1,1,1, 0,1,1, -1,1,1}},
			{1006, new int[]{1,1,-1, 1,1,0, 1,1,-1}},
			{1007, new int[]{-1,1,1, 0,1,1, -1,0,-1}},
			{1008, new int[]{1,1,1, 1,1,1, -1,0,-1}},
			{1009, new int[]{1,1,-1, 1,1,0, -1,0,-1}},
			{1010, new int[]{-1,0,-1, 0,1,1, -1,1,0}},
			{1011, new int[]{-1,0,-1, 1,1,1, -1,0,-1}},
			{1012, new int[]{-1,0,-1, 1,1,0, 0,1,-1}},
			{1013, new int[]{-1,1,-1, 0,1,0, -1,1,-1}},
			{1014, new int[]{-1,1,0, 0,1,1, -1,0,-1}},
			{1015, new int[]{0,1,-1, 1,1,0, -1,0,-1}},
			{1016, new int[]{-1,0,-1, 0,1,0, -1,1,-1}},
			{1017, new int[]{-1,0,-1, 0,1,1, -1,0,-1}},
			{1018, new int[]{-1,0,-1, 1,1,0, -1,0,-1}},
			{1019, new int[]{-1,1,-1, 0,1,0, -1,0,-1}},
			{1020, new int[]{0,1,0, 1,1,1, -1,0,-1}},
			{1021, new int[]{0,1,-1, 1,1,0, 0,1,-1}},
			{1022, new int[]{-1,1,0, 0,1,1, -1,1,0}},
			{1023, new int[]{-1,0,-1, 1,1,1, 0,1,0}},
			{1024, new int[]{0,1,0, 1,1,1, 0,1,0}},
			{1025, new int[]{1,1,0, 1,1,1, 1,1,1}},
			{1026, new int[]{1,1,1, 1,1,1, 1,1,0}},
			{1027, new int[]{1,1,1, 1,1,1, 0,1,1}},
			{1028, new int[]{0,1,1, 1,1,1, 1,1,1}},
			{1029, new int[]{0,1,0, 1,1,1, 1,1,1}},
			{1030, new int[]{1,1,0, 1,1,1, 1,1,0}},
			{1031, new int[]{1,1,1, 1,1,1, 0,1,0}},
			{1032, new int[]{0,1,1, 1,1,1, 0,1,1}},
			{1033, new int[]{0,1,1, 1,1,1, 1,1,0}},
			{1034, new int[]{1,1,0, 1,1,1, 0,1,1}},
			{1035, new int[]{1,1,0, 1,1,1, 0,1,0}},
			{1036, new int[]{0,1,1, 1,1,1, 0,1,0}},
			{1037, new int[]{0,1,0, 1,1,1, 0,1,1}},
			{1038, new int[]{0,1,0, 1,1,1, 1,1,0}},
			{1039, new int[]{-1,0,-1, 1,1,1, 0,1,1}},
			{1040, new int[]{0,1,-1, 1,1,0, 1,1,-1}},
			{1041, new int[]{1,1,0, 1,1,1, -1,0,-1}},
			{1042, new int[]{-1,1,1, 0,1,1, -1,1,0}},
			{1043, new int[]{-1,0,-1, 1,1,1, 1,1,0}},
			{1044, new int[]{1,1,-1, 1,1,0, 0,1,-1}},
			{1045, new int[]{0,1,1, 1,1,1, -1,0,-1}},
			{1046, new int[]{-1,1,0, 0,1,1, -1,1,1}},
			{1047, new int[]{-1,0,-1, 0,1,0, -1,0,-1}},
		};
	}
}
