/*
 * Fetches areas from "quest/getAreaList" and stores each one as a Hashtable in StageList, renaming
 * keys for database storage. The renames shift one level: {"small_map_id":"4","area_id":"12"}
 * becomes {"area_id":"4","stage_id":"12"}. Campaign data and null values are dropped, and other
 * keys are copied with their raw values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ApiGetStageList : ApiController 
{
	public List<Hashtable> StageList = null;
	
	/// <summary>
	/// SetPostData sends its area id under this key, so the server receives it as "small_map_id".
	/// </summary>
	private string arg_name_area_id = "small_map_id";
		
	public ApiGetStageList()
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
		this.api_name = "getAreaList";
		this.request_url = "http://" + SystemSettingManager.api_setting.url + this.api_type + this.api_name;
	}
	
	public void SetPostData(string _area_id)
	{
		// An empty id returns before request_data is touched.
		if(string.Empty == _area_id) { return; }
		
		Hashtable wk = new Hashtable();
		wk.Add(this.arg_name_area_id, _area_id);
		
		this.request_data = ApiDataSerializer<Hashtable>(wk);
	}
	
	private void SetResult()
	{
		
		List<Hashtable> _tableList = new List<Hashtable>();
		
		// "areaList" must be a list; if it is absent, the cast gives null and the foreach throws
		// NullReferenceException.
		foreach(IDictionary _entry in (IList)this.ResultData["areaList"])
		{
			Hashtable _wk = new Hashtable();
			
			foreach(DictionaryEntry __entry in (IDictionary)_entry)
			{
				if(null == __entry.Value) { continue; }
				
				switch(__entry.Key.ToString())
				{
				case "small_map_id":
					// DBストア用にキー名を変更
					_wk.Add("area_id", __entry.Value);
					break;
				case "area_id":
					// DBストア用にキー名を変更
					_wk.Add("stage_id", __entry.Value);
					break;
				// キャンペーン情報
				case "campaign":
					break;
				default:
					_wk.Add(__entry.Key, __entry.Value);
					break;
				}
			}
			_tableList.Add(_wk);
		}
		
		this.StageList = _tableList;
	}
}
