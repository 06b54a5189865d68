/*
 * Sends a purchase record (product id, history id, rinfo) to the cshop addCrystal endpoint and
 * applies the reply. Request hooks SetUrl and SetResult onto the ApiController events and then
 * runs ApiRequest. SetPostData serializes the fields into request_data. SetResult adds the
 * returned crystal_unit to the player's crystal count and keeps price in apiResult.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ApiAddCrystal : ApiController
{
	public ApiAddCrystal ()
	{
	}

	/// <summary>
	/// Handlers are added with +=, so each call on the same instance registers them once more.
	/// </summary>
	public IEnumerator Request()
	{
		OnSetInformation += this.SetUrl;
		OnSetResult += SetResult;

		yield return StartCoroutine(ApiRequest());
	}

	void SetUrl ()
	{
		api_type = "cshop/";
		api_name = "addCrystal";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}

	public void SetPostData(string _product_id, string _history_id, string _rinfo){
		Hashtable data = new Hashtable ();
		
		data.Add ("product_id", _product_id);
		data.Add ("id", _history_id);
		data.Add ("rinfo", _rinfo);
		
		request_data = ApiDataSerializer(data);
	}

	void SetResult(){
		ApiAddCrystalResult apiResult = new ApiAddCrystalResult ();

		foreach (DictionaryEntry data in ResultData) {
			if(data.Value == null)
				continue;

			switch ( data.Key.ToString())
			{
				case "price":
					int intkey = int.Parse(data.Value.ToString());
					apiResult.price = data.Value.ToString();
					break;
				case "crystal_unit":
					// Crystal is stored as a string, so it is parsed, increased and written back;
					// for example, "100" plus a crystal_unit of 50 gives "150".
					int crystal = int.Parse(GameManager.playerStatus.Crystal);

					crystal += int.Parse (data.Value.ToString());
					
					GameManager.playerStatus.Crystal = crystal.ToString();
					break;
			}
		}
		
		this.apiResult = apiResult;
	}

	public ApiAddCrystalResult apiResult;
}

public class ApiAddCrystalResult {
	public string price;
}
