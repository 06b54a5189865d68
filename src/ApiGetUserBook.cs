/*
 * Fetches book entries from book/getUserBook for one object category and parses each entry into a
 * Book with four string fields. SetPostData records the category, which defaults to 5, and
 * serializes it as object_category. SetResult fills apiResult. TransactionPlayerBookInsertDB reads
 * that apiResult and, only when the sent category was 5, replaces the t_player_book table through
 * InsertDB, so SetResult must have run first.
 */
using System.Collections;
using System.Collections.Generic;

public class ApiGetUserBook : ApiController {
	public ApiGetUserBookResult apiResult;
	
	public IEnumerator Request()
	{
		OnSetInformation += SetUrl;
		OnSetResult += SetResult;
		yield return StartCoroutine(ApiRequest());
	}

	private void SetUrl()
	{
		this.api_type = "book/";
		this.api_name = "getUserBook";
		this.request_url = "http://" + SystemSettingManager.api_setting.url + this.api_type + this.api_name;
	}
	
	/// <summary>
	/// This holds the category last passed to SetPostData, so the DB step can check which category
	/// the response belongs to.
	/// </summary>
	private int send_object_category;
	public void SetPostData(int _object_category = 5)
	{
		send_object_category = _object_category;
		
		Hashtable _request_data = new Hashtable();
		_request_data.Add("object_category", _object_category);
		
		request_data = ApiDataSerializer< Hashtable >(_request_data);
	}
	
	void SetResult()
	{
		ApiGetUserBookResult api_result_data = new ApiGetUserBookResult();
		
		foreach(DictionaryEntry root_record in (IDictionary)ResultData)
		{
			// 空データ確認.
			if(null == root_record.Value)
				continue;
			
			switch( root_record.Key.ToString() )
			{
				case "book":	// 図鑑情報.
				{
					// book is iterated as a dictionary. Its keys are ignored, and only four fields
					// are read from each value.
					foreach(DictionaryEntry result_record in (IDictionary)root_record.Value)
					{
						ApiGetUserBookResult.Book _book = new ApiGetUserBookResult.Book();
						
						// All four fields must be present and non-null, or ToString throws
						// NullReferenceException.
						_book.object_category = ((IDictionary)result_record.Value)["object_category"].ToString();
						_book.object_id = ((IDictionary)result_record.Value)["object_id"].ToString();
						_book.get_flg = ((IDictionary)result_record.Value)["get_flg"].ToString();
						_book.date = ((IDictionary)result_record.Value)["date"].ToString();

						api_result_data.book.Add(_book);
					}
					break;
				}
			}
		}
		
		apiResult = api_result_data;
	}

	void TransactionPlayerBookInsertDB(){
		
		if ( send_object_category == 5 )
		{

			List<Hashtable> player_character_data_list = 
					new List<Hashtable>(); 
			
			foreach (var book in apiResult.book)
			{
				Hashtable h = new Hashtable();
				
				if(book == null)
				{
					continue;
				}
				
				// Each book's fields are copied under player_book_ column names to form one row.
				h.Add("player_book_object_category", 
						book.object_category.ToString());
				h.Add("player_book_object_id", 
						book.object_id.ToString());
				h.Add("player_book_get_flg", 
						book.get_flg.ToString());
				h.Add("player_book_date", 
						book.date.ToString());
				
				player_character_data_list.Add(h);
			}
			
			if ( player_character_data_list == null )
			{
				return;
			}
			
			InsertDB("t_player_book",player_character_data_list);
		}
	}
	
	void InsertDB( string _table_name, List<Hashtable> _record_list ){
		
		DBManager _dbManager = DBTransfer.dbManager;
		// The table is cleared before the insert, so stored rows mirror the latest response
		// instead of accumulating.
		_dbManager.ClearTable(_table_name);
		_dbManager.Insert(_table_name,_record_list);
	}
}

public class ApiGetUserBookResult
{
	public List<Book> book;
	
	public ApiGetUserBookResult()
	{
		book = new List<Book>();
	}
	
	public class Book
	{
		public string	object_category; // object_category.
		public string	object_id; // object_id.
		public string	get_flg; // get_flg.
		public string	date; // date.
	}
}
