/*
 * Lets the player pick a name from the candidates or type one; confirming writes it to the player
 * status and closes the popup.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// チュートリアルの最後にプレイヤー名を決めるポップアップ (156)
/// </summary>
public class TutorialEndPopup : UIPopup
{
	public UIInput input;

	private List<string> _defNames;

	//! 名前の候補 (設定すると最初の候補を入力欄に入れる)
	public List<string> defNames
	{
		get
		{
			return _defNames;
		}
		set
		{
			_defNames = value;
			// The value must not be null; an empty list leaves the input text as it was.
			if (_defNames.Count != 0)
			{
				input.value = _defNames[0];
			}
		}
	}

	void OnButtonL(GameObject btn)
	{
		switch (btn.name)
		{
			case "Btn_Random":
				// The int overload of Random.Range excludes its upper bound, so every candidate
				// index can come up; this needs at least one candidate.
				input.value = defNames[Random.Range(0, defNames.Count)];
				break;
			case "Btn_Decide":
			case "Btn_Ok":
				GameManager.playerStatus.Name = input.value;
				eventTarget.ClosePopup();
				break;
		}
	}
}
