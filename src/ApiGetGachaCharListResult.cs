/*
 * Holds gacha characters split into five rarity lists, each holding id and name pairs.
 */
using UnityEngine;
using System.Collections.Generic;
public class ApiGetGachaCharListResult {

	public Rarity			list;

	public ApiGetGachaCharListResult()
	{
		// Creating Rarity here, with its lists already initialized, means a rarity absent from the
		// response reads as an empty list, not null.
		list	= new Rarity();
	}

	public class Rarity {
		public List<CharacterData>		rarity_1		= new List<CharacterData>();
		public List<CharacterData>		rarity_2		= new List<CharacterData>();
		public List<CharacterData>		rarity_3		= new List<CharacterData>();
		public List<CharacterData>		rarity_4		= new List<CharacterData>();
		public List<CharacterData>		rarity_5		= new List<CharacterData>();
	}

	public class CharacterData
	{
		public string			character_id;				// キャラクターID
		public string			character_name;				// キャラクター名
	}
}
