/*
 * On the stage select screen, Btn_Lock creates a locked room and Btn_Open an open one; other
 * buttons go to eventTarget.
 */
using UnityEngine;

// ポップアップ146: 部屋を作る (公開/非公開)
public class CreateRoomPopup : UIPopup {
	void OnButtonL(GameObject btn)
	{
		QuestMultiStageSelectMain QMSSM = eventTarget as QuestMultiStageSelectMain;
		if (btn.name == "Btn_Open" || btn.name == "Btn_Lock") QMSSM.CreateRoom(btn.name == "Btn_Lock");
		else eventTarget.OnButtonL(btn);
	}
}
