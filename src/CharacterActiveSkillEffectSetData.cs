/*
 * Loads the effect rows of one active skill effect set and builds a CharacterActiveSkillEffectData
 * for each, all at the set's skill level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterActiveSkillEffectSetData
{
	public CharacterModel characterModel;
	private string skill_lv;

	public string Id;
	public List<CharacterActiveSkillEffectData> DataList;

	public void Initialize( string _id, string _skill_lv )
	{
		Id = _id;
		skill_lv = _skill_lv;
		characterModel = new CharacterModel();
		List<Hashtable> _list = characterModel.GetCharacterAcitiveSkillEffectSetByID(Id);

		SetDataList( _list );
	}

	public void SetDataList(List<Hashtable> _data_list)
	{
		// A new list replaces any earlier one, and an empty row list leaves it empty.
		this.DataList = new List<CharacterActiveSkillEffectData>();
		foreach( var chain_data in _data_list )
		{
			var target_id					=	chain_data[ "character_active_skill_effect_id" ].ToString();

			var ca_s				= new CharacterActiveSkillEffectData();

			// Only the effect id is read from each row. The full effect is then fetched again by
			// that id and the level.
			ca_s.Initialize(  target_id, skill_lv );
		
			this.DataList.Add( ca_s );
		}
	}
}
