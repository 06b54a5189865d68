/*
 * Requests the characters offered by one gacha and groups them by rarity. SetPostData serializes
 * the gacha id into request_data, and Request adds SetUrl and SetResult to the inherited
 * OnSetInformation and OnSetResult events, then waits on the ApiRequest coroutine. SetResult walks
 * ResultData, hands each rarity dictionary to GetGachaCharacterData, and publishes a fresh
 * ApiGetGachaCharListResult in apiResult.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ApiGetGachaCharList : ApiController
{
	public ApiGetGachaCharListResult apiResult;

	// Result Callback
	public IEnumerator Request() {
		OnSetInformation	+= SetUrl;
		OnSetResult			+= SetResult;

		yield return StartCoroutine( ApiRequest() );
	}

	// SetUrl
	private void SetUrl() {
		api_type		= "gacha/";
		api_name		= "getGachaCharList";
		request_url		= "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}

	// Post Data
	public void SetPostData(int _gacha_id) {
		Hashtable post = new Hashtable();
		// The id is sent as text, so 12 goes out as "12".
		post.Add("gachaId", _gacha_id.ToString());
		request_data = ApiDataSerializer(post);
	}

	// SetResult
	private void SetResult()
	{
		ApiGetGachaCharListResult		result				= new ApiGetGachaCharListResult();

		foreach(DictionaryEntry item in ResultData)
		{
			if( item.Value == null ) continue;
			// Only the "list" key is read; any other top-level key is ignored.
			switch( item.Key.ToString() )
			{
				case "list":
					foreach (DictionaryEntry list in item.Value as IDictionary) {
						if( list.Value == null ) continue;
						// Keys "1" to "5" pick the target list and any other key is dropped. A
						// rarity missing from the response keeps the empty list from the result's
						// constructor.
						switch( list.Key.ToString() )
						{
							case "1":
								result.list.rarity_1 = this.GetGachaCharacterData(list.Value as IDictionary);
								break;

							case "2":
								result.list.rarity_2 = this.GetGachaCharacterData(list.Value as IDictionary);
								break;

							case "3":
								result.list.rarity_3 = this.GetGachaCharacterData(list.Value as IDictionary);
								break;

							case "4":
								result.list.rarity_4 = this.GetGachaCharacterData(list.Value as IDictionary);
								break;

							case "5":
								result.list.rarity_5 = this.GetGachaCharacterData(list.Value as IDictionary);
								break;
						}
					}
				break;
			}
		}

		// apiResult is replaced only after parsing finishes, so an exception above leaves the
		// previous value in place.
		apiResult = result;
	}

	private List<ApiGetGachaCharListResult.CharacterData> GetGachaCharacterData(IDictionary _entry)
	{
		List<ApiGetGachaCharListResult.CharacterData>		result			= new List<ApiGetGachaCharListResult.CharacterData>();

		// Set
		foreach (DictionaryEntry entry in _entry) {
			if( entry.Value == null ) continue;

			ApiGetGachaCharListResult.CharacterData		char_data	= new ApiGetGachaCharListResult.CharacterData();
			char_data.character_id		= entry.Key.ToString();
			char_data.character_name	= entry.Value.ToString();
			result.Add(char_data);
		}

		return result;
	}
}
