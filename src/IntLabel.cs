/*
 * Serializable number holder for a UILabel. Setting num stores the value and, when a label is
 * assigned, writes prefix plus the value to it. Default text that fails to parse gives 0.
 */
using System;

/// <summary>
/// 数値を表示するラベル
/// </summary>
[Serializable]
public class IntLabel
{
	public UILabel label;

	string prefix;
	int _num;

	public IntLabel(string _prefix, string default_text)
	{
		prefix = _prefix;
		int.TryParse(default_text, out _num);
	}

	[UnityEngine.HideInInspector]
	public int num
	{
		get { return _num; }
		set
		{
			_num = value;
			if (label != null) label.text = prefix + value;
		}
	}
}
