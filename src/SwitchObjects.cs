/*
 * Setting i_flag activates only the object at that index and hides every other one, so an
 * out-of-range value hides them all. b_flag maps true/false to 1/0, and s_flag parses a number
 * string.
 */
using UnityEngine;

/// <summary>
/// フラグの値の番号のオブジェクトだけを表示する
/// </summary>
public class SwitchObjects : MonoBehaviour
{
	public GameObject[] objects;

	private int _i_flag;

	public int i_flag
	{
		get
		{
			return _i_flag;
		}
		set
		{
			_i_flag = value;
			for (int i = 0; i < objects.Length; i++)
			{
				objects[i].SetActive(i == value);
			}
		}
	}

	public bool b_flag
	{
		get { return i_flag == 1; }
		set { i_flag = value ? 1 : 0; }
	}

	public string s_flag
	{
		get { return i_flag.ToString(); }
		set { i_flag = int.Parse(value); }
	}
}
