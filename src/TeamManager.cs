/*
 * Holds one team's data along with the player and character managers in it. Initialize runs only
 * once: it records the quest manager, creates TeamData with the given ID and registers with the
 * quest manager; later calls do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// クエストに出撃したチーム（プレイヤー側／NPC側）
/// </summary>
public class TeamManager : MonoBehaviour
{
	[System.NonSerialized] public QuestManager questManager;
	public TeamData teamData;

	public List<PlayerManager> playerManagerList = new List<PlayerManager>();
	public List<CharacterManager> characterManagerList = new List<CharacterManager>();

	private bool initialized_flag;

	public void Initialize(QuestManager _quest_manager, string _team_id)
	{
		if (initialized_flag) {
			return;
		}
		questManager = _quest_manager;
		teamData = new TeamData();
		teamData.teamID = _team_id;
		questManager.ApplyTeamManager(this);
		initialized_flag = true;
	}

	public void ApplyPlayerManager(PlayerManager _player_manager)
	{
		// A player is added only once, while characters below are appended even if already
		// present.
		if (!playerManagerList.Contains(_player_manager)) {
			playerManagerList.Add(_player_manager);
		}
	}

	public void ApplyCharacterManager(CharacterManager _character_manager)
	{
		characterManagerList.Add(_character_manager);
	}
}
