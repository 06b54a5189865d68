/*
 * Requests master character data from "char/getMasterCharInfo" and flattens each character into a
 * Hashtable in MasterCharacterList. SetResult reads the dictionary under ResultData["char"] and
 * skips null values. It also drops the nested keys series, atk_range_list, char_talent,
 * char_skill, accessory and evolution, and copies every other key and its raw value unchanged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ApiGetMasterCharInfo : ApiController
{
	public List<Hashtable> MasterCharacterList = null;
	
	public ApiGetMasterCharInfo()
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
		this.api_type = "char/";
		this.api_name = "getMasterCharInfo";
		this.request_url = "http://" + SystemSettingManager.api_setting.url + this.api_type + this.api_name;
	}
	
	/// <summary>
	/// Private, so only this class can set the "char_ids" post data.
	/// </summary>
	private void SetPostData(List<string> _char_ids)
	{
		Hashtable wk = new Hashtable();
		wk.Add("char_ids", _char_ids);
		
		this.request_data = ApiDataSerializer<Hashtable>(wk);
	}
	
	private void SetResult()
	{
		
		List<Hashtable> resultList = new List<Hashtable>();
	
		// ResultData["char"] must be a dictionary whose values are dictionaries; its own keys are
		// discarded and only the values become rows.
		foreach(DictionaryEntry response in (IDictionary)this.ResultData["char"])
		{
			Hashtable wk = new Hashtable();
			foreach(DictionaryEntry _data in (IDictionary)response.Value)
			{
				if(null == _data.Value) { continue; }
				
				switch(_data.Key.ToString())
				{
				case "series":
					break;
					
				case "atk_range_list":
					break;
					
				case "char_talent":
					break;
					
				case "char_skill":
					break;
					
				case "accessory":
					break;
					
				case "evolution":
					break;
					
				default:
					wk.Add(_data.Key, _data.Value);
					break;
				}
			}
			resultList.Add(wk);
		}
		
		// The list is replaced as a whole, never merged with an earlier result.
		this.MasterCharacterList = resultList;
	}
}

/// <summary>
/// Declares no members and is not filled by SetResult.
/// </summary>
public class ApiGetMasterCharInfoResult
{
	public ApiGetMasterCharInfoResult()
	{
	}
}
