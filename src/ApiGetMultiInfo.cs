/*
 * Calls "device/getMultiInfo" with no post data and reads "status" and "user" from the response
 * into ApiGetMultiInfoResult. For the user, four keys are copied into named Player fields. Each
 * user key that DBMap.MapKeyCharacterData maps to a non-empty name is also collected into a table
 * handed to player.data.SetData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ApiGetMultiInfo : ApiController
{
	public ApiGetMultiInfoResult apiResult = null;
	
	public ApiGetMultiInfo()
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
		this.api_type = "device/";
		this.api_name = "getMultiInfo";
		this.request_url = "http://" + SystemSettingManager.api_setting.url + this.api_type + this.api_name;
	}
	
	/// <summary>
	/// Has no body, so request_data is not set by this class.
	/// </summary>
	public void SetPostData()
	{
	}
	
	private void SetResult()
	{
		ApiGetMultiInfoResult _result = new ApiGetMultiInfoResult();
		
		foreach(DictionaryEntry response in (IDictionary)this.ResultData)
		{
			if(null == response.Value) { continue; }
			
			switch(response.Key.ToString())
			{
			case "status":
				_result.status = response.Value.ToString();
				break;
			case "user":
				Hashtable _wk = new Hashtable();
				foreach(DictionaryEntry _entry in (IDictionary)response.Value)
				{
					if(null == _entry.Value) { continue; }
					
					switch(_entry.Key.ToString())
					{
					case "user_id":
						_result.player.player_id = _entry.Value.ToString();
						break;
					case "name":
						_result.player.player_name = _entry.Value.ToString();
						break;
					case "char_special":
						_result.player.char_special = _entry.Value.ToString();
						break;
					case "crohn_lv_limit_over":
						_result.player.crohn_lv_limit_over = _entry.Value.ToString();
						break;
					}
					
					// Runs for each non-null user key, including the four copied above, so one
					// value can land in both a Player field and the table; an empty mapping drops
					// the key.
					if(string.Empty != DBMap.MapKeyCharacterData(_entry.Key.ToString()))
					{
						// If two keys map to the same name, Hashtable.Add throws
						// ArgumentException.
						_wk.Add(DBMap.MapKeyCharacterData(_entry.Key.ToString()), _entry.Value.ToString());
					}
				}
				
				_result.player.data.SetData(_wk);
				break;
			}
		}
		
		this.apiResult = _result;
	}
}

public class ApiGetMultiInfoResult
{
	public string status = null;
	/// <summary>
	/// Created with the result, so SetResult writes to it without a null check; without a "user"
	/// key its fields stay null and data is never passed to SetData.
	/// </summary>
	public Player player = new Player();

	public ApiGetMultiInfoResult()
	{
	}
	
	public class Player
	{
		public string player_id = null;
		public string player_name = null;
		public string char_special = null;
		public string crohn_lv_limit_over = null;
		public UICharacterBaseData data = new UICharacterBaseData();
		
		public Player()
		{
		}
	}
}
