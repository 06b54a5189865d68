/*
 * Fetches the player's inventory from item/getUserItem and flattens it into rows in the static
 * ItemList, while collecting distinct ingredient and accessory ids and the per-category totals.
 * The list section is keyed by item type. Type "2" counts are split into stacks of at most 99,
 * type "4" gets one row per unit with count 1, and other types keep the server's count. The
 * accessory box limit and the character limit also update GameManager.playerStatus. The static
 * lists are cleared at the start of each SetResult, so they hold only the latest response.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class ApiGetUserItem : ApiController {
	public ApiGetUserItemResult apiResult;

	/// <summary>
	/// ItemList is static and shared by all instances. Each row has player_id, item_type, item_id
	/// and item_count.
	/// </summary>
	public static List<Hashtable> ItemList = new List<Hashtable>();
	public static List<string> AccessoryIdList = new List<string>();
	public static List<string> IngredientIdList = new List<string>();

	public IEnumerator Request()
	{
		OnSetInformation += SetUrl;
		OnSetResult += SetResult;
		yield return StartCoroutine(ApiRequest());
	}
	
	private void SetUrl()
	{
		this.api_type = "item/";
		this.api_name = "getUserItem";
		this.request_url = "http://" + SystemSettingManager.api_setting.url + this.api_type + this.api_name;
	}
	
	public void SetPostData(string _object_category)
	{
		Hashtable _request_data = new Hashtable();
		_request_data.Add("object_category", _object_category);
		
		request_data = ApiDataSerializer< Hashtable >(_request_data);
	}
	
	void SetResult()
	{
		ApiGetUserItemResult api_result_data = new ApiGetUserItemResult();
		
		ItemList.Clear();
		AccessoryIdList.Clear();
		IngredientIdList.Clear();
		
		foreach(DictionaryEntry root_record in (IDictionary)ResultData)
		{
			// 空データ確認.
			if(null == root_record.Value)
				continue;

			switch( root_record.Key.ToString() )
			{
			// 所持情報.
				case "list":
					foreach(DictionaryEntry result_record in (IDictionary)root_record.Value)
					{
						if(null == result_record.Value)
							continue;
						
						switch(result_record.Key.ToString())
						{
							// 材料.
						case "2":
							// This is the largest count a single ingredient row may hold.
							Int32 ingredient_max = 99;
							
							foreach (DictionaryEntry _value in (IDictionary)result_record.Value)
							{					
								if ( ! IngredientIdList.Contains (_value.Key.ToString()))
								{
									IngredientIdList.Add (_value.Key.ToString());
								}
								
								// A count of 250 yields rows of 99, 99 and 52. A count of 0 still
								// yields one row with 0.
								Int32 now_item_count = Int32.Parse(_value.Value.ToString());
								Boolean loop = true;
								while(loop)
								{
									Int32 item_count = 0;
									
									if (now_item_count > ingredient_max)
									{
										item_count = ingredient_max;
										now_item_count = now_item_count - ingredient_max;
									}
									else 
									{
										item_count = now_item_count;
										
										loop = false;
									}
									
									Hashtable _ingredient = new Hashtable();
									_ingredient.Add("player_id", 		GameManager.playerStatus.ID);
									_ingredient.Add("item_type", 	result_record.Key.ToString());
									_ingredient.Add("item_id", 		_value.Key.ToString());
									_ingredient.Add("item_count",		item_count.ToString());
									
									ItemList.Add(_ingredient);
								}
							}
							break;
							// アクセサリ.
						case "4":
							foreach (DictionaryEntry _value in (IDictionary)result_record.Value)
							{					
								if ( ! AccessoryIdList.Contains (_value.Key.ToString()))
								{
									AccessoryIdList.Add (_value.Key.ToString());
								}
								
								// The count is parsed on every iteration. A count of 3 adds three
								// rows, each with item_count 1, stored as an integer unlike the
								// string counts elsewhere.
								for (var i = 0; i < Int32.Parse(_value.Value.ToString()); i++) 
								{								
									Hashtable _weapon = new Hashtable();
									_weapon.Add("player_id", 		GameManager.playerStatus.ID);
									_weapon.Add("item_type", 	result_record.Key.ToString());
									_weapon.Add("item_id", 		_value.Key.ToString());
									_weapon.Add("item_count",		1);
									ItemList.Add(_weapon);
								}
							}
							break;
							default:
							// Values of other types that are not dictionaries are skipped.
							if(null != result_record.Value as IDictionary)
							{
								foreach(DictionaryEntry _value in (IDictionary)result_record.Value)
								{					
									Hashtable _item = new Hashtable();
									_item.Add("player_id", 		GameManager.playerStatus.ID);
									_item.Add("item_type",	result_record.Key.ToString());
									_item.Add("item_id", 		_value.Key.ToString());
									_item.Add("item_count",		_value.Value.ToString());
									ItemList.Add(_item);
								}
							}
							break;
						}
					}
					break;
			// カテゴリ情報.
				case "category_sum":
					foreach(DictionaryEntry result_record in (IDictionary)root_record.Value)
					{
						if(null == result_record.Value)
							continue;

						ApiGetUserItemResult.CategorySum categorysum = new ApiGetUserItemResult.CategorySum();
						
						// Each entry's key is the category and its value is the total; both are
						// kept as strings.
						categorysum.category_type = result_record.Key.ToString();
						categorysum.num = result_record.Value.ToString();

						api_result_data.category_sum.Add( categorysum );
					}
					break;

				case "item_box_count":
					api_result_data.item_box_count = root_record.Value.ToString();
					// Int32.Parse throws if the value is not an integer.
					GameManager.playerStatus.AccessoryNum = Int32.Parse (api_result_data.item_box_count);
					break;

				case "char_cnt":
					api_result_data.char_cnt = root_record.Value.ToString();
					GameManager.playerStatus.CharacterNum = Int32.Parse (api_result_data.char_cnt);
					break;

			}
		}
		
		apiResult = api_result_data;
	}

	private void InsertDB()
	{
	}
}

public class ApiGetUserItemResult
{
	public string item_box_count;	// アクセサリBOX上限.
	public string char_cnt; // キャラ上限.
	public List<CategorySum> category_sum;
	
	public ApiGetUserItemResult()
	{
		category_sum = new List<CategorySum>();
	}
		
	public class CategorySum
	{
		public string category_type;	// カテゴリー.
		public string num;				// 数.
	}
}
