/*
 * Shows a monster before and after evolution along with the gold left afterwards. On OK it hands
 * the material monster to the evolution or clone screen that opened it.
 */
using UnityEngine;

public class EvolutionResultPopup : UIPopup
{
	public UIMonsterStatus base_status;
	public UIMonsterStatus result_status;
    public UILabel possessionGold;
    public UILabel resultGold;
    public Label userName;
    public string playercharID;
	UICharacterData material;
	UICharacterData result;
    public UILabel warning;

	public void SetData(UICharacterData material_Data, UICharacterData result_data, int flag, int needgold)
	{
		material = material_Data;
		result = result_data;
        playercharID = material_Data.Character.PlayerCharacterID;
		base_status.SetByCharData (material_Data);
		result_status.SetByCharData (result_data);
		// A flag of -1 swaps the result image for a fixed id, 0 grays it, and any other value
		// leaves the result as it is shown.
		switch (flag) {
		case -1:
                result_status.image_character.id = "000000001";
                break;

		case 0:
				result_status.image_character.texture.color = Constants.LABEL_COLOR_GRAY;
				break;
		}
        if (possessionGold != null)
        {
            possessionGold.text = GameManager.playerStatus.Gold;
        }
        // Gold is held as a string and is parsed here, so "5000" with a needgold of 1200 shows
        // 3800.
        int resultgold = int.Parse(GameManager.playerStatus.Gold) - needgold;
        if (resultGold != null)
        {
            resultGold.text = resultgold.ToString();
        }
	}

	void OnButtonL(GameObject btn)
	{
        if (btn.name == "Btn_OK")
        {
        MonsterEvolutionMain MEM = eventTarget as MonsterEvolutionMain;
        if (MEM != null)
        {
            MEM.material_data = material.Character.PlayerCharacterID;
            MEM.scene_param.material_data_player_char_id = MEM.material_data;
            // clickBtn records whether the material matches the tip's unique id at index 2 or at
            // index 3. It stays unchanged if neither matches.
            if (material.Character.CharacterID == MEM.tip.uniqueid[2])
            {
                MEM.clickBtn = 2;
            }
            else if (material.Character.CharacterID == MEM.tip.uniqueid[3])
            {
                MEM.clickBtn = 3;
            }
            eventTarget.ClosePopup();
            MEM.MoveToState(2);
        }
		// This is not an else branch. Both casts are tried, and only the one that matches
		// eventTarget's actual type acts.
		MonsterCloneMain MCM = eventTarget as MonsterCloneMain;
		if (MCM != null)
        {
            MCM.ClickApply(material, result);
        }
        }
    }
}
