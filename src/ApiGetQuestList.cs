/*
 * Fetches quests from "quest/getQuestList", optionally filtered by an area id, and normalizes each
 * quest into a Hashtable in QuestList. SetResult accepts "questList" either as a list or as a
 * dictionary of records. SetResultData renames area_id to stage_id, joins the win and lose
 * condition lists into localized slash-separated strings, drops campaign and copies the rest.
 * InsertDB writes QuestList into two local tables and must run after SetResult has set it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ApiGetQuestList : ApiController
{
	public List<ApiStartQuest.QuestResultCondition> QuestResultConditionList = new List<ApiStartQuest.QuestResultCondition>();
	public List<Hashtable> QuestList = null;
	
	/// <summary>
	/// SetPostData sends its stage id under this key, so the server receives it as "area_id".
	/// </summary>
	private string arg_name_stage_id = "area_id";
	
	public ApiGetQuestList()
	{
	}
	
	public IEnumerator Request()
	{
		this.OnSetInformation += this.SetUrl;
		this.OnSetResult += this.SetResult;

		yield return StartCoroutine(this.ApiRequest());

	}
	
	private void SetUrl()
	{
		this.api_type = "quest/";
		this.api_name = "getQuestList";
		this.request_url = "http://" + SystemSettingManager.api_setting.url + this.api_type + this.api_name;
	}
	
	public void SetPostData(string _stage_id)
	{
		// An empty id returns before request_data is touched; a null id passes this check and is
		// added as the value.
		if(string.Empty == _stage_id) { return; }
		
		Hashtable wk = new Hashtable();
		wk.Add(this.arg_name_stage_id, _stage_id);
		
		this.request_data = ApiDataSerializer<Hashtable>(wk);
	}
	
	public void SetResult()
	{
		List<Hashtable> _tableList = new List<Hashtable>();
		
		// If "questList" is neither a list nor a dictionary, or is absent, QuestList keeps its
		// earlier value, which starts as null.
		IList _list = this.ResultData["questList"] as IList;
		
		if(null != _list)
		{
			foreach(IDictionary _entry in (IList)_list)
			{
				_tableList.Add(this.SetResultData(_entry));
			}
			
			this.QuestList = _tableList;
		}
		else
		{
			IDictionary _dictionary = this.ResultData["questList"] as IDictionary;
			if(null != _dictionary)
			{
				foreach(DictionaryEntry _entry in (IDictionary)_dictionary)
				{
					_tableList.Add(this.SetResultData((IDictionary)_entry.Value));
				}
				this.QuestList = _tableList;
			}
		}
	}
	
	private Hashtable SetResultData(IDictionary _data)
	{
		Hashtable _wk = new Hashtable();
		foreach(DictionaryEntry __entry in (IDictionary)_data)
		{
			if(null == __entry.Value) { continue; }
			
			switch(__entry.Key.ToString())
			{
			case "area_id":
				_wk.Add("stage_id", __entry.Value);
				break;
			case "win_condition":
				
				string winCondition = string.Empty;
				
				// Each condition's "type" picks the localize key and its "val_1" is the argument:
				// types "1" and "2" with values "30" and "5" give
				// Localize.Get("quest_wincondition1","30") + "/" +
				// Localize.Get("quest_wincondition2","5").
				foreach(IDictionary response_condition in (IList)__entry.Value)
				{
					string wk_win_type = string.Empty;
					string wk_win_value = string.Empty;
					
					foreach(DictionaryEntry response_c_key in response_condition)
					{
						if(response_c_key.Key.ToString() == "type")
						{
							wk_win_type = response_c_key.Value.ToString();
						}
						
						if(response_c_key.Key.ToString() == "val_1")
						{
							wk_win_value = response_c_key.Value.ToString();
						}
					}
					
					// The separator is added only between entries, never at the start.
					if(winCondition != string.Empty)
					{
						winCondition += "/";
					}
					winCondition += Localize.Get("quest_wincondition" + wk_win_type, wk_win_value);
				}
				
				_wk.Add("win_condition", winCondition);
				break;
			case "lose_condition":
				
				string loseCondition = string.Empty;
				
				// Built the same way as the win condition, with the "quest_losecondition" key
				// prefix.
				foreach(IDictionary response_condition in (IList)__entry.Value)
				{
					string wk_lose_type = string.Empty;
					string wk_lose_value = string.Empty;
					
					foreach(DictionaryEntry response_c_key in response_condition)
					{
						if(response_c_key.Key.ToString() == "type")
						{
							wk_lose_type = response_c_key.Value.ToString();
						}
						
						if(response_c_key.Key.ToString() == "val_1")
						{
							wk_lose_value = response_c_key.Value.ToString();
						}
					}
					
					if(loseCondition != string.Empty)
					{
						loseCondition += "/";
					}
					loseCondition += Localize.Get("quest_losecondition" + wk_lose_type, wk_lose_value);
				}
				
				_wk.Add("lose_condition", loseCondition);
				break;
			case "campaign":
				break;
			default:
				// Unlike the condition keys, the raw value is copied without conversion to a
				// string.
				_wk.Add(__entry.Key, __entry.Value);
				break;
			}
		}
		return _wk;
	}
	
	/// <summary>
	/// QuestList must be non-null, since the foreach below throws otherwise. Both tables are
	/// cleared and fully rewritten. quest_list receives the normalized tables unchanged, while
	/// m_quest receives only the keys DBMap.MapKeyMasterQuestData maps to a non-empty name, with
	/// their values stringified.
	/// </summary>
	public void InsertDB()
	{
		DBManager _manager = DBTransfer.dbManager; 
		_manager.ClearTable("quest_list");
		_manager.Insert("quest_list",this.QuestList);
		
		_manager.ClearTable("m_quest");
		List<Hashtable> _masterList = new List<Hashtable>();
		foreach(Hashtable response in this.QuestList)
		{
			Hashtable _wk = new Hashtable();
			
			foreach(string key in response.Keys)
			{
				if(string.Empty != DBMap.MapKeyMasterQuestData(key))
				{
					_wk.Add(DBMap.MapKeyMasterQuestData(key), response[key].ToString());
				}
			}
			
			_masterList.Add(_wk);
		}
		_manager.Insert("m_quest", _masterList);
	}
}
