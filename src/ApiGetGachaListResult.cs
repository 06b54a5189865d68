/*
 * Holds the parsed gacha entries; the list starts empty so parsers can add to it at once.
 */
using UnityEngine;
using System.Collections.Generic;
public class ApiGetGachaListResult {
	public List<UIGachaData>				gacha_list;

	public ApiGetGachaListResult()
	{
		gacha_list		= new List<UIGachaData>();
	}
}
