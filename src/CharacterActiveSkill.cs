/*
 * Component that reads a character's active skill id and skill level and, unless the id is "0",
 * builds a CharacterActiveSkillData for them. Initialize must be called with the owning manager.
 */
using UnityEngine;

public class CharacterActiveSkill : MonoBehaviour
{
	public	CharacterManager characterManager;
	public	CharacterData characterData;
	public CharacterModel characterModel;

	public string Id;
	private string	skill_lv;
	public CharacterActiveSkillData Data;

	public void Initialize(CharacterManager _character_manager)
	{
		this.characterManager = _character_manager;
		this.characterData = this.characterManager.characterData;

		Id = this.characterData.CharacterActiveSkillID;
		skill_lv = this.characterData.CharacterSkillLv.ToString();

		// When the id is "0", Data stays null.
		if( Id != "0" ) SetData();
	}

	private void SetData()
	{
		Data = new CharacterActiveSkillData();
		Data.Initialize(Id, skill_lv);
	}
}
