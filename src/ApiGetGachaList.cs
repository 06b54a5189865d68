/*
 * Fetches the gacha lineup and turns each entry into a UIGachaData. Request adds SetUrl and
 * SetResult to the inherited events and waits on ApiRequest; no request body is set. SetResult
 * reads the "gachaList" dictionary and copies the known keys. It also builds the recommend and
 * confirm sub-lists, converts a packed color number into a Color, and publishes the whole list in
 * apiResult.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ApiGetGachaList : ApiController
{
	public ApiGetGachaListResult		apiResult;

	public IEnumerator Request() {
		OnSetInformation	+= SetUrl;
		OnSetResult			+= SetResult;

		yield return StartCoroutine( ApiRequest() );
	}

	private void SetUrl()
	{
		api_type	= "gacha/";
		api_name	= "getGachaList";
		request_url	= "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}

	public void SetResult()
	{
		ApiGetGachaListResult		result		= new ApiGetGachaListResult();
		// The direct cast throws if "gachaList" holds anything other than a dictionary.
		foreach ( DictionaryEntry item in ( IDictionary )ResultData["gachaList"] )
		{
			// Entries whose value is null or a list are skipped and get no listId.
			if( item.Value == null || item.Value as IList != null )
				continue;

			UIGachaData		new_data	= new UIGachaData();
			// listId is the entry's position in gacha_list. For entries A, B (a list) and C, A
			// gets 0 and C gets 1.
			new_data.listId				= result.gacha_list.Count;

			foreach ( DictionaryEntry val in ( IDictionary )item.Value )
			{
				if( val.Value == null ) continue;
				switch( val.Key.ToString() )
				{
					case "gachaId":			new_data.gacha_id		= val.Value.ToString();		break;
					case "gachaType":		new_data.gacha_type		= val.Value.ToString();		break;
					case "gachaPoint":		new_data.gacha_point	= val.Value.ToString();		break;
					case "gachaPrice":		new_data.gacha_price	= val.Value.ToString();		break;
					case "title":			new_data.title			= val.Value.ToString();		break;
					case "detail":			new_data.detail			= val.Value.ToString();		break;

					case "recommend":
						foreach( IDictionary recommend_data in val.Value as IList ) {
							UIGachaData.Recommend		data	= new UIGachaData.Recommend();

							// Every recommend field is required. A missing key yields null, and
							// the ToString call on it throws.
							data.gacha_asset_id1		= recommend_data["asset_id_1"].ToString();
							data.gacha_asset_id2		= recommend_data["asset_id_2"].ToString();
							data.disp_type				= recommend_data["disp_style"].ToString(); 
							data.characterData			= new UICharacterManager().SetPlayerCharacterData(1, recommend_data["char_id"].ToString());
							data.characterData.Character.CharacterName		= recommend_data["name"].ToString();
							data.characterData.Character.CharacterLV		= recommend_data["max_lv"].ToString();
							data.characterData.Character.CharacterHP		= recommend_data["max_hp"].ToString();
							data.characterData.Character.CharacterATK		= recommend_data["max_atk"].ToString();
							data.characterData.Character.CharacterCost		= recommend_data["cost"].ToString();
							data.characterData.Character.CharacterRarity	= recommend_data["rarity"].ToString();
							data.characterData.Character.CharacterAttribute	= recommend_data["element"].ToString();
							data.characterData.ActiveSkill.Name				= recommend_data["skill_name"].ToString();

							new_data.recommend.Add(data);
						}
					break;

					case "confirm":
						foreach( IDictionary confirm_data in val.Value as IList ) {
							UIGachaData.Confirm		data	= new UIGachaData.Confirm();

							// int.Parse throws FormatException on non-integer text, which aborts
							// the whole parse before apiResult is set.
							data.before_gacha_point		= int.Parse(confirm_data["beforeGachaPoint"].ToString());
							data.after_gacha_point		= int.Parse(confirm_data["afterGachaPoint"].ToString());
							data.gacha_price			= int.Parse(confirm_data["gachaPrice"].ToString());
							data.gacha_count			= int.Parse(confirm_data["gachaCount"].ToString());

							new_data.confirm.Add(data);
						}
					break;

					case "button_id":			new_data.button_id	= val.Value.ToString();		break;

					case "color":
						// The color is a decimal RRRGGGBBB number padded to nine digits. For
						// example, 255128000 gives r "255", g "128" and b "000", which is Color(1,
						// 0.502, 0), and 255 pads to "000000255", which is pure blue.
						var		color_num		= int.Parse(val.Value.ToString()).ToString("D9");
						var		param_array		= color_num.ToCharArray();
						var		r				= param_array[0]+""+param_array[1]+""+param_array[2];
						var		g				= param_array[3]+""+param_array[4]+""+param_array[5];
						var		b				= param_array[6]+""+param_array[7]+""+param_array[8];

						// Each channel is divided by 255, so a group above 255, such as "300",
						// gives a component above 1.
						float	f_r				= float.Parse(r)/255.0f;
						float	f_g				= float.Parse(g)/255.0f;
						float	f_b				= float.Parse(b)/255.0f;

						new_data.image_color	= new Color(f_r, f_g, f_b);
					break;

					case "image_id":			new_data.image_id		= val.Value.ToString();		break;

					default :
						// Unrecognized keys are logged and otherwise ignored.
						Debug.Log (val.Key + " : " + val.Value);
				break;
				}
			}

			result.gacha_list.Add(new_data);
		}

		apiResult = result;
	}
}
