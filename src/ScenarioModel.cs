/*
 * Reads and updates rows of the m_scenario_list table through DBTransfer.dbManager, selecting them
 * by the triple type, function_id and target_id. The two getters run parameterised selects whose ?
 * placeholders are filled in the order values are added to argvs. SetQuestScenarioRead marks rows
 * read by rewriting and saving the whole table.
 */
using System.Collections;
using System.Collections.Generic;

public class ScenarioModel
{
	/**
	 * シナリオリストから対象のシナリオを抜き出す。
	 */
	public List<Hashtable> GetQuestScenarioListId(string _type, string _function_id, string _target_id)
	{
		ArrayList argvs = new ArrayList();

		argvs.Add(_type);
		argvs.Add(_function_id);
		argvs.Add(_target_id);
		
		string create_sql = @"
			SELECT
				*
			FROM
				m_scenario_list
			WHERE
				type = ?
			AND
				function_id = ?
			AND
				target_id = ?;
		";

		List<Hashtable> data = DBTransfer.dbManager.Select(create_sql, argvs);
		
		return data;
	}

	/**
	 * 未読のシナリオを抜き出す。
	 */
	public List<Hashtable> GetQuestScenarioUnread(string _type, string _function_id, string _target_id)
	{
		ArrayList argvs = new ArrayList();

		argvs.Add(_type);
		argvs.Add(_function_id);
		argvs.Add(_target_id);
		// The fourth value fills read_status = ?, so only rows with read_status 0 come back.
		argvs.Add(0);
		
		string create_sql = @"
			SELECT
				*
			FROM
				m_scenario_list
			WHERE
				type = ?
			AND
				function_id = ?
			AND
				target_id = ?
			AND
				read_status = ?;
		";

		List<Hashtable> data = DBTransfer.dbManager.Select(create_sql, argvs);
		
		return data;
	}

	/**
	 * シナリオを1度、再生したら、既読にする。
	 */
	public void SetQuestScenarioRead(string _type, string _function_id, string _target_id)
	{
		string create_sql = @"
			SELECT
				*
			FROM
				m_scenario_list;
		";
		
		List<Hashtable> data = DBTransfer.dbManager.Select(create_sql, null);
		foreach ( Hashtable tmp in data )
		{
			// Columns are compared through ToString, so a numeric column matches the string passed
			// in.
			if ( tmp["type"].ToString() == _type && tmp["function_id"].ToString() == _function_id && tmp["target_id"].ToString() == _target_id )
				tmp["read_status"] = 1;
		}
		// Every row is re-inserted, changed or not, so data must hold the full table before
		// ClearTable empties it.
		DBTransfer.dbManager.ClearTable("m_scenario_list");
		DBTransfer.dbManager.Insert("m_scenario_list", data);
		DBTransfer.Save("m_scenario_list");
	}
}
