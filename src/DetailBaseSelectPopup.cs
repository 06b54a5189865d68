/*
 * Shows a chosen monster's status and sends button presses to whichever screen opened the popup,
 * found by casting eventTarget. SetBaseData stores the monster that every later action passes on,
 * so it should run before any button is pressed. SetButton renames the second button, and that
 * name picks the branch taken in OnButtonL.
 */
using UnityEngine;

public class DetailBaseSelectPopup : UIPopup
{
    public UIMonsterStatus status;
    UICharacterData base_data;

	public GameObject btn1;
	public GameObject btn2;

	bool autoFlag;

	/// <summary>
	/// An empty name leaves a single grayed first button centered at x = 0, and the second button
	/// is renamed either way.
	/// </summary>
	public void SetButton (string name)
	{
		if(name == string.Empty){
			btn2.SetActive(false);
			btn1.transform.localPosition = new Vector3(0,btn1.transform.localPosition.y, 0);
			UIUtils.GrayOutButton(btn1, ButtonSize.BIG, ButtonColor.BLUE);
		}
		btn2.name = name;
	}

	public void SetBaseData (UICharacterData data)
	{
		base_data = data;
		status.SetByCharData (data);
	}

    void OnButtonL(GameObject btn)
    {
        switch (btn.name)
        {
            case "Btn_Regist_Favorite":
                MonsterListMain MLM = eventTarget as MonsterListMain;
                if (MLM != null) MLM.RegistFavorite(base_data, 1);
                break;
            case "Btn_Unregist_Favorite":
                MonsterListMain MLM2 = eventTarget as MonsterListMain;
                if (MLM2 != null) MLM2.RegistFavorite(base_data, 0);
                break;

            case "Btn_Select_Elaboration":
                MonsterElaborationMain MEM = eventTarget as MonsterElaborationMain;
                if (MEM != null) MEM.ConfirmBaseMonster(base_data);
                break;
            case "Btn_Select_DeckMaking":
                MonsterDeckMakingMain MDM = eventTarget as MonsterDeckMakingMain;
                if (MDM != null) MDM.ConfirmMonster(base_data);
                break;
                
			case "Btn_Regist_Clone":
				MonsterCloneMain MCM = eventTarget as MonsterCloneMain;
				if(MCM != null) MCM.ConfirmMonster(base_data, autoFlag);
				break;
			case "Btn_Select":
				MonsterCloneMain MCM2 = eventTarget as MonsterCloneMain;
				if(MCM2 != null) MCM2.ConfirmMonster(base_data, autoFlag);
				break;
			case "Btn_Push":
				// The toggled value becomes the second argument of both clone confirmation cases
				// above.
				autoFlag = !autoFlag;
				break;
			case "Btn_LookStatus":
				if(base_data != null) eventTarget.MovetoMonsterDetail(base_data);
				break;
        }
    }
}
