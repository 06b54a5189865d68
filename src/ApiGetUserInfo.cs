/*
 * Fetches the player's profile from user/getUserInfo, copies its counters into
 * GameManager.playerStatus and keeps the sound and push settings in apiResult. After parsing,
 * SetResult writes those settings to t_application_setting and calls
 * GameManager.SetApplicationSetting. When ResponseStatus is not 1, nothing is parsed or saved, and
 * apiResult keeps whatever value it held before.
 */
using System.Collections;
using System.Collections.Generic;

public class ApiGetUserInfo : ApiController {

	public ApiGetUserInfoResult apiResult;
	public List<Hashtable> PlayerStatusList;

	public IEnumerator Request(int error_response_type = 0)
	{
		OnSetInformation += SetUrl;
		OnSetResult += SetResult;
		yield return StartCoroutine(ApiRequest(error_response_type));
	}

	private void SetUrl()
	{
		this.api_type = "user/";
		this.api_name = "getUserInfo";
		this.request_url = "http://" + SystemSettingManager.api_setting.url + this.api_type + this.api_name;
	}

	private void SetPostData()
	{
	}

	private void SetResult()
	{
		if (ResponseStatus != 1)
		{
			return;
		}

		// A new result is created for each successful response, so setting starts empty.
		apiResult = new ApiGetUserInfoResult();
		foreach(DictionaryEntry result_record in (IDictionary)ResultData)
		{
			// 空データ確認.
			if(null == result_record.Value)
				continue;
			
			switch( result_record.Key.ToString() )
			{
				case "user":	// プレイヤーステータス情報.
					GameManager.playerStatus.SetDataByApiResult((IDictionary)result_record.Value);
					break;
				case "gift_cnt":
					GameManager.playerStatus.GiftCount = result_record.Value.ToString();
					break;
				case "friend_gift_cnt":
					GameManager.playerStatus.FriendGiftCount = result_record.Value.ToString();
					break;
				case "friend_requested_cnt":
					GameManager.playerStatus.FriendRequestCount = result_record.Value.ToString();
					break;
				case "is_today_login":
					GameManager.playerStatus.IsTodayLogin = result_record.Value.ToString();
					break;
				case "achievement_reward_cnt":
					GameManager.playerStatus.AchievementCount = result_record.Value.ToString();
					break;

				case "setting":		// 設定情報.
					// setting must contain bgm, se and pu; if any of these keys is missing,
					// ToString throws.
					apiResult.setting.bgm = ((IDictionary)result_record.Value)["bgm"].ToString();
					apiResult.setting.se = ((IDictionary)result_record.Value)["se"].ToString();
					apiResult.setting.pu = ((IDictionary)result_record.Value)["pu"].ToString();
					break;
				case "warning":
					break;
			}
		}

		// Setter内でローカル保存を行うが、赤帯の違いなどでsetterが途中で抜ける事があり、
		// 再描画などが必要な時に値がそのままになることがあるので、ここでも保存をかけておく
		// *ApplicationSettingの場合はゲームの途中で再描画などが発生しない前提でsetterにだけ 
		// ローカル保存を記述してあります。

		System.Collections.Hashtable tmp_setting = new System.Collections.Hashtable();
		// Volumes arrive as percentages and are stored as fractions, for example bgm "80" becomes
		// 0.8f. float.Parse throws if the response had no setting, because bgm stays null.
		tmp_setting.Add("bgm_setting", float.Parse(apiResult.setting.bgm) / 100f);
		tmp_setting.Add("se_setting", float.Parse(apiResult.setting.se) / 100f);
		tmp_setting.Add("push_setting", apiResult.setting.pu);
		
		ApplicationModel model = new ApplicationModel();
		// Clearing the table first replaces the stored settings instead of adding to them.
		DBTransfer.dbManager.ClearTable("t_application_setting");
		DBTransfer.dbManager.Insert("t_application_setting", tmp_setting);
		GameManager.SetApplicationSetting();
	}
}

public class ApiGetUserInfoResult
{
	public Setting  setting;

	public ApiGetUserInfoResult()
	{
		setting = new Setting();
	}

	public class Setting
	{
		public string	bgm;
		public string	se;
		public string	pu;
	}
}
