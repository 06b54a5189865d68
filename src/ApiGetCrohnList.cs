/*
 * Lists the crohn entries for one user character. SetPostData sends user_char_id, and Request
 * registers SetUrl and SetResult with the base controller and waits on ApiRequest. SetResult
 * flattens each list element into a CrohnInfo kept in apiResult.list.
 */
using System.Collections;
using System.Collections.Generic;

public class ApiGetCrohnList : ApiController
{
	public ApiGetCrohnListResult		apiResult;



	public ApiGetCrohnList()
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
		api_name = "getCrohnList";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}

	public void	SetPostData(string _user_char_id)
	{
		Hashtable data = new Hashtable();
		data.Add("user_char_id", _user_char_id);
		request_data = ApiDataSerializer<Hashtable>(data);
	}

	void	SetResult()
	{
		ApiGetCrohnListResult result = new ApiGetCrohnListResult();

		foreach (DictionaryEntry item in ResultData)
		{
			if (item.Value == null)
				continue;

			switch (item.Key.ToString())
			{
			case "list":
				foreach (IDictionary itemInfo in (IList)item.Value)
				{
					ApiGetCrohnListResult.CrohnInfo crohn = new ApiGetCrohnListResult.CrohnInfo();
					
					// Each element is expected to carry an id plus nested user and char
					// dictionaries. Their fields are pulled up into one flat record, so
					// user.user_id becomes user_id and char.name becomes char_name.
					crohn.crohn_id			= itemInfo["id"].ToString();
					crohn.user_id	= ((IDictionary)itemInfo["user"])["user_id"].ToString();
					crohn.user_name	= ((IDictionary)itemInfo["user"])["user_name"].ToString();
					crohn.char_id	= ((IDictionary)itemInfo["char"])["char_id"].ToString();
					crohn.char_name	= ((IDictionary)itemInfo["char"])["name"].ToString();
					crohn.char_rarity	= ((IDictionary)itemInfo["char"])["rarity"].ToString();
					crohn.char_lv	= ((IDictionary)itemInfo["char"])["lv"].ToString();
					crohn.max_skill_lv	= ((IDictionary)itemInfo["char"])["max_skill_lv"].ToString();
					crohn.skill_lv	= ((IDictionary)itemInfo["char"])["skill_lv"].ToString();


					// Entries keep the server's order. An empty list leaves result.list empty
					// rather than null, because the constructor creates it.
					result.list.Add(crohn);
				}
				break;
			}
		}

		this.apiResult = result;
	}
}

public class ApiGetCrohnListResult
{
	public List<CrohnInfo>	list;

	public ApiGetCrohnListResult()
	{
		this.list = new List<CrohnInfo>();
	}

	public class CrohnInfo
	{
		/// <summary>
		/// crohn_id holds the element's own id, separate from char_id, which comes from the nested
		/// char block.
		/// </summary>
		public string		crohn_id;
		public string		user_id;
		public string		user_name;
		public string		char_id;
		public string		char_name;
		public string		char_rarity;
		public string		char_lv;
		public string		max_skill_lv;
		public string		skill_lv;
	}
}
