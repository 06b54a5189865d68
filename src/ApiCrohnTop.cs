/*
 * Fetches the crohn/crohnTop data and turns the parsed ResultData into an ApiCrohnTopResult.
 * Request adds SetUrl and SetResult to the base delegates and runs ApiRequest. SetResult reads
 * apply_data into a CrohnApply that has three CharacterInfo sides, and reads user_crohn_set into
 * CrohnSet entries with nested ApplyData. CharacterInfo.SetDataByApiResult is the shared parser
 * for each character object; every value is stored as a string, and keys not listed are ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ApiCrohnTop : ApiController
{
	// 結果格納用
	public ApiCrohnTopResult apiResult;
	
	/**************************************
	  	API リクエストメソッド
	* **************************************/
	public IEnumerator Request()
	{
		// SetUrl is registered before ApiRequest runs, because ApiRequest invokes it first to fill
		// api_type, api_name and request_url.
		OnSetInformation += new DelegateSetInformation(SetUrl);
		OnSetResult += new DelegateSetResult(SetResult);
		
		yield return StartCoroutine(ApiRequest());
	}
	
	//	URL設定
	private void SetUrl()
	{
		api_type = "crohn/";
		api_name = "crohnTop";
		// The URL is the configured host followed directly by api_type and api_name, giving host +
		// "crohn/" + "crohnTop".
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}
	
	//	ポストデータ設定
	public void SetPostData()
	{

	}
	
	//	処理結果
	private void SetResult()
	{
		// 返却値格納用
		ApiCrohnTopResult result = new ApiCrohnTopResult();

		// ResultData here comes from a reply already accepted by ResponseHandler, because
		// SetResult runs only through OnSetResult.
		foreach (DictionaryEntry elem in (IDictionary)ResultData){
			if (null == elem.Value)
				continue;
			
			switch (elem.Key.ToString()){
			case "apply_data":
				// A list-shaped apply_data is skipped, which leaves the default CrohnApply with
				// empty CharacterInfo sides.
				if (elem.Value as IList != null)
					break;
				foreach (DictionaryEntry element in (IDictionary)elem.Value){
					switch (element.Key.ToString()){
					case "from":
						// from, to and result each pass the whole entry; SetDataByApiResult casts
						// its Value to a dictionary.
						result.user_crohn_apply.from.SetDataByApiResult(element);
						break;
					case "to":
						result.user_crohn_apply.to.SetDataByApiResult(element);
						break;
					case "result":
						result.user_crohn_apply.result.SetDataByApiResult(element);
						break;
					case "id":
						result.user_crohn_apply.crohn_id = element.Value.ToString();
						break;
					case "comment":
						result.user_crohn_apply.comment = element.Value.ToString();
						break;
					case "apply_limit_time":
						result.user_crohn_apply.apply_limit_time = element.Value.ToString();
						break;
					case "crohn_end_time":
						result.user_crohn_apply.crohn_end_time = element.Value.ToString();
						break;
					}
				}
				break;
			case "user_crohn_set":
				// Each list element must be a JSON object; each one becomes a CrohnSet, in server
				// order.
				foreach (IDictionary element in (IList)elem.Value){
					ApiCrohnTopResult.CrohnSet tmp_set = new ApiCrohnTopResult.CrohnSet();
					foreach (DictionaryEntry item in element){
						if (null == item.Value)
							continue;
						switch (item.Key.ToString()){
						case "user_char_id":
							tmp_set.user_char_id = item.Value.ToString();
							break;
						case "auto_flg":
							tmp_set.auto_flg = item.Value.ToString();
							break;
						// The server keys applly_count and applly_list are matched as spelled and
						// stored in apply_count and apply_list.
						case "applly_count":
							tmp_set.apply_count = item.Value.ToString();
							break;
						case "applly_list":
							foreach (IDictionary list in (IList)item.Value){
								ApiCrohnTopResult.ApplyData tmp_apply_data = new ApiCrohnTopResult.ApplyData();
								foreach (DictionaryEntry data in list){
									if (null == data.Value)
										continue;
									switch (data.Key.ToString()){
									case "id":
										tmp_apply_data.crohn_id = data.Value.ToString();
										break;
									default:
										// Every key other than id is read as a character object;
										// each such call rebuilds character_infomation, so when
										// there are several keys the last one read wins.
										tmp_apply_data.character.SetDataByApiResult(data);
										break;
									}
								}
								tmp_set.apply_list.Add(tmp_apply_data);
							}
							break;
						}
					}
					result.user_crohn_set.Add(tmp_set);
				}
				break;
			}
		}
		
		// apiResult is replaced only here, so after a connection error or a respons_stats of 1 it
		// keeps its earlier value, which is null on first use.
		apiResult = result;
	}
}

// 結果格納用
public class ApiCrohnTopResult
{
	// 結果格納データ
	public CrohnApply user_crohn_apply;
	public List<CrohnSet> user_crohn_set;

	public ApiCrohnTopResult()
	{
		// Both members are created up front, so SetResult can write into them without null checks.
		user_crohn_apply = new CrohnApply();
		user_crohn_set = new List<CrohnSet>();
	}

	public class CharacterInfo
	{
		public string user_id = string.Empty;
		public string user_name = string.Empty;
		/// <summary>
		/// Null until SetDataByApiResult runs, and created anew by each call.
		/// </summary>
		public UICharacterData character_infomation;

		public CharacterInfo()
		{
		}
		
		/// <summary>
		/// Expects _item.Value to be an IDictionary of character fields. user_id and user_name are
		/// read first; the loop then copies each known key into a fresh UICharacterData. Null
		/// values and unknown keys are skipped, so fields absent from the reply keep
		/// UICharacterData's defaults.
		/// </summary>
		public void SetDataByApiResult(System.Collections.DictionaryEntry _item)
		{
			if (((IDictionary)_item.Value)["user_id"] != null)
			{
				user_id = ((IDictionary)_item.Value)["user_id"].ToString();
			}

			if (((IDictionary)_item.Value)["user_name"] != null)
			{
				user_name = ((IDictionary)_item.Value)["user_name"].ToString();
			}

			character_infomation = new UICharacterData();

			foreach (DictionaryEntry item in (IDictionary)_item.Value){
				if (null == item.Value)
					continue;
				switch (item.Key.ToString()){
				case "user_id":
					user_id = item.Value.ToString();
					break;
				case "user_name":
					user_name = item.Value.ToString();
					break;
				case "user_char_id":
					character_infomation.Character.PlayerCharacterID = item.Value.ToString();
					break;
				case "char_id":
					character_infomation.Character.CharacterID = item.Value.ToString();
					break;
				case "char_name":
					character_infomation.Character.CharacterName = item.Value.ToString();
					break;
				case "rarity":
					character_infomation.Character.CharacterRarity = item.Value.ToString();
					break;
				case "lv":
					character_infomation.Character.CharacterLV = item.Value.ToString();
					break;
				case "max_skill_lv":
					// max_skill_lv goes to ActiveSkill, while every other level field goes to
					// Character.
					character_infomation.ActiveSkill.MaxLv = item.Value.ToString();
					break;
				case "skill_lv":
					character_infomation.Character.CharacterSkillLv = item.Value.ToString();
					break;
				case "max_lv":
					character_infomation.Character.CharacterMaxLV = item.Value.ToString();
					break;
				case "hp":
					character_infomation.Character.CharacterHP = item.Value.ToString();
					break;
				case "atk":
					character_infomation.Character.CharacterATK = item.Value.ToString();
					break;
			
				}
			}//foreach
		} // SetDataByApiResult

	}//CharacterInfo

	public class CrohnApply
	{
		public CharacterInfo from;
		public CharacterInfo to;
		public CharacterInfo result;
		public string crohn_id = string.Empty;
		/// <summary>
		/// comment and apply_limit_time stay null unless the reply has them, while crohn_id and
		/// crohn_end_time default to empty.
		/// </summary>
		public string comment;
		public string apply_limit_time;
		public string crohn_end_time = string.Empty;

		public CrohnApply()
		{
			from = new CharacterInfo();
			to = new CharacterInfo();
			result = new CharacterInfo();
		}
	}

	public class CrohnSet
	{
		public string user_char_id;
		public string auto_flg;
		public string apply_count;
		/// <summary>
		/// Starts empty, so SetResult can add ApplyData entries directly.
		/// </summary>
		public List<ApplyData> apply_list = new List<ApplyData>();
	}

	public class ApplyData
	{
		public string crohn_id;
		public CharacterInfo character = new CharacterInfo();
	}
	
}
