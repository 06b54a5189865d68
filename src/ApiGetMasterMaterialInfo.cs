/*
 * Calls the same "craft/getMasterMaterialInfo" endpoint but reads the response more loosely,
 * storing MaterialData objects in apiResult. SetResult accepts "material" either as a list of
 * records or as a dictionary whose values are records, and passes each record to GetValue.
 * GetValue fills only the keys it knows, so absent or null fields stay null instead of throwing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ApiGetMasterMaterialInfo : ApiController
{
	public ApiGetMasterMaterialInfoResult apiResult = null;
	
	public ApiGetMasterMaterialInfo()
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
		this.api_type = "craft/";
		this.api_name = "getMasterMaterialInfo";
		this.request_url = "http://" + SystemSettingManager.api_setting.url + this.api_type + this.api_name;
	}
	
	/// <summary>
	/// Public here, so callers can set "material_ids" before starting Request.
	/// </summary>
	public void SetPostData(List<string> _material_ids)
	{
		Hashtable wk = new Hashtable();
		wk.Add("material_ids", _material_ids);
		
		this.request_data = ApiDataSerializer<Hashtable>(wk);
	}
	
	private void SetResult()
	{
		ApiGetMasterMaterialInfoResult _result = new ApiGetMasterMaterialInfoResult();
		
		foreach(DictionaryEntry _data in (IDictionary)this.ResultData)
		{
			if(null == _data.Value) { continue; }
			
			switch(_data.Key.ToString())
			{
			case "material":
				// The "as IList" test picks the shape: {"material":[{...},{...}]} takes the list
				// branch, while {"material":{"10":{...}}} takes the dictionary branch, which uses
				// only the values.
				IList _ilst = _data.Value as IList;
				if(null == _ilst)
				{
					foreach(DictionaryEntry _entry in (IDictionary)_data.Value)
					{
						_result.material.Add( this.GetValue((IDictionary)_entry.Value));
					}
				}
				else
				{
					foreach(IDictionary _entry in (IList)_data.Value)
					{
						_result.material.Add( this.GetValue(_entry));
					}
				}
				break;
			}
		}
		
		this.apiResult = _result;
	}
	/// <summary>
	/// Matches the five known keys and ignores any others; null values are skipped, so the matching
	/// field keeps its initial null.
	/// </summary>
	private ApiGetMasterMaterialInfoResult.MaterialData GetValue( IDictionary _entry )
	{
		ApiGetMasterMaterialInfoResult.MaterialData _inf = new ApiGetMasterMaterialInfoResult.MaterialData();
		
		foreach(DictionaryEntry _entryentry in (IDictionary)_entry)
		{
			if(null == _entryentry.Value) { continue; }
			
			switch(_entryentry.Key.ToString())
			{
			case "material_id":
				_inf.material_id = _entryentry.Value.ToString();
				break;
			case "name":
				_inf.name = _entryentry.Value.ToString();
				break;
			case "description":
				_inf.description = _entryentry.Value.ToString();
				break;
			case "rarity":
				_inf.rarity = _entryentry.Value.ToString();
				break;
			case "sel_val":
				_inf.sel_val = _entryentry.Value.ToString();
				break;
			}
		}
		
		return _inf;
	}
	
}

public class ApiGetMasterMaterialInfoResult
{
	/// <summary>
	/// Created in the constructor, so SetResult can add to it without a null check.
	/// </summary>
	public List<MaterialData> material = null;
	public ApiGetMasterMaterialInfoResult()
	{
		this.material = new List<MaterialData>();
	}
	
	public class MaterialData
	{
		public string material_id = null;
		public string name = null;
		public string description = null;
		public string rarity = null;
		public string sel_val = null;
	}
}
