/*
 * Loads the craft recipe list together with the user's items. Request registers SetUrl and
 * SetResult with the base controller and waits on ApiRequest, and no post data is set. SetResult
 * fills an ApiGetCraftListResult held in apiResult. The user block goes to
 * GameManager.playerStatus rather than into the result.
 */
using System.Collections;
using System.Collections.Generic;

public class ApiGetCraftList : ApiController
{
	public ApiGetCraftListResult		apiResult;



	public ApiGetCraftList()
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
		api_type = "craft/";
		api_name = "getCraftList";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}

	void	SetResult()
	{
		ApiGetCraftListResult result = new ApiGetCraftListResult();

		foreach (DictionaryEntry item in ResultData)
		{
			if (item.Value == null)
				continue;

			switch (item.Key.ToString())
			{
			case "craft_list":
				foreach (IDictionary itemInfo in (IList)item.Value)
				{
					ApiGetCraftListResult.RecipeList recipeSet = new ApiGetCraftListResult.RecipeList();
					// The response key craft_set_id is stored as recipe_set_id. Every list element
					// must hold all five keys because they are indexed directly, and the values
					// stay strings.
					recipeSet.recipe_set_id		= itemInfo["craft_set_id"].ToString();
					recipeSet.user_have_recipe	= itemInfo["user_have_recipe"].ToString();
					recipeSet.recipe_get_date	= itemInfo["recipe_get_date"].ToString();
					recipeSet.name				= itemInfo["name"].ToString();
					recipeSet.description		= itemInfo["description"].ToString();
					result.recipe_list.Add(recipeSet);
				}
				break;
			case "user_item":
				foreach (IDictionary itemInfo in (IList)item.Value)
				{
					ApiGetCraftListResult.UserItem userItem = new ApiGetCraftListResult.UserItem();
					// Items are appended in response order, one per list element, with
					// object_category, item_id and count all copied as strings.
					userItem.object_category	= itemInfo["object_category"].ToString();
					userItem.item_id			= itemInfo["item_id"].ToString();
					userItem.count				= itemInfo["count"].ToString();
					result.user_item.Add(userItem);
				}
				break;

			case "user":
				GameManager.playerStatus.SetDataByApiResult((IDictionary)item.Value);
				break;
			}
		}

		this.apiResult = result;
	}
}

public class ApiGetCraftListResult
{
	public List<RecipeList>		recipe_list;
	public List<UserItem>		user_item;
	public PlayerData			player;

	/// <summary>
	/// Both lists are created up front, so callers read empty lists when the response lacks
	/// craft_list or user_item.
	/// </summary>
	public ApiGetCraftListResult()
	{
		this.recipe_list = new List<RecipeList>();
		this.user_item = new List<UserItem>();
		this.player = new PlayerData();
	}

	public class RecipeList
	{
		public string recipe_set_id;
		public string user_have_recipe;
		public string recipe_get_date;
		public string name;
		public string description;
	}

	public class UserItem
	{
		public string object_category;
		public string item_id;
		public string count;
	}

	public class PlayerData
	{
		public string	next_lv_exp;
		public string	lv_exp;
		public string	tutorial_frag;
	}
}
