/*
 * Requests the target user list for one character from the crohn/getTargetUserList endpoint and
 * turns the response into an ApiGetTargetUserListResult. SetPostData puts the given user_char_id
 * into request_data. Request attaches SetUrl and SetResult to the hooks inherited from
 * ApiController, then waits on the ApiRequest coroutine. SetResult walks the friend_list array and
 * builds one item per entry, holding the user fields and three UICharacterData objects whose keys
 * are mapped through DBMap. apiResult is assigned only after the whole response has been walked.
 */
using System.Collections;
using System.Collections.Generic;

public class ApiGetTargetUserList : ApiController {
	public ApiGetTargetUserListResult apiResult;
	
	/// <summary>
	/// The handlers are attached before ApiRequest starts, so the URL builder and the result parser
	/// are in place for this request.
	/// </summary>
	public IEnumerator Request()
	{
		OnSetInformation += SetUrl;
		OnSetResult += SetResult;
		yield return StartCoroutine(ApiRequest());
	}

	private void SetUrl()
	{
		this.api_type = "crohn/";
		this.api_name = "getTargetUserList";
		// The URL uses plain http and joins the configured host setting, the category path and the
		// endpoint name, for example host + "crohn/" + "getTargetUserList".
		this.request_url = "http://" + SystemSettingManager.api_setting.url + this.api_type + this.api_name;
	}
	
	public void SetPostData(string user_char_id)
	{
		Hashtable _request_data = new Hashtable();
		_request_data.Add("user_char_id", user_char_id);
		
		request_data = ApiDataSerializer< Hashtable >(_request_data);
	}
	
	void SetResult()
	{
		ApiGetTargetUserListResult api_result_data = new ApiGetTargetUserListResult();
		
		// ResultData is cast to a dictionary. Top-level keys other than friend_list are ignored,
		// and entries with null values are skipped.
		foreach(DictionaryEntry root_record in (IDictionary)ResultData)
		{
			// 空データ確認.
			if(null == root_record.Value)
				continue;
			
			switch( root_record.Key.ToString() )
			{
				case "friend_list":	// 結果データ.
					
					// Each friend_list element is cast to IDictionary, so an element that is not a
					// dictionary throws InvalidCastException instead of being skipped.
					foreach(IDictionary result_record in (IList)root_record.Value)
					{
						ApiGetTargetUserListResult.ApiGetTargetUserListResultItem _item = new ApiGetTargetUserListResult.ApiGetTargetUserListResultItem();
						
						// A cell key not listed below leaves the matching item field unset, so
						// that field stays null.
						foreach(DictionaryEntry cell in result_record)
						{
							// 空データ確認.
							if(null == cell.Value)
								continue;
							
							switch(cell.Key.ToString())
							{
								case "user_id":
									_item.user_id = cell.Value.ToString();
									break;
								case "name":
									_item.user_name = cell.Value.ToString();
									break;
								case "lv":
									_item.user_level = cell.Value.ToString();
									break;
								case "last_login":
									_item.user_login = cell.Value.ToString();
									break;
								
								case "leaderChar":
									_item.leader_info = new UICharacterData();
									
									// The cell's entries are copied into a new Hashtable, so
									// MapKeyCharacterDataAll always receives a Hashtable, whatever
									// dictionary type the parser produced.
									Hashtable tmp_char_info = new Hashtable();
									foreach(DictionaryEntry _char_data in (IDictionary)cell.Value) {
										
										tmp_char_info.Add(_char_data.Key, _char_data.Value);
									}
									
									_item.leader_info.SetData(DBMap.MapKeyCharacterDataAll(tmp_char_info));
									
									break;
								
								case "user_crohn_char":
									_item.material_info = new UICharacterData();
									
									Hashtable tmp_char_info2 = new Hashtable();
									foreach(DictionaryEntry _char_data in (IDictionary)cell.Value) {
										
										tmp_char_info2.Add(_char_data.Key, _char_data.Value);
									}
									
									_item.material_info.SetData(DBMap.MapKeyCharacterDataAll(tmp_char_info2));
									break;
								
								case "after_crohn_char":
									_item.result_info = new UICharacterData();
									
									Hashtable tmp_char_info3 = new Hashtable();
									foreach(DictionaryEntry _char_data in (IDictionary)cell.Value) {
										
										tmp_char_info3.Add(_char_data.Key, _char_data.Value);
									}
									
									_item.result_info.SetData(DBMap.MapKeyCharacterDataAll(tmp_char_info3));
									
									// The post-crohn character is shown as a fresh copy: level and
									// skill level are reset to "1", and HP and ATK are set to
									// their maximums. SetData must therefore have filled Character
									// before these lines run.
									_item.result_info.Character.CharacterLV = "1";
									_item.result_info.Character.CharacterHP = _item.result_info.Character.CharacterMaxHP;
									_item.result_info.Character.CharacterATK = _item.result_info.Character.CharacterMaxATK;
									_item.result_info.Character.CharacterSkillLv = "1";
									
									break;
							}
						}
						
						// The item is added even when none of its cells matched a known key.
						api_result_data.characters.Add(_item);
					}
					
					break;
			}
		}
		
		apiResult = api_result_data;
	}
}

/// <summary>
/// characters starts as an empty list, so a response without friend_list gives an empty list rather
/// than null.
/// </summary>
public class ApiGetTargetUserListResult
{
	public List<ApiGetTargetUserListResultItem> characters;
	
	
	public ApiGetTargetUserListResult()
	{
		characters = new List<ApiGetTargetUserListResultItem>();
	}
	
	
	public class ApiGetTargetUserListResultItem
	{
		public string	user_id;
		public string	user_name;
		public string	user_level;
		public string	user_login;
		
		public UICharacterData	leader_info;
		public UICharacterData	material_info;
		public UICharacterData	result_info;
	}
}
