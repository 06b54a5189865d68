/*
 * Fetches a single crohn entry by id. SetPostData serializes the id, and Request registers SetUrl
 * and SetResult and waits on ApiRequest. SetResult fills the UICharacterData of an
 * ApiGetCrohnResult from the get_char block.
 */
using System.Collections;
using System.Collections.Generic;

public class ApiGetCrohn : ApiController
{
	public ApiGetCrohnResult		apiResult;



	public ApiGetCrohn()
	{

	}



	public IEnumerator	Request()
	{
		OnSetInformation += SetUrl;
		OnSetResult += SetResult;
		yield return StartCoroutine(ApiRequest ());
	}

	void	SetUrl()
	{
		api_type = "crohn/";
		api_name = "getCrohn";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}

	public void	SetPostData(string crohn_id)
	{
		Hashtable data = new Hashtable();
		data.Add("id", crohn_id);
		request_data = ApiDataSerializer<Hashtable>(data);
	}

	void	SetResult()
	{
		ApiGetCrohnResult result = new ApiGetCrohnResult();

		foreach (DictionaryEntry item in ResultData)
		{
			if (item.Value == null)
				continue;

			switch (item.Key.ToString())
			{
				case "get_char":
				Hashtable characterData = new Hashtable();
				foreach(DictionaryEntry charData in (IDictionary)item.Value)
				{
					if(charData.Value == null)
						continue;

					// Only keys that DBMap.MapKeyCharacterData maps to a non-empty string are
					// copied, with their values turned into strings. For example, with get_char
					// {lv: 5, memo: null}, memo is skipped for being null and lv is kept as "5" if
					// it maps.
					if(DBMap.MapKeyCharacterData(charData.Key.ToString()) != string.Empty)
					{
						characterData.Add(charData.Key.ToString(), charData.Value.ToString());
					}
				}
				result.character.SetData (characterData);
				break;
			}
		}

		this.apiResult = result;
	}
}

public class ApiGetCrohnResult
{
	public UICharacterData	character;
	public ApiGetCrohnResult()
	{
		this.character = new UICharacterData();
	}
}
