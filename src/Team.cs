/// <summary>
/// クエストのチームID (1: プレイヤー、2: NPC は Constants.QUEST_PLAYER_TEAM_ID / QUEST_NPC_TEAM_ID)
/// </summary>
public enum Team
{
	TEAM_SERIES_BOSS = 3
}
