using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Every field starts as null, with no defaults.
/// </summary>
public class ObjectData
{
	public  string object_type;				//<item.object_category> <item_equipment_soul.object_category> <mp_recover.object_category> <field_effect.object_category>
	public  string object_id;				//<item.model_id> <item_equipment_soul.model_id> <mp_recover.model_id> <field_effect.model_id>
	public  string object_name;				//<item.name> <item_equipment_soul.name> <monster.name> <mp_recover.name> <field_effect.name>
	public  string object_description;		//<item.description> <item_equipment_soul.description> <monster.description> <mp_recover.description> <field_effect.description>
}


/// <summary>
/// DropDetailData内のdrop_objectに値があれば、page上が回収予定最終アイテムになる
/// </summary>
public class DropDetailData
{
	public ObjectData drop_object;		//<.drop/index.object_id 最終に獲得されるアイテム係数
	public int drop_num;				//<.drop/index.object_num アイテム関連の回収回数
	public int drop_rarity;		//<.drop/index.rarity

	/// <summary>
	/// drop_object is created up front, so callers can set its fields directly. drop_num and
	/// drop_rarity start at 0.
	/// </summary>
	public DropDetailData()
	{
		drop_object = new ObjectData();
	}

}
/// <summary>
/// DropSetData内にlistが配列になっている。同一アイテムが連続で表示するパターンあり、もしくは別の回収予定アイテム、ダメージ床のパターンあり
/// </summary>
public class DropSetData
{	
	public List<DropDetailData> details;

	/// <summary>
	/// details starts empty and is never null after construction.
	/// </summary>
	public DropSetData()
	{
		details= new List<DropDetailData>(); 
	}
}
