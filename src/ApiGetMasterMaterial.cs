/*
 * Calls "craft/getMasterMaterialInfo" and converts the "material" dictionary in the response into
 * Material objects stored in apiResult. Request attaches SetUrl and SetResult to the inherited
 * events before waiting on ApiRequest. SetResult expects "material" to be a dictionary of records
 * and reads exactly five fields from each.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ApiGetMasterMaterial : ApiController
{
	public ApiGetMasterMaterialResult apiResult = null;
	
	public ApiGetMasterMaterial()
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
	/// Private, so the "material_ids" post data can only be set from inside this class.
	/// </summary>
	private void SetPostData(List<string> material_id)
	{
		Hashtable wk = new Hashtable();
		wk.Add("material_ids", material_id);
		
		this.request_data = ApiDataSerializer<Hashtable>(wk);
		
	}
	
	private void SetResult()
	{
		ApiGetMasterMaterialResult _result = new ApiGetMasterMaterialResult();
		
		foreach(DictionaryEntry _data in (IDictionary)this.ResultData)
		{
			if(null == _data.Value) { continue; }
			
			switch(_data.Key.ToString())
			{
			case "material":
				
				// "material" must be a dictionary whose values are dictionaries; its keys are not
				// used.
				foreach(DictionaryEntry response in (IDictionary)_data.Value)
				{
					ApiGetMasterMaterialResult.Material _wk = new ApiGetMasterMaterialResult.Material();
					
					// Each of the five fields is read by indexer and ToString, so every record
					// must carry all five with non-null values; an absent or null field makes
					// ToString throw.
					_wk.id = ((IDictionary)response.Value)["material_id"].ToString();
					_wk.name = ((IDictionary)response.Value)["name"].ToString();
					_wk.description = ((IDictionary)response.Value)["description"].ToString();
					_wk.rarity = ((IDictionary)response.Value)["rarity"].ToString();
					_wk.sel_val = ((IDictionary)response.Value)["sel_val"].ToString();
					
					_result.material.Add(_wk);
				}
				break;
			}
		}
		
		this.apiResult = _result;
	}
}

public class ApiGetMasterMaterialResult
{
	/// <summary>
	/// Created in the constructor, so it is non-null even when the response has no "material" key.
	/// </summary>
	public List<Material> material = null;
	public ApiGetMasterMaterialResult()
	{
		this.material = new List<Material>();
	}
	public class Material
	{
		public string id = null;
		public string name = null;
		public string description = null;
		public string rarity = null;
		public string sel_val = null;
	}
}
