/*
 * Records one evolution pairing of two source characters, a and b, with an id, a time limit and a
 * line. The constructor sets the material type from that pairing, and SetEvolutedCharacter later
 * places each resulting character into c or d according to that type.
 */
using UnityEngine;

public class EvolutionInformation
{
	public int type;
	public int id;
	public CharacterManager aCharacter;
	public CharacterManager bCharacter;
	public CharacterManager cCharacter;
	public CharacterManager dCharacter;
	public float limitTime;
	public EvolutionLine line;

	public EvolutionInformation(int _id, CharacterManager a, CharacterManager b, float l, EvolutionLine line)
	{
		id = _id;
		aCharacter = a;
		bCharacter = b;
		limitTime = l;
		this.line = line;

		CheckEvolutionType(a, b);
	}

	public void CheckEvolutionType(CharacterManager _a_character_manager, CharacterManager _b_character_manager)
	{
		// TeamID is a string parsed as an integer, so a non-numeric value throws; the boss-team
		// test comes before any player comparison.
		if (int.Parse(_a_character_manager.characterData.TeamID) == (int)Team.TEAM_SERIES_BOSS)
			type = (int) EvolutionMaterialType.SERIES_BOSS;
		else
		{
			if (_a_character_manager.characterData.PlayerID == _b_character_manager.characterData.PlayerID)
				type = (int) EvolutionMaterialType.ME;
			else
				type = (int) EvolutionMaterialType.ENEMY;
		}
	}

	public void SetEvolutedCharacter(CharacterManager _character_manager)
	{
		if (type == (int)EvolutionMaterialType.SERIES_BOSS || type == (int)EvolutionMaterialType.ME)
			cCharacter = _character_manager;
		else if (type == (int)EvolutionMaterialType.ENEMY)
		{
			// Only ENEMY pairings split results: a character sharing a's player goes to c, and any
			// other goes to d.
			if (aCharacter.characterData.PlayerID == _character_manager.characterData.PlayerID)
				cCharacter = _character_manager;
			else
				dCharacter = _character_manager;
		}
	}
}
