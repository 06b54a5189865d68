/*
 * Copies a mission's quest id, rank, name, description, history and condition list out of an API
 * result dictionary. Fields keep their "0" defaults when a key is absent or its value is null.
 */
using System.Collections;
using System.Collections.Generic;

public class MissionBaseData
{
	private static Dictionary<string, int> condition_types;

	public string quest_id = "0";
	public string rank = "0";
	public string name = "0";
	public string description = "0";
	public string player_history= "0";
	public List<Conditions> conditions = new List<Conditions>();

	public void SetDataByApiResult(IDictionary _item){
		foreach (DictionaryEntry _obj in _item) {
			if (_obj.Value == null) {
				continue;
			}
			// Keys not listed below are ignored.
			switch(_obj.Key.ToString()){
			case "quest_id":
				this.quest_id = _obj.Value.ToString ();
				break;
			case "rank":
				this.rank = _obj.Value.ToString ();
				break;
			case "name":
				this.name = _obj.Value.ToString ();
				break;
			case "description":
				this.description = _obj.Value.ToString ();
				break;
			case "user_history":
			// Both keys fill player_history; if both appear, whichever is enumerated last wins.
			case "player_history":
				this.player_history = _obj.Value.ToString ();
				break;
			case "conditions":
				// The value must be a list of dictionaries, and each needs non-null type, detail
				// and val1 to val4, or ToString throws. Entries are appended, so a second call
				// adds to the earlier conditions.
				foreach (IDictionary object_data in (IList)_obj.Value) {
					MissionBaseData.Conditions condData= new MissionBaseData.Conditions();
					condData.type = object_data["type"].ToString();
					condData.detail = object_data["detail"].ToString();
					condData.val1 = object_data["val1"].ToString();
					condData.val2 = object_data["val2"].ToString();
					condData.val3 = object_data["val3"].ToString();
					condData.val4 = object_data["val4"].ToString();
					
					this.conditions.Add(condData);
				}
				break;
			}
		}
	}

	public class Conditions{
		
		public string type = "0";
		public string detail = "0";
		public string val1 = "0";
		public string val2 = "0";
		public string val3 = "0";
		public string val4 = "0";
	}
}
