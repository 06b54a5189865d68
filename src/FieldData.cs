/*
 * Sets up a quest field. It reads the grid size and field model id through QuestModel and loads
 * the field object under the given parent at the origin. It then lists the world positions of the
 * grid's border cells, measured from base_position, the center of cell (0,0).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FieldData
{
	public FieldManager fieldManager;
	public string quest_id;
	public int row_count;
	public int col_count;
	public Vector3 base_position;

	public GameObject substance;
	public string field_model_id;
	public List<Vector3> base_beacon_list;

	
	public void InitializeFieldData(GameObject _field_base, string _quest_id) {
		quest_id = _quest_id;
		QuestModel model = new QuestModel();
		
		Hashtable info;
		info = model.GetQuestInformationByQuestID(quest_id);
		row_count = (int)info["size_h"];
		col_count = (int)info["size_w"];
		// Halving with integers centers the grid; e.g. 5 columns and 4 rows give (-1.5, 0, -1.5).
		base_position = new Vector3((-(col_count / 2)) + 0.5f, 0f, (-(row_count / 2)) + 0.5f);
		
		SetBaseBeaconList();
		
		field_model_id = model.GetFieldModelID(quest_id);
		substance = AssetManager.AssetLoad(6, field_model_id);
		substance.name = "Field";
		substance.transform.parent = _field_base.transform;
		substance.transform.position = new Vector3(0, 0, 0);
		substance.isStatic = true;

		SetBaseBeaconList();
	}

	private void SetBaseBeaconList ()
	{
		// The list is rebuilt from scratch on each call. Columns run along x and rows along z;
		// e.g. 3 rows by 4 columns give 4 + 2 + 4 = 10 points.
		base_beacon_list = new List<Vector3>();
		
		for (int i =0; i<row_count; i++) {
			if (0 == i || (row_count - 1) == i) {
				for (int j =0; j<col_count; j++) {
					Vector3 vec = base_position + new Vector3(1 * j, 0, 1 * i);
					base_beacon_list.Add(vec);
				}
			} else {
				Vector3 vec = base_position + new Vector3(0, 0, 1 * i);
				Vector3 vec3 = base_position + new Vector3((col_count - 1), 0, 1 * i);
				
				base_beacon_list.Add(vec);
				base_beacon_list.Add(vec3);
			}
		}
	}
}
