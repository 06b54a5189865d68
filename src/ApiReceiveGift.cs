/*
 * Claims gifts by id and applies the response to the player status and to the accessory and
 * character counts. It also collects a flattened list of updated items into an
 * ApiReceiveGiftResult. SetPostData stores the ids in request_data ahead of Request. SetResult
 * assigns apiResult only after every key has been read.
 */
using System.Collections;
using System.Collections.Generic;

public class ApiReceiveGift : ApiController
{
	public ApiReceiveGiftResult apiResult;
	
	public ApiReceiveGift(){}
	
	public IEnumerator Request()
	{
		this.OnSetInformation += this.SetUrl;
		this.OnSetResult += this.SetResult;
		yield return base.StartCoroutine(this.ApiRequest(0));
	}
	
	private void SetUrl()
	{
		this.api_type = "gift/";
		this.api_name = "receiveGift";
		this.request_url = "http://" + SystemSettingManager.api_setting.url + this.api_type + this.api_name;
	}
	
	public void SetPostData(List<string> _received_gift_id_list)
	{
		var hashData = new Hashtable();
		hashData.Add("ids",_received_gift_id_list);
		
		this.request_data =  this.ApiDataSerializer<Hashtable>(hashData);
	}
	
	private void SetResult()
	{
		var result = new ApiReceiveGiftResult();
		
		foreach(DictionaryEntry _record in (IDictionary)this.ResultData)
		{
			if(_record.Value == null)
				continue;
				
			switch(_record.Key.ToString())
			{
				// claer_achievement_data and updated_chars are accepted but not read.
				case "claer_achievement_data":
					break;
				case "received_ids":
					// Each id must be a string; any other element type throws
					// InvalidCastException.
					foreach(string _list in (IList)_record.Value)
					{
						result.received_ids.Add(_list);
					}
					break;
				case "updated_chars":
					break;
				case "user":
					GameManager.playerStatus.SetDataByApiResult((IDictionary)_record.Value);
					break;
				case "updated_item":
					var updated_item = _record.Value as IDictionary;
					if(null == updated_item)
						break;
					
					foreach(DictionaryEntry updated_item_data in (IDictionary)_record.Value)
					{
						if(updated_item_data.Value == null)
							continue;
						switch(updated_item_data.Key.ToString())
						{
							case "list":
								var updated_item_list = updated_item_data.Value as IList;
								// A list-shaped value is skipped; only a dictionary mapping each
								// category to id-count pairs is expanded.
								if(null != updated_item_list)
									break;
								// Example: {"2": {"105": 3}} yields one entry with object_category
								// "2", id "105" and count "3".
								foreach(DictionaryEntry object_category_record in (IDictionary)updated_item_data.Value)
								{
									foreach(DictionaryEntry updated_item_record in (IDictionary)object_category_record.Value)
									{
										ApiReceiveGiftResult.UpdatedItemBaseData updatedItemBaseData = new ApiReceiveGiftResult.UpdatedItemBaseData();
										updatedItemBaseData.object_category = object_category_record.Key.ToString();
										updatedItemBaseData.id = updated_item_record.Key.ToString();
										updatedItemBaseData.count = updated_item_record.Value.ToString();
										result.updated_item.list.Add(updatedItemBaseData);
									}
								}
								break;
							case "category_sum":
								if(null == updated_item_data.Value as IDictionary)
									break;
								// Category totals have no id, so id stays null in these entries.
								foreach(DictionaryEntry category_sum in (IDictionary)updated_item_data.Value)
								{
									ApiReceiveGiftResult.UpdatedItemBaseData updatedItemBaseData = new ApiReceiveGiftResult.UpdatedItemBaseData();
									updatedItemBaseData.object_category = category_sum.Key.ToString();
									updatedItemBaseData.count = category_sum.Value.ToString();
									result.updated_item.category_sum.Add(updatedItemBaseData);
								}
								break;
						}
					}
					break;
				case "item_box_count":
					result.item_box_count = _record.Value.ToString();
					// int.Parse throws when the count is not an integer string; the string is
					// already stored in result by then.
					GameManager.playerStatus.AccessoryNum = int.Parse(result.item_box_count);
					break;
				case "char_cnt":
					result.char_cnt = _record.Value.ToString();
					GameManager.playerStatus.CharacterNum = int.Parse(result.char_cnt);
					break;
			}
		}
		this.apiResult = result;	
		return;
	}
	
	public class ReceiveGift
	{
		public List<string> ItemList = new List<string>();
	
	}
}
