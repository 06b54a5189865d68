/*
 * Records achievement entries as triples of category number, result code and value, each passed to
 * SetData on the one shared ApiAchievementBaseData. Each Set method fixes a category from 1 to 6
 * and uses either a character attribute or 0 as the result code, with a value of 1 unless a count
 * is given. AchievementResult takes a QuestManager and works through its character list. It
 * records one entry per character whose SubsistenceFlag is false: category 1 for the player's team
 * and category 2 for every other team. It then records the summed ActiveSkillCount of the player's
 * team under category 5.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AchievementManager : MonoBehaviour
{
    /// <summary>
    /// Each setter writes its triple into this same instance, so every recorded entry lands here.
    /// </summary>
    public ApiAchievementBaseData achievement_data = new ApiAchievementBaseData();
    
    public void SetPlayerDefeatedCount(int _character_attribute)
    {
        int category = 1;
        int result_code = _character_attribute;
        int value = 1;

        achievement_data.SetData(category, result_code, value);
    }

    public void SetEnemyDefeatedCount(int _character_attribute)
    {
        int category = 2;
        int result_code = _character_attribute;
        int value = 1;

        achievement_data.SetData(category, result_code, value);
    }

    public void SetEvolutionCount(int _character_attribute)
    {
        int category = 3;
        int result_code = _character_attribute;
        int value = 1;

        achievement_data.SetData(category, result_code, value);
    }

    public void SetEvolutionWithOtherPlayerCount(int _character_attribute)
    {
        int category = 4;
        int result_code = _character_attribute;
        int value = 1;

        achievement_data.SetData(category, result_code, value);
    }

    public void SetEvolutionWithOtherPlayerCount(EvolutionInformation _evolution_info, int _c_character_attribute)
    {
        // Category 4 is recorded only when the two characters belong to different PlayerIDs, so an
        // evolution between two characters of the same player records nothing. The result code
        // comes from the separate attribute argument, not from either character.
        if (_evolution_info.aCharacter.characterData.PlayerID != _evolution_info.bCharacter.characterData.PlayerID)
        {
            int category = 4;
            int result_code = _c_character_attribute;
            int value = 1;

            achievement_data.SetData(category, result_code, value);
        }
    }

    public void SetActiveSkillCount()
    {
        int category = 5;
        int result_code = 0;
        int value = 1;

        achievement_data.SetData(category, result_code, value);
    }

    /// <summary>
    /// This takes the same category and result code 0 as the parameterless overload, but the value
    /// is the given count. AchievementResult passes its team total here, so SetData is still called
    /// when that total is 0.
    /// </summary>
    public void SetActiveSkillCount(int _add_count)
    {
        int category = 5;
        int result_code = 0;
        int value = _add_count;

        achievement_data.SetData(category, result_code, value);
    }

    public void SetContinueCount()
    {
        int category = 6;
        int result_code = 0;
        int value = 1;

        achievement_data.SetData(category, result_code, value);
    }

    public void AchievementResult(QuestManager _quest_manager)
    {
        SetDefeatedCount(_quest_manager);

        // Only characters whose TeamID equals PlayerTeamID as a string, and whose count is above
        // zero, are summed. For example, counts 2, 0 and 3 give the list [2, 3] and a total of 5.
        List<int> activeSkillCounts = (from cm in _quest_manager.characterManagerList where cm.characterData.TeamID == _quest_manager.PlayerTeamID.ToString() && cm.characterData.ActiveSkillCount > 0 select cm.characterData.ActiveSkillCount).ToList<int>();
        int countTotal = 0;
        for (int i = 0; i < activeSkillCounts.Count; i++)
        {
            countTotal += activeSkillCounts[i];
        }
        SetActiveSkillCount(countTotal);
    }

    private void SetDefeatedCount(QuestManager _quest_manager)
    {
        // One setter call is made per matching character rather than one per count. For example,
        // two player characters and three others with SubsistenceFlag false make two category 1
        // entries and three category 2 entries.
        List<CharacterData> player_defeateds = (from cm in _quest_manager.characterManagerList where cm.characterData.TeamID == _quest_manager.PlayerTeamID.ToString() && cm.characterData.SubsistenceFlag == false select cm.characterData).ToList<CharacterData>();
        foreach(CharacterData cd in player_defeateds)
        {
            SetPlayerDefeatedCount(cd.CharacterAttribute);
        }
        // The != test puts every character outside the player's team into the enemy category,
        // whatever its team.
        List<CharacterData> enemy_defeateds = (from cm in _quest_manager.characterManagerList where cm.characterData.TeamID != _quest_manager.PlayerTeamID.ToString() && cm.characterData.SubsistenceFlag == false select cm.characterData).ToList<CharacterData>();
        foreach (CharacterData cd in enemy_defeateds)
        {
            SetEnemyDefeatedCount(cd.CharacterAttribute);
        }
    }
}
