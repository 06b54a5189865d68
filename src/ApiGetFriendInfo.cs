/*
 * Loads the friend screen data in one call. SetPostData sends paging for the request and requested
 * lists, and Request registers SetUrl and SetResult with the base controller and waits on
 * ApiRequest. SetResult sorts the response into an ApiGetFriendInfoResult held in apiResult. The
 * three profile lists share one parser that builds a UIProfileData per element, then files it by
 * the list key it came from. Counts and page numbers are kept as strings.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ApiGetFriendInfo : ApiController
{
	public ApiGetFriendInfoResult		apiResult;



	public ApiGetFriendInfo() {

	}



	public IEnumerator	Request() {
		OnSetInformation += SetUrl;
		OnSetResult += SetResult;
		yield return StartCoroutine(ApiRequest ());
	}

	void	SetUrl() {
		api_type = "friend/";
		api_name = "getFriendInfo";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}

	/// <summary>
	/// All four paging values are passed through as strings. The request_* pair lines up with
	/// request_list in the response, and requested_* with requested_list.
	/// </summary>
	public void	SetPostData(string _request_page, string _request_page_size,
		string _requested_page, string _requested_page_size) {
		Hashtable data = new Hashtable();
		data.Add("request_page", _request_page);
		data.Add("request_page_size", _request_page_size);
		data.Add("requested_page", _requested_page);
		data.Add("requested_page_size", _requested_page_size);
		request_data = ApiDataSerializer<Hashtable>(data);
	}

	void SetResult() {
		// The raw response is written to the Unity log before parsing.
		Debug.Log(response_data);
		ApiGetFriendInfoResult result = new ApiGetFriendInfoResult();

		foreach(DictionaryEntry item in ResultData) {
			if(item.Value == null)
				continue;

			switch(item.Key.ToString()) {
			// Matching my_wish_list here consumes the key without reading its value, as do
			// wish_list_target and friend_gift_list below.
			case "my_wish_list":
				break;
			case "requested_list":
			case "request_list":
			case "friend_list":
				// Each list element is a dictionary with user, friend, today_gift and wish_list
				// parts. Null parts are skipped, so a profile can come back with only some fields
				// set.
				foreach(IDictionary itemInfo in (IList)item.Value) {
					UIProfileData profileData = new UIProfileData();

					foreach(DictionaryEntry itemData in itemInfo) {
						if(itemData.Value == null)
							continue;

						switch(itemData.Key.ToString()) {
						case "user":
							foreach(DictionaryEntry data in (IDictionary)itemData.Value)
							{
								if(data.Value == null)
									continue;

								switch(data.Key.ToString()) {
								case "user_id":
									profileData.user_id = data.Value.ToString();
									break;
								case "name":
									profileData.user_name = data.Value.ToString();
									break;
								// The user's lv value is stored as user_rank, and total_hp and
								// total_atk become the hp and attack sums.
								case "lv":
									profileData.user_rank = data.Value.ToString();
									break;
								case "comment":
									profileData.user_comment = data.Value.ToString();
									break;
								case "last_login":
									profileData.last_login = data.Value.ToString();
									break;
								case "max_friend":
									profileData.friend_max = data.Value.ToString();
									break;
								case "friend_count":
									profileData.friend_num = data.Value.ToString();
									break;
								case "total_hp":
									profileData.user_hp_sum = data.Value.ToString();
									break;
								case "total_atk":
									profileData.user_atk_sum = data.Value.ToString();
									break;
								case "leaderChar":

									// leaderChar is parsed only when it is a dictionary, so any
									// other shape leaves the leader data unset.
									if (data.Value is IDictionary )
									{
										profileData.SetLeaderCharacterDataByApiResult((IDictionary)data.Value);
									}
									break;

								case "crohn":
									foreach (DictionaryEntry crohnitem in (IDictionary)data.Value)
									{
										if (crohnitem.Value == null)
											continue;


										// Only list values under crohn are walked. Entries under
										// from go to crohn.from and entries under to go to
										// crohn.to, each element parsed by its own CrohnBaseData.
										if(!(crohnitem.Value is IList))
										{
											continue;
										}

										switch(crohnitem.Key.ToString())
										{
										case "from":
											foreach (IDictionary crohnInfo in (IList)crohnitem.Value)
											{
												UIProfileData.CrohnBaseData crohn = new UIProfileData.CrohnBaseData();
												crohn.SetCrohnDataByApiResult(crohnInfo);
												profileData.crohn.from.Add(crohn);
											}
											break;
										case "to":
											foreach (IDictionary crohnInfo in (IList)crohnitem.Value)
											{
												UIProfileData.CrohnBaseData crohn = new UIProfileData.CrohnBaseData();
												crohn.SetCrohnDataByApiResult(crohnInfo);
												profileData.crohn.to.Add(crohn);
											}
											break;
										}
									}
									break;
								}
							}
							break;

						case "friend":
							// The friend block must hold all four keys because they are indexed
							// directly. lock_flg and created_at stay strings.
							profileData.friend.user_id = ((IDictionary)itemData.Value)["user_id"].ToString();
							profileData.friend.user_id_friend = ((IDictionary)itemData.Value)["user_id_friend"].ToString();
							profileData.friend.lock_flg = ((IDictionary)itemData.Value)["lock_flg"].ToString();
							profileData.friend.created_at = ((IDictionary)itemData.Value)["created_at"].ToString();
							break;

						case "today_gift":
							profileData.today_gift = itemData.Value.ToString();
							break;

						case "wish_list":
							break;
						}
					}

					// Filing happens after the element is parsed. friend_list goes to friends and
					// request_list to request; the only other key that reaches here,
					// requested_list, goes to requested.
					if (item.Key.ToString() == "friend_list")
					{
						result.friends.Add(profileData);
					}
					else if (item.Key.ToString() == "request_list")
					{
						result.request.Add(profileData);
					}
					else
					{
						result.requested.Add(profileData);
					}
				}
				break;

			//----リスト数
			case "request_list_cnt":
				// Counts and page numbers are stored unparsed, so callers must convert them; for
				// example, a request_list_cnt of 25 is kept as "25".
				result.request_list_cnt  = item.Value.ToString();
				break;

			//----リストページ数
			case "request_list_page":
				result.request_list_page  = item.Value.ToString();
				break;

			//----リクエストされたリスト数
			case "requested_list_cnt":
				result.requested_list_cnt   = item.Value.ToString();
				break;

			//----リクエストされたリストページ数
			case "requested_list_page":
				result.requested_list_page  = item.Value.ToString();
				break;

			case "wish_list_target":
				break;

			//----プレゼントリストページ数
			case "friend_gift_page":
				result.friend_gift_page = item.Value.ToString();
				break;

			//----プレゼントリスト数
			case "friend_gift_cnt":
				result.friend_gift_cnt = item.Value.ToString();
				break;

			case "friend_gift_list":
				break;

			}
		}

		this.apiResult = result;
	}
}

public class ApiGetFriendInfoResult
{
	public List<UIProfileData> friends;
	public string request_list_cnt;
	public string request_list_page;
	public List<UIProfileData> request;
	public string requested_list_cnt;
	public string requested_list_page;
	public List<UIProfileData> requested;
	public string friend_gift_page;
	public string friend_gift_cnt;

	/// <summary>
	/// The three lists are created here, so each stays empty, not null, when its key is missing or
	/// null in the response.
	/// </summary>
	public ApiGetFriendInfoResult() {
		this.friends = new List<UIProfileData>();
		this.request = new List<UIProfileData>();
		this.requested = new List<UIProfileData>();
	}
}
