/*
 * Fills a character status panel from a UICharacterData and can also reset it to blanks. Data
 * arrives through SetData, through a player character id or a master character id that
 * character_manager turns into data, or directly. Each of these three loaders ends in
 * SetByCharData. SetByCharData stores the data in the data field, redraws the widgets through
 * ShowData, and then forwards the same data to target. ShowData reads only the data field, so data
 * must be set before it runs. Most numeric fields arrive as strings and are parsed in place, so
 * apart from the handled "-" cases they must be valid numbers.
 */
using UnityEngine;
using System;

/*
 * キャラのステータスを表示するクラス
 */
public class UIMonsterStatus : UIStatus
{
	// 報告中、受取した情報が目標の更新用
	public GameObject target;

	// 白板 / そのキャラの情報
	public SwitchObjects cover;
	// そのキャラのモデル
	public MonsterImage image_character;
	public Monster3dModel model_character;
	// そのキャラの名前
	public Label character_name;
	// そのキャラの名前
	public Label character_name2;
	// そのキャラの説明
	public Label character_description;
	// 出典
	public Label character_series;
	// そのキャラのレア
	public UISprite character_rarity_type_1;
	public Label character_rarity_type_2;
	public BaseRarity character_rarity_type_3;
	// そのキャラの属性
	public Image image_character_attribute;
	public Label character_attribute;
	// そのキャラのレベル
	public Label character_lv_old;
	// そのキャラのレベル(添付)
	public Label character_lv_old_attach;
	// そのキャラのレベル(添付 攻撃、体力分)
	public Label character_lv_old_attach2;
	public Label character_max_lv_old;
	// 何に使った
	public Label character_lv_add;
	// そのキャラのコスト
	public Label character_cost_old;
	// そのキャラの攻撃力
	public Label character_atk_old;
	// 何に使った計算結果
	public Label character_atk_add;
	// 現在の計算結果
	public Label character_atk_added;
	// 攻撃力量は（後ろにの計算結果×５）
	public Label character_atk_multiple_add;
	// 攻撃力量の増幅現わす
	public Slider slider_character_atk;
	public Slider slider_character_atk_add;
	// 体力
	public Label character_hp_old;
	public Label character_hp_add;
	// 現在の計算結果
	public Label character_hp_added;
	// 体力の量は（後ろにの計算結果×10）
	public Label character_hp_multiple_add;
	// 体力の増幅現わす
	public Slider slider_character_hp;
	public Slider slider_character_hp_add;
	//	攻撃力 + 体力 (+SSS)
	public Label atk_hp_add;
	public Label character_exp_old;
	// 何に使った
	public Label character_exp_add;
	// 次のレベルまでに必要経験値
	public Label character_exp_nextlevel;
	// 現在の増幅現わす
	public Slider slider_character_exp;
	// 何に使った計算結果の増幅現わす
	public Slider slider_character_exp_add;
	//ロックフラグ
	public SwitchObjects character_lock_flg;
	public SwitchObjects character_clone_flg;
	public SwitchObjects character_unique_flg;
	public Label evolution_tension;

	// そのキャラのアクティブスキル
	public Label active_skill_name;
	public Label active_skill_description;
	public Label active_skill_lv;
	public Label active_skill_need_tension;

	// そのキャラのパッシブスキル
	public Label passive_skill_name_1;
	public Label passive_skill_description_1;

	// そのキャラの装備
	public Label equipment_name;
	public Label equipment_description;

	// btnプッシュ
	public CharacterSkill char_skill_info;
	//添付のシール
	public GameObject equipment_exist;
	public GameObject lockflag_exist;

	/// <summary>
	/// Only SetByUserCharId and SetByCharId use this, to build a UICharacterData from an id. The
	/// two calls differ only in the ConvertType they pass.
	/// </summary>
	public UICharacterManager character_manager = new UICharacterManager();
	/// <summary>
	/// Holds the character currently shown. ShowData reads every value from here, and SetByCharData
	/// replaces it before each redraw.
	/// </summary>
	public UICharacterData data = new UICharacterData();

	/// <summary>
	/// UIStatusクラスのセットデータ
	/// </summary>
	/// <param name="_data">UIStatusで継承したインターフェイスと同等のクラス</param>
	/// <returns>なし</returns>
	public override void SetData (UIData _data)
	{
		// The as cast yields null for any UIData that is not a UICharacterData, and ShowData then
		// fails on the null data. Callers must therefore pass character data.
		SetByCharData(_data as UICharacterData);
	}

	/// <summary>
	/// プレイヤーのキャラマスターIDによって、初期化する
	/// </summary>
	/// <param name="player_character_id">>プレイヤーのキャラマスターID</param>
	/// <returns>なし</returns>
	public void SetByUserCharId (string player_character_id)
	{
		SetByCharData(character_manager.SetPlayerCharacterData(UIBaseData.ConvertType.PLAYER_CHARACTER_ID,player_character_id));
	}


	/// <summary>
	/// クエスト詳細の敵モンスターのキャラマスターIDによって、初期化する
	/// </summary> 
	/// <param name="character_id">>キャラマスターID</param>
	/// <returns>なし</returns>
	public void SetByCharId(string character_id)
	{
		SetByCharData(character_manager.SetPlayerCharacterData(UIBaseData.ConvertType.CHARACTER_ID,character_id));
	}

	/// <summary>
	/// 共同化した情報によって、初期化する
	/// </summary>
	/// <param name="character_data">キャラの情報</param>
	/// <returns>なし</returns>
	public void SetByCharData (UICharacterData character_data)
	{
		data = character_data;

		ShowData();

		if (target != null)
		{
			// This runs after ShowData, so the receiver gets the same data the panel now shows.
			// SendMessage calls SetInfomation on the components of target's GameObject and logs an
			// error when none of them has that method.
			target.SendMessage("SetInfomation",data);
		}
		
		return;
	}

	public void ShowData()
	{

		// ShowData sets this flag to 1 and Clear sets it to 0.
		cover.i_flag           = 1;
		
		// An empty CharacterImageId falls back to CharacterID, so the image gets the character's
		// own id when no separate image id is given.
		image_character.id     = "" == data.Character.CharacterImageId ? data.Character.CharacterID : data.Character.CharacterImageId; 
		// モデルの同じ場合は、データだけを入れて、なので動作なし
		// ボスモデルをクリアできないよのでここに追加した
		if(data.Character.CharacterID != model_character.monster)
		{
			model_character.id = data.Character.CharacterID;
		}
		
		character_name.text        = data.Character.CharacterName;
		character_name2.text       = data.Character.CharacterName;
		// The stored text marks line breaks with the two characters "/n". They become real
		// newlines here and in the skill and equipment descriptions below.
		character_description.text = data.Character.CharacterDescription.Replace("/n","\n");
		character_series.text      = data.Character.CharacterSeriesName;
		
		if(character_rarity_type_1 != null)
		{
			// Rarity "0" hides the icon through its alpha and does not deactivate it. Any other
			// rarity builds the sprite name from the rarity string, e.g. "3" gives
			// "icon_rarity_3".
			if (data.Character.CharacterRarity != "0")
			{
				character_rarity_type_1.alpha = 1;
				character_rarity_type_1.spriteName = "icon_rarity_"+data.Character.CharacterRarity;

				// The star sprite must be a direct child named TL_RarityStar; otherwise FindChild
				// returns null and the GetComponent call throws. Only rarities "1" to "5" change
				// its sprite, so any other value keeps the previous one.
				UISprite trl   = character_rarity_type_1.transform.FindChild("TL_RarityStar").GetComponent<UISprite>();

				if(data.Character.CharacterRarity == "1"){ trl.spriteName = "rarity1";}
				if(data.Character.CharacterRarity == "2"){ trl.spriteName = "rarity2";}
				if(data.Character.CharacterRarity == "3"){ trl.spriteName = "rarity3";}
				if(data.Character.CharacterRarity == "4"){ trl.spriteName = "rarity4";}
				if(data.Character.CharacterRarity == "5"){ trl.spriteName = "rarity5";}
			}
			else
			{
				character_rarity_type_1.alpha = 0;
			}
		}
		
		// Unlike the other two rarity widgets, this label has no null check and must be assigned.
		// It is also set for rarity "0".
		character_rarity_type_2.text = MonsterUtils.RareToLabel (data.Character.CharacterRarity, 2);
		if(character_rarity_type_3 != null) {
			character_rarity_type_3.SetRarity(data.Character.CharacterRarity);
		}

		character_attribute.text     = data.Character.CharacterAttribute; 
		image_character_attribute.id = MonsterUtils.GetAttributeSprite(data.Character.CharacterAttribute);

		character_lv_old.text        = data.Character.CharacterLV;
		character_lv_add.text        = string.Empty;

		// The "Lv " prefix is added only when a level exists. An empty level leaves both attached
		// labels blank instead of showing a bare prefix.
		if(data.Character.CharacterLV != string.Empty)
		{
			character_lv_old_attach.text  = "Lv "+data.Character.CharacterLV;
			character_lv_old_attach2.text = "Lv "+data.Character.CharacterLV;
		}
		else
		{
			character_lv_old_attach.text  = string.Empty;
			character_lv_old_attach2.text = string.Empty;
		}
		// Shows current over max level, e.g. "12/50". An empty level gives "/50".
		character_max_lv_old.text = data.Character.CharacterLV +"/"+ data.Character.CharacterMaxLV;
		
		character_cost_old.text   = data.Character.CharacterCost;
		
		character_atk_old.text          = data.Character.CharacterATK;
		character_atk_add.text          = MonsterUtils.IntToPMLabel(data.Character.CharacterPlusATK,"-");
		// The plus value itself is shown above. This label shows its attack effect of five per
		// point, e.g. CharacterPlusATK "3" gives 15. This parse runs even when CharacterATK is
		// "-", so CharacterPlusATK must always parse as an integer.
		character_atk_multiple_add.text = MonsterUtils.IntToPMLabel((int.Parse(data.Character.CharacterPlusATK) * 5),string.Empty);

		if (character_atk_added.label != null)
		{
			// With no plus points the base attack is copied as it is. Otherwise the total is base
			// plus five per point, e.g. ATK "1200" with plus "3" gives 1215, drawn in yellow. The
			// whole block is skipped when the label component is absent.
			if(data.Character.CharacterPlusATK == "0")
			{
				character_atk_added.text = data.Character.CharacterATK;
			}
			else
			{
				character_atk_added.text = ((int.Parse(data.Character.CharacterPlusATK) * 5) + int.Parse(data.Character.CharacterATK)).ToString();
				character_atk_added.label.color = new Color(1f,1f,0f);
			}
		}

		// Both bars are fractions of CharacterMaxATK and are skipped only when attack is "-". For
		// example, 1200 of 2000 gives 0.6 for the base bar; with plus "3", the add bar gets (15 +
		// 1200) / 2000 = 0.6075.
		if(data.Character.CharacterATK != "-")
		{
			slider_character_atk.value  = float.Parse(data.Character.CharacterATK) / float.Parse(data.Character.CharacterMaxATK);
		}
		if(data.Character.CharacterATK != "-")
		{
			slider_character_atk_add.value  = ((float.Parse(data.Character.CharacterPlusATK) * 5) + float.Parse(data.Character.CharacterATK)) / float.Parse(data.Character.CharacterMaxATK);
		}
		
		character_hp_old.text           = data.Character.CharacterHP;
		// Hit points follow the attack pattern but use ten per plus point instead of five, e.g.
		// CharacterPlusHP "2" gives 20, and HP "800" becomes 820.
		character_hp_add.text           = MonsterUtils.IntToPMLabel(data.Character.CharacterPlusHP,"-");
		character_hp_multiple_add.text  = MonsterUtils.IntToPMLabel((int.Parse(data.Character.CharacterPlusHP) * 10),string.Empty);

		if (character_hp_added.label != null)
		{
			if(data.Character.CharacterPlusHP == "0")
			{
				character_hp_added.text = data.Character.CharacterHP;
			}
			else
			{
				character_hp_added.text = ((int.Parse(data.Character.CharacterPlusHP) * 10) + int.Parse(data.Character.CharacterHP)).ToString();
				character_hp_added.label.color = new Color(1f,1f,0f);
			}
		}

		// As with attack, both bars divide by CharacterMaxHP and are skipped only for "-".
		if(data.Character.CharacterHP != "-")
		{
			slider_character_hp.value  = float.Parse(data.Character.CharacterHP) / float.Parse(data.Character.CharacterMaxHP);
		}
		if(data.Character.CharacterHP != "-")
		{
			slider_character_hp_add.value  = ((float.Parse(data.Character.CharacterPlusHP) * 10) + float.Parse(data.Character.CharacterHP)) / float.Parse(data.Character.CharacterMaxHP);
		}

		character_exp_old.text            = data.Character.CharacterEXP;
		// The added experience is fixed at "0", so both experience bars below show the same value.
		character_exp_add.text            = "0";
		character_exp_nextlevel.text      = data.Character.CharacterNextLvEXP;
		// The bars scale experience by a fixed 10000 and not by CharacterNextLvEXP, e.g. 2500
		// experience gives 0.25.
		slider_character_exp.value        = (float.Parse(data.Character.CharacterEXP)) / 10000;
		slider_character_exp_add.value    = (float.Parse(data.Character.CharacterEXP)) / 10000; 
		
		evolution_tension.text      = data.Character.CharacterEvoluteTension;
		
		// An active skill counts as missing when its name is "0", "-", null or empty. In that case
		// the placeholder texts from MonsterUtils are shown instead.
		if (data.ActiveSkill.Name == "0" || data.ActiveSkill.Name == "-" || string.IsNullOrEmpty(data.ActiveSkill.Name))
		{
			active_skill_name.text        = MonsterUtils.noActiveskillName;
			active_skill_description.text = MonsterUtils.noActiveskillDescription;
		}
		else
		{
			active_skill_name.text        = data.ActiveSkill.Name;
			active_skill_description.text = data.ActiveSkill.Description.Replace("/n","\n");
		}
		// The level reads "-" when either the character's skill level or the skill's max is "0".
		// Otherwise it shows current over max, e.g. "2/5".
		if (data.Character.CharacterSkillLv == "0" || data.ActiveSkill.MaxLv == "0")
		{
			active_skill_lv.text = "-";
		}
		else
		{
			active_skill_lv.text = data.Character.CharacterSkillLv+"/"+data.ActiveSkill.MaxLv;
		}
		active_skill_need_tension.text = data.ActiveSkill.NeedTension;


		// Only the name "0" marks a missing passive skill, which is a narrower check than the one
		// for the active skill above.
		if (data.PassiveSkill.Name == "0")
		{
			passive_skill_name_1.text        = MonsterUtils.noPassiveskillName;
			passive_skill_description_1.text = MonsterUtils.noPassiveskillDescription;
		}
		else
		{
			passive_skill_name_1.text        = data.PassiveSkill.Name;
			passive_skill_description_1.text = data.PassiveSkill.Description.Replace("/n","\n");
		}
		
		// Name and description are copied even when the name is "0". Only the equipment_exist
		// marker below depends on that value.
		equipment_name.text        = data.Accessory.Name;
		equipment_description.text = data.Accessory.Description.Replace("/n","\n");
		
		//lockflag を入れる
		character_lock_flg.s_flag  = data.Character.LockFlag;
		character_clone_flg.s_flag = data.Character.CloneFlag;
		// The flag is 1 when the character has any unique evolution entries and 0 for an empty
		// list. The list itself must not be null.
		character_unique_flg.i_flag = data.Character.characterUniqueEvolutionDataList.Count == 0 ? 0 :1 ;
		if(equipment_exist != null)
		{
			if (data.Accessory.Name != "0")
			{
				equipment_exist.SetActive(true);
			}
			else
			{
				equipment_exist.SetActive(false);
			}
		}
		
		if(lockflag_exist != null)
		{
			// Any lock value other than "0" shows the lock marker.
			if (data.Character.LockFlag != "0")
			{
				lockflag_exist.SetActive(true);
			}
			else
			{
				lockflag_exist.SetActive(false);
			}
		}
		
		// This sums the raw plus points, not their scaled effects, e.g. plus HP 2 and plus ATK 3
		// give 5. The label is shown only for a positive sum and hidden otherwise.
		int i = int.Parse(data.Character.CharacterPlusHP) + int.Parse(data.Character.CharacterPlusATK);
		
		if (atk_hp_add.label != null)
		{
			if (i > 0)
			{
				atk_hp_add.label.gameObject.SetActive(true);
				atk_hp_add.text = MonsterUtils.IntToPMLabel(i,string.Empty);
			}
			else
			{
				atk_hp_add.label.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// 消す
	/// </summary> 
	/// <param>なし</param>
	/// <returns>なし</returns>
	public void Clear ()
	{
		// Resets the panel to empty or "-" texts and zero sliders. It neither changes data nor
		// notifies target.
		cover.i_flag           = 0;
		image_character.id     = "000000000";
		model_character.id 	   = string.Empty;
		
		character_name.text        = string.Empty;
		character_name2.text       = string.Empty;
		character_series.text      = string.Empty;

		if(character_rarity_type_1 != null)
		{
			character_rarity_type_1.alpha = 0;
		}
		
		character_rarity_type_2.text = string.Empty;
		if(character_rarity_type_3 != null) {
			// This passes the integer 0, while ShowData passes the rarity string.
			character_rarity_type_3.SetRarity(0);
		}
		
		character_attribute.text     = string.Empty; 
		image_character_attribute.id = "-";
		
		character_lv_old.text     = "-";
		character_lv_add.text     = string.Empty;
		character_lv_old_attach.text = string.Empty;
		character_lv_old_attach2.text = string.Empty;
		character_max_lv_old.text = "-";
		
		character_cost_old.text = "-";
		
		character_atk_old.text          = "-";
		character_atk_add.text          = "-";
		character_atk_multiple_add.text = string.Empty;
		slider_character_atk.value      = 0;
		slider_character_atk_add.value  = 0;
		
		character_hp_old.text           = "-";
		character_hp_add.text           = "-";
		character_hp_multiple_add.text  = string.Empty;
		slider_character_hp.value       = 0;
		slider_character_hp_add.value   = 0;
		
		character_exp_old.text          = "-";
		character_exp_add.text          = "-";
		character_exp_nextlevel.text    = string.Empty;
		slider_character_exp.value      = 0;
		slider_character_exp_add.value  = 0;
		
		evolution_tension.text     = string.Empty;
		
		active_skill_name.text        = string.Empty;
		active_skill_description.text = string.Empty;
		active_skill_lv.text          = string.Empty;
		active_skill_need_tension.text = string.Empty;

		passive_skill_name_1.text        = string.Empty;
		passive_skill_description_1.text = string.Empty;
		
		equipment_name.text        = string.Empty;
		equipment_description.text = string.Empty;

		character_lock_flg.s_flag  = "0";
		character_clone_flg.s_flag = "0";
		
		if(equipment_exist != null)
		{
			equipment_exist.SetActive(false);
		}
		
		if(lockflag_exist != null)
		{
			lockflag_exist.SetActive(false);
		}
		
		if (atk_hp_add.label != null)
		{
			atk_hp_add.label.gameObject.SetActive(false);
		}
		
		return;
	}
}
