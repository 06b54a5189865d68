/*
 * Holds the parsed gift-claim response with counts kept as strings. UpdatedItemBaseData is used
 * for both per-item entries and per-category totals.
 */
using System.Collections.Generic;

public class ApiReceiveGiftResult
{
	public List<string> received_ids;
	public UpdatedItem updated_item;
	
	// コアチップと記憶の住人の数
	public string item_box_count;
	public string char_cnt;
	
	public ApiReceiveGiftResult()
	{
		this.received_ids = new List<string>();
		this.updated_item = new UpdatedItem();
	}
	
	public class UpdatedItem
	{
		public List<UpdatedItemBaseData> list = new List<UpdatedItemBaseData>();
		public List<UpdatedItemBaseData> category_sum = new List<UpdatedItemBaseData>();
	}
	
	public class UpdatedItemBaseData
	{
		public string object_category;
		public string id;
		public string count;
	}
}
