/*
 * Fills one drop record from a Hashtable and derives an effect id from its category and rarity.
 * SetDropData reads every field from the table and takes rarity from the display flag.
 * SetMonsterDropData keeps the target id as text in monster_id, fixes sum at 1 and looks rarity up
 * through CharacterModel. Both paths store rarity before calling getDropObjectId, which reads it.
 */
using System.Collections;

public class CharacterDropData
{
	public static class DROP_TYPE { public const int MONSTER_DROP = 5; }	// quest_character_drop.type 5:character
	public static class OBJECT_TYPE { public const string OBJECT = "Object"; }	// ドロップオブジェクトのアセット名
	/// <summary>
	/// These match what getDropObjectId returns: 1 and 2 come from IngredientRarityCheck, and 3
	/// comes from category 0.
	/// </summary>
	public static class EFFECT_ID { public const int TREASURE_1 = 1, TREASURE_2 = 2, COIN = 3; }	// getDropObjectId の値（4～7:モンスター）

	public int object_category;
	public int object_id = 0;

	//quest_character_drop.drop_target_idのcharacterのレアリティ情報
	public bool rare_flg;

	public int sum;
	public string name = string.Empty;
	public string description = string.Empty;

	//quest_character_drop.drop_target_idのcharacterのmaster_id
	public string monster_id = string.Empty;

	public string player_character_id = string.Empty;

	public bool get_flg = false;

	public int  monster_lv=0;

	public int rarity = 0;

	public int effect_id = 0;//ドロップオブジェクトのエフェクトID

	public CharacterDropData()
	{

	}


	/// <summary>
	/// Each listed key must exist. A missing key gives null from the Hashtable, and the ToString
	/// call then throws. int.Parse throws on non-integer text in the four numeric fields.
	/// </summary>
	public void SetDropData(Hashtable table)
	{

		//"<quest_character_drop.type> 1:item, 2:soul, 3:mp_recover, 4:fever, 5:character"
		string type_str =table["quest_character_drop_type"].ToString();

		//"<quest_character_drop.drop_target_id> [quest_character_drop.typeが1の場合]item.model_id; [quest_character_drop.typeが2の場合]item_equipment_soul.model_id; [quest_character_drop.typeが5の場合]character.model_id;
		string id_str =table["quest_character_drop_target_id"].ToString();

		//"<quest_character_drop.disp_rare_flg> 演出するかどうか 1:グーぐーのみ, 2:キラキラのみ, 3:グーぐー+キラキラ (-1:通常のエフェクト"
		string rare_str =table["quest_character_drop_disp_rare_flg"].ToString();

		//"<quest_character_drop.sum> ドロップ数"
		string sum_str =table["quest_character_drop_sum"].ToString();


		//"<quest_character_drop.name> ドロップ名"
		string name_str =table["quest_character_drop_name"].ToString();

		//"<quest_character_drop.description> 説明"
		string desc_str =table["quest_character_drop_description"].ToString();

		string player_character_id_str = table["quest_character_drop_player_character_id"].ToString();

		object_category = int.Parse(type_str);
		object_id  = int.Parse(id_str);
		// Display flags 1 to 3 count as rare; -1 and 0 do not.
		rare_flg   =(int.Parse(rare_str)>0)? true :false;
		sum        = int.Parse(sum_str);
		name 	   = name_str;
		description= desc_str;
		player_character_id = player_character_id_str;

		// The rarity set below is only 0 or 1 on this path. So category 5 always yields effect 4,
		// and categories 2 and 7 yield 1 or 2.
		get_flg=true;

		//レアか
		rarity = (rare_flg)? 1 :0;
		//エフェクトID
		effect_id=getDropObjectId();
	}


	//quest_character_dropを経由しない、モンスターのドロップ
	public void SetMonsterDropData(Hashtable table)
	{
		//"<quest_character_drop.type> 1:item, 2:soul, 3:mp_recover, 4:fever, 5:character"
		string type_str =table["quest_character_drop_type"].ToString();

		//5:character
		string player_character_id_str = table["quest_character_drop_player_character_id"].ToString();

		//5:character  monster はそのまま返ってくる
		string id_str =table["quest_character_drop_target_id"].ToString();

		//5:character
		string lv_str =table["quest_character_drop_character_lv"].ToString();

		// object_id is not parsed here: the target id stays as text in monster_id, and object_id
		// later receives the effect id.
		object_category = int.Parse(type_str);
		player_character_id = player_character_id_str;
		get_flg=true;

		monster_id=id_str;
		monster_lv=int.Parse(lv_str);
		sum =1;

		//レアリティを得るため
		if(get_flg)
		{
			// This must run before getDropObjectId, because CharacterRarityCheck reads the rarity
			// this lookup stores.
			SetMonsterData();
		}

		// Both fields get the same value; e.g. category 5 with rarity 4 gives 6 for both.
		object_id=getDropObjectId();
		effect_id=getDropObjectId();
	}

	//ドロップされたモンスターの
	private void SetMonsterData()
	{

		CharacterModel model = new CharacterModel();
		rarity = model.GetCharacterRarity(monster_id);

	}

	//ドロップオブジェクトのIDをえる Effectのほう
	public int getDropObjectId()
	{

		//"<quest_character_drop.type> 1:item, 2:soul, 3:mp_recover, 4:fever, 5:character"

		int tmp=0;
		// Category 0 gives 3, categories 2 and 7 give 1 or 2, category 5 gives 4 to 7, and any
		// other category returns 0.
		switch(object_category)
		{
			case  0:
			    tmp=3;
			break;
		    case  1:
			    break;
		    case  2:
				tmp=IngredientRarityCheck();
				break;
			case  3:
				break;
			case  4:
				break;
			case  5:
				tmp=CharacterRarityCheck();
				break;
			case  6:

				break;
			case  7:
				tmp=IngredientRarityCheck();
				break;
			case  8:

				break;
		}
		return tmp;
	}

	private int IngredientRarityCheck()
	{
		int tmp=1;
		if(rarity>=1)
		{
			tmp=2;
		}
		return tmp;
	}

	private int CharacterRarityCheck()
	{
		// Rarity below 3 gives 4, 3 gives 5, 4 gives 6, and 5 or more gives 7.
		int tmp=4;

		if(rarity==3)
		{
			tmp=5;

		} else
		if(rarity==4)
		{
			tmp=6;

		} else
		if(rarity>=5)
		{
			tmp=7;

		}

		return tmp;
	}
}
