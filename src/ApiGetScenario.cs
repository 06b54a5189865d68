/*
 * Requests scenario rows from "scenario/getScenario" for a scenario list id and stores them in
 * ScenarioList. For each row, it keeps only the non-null fields that DBMap.MapKeyScenarioData maps
 * to a non-empty name, with their values stringified. A response without a "scenario" key yields
 * an empty list, not null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ApiGetScenario : ApiController
{
	public List<Hashtable> ScenarioList = null;
	
	public ApiGetScenario()
	{
	}
	
	public IEnumerator Request( int error_response_type = 0 )
	{
		this.OnSetInformation += this.SetUrl;
		this.OnSetResult += this.SetResult;

		yield return StartCoroutine(this.ApiRequest( error_response_type ));

	}
	
	private void SetUrl()
	{
		this.api_type = "scenario/";
		this.api_name = "getScenario";
		this.request_url = "http://" + SystemSettingManager.api_setting.url + this.api_type + this.api_name;
	}
	
	/// <summary>
	/// set_history is always sent alongside the id, defaulting to 0.
	/// </summary>
	public void SetPostData(string _scenario_list_id, int _set_history = 0)
	{
		Hashtable wk = new Hashtable();
		wk.Add("scenario_list_id", _scenario_list_id );
		wk.Add( "set_history", _set_history );
		
		this.request_data = ApiDataSerializer<Hashtable>(wk);
	}
	
	private void SetResult()
	{
		List<Hashtable> _data = new List<Hashtable>();
		
		foreach(DictionaryEntry response in (IDictionary)this.ResultData)
		{
			if(null == response.Value) { continue; }
			
			switch(response.Key.ToString())
			{
			case "scenario":
				// "scenario" must be a list of dictionaries, one per row.
				foreach(IDictionary _entry in (IList)response.Value)
				{
					Hashtable _wk = new Hashtable();
					
					foreach(DictionaryEntry _response in (IDictionary)_entry)
					{
						if(null == _response.Value) { continue; }
						
						// An empty mapping drops the key; two keys mapping to the same name make
						// Hashtable.Add throw.
						if(DBMap.MapKeyScenarioData(_response.Key.ToString()) != string.Empty)
						{
							_wk.Add(DBMap.MapKeyScenarioData(_response.Key.ToString()), _response.Value.ToString());
						}
					}
					_data.Add(_wk);
				}
				break;
			}
		}
		
		this.ScenarioList = _data;
	}
}
