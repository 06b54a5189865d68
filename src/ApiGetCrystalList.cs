/*
 * Loads the crystal shop catalogue. Request registers SetUrl and SetResult with the base
 * controller and waits on ApiRequest, and no post data is set. SetResult parses each list element
 * into a Data record stored in apiResult.list, while the user block is handed to
 * GameManager.playerStatus. Most fields stay strings, but the two flags and the two crystal counts
 * are parsed.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class ApiGetCrystalList : ApiController
{
	public ApiGetCrystalListResult		apiResult;



	public ApiGetCrystalList()
	{

	}



	public IEnumerator Request()
	{
		OnSetInformation += SetUrl;
		OnSetResult += SetResult;
		yield return StartCoroutine(ApiRequest ());
	}

	void	SetUrl()
	{
		api_type = "cshop/";
		api_name = "getCrystalList";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}

	void	SetResult()
	{
		ApiGetCrystalListResult result = new ApiGetCrystalListResult();

		foreach (DictionaryEntry item in ResultData)
		{
			if (item.Value == null)
				continue;

			switch (item.Key.ToString())
			{
			case "list":
				foreach (IDictionary itemInfo in (IList)item.Value)
				{
					ApiGetCrystalListResult.Data data = new ApiGetCrystalListResult.Data();

					foreach (DictionaryEntry itemData in itemInfo)
					{
						if (itemData.Value == null)
							continue;

						switch (itemData.Key.ToString())
						{
						case "id":
							data.id = itemData.Value.ToString();
							break;

						case "apple_product_id":
							data.apple_product_id = itemData.Value.ToString();
							break;

						case "android_product_id":
							data.android_product_id = itemData.Value.ToString();
							break;

						case "crystal_unit":
							data.crystal_unit = itemData.Value.ToString();
							break;

						case "price":
							data.price = itemData.Value.ToString();
							break;

						case "description":
							data.description = itemData.Value.ToString();
							break;

						case "updated_at":
							data.updated_at = itemData.Value.ToString();
							break;

						case "max_over_flg":
							// Boolean.Parse accepts "true" or "false" in any letter case and
							// throws FormatException on anything else, such as "1".
							data.max_over_flg = Boolean.Parse(itemData.Value.ToString());
							break;

						case "monthly_over_flg":
							data.monthly_over_flg = Boolean.Parse(itemData.Value.ToString());
							break;

						case "crystal_charge":
							// int.Parse turns "300" into 300. A value outside int range or with a
							// decimal point throws instead.
							data.crystal_charge = int.Parse(itemData.Value.ToString());
							break;

						case "crystal_free":
							data.crystal_free = int.Parse(itemData.Value.ToString());
							break;
						}
					}

					// Each element yields one Data even when all its values are null, leaving
					// strings at their defaults, flags false and counts 0.
					result.list.Add(data);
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

public class ApiGetCrystalListResult
{
	public List<Data> list;
	public int	adult_lv;

	public ApiGetCrystalListResult()
	{
		this.list = new List<Data>();
	}

	public class Data : UIData
	{
		/// <summary>
		/// The two product ids start as empty strings rather than null, so an element without a
		/// store id for one platform still gives a non-null string.
		/// </summary>
		public string apple_product_id = string.Empty;
		public string android_product_id = string.Empty;
		public string id;
		public string crystal_unit;
		public string price;
		public string description;
		public string updated_at;
		public bool max_over_flg;
		public bool monthly_over_flg;
		public int crystal_charge;
		public int crystal_free;
	}
}
