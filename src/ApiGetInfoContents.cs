/*
 * Fetches information banner rows for one page type and appends them to apiResultList. SetPostData
 * sends the type as a one-element "pageIds" list, and Request forwards error_response_type to
 * ApiRequest. SetResult flattens every list under "info" into Result objects through
 * Result.SetData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ApiGetInfoContents : ApiController
{
	/// <summary>
	/// This list is never cleared here, so repeated requests on the same component append to the
	/// earlier results.
	/// </summary>
	public List<Result> apiResultList = new List<Result>();

	#region APIResult
	// インフォメーションデータ
	public class Result
	{
		/// <summary>リスト番号</summary>
		public int listId;

		/// <summary>ページID</summary>
		public string information_contents_type;

		/// <summary>バナーリンク種別</summary>
		public string banner_link_type;

		/// <summary>バナー説明文</summary>
		public string banner_description;

		/// <summary>表示出力文</summary>
		public string banner_view_condition;

		/// <summary>バナー画像</summary>
		public string banner_image_path;

		/// <summary>リンク先URL/hCode</summary>
		public string banner_link;

		/// <summary>バナー表示順</summary>
		public int banner_display_order;

		/// <summary>お知らせ表示開始日時</summary>
		public System.DateTime start_at;

		/// <summary>お知らせ表示終了日時</summary>
		public System.DateTime end_at;

		/// <summary>
		/// Every key is required: a missing one yields null and its ToString throws. sort_order
		/// must parse as an integer, and start_at and end_at must parse as dates, using the current
		/// culture.
		/// </summary>
		public void SetData(IDictionary _data)
		{
			// Response keys map to differently named fields, for example "page_id" to
			// information_contents_type and "content" to banner_image_path.
			information_contents_type	= _data["page_id"].ToString();
			banner_link_type			= _data["type"].ToString();
			banner_description			= _data["title"].ToString();
			banner_view_condition		= _data["view_condition"].ToString();
			banner_image_path			= _data["content"].ToString();
			banner_link					= _data["link"].ToString();
			banner_display_order		= int.Parse(_data["sort_order"].ToString());
			start_at					= System.DateTime.Parse(_data["start_at"].ToString());
			end_at						= System.DateTime.Parse(_data["end_at"].ToString());
		}
	}
	#endregion

	// Result Callback
	public IEnumerator Request(int error_response_type = 0) {
		OnSetInformation	+= SetUrl;
		OnSetResult			+= SetResult;

		yield return StartCoroutine( ApiRequest(error_response_type) );
	}

	// SetUrl
	private void SetUrl()
	{
		api_type		= "other/";
		api_name		= "getInfoContnts";
		request_url		= "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}

	// Post Data
	public void SetPostData(int type)
	{
		List<int> typeList = new List<int>();
		typeList.Add(type);

		Hashtable post = new Hashtable();
		post.Add("pageIds", typeList);
		request_data = ApiDataSerializer(post);
	}

	// SetResult
	private void SetResult()
	{
		if (ApiResponseStatus != 0)
		{
			return;
		}

		foreach (DictionaryEntry item in ResultData["info"] as IDictionary)
		{
			if (item.Value == null)
				continue;

			// Each value under "info" is a list of row dictionaries, and rows keep their response
			// order within each list.
			foreach (IDictionary data in item.Value as IList)
			{
				Result temp = new Result();
				temp.SetData(data);
				apiResultList.Add(temp);
			}
		}
	}
}
