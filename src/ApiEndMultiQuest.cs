/*
 * Reports the end of a multiplayer quest to quest/endMultiQuest and reads the reply into an
 * ApiEndQuestResult. SetPostData serializes the quest and management ids, the enemy and rank
 * lists, the achievement data and two player-id lists into request_data. Request then runs
 * ApiRequest with SetUrl and SetResult attached. SetResult reads only the reply section keyed by
 * the local player's ID. It updates static quest flags and GameManager.playerStatus directly, and
 * collects level, character, item and friend data into apiResult.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ApiEndMultiQuest : ApiController
{
	// 結果格納用
	public ApiEndQuestResult apiResult;
	
	//	リクエストメソッド
	public IEnumerator Request(int error_response_type = 0)
	{
		// error_response_type is stored by ApiRequest and passed to ConnectionErrorHandler if the
		// connection fails.
		OnSetInformation += new DelegateSetInformation(SetUrl);
		OnSetResult += new DelegateSetResult(SetResult);
		
		yield return StartCoroutine(ApiRequest(error_response_type));
	}
	
	//	URL設定
	private void SetUrl()
	{
		api_type = "quest/";
		api_name = "endMultiQuest";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}
	
	//	ポストデータ設定
	public void SetPostData(string _quest_id, string _manage_id, List<string> _enemys, List<string> _clear_ranks, ApiAchievementBaseData _achievement_data, List<string> _support_player_id_list, List<string> _defeated_player_id_list)
	{
		Hashtable request_data_hash = new Hashtable();
		request_data_hash.Add("quest_id", _quest_id);
		request_data_hash.Add("manage_id", _manage_id);
		request_data_hash.Add("enemys", _enemys);
		request_data_hash.Add("clear_ranks", _clear_ranks);
		// _achievement_data must not be null; the value returned by its ApiRequest is what gets
		// serialized under achivement_data.
		request_data_hash.Add("achivement_data", _achievement_data.ApiRequest());
		// The support list is sent under the key support_user_ids, not under its parameter name.
		request_data_hash.Add("support_user_ids", _support_player_id_list);
		request_data_hash.Add("defeated_player_id_list", _defeated_player_id_list);

		request_data = this.ApiDataSerializer(request_data_hash);
	}
	
	//	処理結果
	public void SetResult()
	{
		// 返却値格納用
		ApiEndQuestResult result = new ApiEndQuestResult();
		
		// The reply's data holds one section per player ID; the current player's section must be
		// present and be an object, or the cast or the loop throws.
		foreach (System.Collections.DictionaryEntry elem in (System.Collections.IDictionary)ResultData[GameManager.playerStatus.ID]){
			if (null == elem.Value)
				continue;
			
			switch (elem.Key.ToString()){
			case "user_lv":
				foreach (System.Collections.DictionaryEntry item in (System.Collections.IDictionary)elem.Value)
				{
					if (null == item.Value)
						continue;
					
					// beforUser, isLevelUp and afterUser are matched as spelled; isLevelUp is kept
					// in its string form.
					switch (item.Key.ToString())
					{
					case "beforUser":
						result.player_lv.befor.SetDataByApiResult((System.Collections.IDictionary)item.Value);
						break;
					case "isLevelUp":
						result.player_lv.is_lv_up = item.Value.ToString();
						break;
					case "afterUser":
						result.player_lv.after.SetDataByApiResult((System.Collections.IDictionary)item.Value);
						break;
					}
				}
				break;
			case "first_clear":
				// Only the string "1" counts as true; any other value, such as 0 or a boolean
				// true, gives false.
				QuestData.firstClear = (elem.Value.ToString() == "1") ? true : false;
				break;
			case "mission_first_comp":
				QuestData.missionManager.firstMissionClearFlag = (elem.Value.ToString() == "1") ? true : false;
				break;
			case "updated_chars":
				// A list-shaped value is skipped. Otherwise each entry's value is one character
				// object, which is added to updated_chars and, through its
				// insert_data_map_character, to CharacterInsertData.
				if (elem.Value as IList != null)
					break;
				foreach (System.Collections.DictionaryEntry item in (System.Collections.IDictionary)elem.Value)
				{
					ApiCharacterBaseData tmp_api_character_base_data = new ApiCharacterBaseData ();
					tmp_api_character_base_data.SetDataByApiResult((System.Collections.IDictionary)item.Value);
					result.updated_chars.Add(tmp_api_character_base_data);
					result.CharacterInsertData.Add(tmp_api_character_base_data.insert_data_map_character);
				}
				break;
			case "user":
				GameManager.playerStatus.SetDataByApiResult((System.Collections.IDictionary)elem.Value);
				break;
			case "updated_item":
				if (elem.Value as System.Collections.IDictionary == null)
					break;
				foreach (System.Collections.DictionaryEntry item in (System.Collections.IDictionary)elem.Value){
					if (null == item.Value)
						continue;
					switch (item.Key.ToString()){
					case "list":
						// The item list is ignored; only category_sum is kept, with each key as
						// the category and its value as the count string.
						break;
					case "category_sum":
						if (item.Value as System.Collections.IDictionary == null)
							break;
						foreach (System.Collections.DictionaryEntry listData in (System.Collections.IDictionary)item.Value){
							if (null == listData.Value)
								continue;
							ApiEndQuestResult.CategorySum category_sum = new ApiEndQuestResult.CategorySum();
							category_sum.object_category = listData.Key.ToString();
							category_sum.count = listData.Value.ToString();
							result.updated_item.category_sum.Add(category_sum);
						}
						break;
					}
				}
				break;
			case "frined_status":
				// frined_status is matched as spelled. Each key is a user ID whose object must
				// hold all four flags, because a missing flag is null and calling ToString on it
				// throws.
				if (elem.Value as IList != null)
					break;
				foreach (System.Collections.DictionaryEntry item in (System.Collections.IDictionary)elem.Value)
				{
					ApiEndQuestResult.FriendStatus friendStatus = new ApiEndQuestResult.FriendStatus();
					friendStatus.user_id = item.Key.ToString();
					friendStatus.is_friend = ((System.Collections.IDictionary)item.Value)["is_friend"].ToString();
					friendStatus.is_request  = ((System.Collections.IDictionary)item.Value)["is_request"].ToString();
					friendStatus.is_requested = ((System.Collections.IDictionary)item.Value)["is_requested"].ToString();
					friendStatus.can_request_cnt = ((System.Collections.IDictionary)item.Value)["can_request_cnt"].ToString();
					result.friend_status.Add(friendStatus);
				}
				break;
			}
		}
		// 結果
		apiResult = result;
	}
}
