/*
 * Keeps per-attribute battle counters (player defeats, enemy defeats, evolutions, evolutions with
 * other players) for attribute keys 1 to 5, plus skill-use and continue counts, and packs them for
 * an API call. The constructor runs Initialize, which empties every table and refills the four
 * per-attribute tables with zeros. SetData adds to the one counter picked by a result-type code.
 * ApiRequest rebuilds player_info from the live values and nests it under the player's ID. The
 * per-attribute tables go into that result by reference, so a later SetData also changes a
 * Hashtable returned earlier.
 */
using UnityEngine;
using System.Collections;

public class ApiAchievementBaseData {
	Hashtable player_info = new Hashtable();
	Hashtable player_defeated_cnt = new Hashtable();
	Hashtable enemy_defeated_cnt = new Hashtable();
	Hashtable evolution_cnt = new Hashtable();
	Hashtable evolution_with_other_player_cnt = new Hashtable();
	int active_skill_cnt;
	int continue_cnt;

	/// <summary>
	/// Sums every value in evolution_cnt; for example, counts {1:2, 3:1} with zeros elsewhere give
	/// 3.
	/// </summary>
	public int EvolutionTotalCount {
		get {
			int ret_value = 0;
			foreach (object attributeKey in evolution_cnt.Keys)
			{
				ret_value += (int)evolution_cnt[attributeKey];
			}
			return ret_value;
		}
	}

	public ApiAchievementBaseData() {
		Initialize();
	}

	/// <summary>
	/// ClearHashtable must run first because Hashtable.Add throws on an existing key, so a second
	/// Initialize would fail at its first Add without it.
	/// </summary>
	public void Initialize(){
		ClearHashtable();
		
		ArrayList colortype = new ArrayList();
		colortype.Add(1);
		colortype.Add(2);
		colortype.Add(3);
		colortype.Add(4);
		colortype.Add(5);
		
		foreach(int val in colortype){
			player_defeated_cnt.Add(val, 0);
			enemy_defeated_cnt.Add(val, 0);
			evolution_cnt.Add(val, 0);
			evolution_with_other_player_cnt.Add(val, 0);
		}
		active_skill_cnt = 0;
		continue_cnt = 0;
	}
	
	public void ClearHashtable(){
		player_info.Clear();
		player_defeated_cnt.Clear();
		enemy_defeated_cnt.Clear();
		evolution_cnt.Clear();
		evolution_with_other_player_cnt.Clear();
	}
	
	/// <summary>
	/// _attribute must be a key that Initialize seeded (1 to 5). Any other key reads null, and the
	/// (int) cast then throws. Unknown type codes reach default and change nothing. Example: an
	/// EVOLUTION call with attribute 2 and _add_cnt 3, where the count is 1, stores 4.
	/// </summary>
	public void SetData(int _achievement_set_type, int _attribute, int _add_cnt){
		int value = 0;
		switch((AchievementResultGetType)_achievement_set_type){
			case AchievementResultGetType.DEFEATED_PC:
					value = (int)player_defeated_cnt[_attribute];
					value = (int)value + (int)_add_cnt;
					player_defeated_cnt[_attribute] = value;
				break;
			case AchievementResultGetType.DEFEATED_MC:
					value = (int)enemy_defeated_cnt[_attribute];
					value = (int)value + (int)_add_cnt;
					enemy_defeated_cnt[_attribute] = value;
				break;
			case AchievementResultGetType.EVOLUTION:
					value = (int)evolution_cnt[_attribute];
					value = (int)value + (int)_add_cnt;
					evolution_cnt[_attribute] = value;
				break;
			case AchievementResultGetType.EVOLUTION_ML:
					value = (int)evolution_with_other_player_cnt[_attribute];
					value = (int)value + (int)_add_cnt;
					evolution_with_other_player_cnt[_attribute] = value;
				break;
			// These two counters are single totals, so _attribute is ignored.
			case AchievementResultGetType.ACTIVESKILL:
					active_skill_cnt += (int)_add_cnt;
				break;
			case AchievementResultGetType.CONTINUE:
					continue_cnt += (int)_add_cnt;
				break;
			default:
				break;
		}
	}
	
	public Hashtable ApiRequest()
	{
		Hashtable ht = new Hashtable();
		
		// Cleared first so that repeated calls do not hit Add's duplicate-key exception.
		player_info.Clear();
		player_info.Add("player_defeated_cnt", player_defeated_cnt);
		player_info.Add("enemy_defeated_cnt", enemy_defeated_cnt);
		player_info.Add("evolution_cnt", evolution_cnt);
		player_info.Add("active_skill_cnt", active_skill_cnt);
		player_info.Add("evolution_with_other_player_cnt", evolution_with_other_player_cnt);
		player_info.Add("continue_cnt", continue_cnt);
		
		ht.Add(GameManager.playerStatus.ID, player_info);
		
		return ht;
	}
}
