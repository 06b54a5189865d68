/*
 * Copies one AI tactics row from a Hashtable into twelve string fields, without parsing any of
 * them.
 */
using UnityEngine;
using System.Collections;

public class CharacterAiSet 
{
	public string tactics_id;
	public string	type;
	public string	val_1;
	public string	val_2;
	public string	val_3;
	public string detail_id;
	public string sort_order;
	public string detail_val_1;
	public string detail_val_2;
	public string detail_val_3;
	public string detail_val_4;
	public string detail_val_5;

	/// <summary>
	/// Every key must be present with a non-null value, because each is converted with ToString.
	/// Numbers stay as text, so a sort_order of 0 is kept as the string "0".
	/// </summary>
	public void SetData(Hashtable _data) 
	{
		this.tactics_id = _data[ "tactics_id"].ToString();
		this.type       = _data[ "type"].ToString();
		this.val_1      = _data[ "val_1"].ToString();
		this.val_2      = _data[ "val_2"].ToString();
		this.val_3      = _data[ "val_3"].ToString();
		this.detail_id    = _data[ "detail_id"].ToString();
		this.sort_order   = _data[ "sort_order"].ToString();
		this.detail_val_1 = _data[ "detail_val_1"].ToString();
		this.detail_val_2 = _data[ "detail_val_2"].ToString();
		this.detail_val_3 = _data[ "detail_val_3"].ToString();
		this.detail_val_4 = _data[ "detail_val_4"].ToString();
		this.detail_val_5 = _data[ "detail_val_5"].ToString();
	}
}
