/*
 * Loads the my-page response from "specialized/getMyPageInfo" and writes the user's counters into
 * GameManager.playerStatus. Pattern-3 info contents are collected into apiResultOptionList. The
 * bgm, se and push settings are saved into the local "t_application_setting" table before
 * GameManager.SetApplicationSetting is called. Request passes error_response_type through to
 * ApiRequest, and SetResult does nothing unless ResponseStatus is 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ApiGetMyPageInfo : ApiController
{
	public List<Hashtable> PlayerStatusList = null;
	public ApiResult apiResult = new ApiResult();
	/// <summary>
	/// Entries are appended and never cleared here, so each SetResult call adds to those already
	/// present.
	/// </summary>
	public List<ApiGetInfoContents.Result> apiResultOptionList = new List<ApiGetInfoContents.Result>();
	public Hashtable ApplicationSetting = new Hashtable();
	
	public ApiGetMyPageInfo()
	{
	}
	
	public IEnumerator Request( int error_response_type = 0 )
	{
		this.OnSetInformation += this.SetUrl;
		this.OnSetResult += this.SetResult;

		yield return StartCoroutine(this.ApiRequest( error_response_type ));
	}
	
	private void SetUrl()
	{
		this.api_type = "specialized/";
		this.api_name = "getMyPageInfo";
		this.request_url = "http://" + SystemSettingManager.api_setting.url + this.api_type + this.api_name;
	}
	
	private void SetPostData()
	{
	}
	
	private void SetResult()
	{
		// Any status other than 1 returns before apiResult is reset, leaving the previous result,
		// player status and database untouched.
		if(1 != this.ResponseStatus) { return; }
		// A new ApiResult starts with null setting strings, so no values from an earlier call
		// survive.
		this.apiResult = new ApiResult();
		
		foreach(DictionaryEntry response in (IDictionary)this.ResultData)
		{
			if(null == response.Value) { continue; }
			
			switch(response.Key.ToString())
			{
			case "user":
				// The whole user dictionary is handed to playerStatus, which decides which fields
				// it keeps.
				GameManager.playerStatus.SetDataByApiResult( (IDictionary)response.Value );
				
				break;
			case "gift_cnt":
				GameManager.playerStatus.GiftCount = response.Value.ToString();
				break;
			case "friend_gift_cnt":
				GameManager.playerStatus.FriendGiftCount = response.Value.ToString();
				break;
			case "friend_requested_cnt":
				GameManager.playerStatus.FriendRequestCount = response.Value.ToString();
				break;
			case "is_today_login":
				GameManager.playerStatus.IsTodayLogin = response.Value.ToString();
				break;
			case "achievement_reward_cnt":
				GameManager.playerStatus.AchievementCount = response.Value.ToString();
				break;
			case "setting":
				// "setting" must contain bgm, se and pu; an absent one makes ToString throw.
				this.apiResult.setting.bgm = ((IDictionary)response.Value)["bgm"].ToString();
				this.apiResult.setting.se = ((IDictionary)response.Value)["se"].ToString();
				this.apiResult.setting.pu = ((IDictionary)response.Value)["pu"].ToString();
				break;
			case "warning":
				break;
			case "info_contnts":
	
			// "info" is keyed by pattern numbers as strings; int.Parse throws FormatException on a
			// non-numeric key, and only pattern 3's list is turned into Result objects.
			foreach(DictionaryEntry response_pattern in (IDictionary)((IDictionary)response.Value)["info"])
			{
				int _pattern = int.Parse( response_pattern.Key.ToString() );
				switch( _pattern )
				{
					case 3: // option表示
						foreach( IDictionary _contents in (IList)response_pattern.Value )
						{
							ApiGetInfoContents.Result apiGetInfoContent = new ApiGetInfoContents.Result();
							apiGetInfoContent.SetData(_contents);
							this.apiResultOptionList.Add(apiGetInfoContent);
						}
						break;
					default:
						break;
				}
			}
			break;
		}
		}
		
		//ユーザーが変更したオプションを適応させる
		Hashtable _table = new Hashtable();
		Debug.Log(this.apiResult.setting.bgm + " " + this.apiResult.setting.se);
		// Volumes are stored as fractions: a bgm of "80" becomes 0.8f. If no "setting" key
		// arrived, the string is null and float.Parse throws ArgumentNullException.
		_table.Add("bgm_setting", (float.Parse(this.apiResult.setting.bgm) / 100.0f));
		_table.Add("se_setting", (float.Parse(this.apiResult.setting.se) / 100.0f));
		_table.Add("push_setting", this.apiResult.setting.pu);
	
		ApplicationModel _am = new ApplicationModel();
			// The table is cleared first so it holds only this row; the setting is applied only
			// after the insert.
			DBTransfer.dbManager.ClearTable("t_application_setting");
			DBTransfer.dbManager.Insert("t_application_setting", _table);
		GameManager.SetApplicationSetting();
	}
	/// <summary>
	/// Holds the settings taken from the response; the values stay strings, as received.
	/// </summary>
	public class ApiResult
	{
		public Setting setting = new Setting();
		public ApiResult()
		{
		}
		public class Setting
		{
			public string bgm;
			public string se;
			public string pu;
		}
	
	}
}
