/*
 * Holds one completion bonus read from a dictionary, keeping every value as a string; each key
 * must be present with a non-null value, and an empty name is replaced by localized text keyed by
 * the object category.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CompleteBonus {
	public string name;
	public string description;
	public string objectCategory;
	public string targetId;
	public string characterLv;
	public string displeyRareFlag;
	public string sum;

	public void SetData(IDictionary _data)
	{
		name               = _data["name"].ToString();
		description        = _data["description"].ToString();
		objectCategory     = _data["object_category"].ToString();
		targetId           = _data["target_id"].ToString();
		characterLv        = _data["char_lv"].ToString();
		displeyRareFlag    = _data["disp_rare_flg"].ToString();
		sum                = _data["sum"].ToString();

		if(string.IsNullOrEmpty(name))
		{
			// For example, an empty name with object_category "3" looks up the key
			// "objectcategory_3".
			name = Localize.Get("objectcategory_"+objectCategory);
		}
	}



}
