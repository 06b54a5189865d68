/*
 * Popup variant that holds a list of its text input fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPopupInput : UIPopup
{
	public List<UIInput> InputBoxList;
}
