/*
 * Sends a char/combine request that names a base character and its material characters, and parses
 * the reply into an ApiCombineResult. SetResult reads scalar fields such as gained experience,
 * price and new level, and converts the experience rate into a success tier. It also copies the
 * before and after status strings and collects the numbered per-level status entries into
 * list_status. A user section is handed to the player status as soon as it is met, separately from
 * the result object.
 */
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Collections;

public class ApiCombine : ApiController {
	public ApiCombineResult apiResult;

	public IEnumerator Request() {
		OnSetInformation	+= SetUrl;
		OnSetResult			+= SetResult;
		yield return StartCoroutine( ApiRequest() );
	}
	private void SetUrl(){
		api_type 	= "char/";
		api_name 	= "combine";
		request_url = "http://" + SystemSettingManager.api_setting.url + api_type + api_name;
	}
	public void SetPostData(string _base_id ,List<string> _material_ids ){
		Hashtable postData = new Hashtable();
		postData.Add("base_id",_base_id);
		postData.Add("material_ids",_material_ids);
		request_data = ApiDataSerializer(postData);
	}
	private void SetResult(){
		ApiCombineResult result = new ApiCombineResult();
		foreach(DictionaryEntry item in ResultData) {
			if(item.Value == null ) {
				continue;
			}
			switch(item.Key.ToString()) {
				case "add_exp":
					// The value is parsed as a float and truncated, so "12.7" gives 12; the
					// integer fields below use int.Parse and throw on text that has a decimal
					// point.
					result.add_exp = (int)(float.Parse(item.Value.ToString()));
					break;
				case "new_lv":
					result.new_level = int.Parse(item.Value.ToString());
					break;
				case "skill_lv_up":
					result.add_skill = int.Parse(item.Value.ToString());
					break;
				case "exp_rate":
					int exp_rate = int.Parse(item.Value.ToString());
					// Maps the rate percent to a tier: 100 gives 0, 150 gives 1 and 200 gives 2;
					// any other rate, such as 120, leaves par_success at its default of 0.
					if(exp_rate == 100) {
						result.par_success = 0;
					} else if(exp_rate == 150) {
						result.par_success = 1;
					} else if(exp_rate == 200) {
						result.par_success = 2;
					}
					break;
				case "price":
					result.use_price = int.Parse(item.Value.ToString());
					break;
				case "status":
					foreach(DictionaryEntry item2 in item.Value as IDictionary) {
						string pattern = "^[0-9]+$";
						Regex reg = new Regex(pattern);
						// Keeps only keys made entirely of digits, such as "3", plus the two named
						// status keys; the digit keys fall through to the default branch below.
						if( reg.IsMatch(item2.Key.ToString()) == false  && item2.Key.ToString() != "before_status" && item2.Key.ToString() != "after_status") {
							continue;
						}
						if(item2.Value == null ) {
							continue;
						}
						switch(item2.Key.ToString()) {
						case "before_status":
							// All seven keys must be present, because a missing one reads as null
							// and ToString throws; after_status also needs crohn_flg.
							result.before_status.hp					= (item2.Value as IDictionary)["hp"].ToString();
							result.before_status.atk					= (item2.Value as IDictionary)["atk"].ToString();
							result.before_status.lv					= (item2.Value as IDictionary)["lv"].ToString();
							result.before_status.exp					= (item2.Value as IDictionary)["exp"].ToString();
							result.before_status.hp_addition			= (item2.Value as IDictionary)["hp_addition"].ToString();
							result.before_status.atk_addition		= (item2.Value as IDictionary)["atk_addition"].ToString();
							result.before_status.crohn_lv_limit_over	= (item2.Value as IDictionary)["crohn_lv_limit_over"].ToString();
							break;
						case "after_status":
							result.after_status.hp					= (item2.Value as IDictionary)["hp"].ToString();
							result.after_status.atk					= (item2.Value as IDictionary)["atk"].ToString();
							result.after_status.lv					= (item2.Value as IDictionary)["lv"].ToString();
							result.after_status.exp					= (item2.Value as IDictionary)["exp"].ToString();
							result.after_status.hp_addition			= (item2.Value as IDictionary)["hp_addition"].ToString();
							result.after_status.atk_addition		= (item2.Value as IDictionary)["atk_addition"].ToString();
							result.after_status.crohn_lv_limit_over	= (item2.Value as IDictionary)["crohn_lv_limit_over"].ToString();
							result.after_status.crohn_flg			= (item2.Value as IDictionary)["crohn_flg"].ToString();
							break;
						default:
							// Each numbered entry becomes one ApiCombineResultStatus, in the order
							// the dictionary yields it; only exp_end goes through float and is
							// truncated, as add_exp is.
							ApiCombineResult.ApiCombineResultStatus data = new ApiCombineResult.ApiCombineResultStatus();
							data.hp			= int.Parse( (item2.Value as IDictionary)["hp"].ToString() );
							data.atk		= int.Parse( (item2.Value as IDictionary)["atk"].ToString() );
							data.lv			= int.Parse( (item2.Value as IDictionary)["lv"].ToString() );
							data.exp_start	= int.Parse( (item2.Value as IDictionary)["exp_start"].ToString() );
							data.exp_end	= (int)(float.Parse( (item2.Value as IDictionary)["exp_end"].ToString() ));
							result.list_status.Add(data);
							break;
						}
					}
					break;
				case "updated_chars":
					break;
				case "user":
					GameManager.playerStatus.SetDataByApiResult( item.Value as IDictionary );
					break;
				case "success_type":
					result.success_type = item.Value.ToString();
					break;
				case "clear_achievement_data":
					foreach(IDictionary clear_achievement_data in item.Value as IList) {
						foreach(DictionaryEntry item2 in clear_achievement_data) {}
					}
					break;
			}
		}
		apiResult = result;		
	}
}

/// <summary>
/// Numeric fields keep 0 when their key is absent, and the constructor creates the list and both
/// status objects so that none of them is null.
/// </summary>
public class ApiCombineResult{
	public int		add_exp;
	public int		add_skill;
	public int		use_price;
	public int		new_level;
	public int		par_success;
	public StatusData before_status;
	public StatusData after_status;
	public string success_type;
	public List<ApiCombineResultStatus> list_status;
	public class ApiCombineResultStatus{
		public int		hp;
		public int		atk;
		public int		lv;
		public int		exp_start;
		public int		exp_end;
	}
	/// <summary>
	/// Status values are kept as the server's text; crohn_flg is filled only for after_status.
	/// </summary>
	public class StatusData{
		public string		hp;
		public string		atk;
		public string		lv;
		public string		exp;
		public string		hp_addition;
		public string		atk_addition;
		public string		crohn_lv_limit_over;
		public string		crohn_flg;
	}

	public ApiCombineResult() {
		list_status = new List<ApiCombineResultStatus>();
		before_status = new StatusData();
		after_status = new StatusData();
	}
}
