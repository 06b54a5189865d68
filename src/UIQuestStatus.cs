/*
 * Fills a quest detail panel from a UIQuestData or a QuestData. SetData accepts only UIQuestData
 * and passes it to the first SetByQuestData overload. That overload sets the texts, background
 * texture, attribute and clear state, and outside the QuestMain and QuestRoomInside scenes it also
 * sets the missions and their bonus slots. The QuestData overload updates only the name, level and
 * condition texts.
 */
using UnityEngine;


public class UIQuestStatus : UIStatus
{
	public UITexture window;

	public SwitchObjects clearNew;
	public Label stageName;
	public Label questNum;
	public Label questName;
	public Label comsumptionAp;
	public Label apAndEventInfo;

	public Label difficultLevel;
	public Label winCondition;
	public Label winCondition2;
	public Label loseCondition;
	public Label loseCondition2;

	public UISprite listNumber1;
	public UISprite listNumber2;

	public UISprite background_list;

	public QuestMissionStar missions;

	public BaseIconAttribute attributes;

	public override void SetData (UIData data)
	{ 
		if (!(data is UIQuestData))
		{
			return ;
		}
		
		SetByQuestData(data as UIQuestData);
	}

	public void SetByQuestData (UIQuestData data)
	{
		if(window != null)
		{
			window.mainTexture = AssetBundleManager.GetDownloadedTexture2dAssetBundle(30, data.fieldType.ToString());
		}

		questNum.text         = "QUEST " + data.questId;
		questName.text        = data.questName;

		stageName.text      = data.stageName;
		comsumptionAp.text    = data.comsumptionAp;
		apAndEventInfo.text   = Localize.Get("s403_s3_msg_apandevent", data.comsumptionAp, data.lastTime);
		difficultLevel.text   = data.difficultLevel;
		winCondition.text     = data.winCondition;
		loseCondition.text    = data.loseCondition;

		if(attributes != null) attributes.SetAttribute(data.attribute);
		
		// New takes precedence over cleared: the flag is 1 for new, 2 for cleared and 0 otherwise.
		if (data.isNew)
		{
			clearNew.i_flag = 1;
		}
		else
		{
			clearNew.i_flag = data.isClear ? 2 : 0;
		}
        if(UnityEngine.Application.loadedLevelName != "QuestMain" && UnityEngine.Application.loadedLevelName != "QuestRoomInside" )
        {
		    missions.SetMission(data.missions);

			// ミッション報酬アイコンと数
			if (data.missionBonus.Count > 0) {
				// Each bonus fills the slot with the same index only if that slot exists, so
				// bonuses beyond the slot count are dropped.
				for(int i = 0; i < data.missionBonus.Count; i++) {
					if(i < missions.bonusImage.Length) missions.bonusImage[i].SetImage(data.missionBonus[i].objectCategory, data.missionBonus[i].targetId);
					if(i < missions.bonusDescription.Length) missions.bonusDescription[i].text = "x"+ data.missionBonus[i].sum;
				}
			}
			else {
				// With no bonuses, every slot is emptied and the first description shows the
				// no-bonus message.
				foreach (ObjectImage _oi in missions.bonusImage)		_oi.Clear();
				foreach (Label _l in missions.bonusDescription)		_l.text = string.Empty;
				
				if(missions.bonusDescription.Length > 0) missions.bonusDescription[0].text = Localize.Get("s403_s3_msg_nomissionbonus");
			}
        }
	}

    public void SetByQuestData(QuestData data)
    {
		questName.text        = data.QuestName;
		difficultLevel.text   = data.QuestLV;
		// Conditions separate their parts with "/". The first label shows the parts on separate
		// lines and the second as a comma list, e.g. "A/B" gives "A" and "B" on two lines, and
		// "A,B".
		winCondition.text     = data.QuestWinCondition.Replace("/","\n");
		winCondition2.text    = data.QuestWinCondition.Replace("/",",");
		loseCondition.text    = data.QuestLoseCondition.Replace("/","\n");
		loseCondition2.text   = data.QuestLoseCondition.Replace("/",",");
    }
}
