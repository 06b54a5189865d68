/*
 * Fills the quest status panel on the deck-select screen from a hashtable of quest fields, finding
 * each NGUI widget by its scene path with GameObject.Find.
 */
using System.Collections;
using UnityEngine;

public class QuestDeckSelectQuestStatusWindow : MonoBehaviour
{
	
	void Start()
	{
		
	}
	
	void Update()
	{
	}
	
	//画面情報をセットする
	public void SetInformation( Hashtable _item_information )
	{

		QuestModel	model	=	new QuestModel();


		//クエストトップ画像設定
		GameObject	label_quest_title_no_obj	=	GameObject.Find("LabelQuestTitleNoTitle/LabelQuestTitleNo").gameObject;
		// The sprite name is built from the quest_id entry, so an id of 12 gives img_12. Each
		// lookup and ToString here throws if its key or object is missing.
		label_quest_title_no_obj.GetComponent<UISprite>().spriteName = "img_" + _item_information["quest_id"].ToString();

		//クエスト名称
		GameObject	quest_title_obj	=	GameObject.Find("LabelQuestTitleNoTitle/LabelQuestTitle").gameObject;
		quest_title_obj.GetComponent<UILabel>().text	=	_item_information["name"].ToString();


		//推奨ＬＶ
		GameObject	recoLv_obj	=	GameObject.Find("SpriteRecoLvBg/LabelRecoLv").gameObject;
		recoLv_obj.GetComponent<UILabel>().text			=	_item_information["quest_lv"].ToString();


		//消費体力
		GameObject	usePhysical_obj	=	GameObject.Find("SpriteUsePhysicalBg/LabelUsePhysical").gameObject;
		usePhysical_obj.GetComponent<UILabel>().text	=	_item_information["stamina"].ToString();

		//勝利条件アイコン
		GameObject	icon_win_obj	=	GameObject.Find("SpriteQuestTypeIcon").gameObject;
		icon_win_obj.GetComponent<UISprite>().spriteName = model.GetSpriteQuestWinConditionTypeName( _item_information["type"].ToString() );

		//勝利条件
		GameObject	winCondition_obj	=	GameObject.Find("LabelWinConditionTitle/LabelWinCondition").gameObject;
		// The win and lose texts are fixed strings, written whatever the type entry that picks the
		// icon.
		winCondition_obj.GetComponent<UILabel>().text	=	"全ての敵を倒せ";

		//敗北条件
		GameObject	loseCondition_obj	=	GameObject.Find("LabelLoseConditionTitle/LabelLoseCondition").gameObject;
		loseCondition_obj.GetComponent<UILabel>().text	=	"味方の全滅 / 拠点が落とされる";
		
	}
			
}
