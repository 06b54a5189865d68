/*
 * Fetches master accessory records from the "accessory/getMasterAccessoryInfo" endpoint and turns
 * them into typed result objects. Request attaches SetUrl and SetResult to the inherited
 * OnSetInformation and OnSetResult events, then waits on the inherited ApiRequest coroutine.
 * SetPostData, if called before Request, serializes the id list into request_data. SetResult walks
 * the response's "accessory" list and copies each "effect" entry into an Effect object. Every
 * other field is renamed through DBMap.MapKeyAccessoryData into a table handed to
 * UIAccessoryData.SetData, and the finished result is stored in apiResult.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ApiGetMasterAccessoryInfo : ApiController
{
	/// <summary>
	/// Stays null until SetResult runs, which replaces it with a newly built result rather than
	/// adding to the old one.
	/// </summary>
	public ApiGetMasterAccessoryInfoResult apiResult = null;
	
	public ApiGetMasterAccessoryInfo()
	{
	}
	
	public IEnumerator Request()
	{
		// The handlers are attached before the inherited ApiRequest coroutine starts, and this
		// coroutine finishes only when that one does.
		this.OnSetInformation += this.SetUrl;
		this.OnSetResult += this.SetResult;

		yield return StartCoroutine(this.ApiRequest());
	}
	
	private void SetUrl()
	{
		this.api_type = "accessory/";
		this.api_name = "getMasterAccessoryInfo";
		this.request_url = "http://" + SystemSettingManager.api_setting.url + this.api_type + this.api_name;
	}
	
	public void SetPostData(List<string> _accessory_ids)
	{
		Hashtable wk = new Hashtable();
		// The id list itself is stored under "accessory_ids"; turning it into the request body is
		// left to ApiDataSerializer.
		wk.Add("accessory_ids", _accessory_ids);
		
		this.request_data = ApiDataSerializer<Hashtable>(wk);
	}
	
	private void SetResult()
	{
		ApiGetMasterAccessoryInfoResult _result = new ApiGetMasterAccessoryInfoResult();
		
		// Only the "accessory" key is read; other keys and null values are skipped, so a response
		// without it yields an empty accessory_list.
		foreach(DictionaryEntry response in (IDictionary)this.ResultData)
		{
			if(null == response.Value) { continue; }
			
			switch(response.Key.ToString())
			{
			case "accessory":
				foreach(IDictionary _data in (IList)response.Value)
				{
					Hashtable _table = new Hashtable();
					ApiGetMasterAccessoryInfoResult.MasterAccessory _accessory = new ApiGetMasterAccessoryInfoResult.MasterAccessory();
					
					foreach(DictionaryEntry _entry in _data)
					{
						// Null-valued fields are skipped, so they never reach the table or the
						// effect list.
						if(null == _entry.Value) { continue; }
						
						switch(_entry.Key.ToString())
						{
						case "effect":
							foreach(IDictionary _wk in (IList)_entry.Value)
							{
								ApiGetMasterAccessoryInfoResult.MasterAccessory.Effect _effect = new ApiGetMasterAccessoryInfoResult.MasterAccessory.Effect();
								
								_effect.passive_effect_id = ToStringOrNull(_wk["passive_effect_id"]);
								_effect.effect_type	= ToStringOrNull(_wk["effect_type"]);
								_effect.condition_type = ToStringOrNull(_wk["condition_type"]);
								// The response key "condition_element" is stored in the
								// condition_attribute field; every other effect field keeps its
								// response key name.
								_effect.condition_attribute = ToStringOrNull(_wk["condition_element"]);
								_effect.condition_bad_status = ToStringOrNull(_wk["condition_bad_status"]);
								_effect.condition_reserve = ToStringOrNull(_wk["condition_reserve"]);
								_effect.target_type	= ToStringOrNull(_wk["target_type"]);
								_effect.target_status = ToStringOrNull(_wk["target_status"]);
								_effect.target_bad_status = ToStringOrNull(_wk["target_bad_status"]);
								_effect.on_stage_flg = ToStringOrNull(_wk["on_stage_flg"]);
								_effect.live_eneble_flg = ToStringOrNull(_wk["live_eneble_flg"]);
								_effect.rate = ToStringOrNull(_wk["rate"]);
								_effect.effect_val = ToStringOrNull(_wk["effect_val"]);
								_effect.effect_val_reserve1 = ToStringOrNull(_wk["effect_val_reserve1"]);
								_effect.effect_val_reserve2 = ToStringOrNull(_wk["effect_val_reserve2"]);
								
								_accessory.effect.Add(_effect);
							}
							break;
						default:
							// The field is renamed by DBMap.MapKeyAccessoryData and its value
							// stringified; if two response keys map to the same name,
							// Hashtable.Add throws ArgumentException.
							_table.Add(DBMap.MapKeyAccessoryData(_entry.Key.ToString()), _entry.Value.ToString());
							break;
						}
					}
					
					// The table is handed over only after all of the accessory's fields have been
					// read.
					_accessory.data.SetData(_table);
					_result.accessory_list.Add(_accessory);
				}
				break;
			}
		}
		
		this.apiResult = _result;
	}
}

/// <summary>
/// Built by SetResult; accessory_list is created in the constructor, so it is never null after
/// construction.
/// </summary>
public class ApiGetMasterAccessoryInfoResult
{
	public List<MasterAccessory> accessory_list = null;
	public ApiGetMasterAccessoryInfoResult()
	{
		this.accessory_list = new List<MasterAccessory>();
	}
	
	public class MasterAccessory
	{
		public UIAccessoryData data = new UIAccessoryData();
		/// <summary>
		/// Starts empty, so an accessory without an "effect" key keeps an empty list.
		/// </summary>
		public List<Effect> effect = new List<Effect>();
		
		public MasterAccessory()
		{
		}
		
		public class Effect
		{
			/// <summary>
			/// Every effect field is kept as the string received, including ids, flags and rates.
			/// </summary>
			public string passive_effect_id = null;
			public string effect_type = null;
			public string condition_type = null;
			public string condition_attribute = null;
			public string condition_bad_status = null;
			public string condition_reserve = null;
			public string target_type = null;
			public string target_status = null;
			public string target_bad_status = null;
			public string on_stage_flg = null;
			public string live_eneble_flg = null;
			public string rate = null;
			public string effect_val = null;
			public string effect_val_reserve1 = null;
			public string effect_val_reserve2 = null;
		}
	}
}
