/*
 * Wraps a label; null text or missing label skips writes.
 */
using System;

[Serializable]
public class Label
{
	public UILabel label;

	[UnityEngine.HideInInspector]
	public string text { get { return label.text; } set {if (value != null && label != null) label.text = value;} }
}
