/*
 * Loads the player's owned accessories from accessory/getUserAccessoryInfo into a list of
 * UserAccessory records. SetResult walks the user_accessory array. For each accessory, equipped is
 * kept as a string and each effect entry becomes an Effect. Every other field is renamed through
 * DBMap.MapKeyAccessoryData into a Hashtable, which is then handed to UIAccessoryData.SetData.
 * Request attaches SetUrl and SetResult to the inherited hooks, then waits on ApiRequest.
 */
using System.Collections;
using System.Collections.Generic;

public class ApiGetUserAccessoryInfo : ApiController {
	public ApiGetUserAccessoryInfoResult apiResult;
	
	public IEnumerator Request()
	{
		OnSetInformation += SetUrl;
		OnSetResult += SetResult;
		yield return StartCoroutine(ApiRequest());
	}

	private void SetUrl()
	{
		this.api_type = "accessory/";
		this.api_name = "getUserAccessoryInfo";
		this.request_url = "http://" + SystemSettingManager.api_setting.url + this.api_type + this.api_name;
	}
	
	void SetResult()
	{
		ApiGetUserAccessoryInfoResult api_result_data = new ApiGetUserAccessoryInfoResult();
		
		foreach(DictionaryEntry root_record in (IDictionary)ResultData)
		{
			// 空データ確認.
			if(null == root_record.Value)
				continue;
			
			switch( root_record.Key.ToString() )
			{
				case "user_accessory":	// アクセサリ総所持情報.
				{
					foreach(IDictionary result_record in (IList)root_record.Value)
					{
						// tmp collects the remaining fields of one accessory and is passed to
						// SetData once all of its cells have been read.
						Hashtable tmp = new Hashtable();
						ApiGetUserAccessoryInfoResult.UserAccessory _data = new ApiGetUserAccessoryInfoResult.UserAccessory();
						
						foreach(DictionaryEntry cell in result_record)
						{
							if(null == cell.Value)
								continue;
							
							switch(cell.Key.ToString())
							{
								case "equipped":
									_data.equipped = cell.Value.ToString();
									break;
								
								case "effect":
									// effect must be a list of dictionaries. Each element becomes
									// one Effect, appended in the order the server sent it.
									foreach(IDictionary effects in (IList)cell.Value)
									{
										ApiGetUserAccessoryInfoResult.UserAccessory.Effect _elements = new ApiGetUserAccessoryInfoResult.UserAccessory.Effect();
										_elements.passive_effect_id = ToStringOrNull(effects["passive_effect_id"]);
										_elements.effect_type = ToStringOrNull(effects["effect_type"]);
										_elements.condition_type = ToStringOrNull(effects["condition_type"]);
										// The server key condition_element is stored in the
										// condition_attribute field.
										_elements.condition_attribute = ToStringOrNull(effects["condition_element"]);
										_elements.condition_bad_status = ToStringOrNull(effects["condition_bad_status"]);
										_elements.condition_reserve = ToStringOrNull(effects["condition_reserve"]);
										_elements.target_type = ToStringOrNull(effects["target_type"]);
										_elements.target_status = ToStringOrNull(effects["target_status"]);
										_elements.target_bad_status = ToStringOrNull(effects["target_bad_status"]);
										_elements.on_stage_flg = ToStringOrNull(effects["on_stage_flg"]);
										_elements.live_eneble_flg = ToStringOrNull(effects["live_eneble_flg"]);
										_elements.rate = ToStringOrNull(effects["rate"]);
										_elements.effect_val = ToStringOrNull(effects["effect_val"]);
										_elements.effect_val_reserve1 = ToStringOrNull(effects["effect_val_reserve1"]);
										_elements.effect_val_reserve2 = ToStringOrNull(effects["effect_val_reserve2"]);
										_data.effect.Add(_elements);
									}
									break;
								
								default:
									// Keys are renamed by DBMap.MapKeyAccessoryData. If two source
									// keys map to the same name, Hashtable.Add throws
									// ArgumentException.
									tmp.Add(DBMap.MapKeyAccessoryData(cell.Key.ToString()), cell.Value.ToString());
									break;
							}
						}
						
						// SetData is called even when tmp is empty, for example for an accessory
						// that has only equipped and effect.
						_data.data.SetData(tmp);
						
						api_result_data.accessory_list.Add(_data);
					}
					break;
				}
			}
		}
		
		apiResult = api_result_data;
	}
}

public class ApiGetUserAccessoryInfoResult
{
	public List<UserAccessory> accessory_list;
	
	public ApiGetUserAccessoryInfoResult()
	{
		accessory_list = new List<UserAccessory>();
	}
	
	public class UserAccessory
	{
		public string					equipped;	
		/// <summary>
		/// data and effect are created together with the record, so SetResult can fill them without
		/// null checks.
		/// </summary>
		public UIAccessoryData			data = new UIAccessoryData();
			
		public List<Effect> effect = new List<Effect>();
		
		public class Effect
		{
			public	string	passive_effect_id;
			public	string	effect_type;
			public	string	condition_type;
			public	string	condition_attribute;
			public	string	condition_bad_status;
			public	string	condition_reserve;
			public	string	target_type;
			public	string	target_status;
			public	string	target_bad_status;
			public	string	on_stage_flg;
			public	string	live_eneble_flg;
			public	string	rate;
			public	string	effect_val;
			public	string	effect_val_reserve1;
			public	string	effect_val_reserve2;
		}
	}
}
