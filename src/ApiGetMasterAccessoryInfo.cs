using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ApiGetMasterAccessoryInfo : ApiController
{
	public ApiGetMasterAccessoryInfoResult apiResult = null;
	
	public ApiGetMasterAccessoryInfo()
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
		this.api_type = "accessory/";
		this.api_name = "getMasterAccessoryInfo";
		this.request_url = "http://" + SystemSettingManager.api_setting.url + this.api_type + this.api_name;
	}
	
	public void SetPostData(List<string> _accessory_ids)
	{
		Hashtable wk = new Hashtable();
		wk.Add("accessory_ids", _accessory_ids);
		
		this.request_data = ApiDataSerializer<Hashtable>(wk);
	}
	
	private void SetResult()
	{
		ApiGetMasterAccessoryInfoResult _result = new ApiGetMasterAccessoryInfoResult();
		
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
						if(null == _entry.Value) { continue; }
						
						switch(_entry.Key.ToString())
						{
						case "effect":
							foreach(IDictionary _wk in (IList)_entry.Value)
							{
								ApiGetMasterAccessoryInfoResult.MasterAccessory.Effect _effect = new ApiGetMasterAccessoryInfoResult.MasterAccessory.Effect();
								
								_effect.passive_effect_id = _wk["passive_effect_id"].ToString();
								_effect.effect_type	= _wk["effect_type"].ToString();
								_effect.condition_type = _wk["condition_type"].ToString();
								_effect.condition_attribute = _wk["condition_element"].ToString();
								_effect.condition_bad_status = _wk["condition_bad_status"].ToString();
								_effect.condition_reserve = _wk["condition_reserve"].ToString();
								_effect.target_type	= _wk["target_type"].ToString();
								_effect.target_status = _wk["target_status"].ToString();
								_effect.target_bad_status = _wk["target_bad_status"].ToString();
								_effect.on_stage_flg = _wk["on_stage_flg"].ToString();
								_effect.live_eneble_flg = _wk["live_eneble_flg"].ToString();
								_effect.rate = _wk["rate"].ToString();
								_effect.effect_val = _wk["effect_val"].ToString();
								_effect.effect_val_reserve1 = _wk["effect_val_reserve1"].ToString();
								_effect.effect_val_reserve2 = _wk["effect_val_reserve2"].ToString();
								
								_accessory.effect.Add(_effect);
							}
							break;
						default:
							_table.Add(DBMap.MapKeyAccessoryData(_entry.Key.ToString()), _entry.Value.ToString());
							break;
						}
					}
					
					_accessory.data.SetData(_table);
					_result.accessory_list.Add(_accessory);
				}
				break;
			}
		}
		
		this.apiResult = _result;
	}
}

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
		public List<Effect> effect = new List<Effect>();
		
		public MasterAccessory()
		{
		}
		
		public class Effect
		{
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
