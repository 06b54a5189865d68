/*
 * Requests one page of the player's gift list and parses it into ApiGetGifListResult. SetPostData
 * stores page and page_size in request_data, and Request adds SetUrl and SetResult to the
 * inherited events and waits on ApiRequest. SetResult fills a new result. Along the way it also
 * writes the item box count and the character count into GameManager.playerStatus.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ApiGetGiftList : ApiController {
	public ApiGetGifListResult		apiResult;

	// Result Callback
	public IEnumerator Request() {
		OnSetInformation	+= SetUrl;
		OnSetResult			+= SetResult;

		yield return StartCoroutine( ApiRequest() );
	}

	// SetUrl
	private void SetUrl() {
		api_type		= "gift/";
		api_name		= "getGiftList";
		request_url		= "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}

	// Post Data
	public void SetPostData(int _page, int _page_size) {
		Hashtable post = new Hashtable();
		// Page and size are stored as integers, not strings.
		post.Add("page", _page);
		post.Add("page_size", _page_size);
		request_data = ApiDataSerializer(post);
	}

	// SetResult
	private void SetResult() {
		ApiGetGifListResult		result			= new ApiGetGifListResult();

		// Keys are handled in enumeration order, so each playerStatus update happens when its key
		// is reached. An exception later in the loop stops parsing, and apiResult keeps its
		// previous value.
		foreach(DictionaryEntry item in ResultData)
		{
			if( item.Value == null ) continue;

			switch( item.Key.ToString() )
			{
				case "cnt":
					result.par_present	= int.Parse(item.Value.ToString());
				break;

				case "page":
					result.par_page		= int.Parse(item.Value.ToString());
				break;

				case "gift_list":
					// Each element must be a dictionary. Known keys are copied as strings and
					// unknown ones ignored, and every element is added even if no key matched.
					foreach (IDictionary gift_list in item.Value as IList) {
						ApiGetGifListResult.ApiGetGifListResultItem		data	= new ApiGetGifListResult.ApiGetGifListResultItem();

						foreach (DictionaryEntry val in gift_list) {
							if( val.Value == null ) continue;

							switch( val.Key.ToString() )
							{
								case "id":						data.id						= val.Value.ToString();		break;
								case "user_id_from":			data.id_userFrom			= val.Value.ToString();		break;
								case "gift_id":					data.id_gift				= val.Value.ToString();		break;
								case "name":					data.name_gift				= val.Value.ToString();		break;
								case "description":				data.text_gift				= val.Value.ToString();		break;
								case "object_category":			data.type_gift				= val.Value.ToString();		break;
								// Response keys and field names differ here: "limited_at" fills
								// time_limit and "object_category" fills type_gift.
								case "limited_at":				data.time_limit				= val.Value.ToString();		break;
								case "sum":						data.num_gift				= val.Value.ToString();		break;
								case "user_id":					data.user_id				= val.Value.ToString();		break;
								case "gift_type":				data.gift_type				= val.Value.ToString();		break;
								case "receive_flag":			data.receive_flag			= val.Value.ToString();		break;
								case "message":					data.message				= val.Value.ToString();		break;
								case "target_id":				data.target_id				= val.Value.ToString();		break;	
								case "char_lv":					data.char_lv				= val.Value.ToString();		break;
								case "hp_addition":				data.hp_addition			= val.Value.ToString();		break;
								case "atk_addition":			data.atk_addition			= val.Value.ToString();		break;
								case "skill_lv":				data.skill_lv				= val.Value.ToString();		break;
								case "crohn_flg":				data.crohn_flg				= val.Value.ToString();		break;					
								case "crohn_lv_limit_over":		data.crohn_lv_limit_over	= val.Value.ToString();		break;
								case "crohn_src_cnt":			data.crohn_src_cnt			= val.Value.ToString();		break;
								case "created_at":				data.created_at				= val.Value.ToString();		break;
								case "updated_at":				data.updated_at				= val.Value.ToString();		break;
							}
						}

						result.list_item.Add(data);
					}
				break;

				case "item_box_count":
					result.item_box_count	= item.Value.ToString();

					// The count is also pushed into the player status; int.Parse throws on
					// non-integer text.
					GameManager.playerStatus.AccessoryNum = int.Parse(result.item_box_count);
				break;

				case "char_cnt":
					result.character_cnt	= item.Value.ToString();

					// The character count is handled the same way and goes to CharacterNum.
					GameManager.playerStatus.CharacterNum = int.Parse(result.character_cnt);
				break;
			}
		}

		apiResult = result;
	}
}
