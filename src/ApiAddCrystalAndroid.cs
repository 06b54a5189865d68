/*
 * Android form of the crystal purchase call: it posts the product id, history id, signedData and
 * signature to cshop addCrystalAndroid. SetResult adds crystal_unit to the player's crystal string
 * and stores price. Entries whose value is null are skipped. Handlers are attached in Request
 * before ApiRequest runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ApiAddCrystalAndroid : ApiController
{
	public ApiAddCrystalAndroid ()
	{
	}

	public IEnumerator Request()
	{
		OnSetInformation += this.SetUrl;
		OnSetResult += SetResult;

		yield return StartCoroutine(ApiRequest());
	}

	void SetUrl ()
	{
		api_type = "cshop/";
		api_name = "addCrystalAndroid";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}

	/// <summary>
	/// The store's signed data and signature are forwarded unchanged under the keys signedData and
	/// signature.
	/// </summary>
	public void SetPostData(string product_id, string _history_id, string _signed_data, string _signature){
		Hashtable data = new Hashtable ();
		
		data.Add ("product_id", product_id);
		data.Add ("id", _history_id);
		data.Add ("signedData", _signed_data);
		data.Add ("signature", _signature);
		
		request_data = ApiDataSerializer(data);
	}

	void SetResult(){
		ApiAddCrystalAndroidResult apiResult = new ApiAddCrystalAndroidResult ();
		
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
				// This is a string round-trip on the player's crystal count: for example, "20"
				// plus "30" is written back as "50". A non-numeric value in either string throws
				// FormatException.
				int crystal = int.Parse(GameManager.playerStatus.Crystal);
				
				crystal += int.Parse (data.Value.ToString());
				
				GameManager.playerStatus.Crystal = crystal.ToString();
				break;
			}
		}

		this.apiResult = apiResult;
	}

	public ApiAddCrystalAndroidResult apiResult;
}

public class ApiAddCrystalAndroidResult {
	public string price;
}
