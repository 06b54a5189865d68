/*
 * Decides which mission ranks count as cleared at the end of a quest. MissionList first stores the
 * QuestManager. It then walks DataList and adds a mission at once when its player_history is not
 * "0". Otherwise each of the mission's conditions goes by numeric type to a private check, which
 * reads character lists, base lists, the timer text, achievement totals or the locally accumulated
 * ailment count. Every check parses val1 as an integer threshold and reads quest_manager, so they
 * work only through MissionList.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;


	public class MissionManager
	{
		/// <summary>
		/// Read by MissionList; it holds nothing unless filled before that call.
		/// </summary>
		public List<MissionBaseData> DataList = new List<MissionBaseData>();
		public List<CompleteBonus> completeBonus = new List<CompleteBonus>();
		/// <summary>
		/// Receives one rank per passing condition, so a mission with two satisfied conditions adds
		/// its rank twice, while a history mission adds it once.
		/// </summary>
		public List<string> clear_ranks = new List<string>();
		private QuestManager quest_manager;
		private int state_ailment_count;
		public bool firstMissionClearFlag = false;

		public int StateAilmentCount
		{
			// Adds instead of assigning: setting 2 and then 3 leaves 5. There is no getter, so
			// inside this class only StateAilment reads the total.
			set { state_ailment_count += value; }
		}

		public void MissionList(QuestManager _quest_manager)
		{
			this.quest_manager = _quest_manager;

			foreach (MissionBaseData data in DataList)
			{
				// A history value other than "0" clears the mission without checking any
				// condition.
				if ("0" != data.player_history)
				{
					this.clear_ranks.Add(data.rank);
				}
				else
				{
					foreach (MissionBaseData.Conditions condition in data.conditions)
					{
						// Condition types outside 1 to 13 match no case and add nothing; a
						// non-numeric type throws.
						switch (int.Parse(condition.type))
						{
							case 1:
								if (DefeatedPlayer(condition))
									this.clear_ranks.Add(data.rank);
								break;
							case 2:
								if (DefeatedEnemy(condition))
									this.clear_ranks.Add(data.rank);
								break;
							case 3:
								if (ClearWithinSeconds(condition))
									this.clear_ranks.Add(data.rank);
								break;
							case 4:
								if (BeatInTheSkill(condition))
									this.clear_ranks.Add(data.rank);
								break;
							case 5:
								if (AttackFromBehind(condition))
									this.clear_ranks.Add(data.rank);
								break;
							case 6:
								if (Evolution(condition))
									this.clear_ranks.Add(data.rank);
								break;
							case 7:
								if (StateAilment(condition))
									this.clear_ranks.Add(data.rank);
								break;
							case 8:
								if (DefendTheBase(condition))
									this.clear_ranks.Add(data.rank);
								break;
							case 9:
								if (DestroyTheBases(condition))
									this.clear_ranks.Add(data.rank);
								break;
							case 10:
								if (RareOrMoreDegreesParty(condition))
									this.clear_ranks.Add(data.rank);
								break;
							case 11:
								if (RarityBelowParty(condition))
									this.clear_ranks.Add(data.rank);
								break;
							case 12:
								if (CostOrMoreParty(condition))
									this.clear_ranks.Add(data.rank);
								break;
							case 13:
								if (CostBelowParty(condition))
									this.clear_ranks.Add(data.rank);
								break;
						}
					}
				}
			}
		}

		private bool DefeatedPlayer(MissionBaseData.Conditions _condition)
		{
            // Counts player-team characters whose SubsistenceFlag is false and passes when that
            // count is below val1; one such character with val1 2 passes, two do not.
            IEnumerable<CharacterManager> player_list = (from cm in this.quest_manager.characterManagerList
														where cm.characterData.TeamID == quest_manager.PlayerTeamID.ToString()
														&& cm.characterData.SubsistenceFlag == false
														select cm).ToList();
			
			int enemy_count = player_list.Count();
			int check_count = int.Parse(_condition.val1);

			if (enemy_count < check_count)
				return true;

			return false;
		}

		private bool DefeatedEnemy(MissionBaseData.Conditions _condition)
		{
			// Counts characters outside the player team whose SubsistenceFlag is false and passes
			// at val1 or more: three with val1 3 passes.
			IEnumerable<CharacterManager> enemy_list = (from cm in this.quest_manager.characterManagerList
														where cm.characterData.TeamID != quest_manager.PlayerTeamID.ToString()
														&& cm.characterData.SubsistenceFlag == false
														select cm).ToList();

    		int enemy_count = enemy_list.Count();
    		int check_count = int.Parse (_condition.val1);

    		if (enemy_count >= check_count)
		    	return true;

    		return false;
		}

		private bool ClearWithinSeconds(MissionBaseData.Conditions _condition)
		{
			// Any continue used during the quest fails this check, whatever the time.
			if (this.quest_manager.questContinueManager.questContinueCount != 0)
    			return false;
    
    		int limit = int.Parse (this.quest_manager.questData.QuestTimeLimit);

    		// Minutes and seconds are parsed from the on-screen timer labels, so their text must
    		// be plain digits or the parse throws.
    		int min = int.Parse (this.quest_manager.uiQuestMain.quest_progress_manager.timer_min.text) * 60;
    		int sec = int.Parse (this.quest_manager.uiQuestMain.quest_progress_manager.timer_sec.text);
   		 	int now = min + sec;

    		// Passes when val1 is at least the limit minus the timer seconds; with limit 300,
    		// timer 3:20 (200) and val1 120, 300 - 200 = 100 and 120 >= 100 passes.
    		if (int.Parse (_condition.val1) >= (limit - now))
		    	return true;

    		return false;
		}

		private bool BeatInTheSkill(MissionBaseData.Conditions _condition)
		{
    		string player_id = quest_manager.PlayerTeamID.ToString();
    		int check_count = int.Parse (_condition.val1);

    		// Sums each player-team character's ActiveSkillDefeatedCount and passes when the total
    		// reaches val1; counts 2 and 3 with val1 5 pass.
    		List<int> count_board = this.quest_manager.characterManagerList.Where (cm => cm.characterData.TeamID == player_id)
			                               .Select (cm => cm.characterData.ActiveSkillDefeatedCount) .ToList ();

    		int use_skill_count = 0;

    		foreach (int count in count_board)
    			use_skill_count += count;

   		 	if (use_skill_count >= check_count)
		    	return true;

    		return false;
		}

		private bool AttackFromBehind(MissionBaseData.Conditions _condition)
		{
    		string player_id = quest_manager.PlayerTeamID.ToString();
    		int check_count = int.Parse (_condition.val1);

    		// Same summing as BeatInTheSkill, but over AttackBehindCount.
    		List<int> count_board = this.quest_manager.characterManagerList.Where (cm => cm.characterData.TeamID == player_id)
    		                        .Select (cm => cm.characterData.AttackBehindCount) .ToList ();

    		int behind_count = 0;

    		foreach (int count in count_board)
        		behind_count += count;

    		if (behind_count >= check_count)
        		return true;

    		return false;
		}

		private bool Evolution(MissionBaseData.Conditions _condition)
		{
    		// Uses the achievement manager's running evolution total rather than anything counted
    		// in this class.
    		int evolution_count = this.quest_manager.achievementManager.achievement_data.EvolutionTotalCount;
    		int check_count = int.Parse (_condition.val1);

    		if (evolution_count >= check_count)
        		return true;
    
    		return false;
		}

		private bool StateAilment(MissionBaseData.Conditions _condition)
		{
    		int check_num = int.Parse (_condition.val1);

    		// Lower is better here: it passes while the accumulated ailment count is at most val1,
    		// so with nothing recorded any val1 of zero or more passes.
    		if (state_ailment_count <= check_num)
        		return true;

    		return false;
		}

		private bool DefendTheBase(MissionBaseData.Conditions _condition)
		{
			string player_id = quest_manager.PlayerTeamID.ToString();
    		int check_num = int.Parse (_condition.val1);

    		// Counts player-team bases whose SubsistenceFlag is true and passes at val1 or more.
    		IEnumerable<BaseManager> players_base_list = (from bml in quest_manager.baseManagerList
                                                     where bml.baseData.TeamID == player_id && bml.baseData.SubsistenceFlag == true select bml).ToList();

    		int players_base_num = players_base_list.Count();

    		if (players_base_num >= check_num)
        		return true;

    		return false;
		}

		private bool DestroyTheBases(MissionBaseData.Conditions _condition)
		{
    		string player_id = quest_manager.PlayerTeamID.ToString();
    		int check_num = int.Parse (_condition.val1);

    		// Counts bases outside the player team whose SubsistenceFlag is false and passes at
    		// val1 or more.
    		IEnumerable<BaseManager> runout_base_list = (from bml in quest_manager.baseManagerList
                                                    where bml.baseData.TeamID != player_id && bml.baseData.SubsistenceFlag == false select bml).ToList();

    		int runout_base_num = runout_base_list.Count();

    		if (runout_base_num >= check_num)
        		return true;
    
    		return false;
		}

		private bool RareOrMoreDegreesParty(MissionBaseData.Conditions _condition)
		{
    		string player_id = quest_manager.PlayerTeamID.ToString();
    		string player_id2 = GameManager.playerStatus.ID;
    		int check_num = int.Parse (_condition.val1);

    		// Only characters that are on the player team and also owned by the local player ID
    		// are checked, so allied players' characters are ignored. Every one must reach val1:
    		// rarities 3, 4 and 5 with val1 4 fail at the 3. An empty party passes.
    		List<int> rariry_list = this.quest_manager.characterManagerList.Where (cm => cm.characterData.TeamID == player_id
                                                                               && cm.characterData.PlayerID == player_id2)
                                                                               .Select (cm => cm.characterData.CharacterRarity) .ToList ();
    		
			foreach (int rariry in rariry_list)
    		{
        		if (rariry < check_num)
            		return false;
    		}
    
    		return true;
		}

		private bool RarityBelowParty(MissionBaseData.Conditions _condition)
		{
    		string player_id = quest_manager.PlayerTeamID.ToString();
    		string player_id2 = GameManager.playerStatus.ID;
    		int check_num = int.Parse (_condition.val1);

    		// Mirror of RareOrMoreDegreesParty with the same filter: any rarity above val1 fails,
    		// and an empty party passes.
    		List<int> rariry_list = this.quest_manager.characterManagerList.Where (cm => cm.characterData.TeamID == player_id
                                                                               && cm.characterData.PlayerID == player_id2)
			                        .Select (cm => cm.characterData.CharacterRarity) .ToList ();

    		foreach (int rariry in rariry_list)
    		{
        		if (rariry > check_num)
            		return false;
    		}
    
    		return true;
		}

		private bool CostOrMoreParty(MissionBaseData.Conditions _condition)
		{
    		string player_id = quest_manager.PlayerTeamID.ToString();
    		string player_id2 = GameManager.playerStatus.ID;
    		int check_num = int.Parse (_condition.val1);

    		// Same filter as the rarity checks; every cost must be at least val1, and an empty
    		// party passes.
    		List<int> cost_list = this.quest_manager.characterManagerList.Where (cm => cm.characterData.TeamID == player_id
                                                                             && cm.characterData.PlayerID == player_id2)
			                     .Select (cm => cm.characterData.CharacterCost) .ToList ();

    		foreach (int cost in cost_list)
    		{
        		if (cost < check_num)
            		return false;
    		}
    
    		return true;
		}

		private bool CostBelowParty(MissionBaseData.Conditions _condition)
		{
    		string player_id = quest_manager.PlayerTeamID.ToString();
    		string player_id2 = GameManager.playerStatus.ID;
    		int check_num = int.Parse (_condition.val1);

    		// Every cost must be at most val1; costs 10 and 15 with val1 12 fail at the 15.
    		List<int> cost_list = this.quest_manager.characterManagerList.Where (cm => cm.characterData.TeamID == player_id
                                                                             && cm.characterData.PlayerID == player_id2)
			                    .Select (cm => cm.characterData.CharacterCost) .ToList ();

    		foreach (int cost in cost_list)
    		{
        		if (cost > check_num)
            		return false;
    		}
    
    		return true;
		}
	}
