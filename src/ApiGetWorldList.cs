/*
 * Requests the big map list, optionally filtered by a world type. Each entry is copied into a
 * Hashtable in WorldList, with big_map_id renamed to world_id. Request wires SetUrl and SetResult
 * into the base ApiRequest coroutine.
 */
using System.Collections;
using System.Collections.Generic;

public class ApiGetWorldList : ApiController
{	
	public List<Hashtable> WorldList;
	
	private string arg_name_world_type = "type";
	
	public ApiGetWorldList(){}
	
	public IEnumerator Request()
	{
		this.OnSetInformation += this.SetUrl;
		this.OnSetResult += this.SetResult;
		yield return base.StartCoroutine(this.ApiRequest(0));
	}
	
	private void SetUrl()
	{
		this.api_type = "quest/";
		this.api_name = "getBigMapList";
		this.request_url = "http://" + SystemSettingManager.api_setting.url + this.api_type + this.api_name;
	}
	
	public void SetPostData(string _world_type = "")
	{
		// An empty type leaves request_data untouched, so no type parameter is sent.
		if(string.Empty == _world_type)
			return;
		
		var hashData = new Hashtable();
		hashData.Add(this.arg_name_world_type,_world_type);
		this.request_data =  this.ApiDataSerializer<Hashtable>(hashData);
	}
	
	private void SetResult()
	{
		var char_list = new List<Hashtable>();
		
		var bigMapList = this.ResultData["bigMapList"] as IList;
		// When bigMapList is missing or is not a list, WorldList becomes an empty list.
		if(null != bigMapList)
		{
			foreach(IDictionary row_record in (IList)this.ResultData["bigMapList"])
			{
				var characterData = new Hashtable();
				foreach(DictionaryEntry charRecord in row_record)
				{
					if(charRecord.Value == null)
						continue;
					switch(charRecord.Key.ToString())
					{
						case "big_map_id":
							characterData.Add("world_id",charRecord.Value);
							break;
						default:
							// Other fields keep their original key objects. Fields with null
							// values are left out of the row.
							characterData.Add(charRecord.Key,charRecord.Value);
							break;
					}
				}
				char_list.Add(characterData);
			}
		}
		this.WorldList = char_list;
	}
}
