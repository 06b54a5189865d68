/*
 * Inserts one quest_team row holding the team ID, the type converted to a string, and the name.
 */
using System.Collections;

/// <summary>
/// クエストのチーム（quest_team）を扱うモデル
/// </summary>
public class TeamModel
{
	/// <summary> チームを加える（QuestModel.TEAM_ATTRIBUTE） </summary>
	public void SetTeamData (string _team_id, int _team_type, string _team_name)
	{
		Hashtable record = new Hashtable ();
		record ["team_id"] = _team_id;
		record ["team_type"] = _team_type.ToString ();
		record ["team_name"] = _team_name;
		DBTransfer.dbManager.Insert ("quest_team", record);
	}
}
