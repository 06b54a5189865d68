/*
 * Drives a Unity scene for combining a base monster with up to 8 material monsters. The scene has
 * three states: 1 picks the base, 2 shows the base with its chosen materials and the cost, and 3
 * picks materials from the grid. Everything shares the grid entries in list.thumGrid.datas. Each
 * entry carries blockData markers that decide whether it can be picked, and a selectData value
 * that holds its 1-based pick order or -1. The materials list keeps the picked IDs. Btn_Create
 * runs the combine request and moves to the animation scene. scene_param is saved on exit so that
 * the base pick survives a return from the detail or animation scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

public class MonsterElaborationMain : UIStateScene 
{
		/// <summary>
		/// Loaded from and saved back to SessionManager. base_data_player_char_id and last_state
		/// let MakeList rebuild the state the scene had when it was left.
		/// </summary>
		private SessionData.MonsterElaborationSceneParam scene_param;
		
		public UIThumList list;
		public GameObject monsterPrefab;
	
		public UIMonsterStatus base_infomation;
		public StatusButton[] materialButtons;
		
		bool confirm;
		public GameObject ConfirmButton;
		public GameObject goldInfo1;
		public UILabel possessgoldInfo1;
		
		public GameObject goldInfo2;
		public UILabel possessgoldInfo2;
		public UILabel expectGoldInfo2;
	
		public BoxCollider[] colliders;
	
		public NumberSet expectGoldInfo;
		public UILabel expectExpInfo;
	
		public GameObject clearButton;
		public GameObject okButton;

		[HideInInspector]
		public UICharacterData base_data;
		
		/// <summary>
		/// PlayerCharacterIDs of the picked materials, in pick order, capped at 8 by
		/// SelectMaterialMonster.
		/// </summary>
		private List<string> materials;
		
		/// <summary>
		/// Cost last computed by ShowInfomation. CombineApi checks it against the player's gold.
		/// </summary>
		int gold;
		
		List<UICharacterData> character_datas = new List<UICharacterData>();
		
		protected override void SetSessionDataScene()
		{
			character_datas = new UICharacterManager().SetCharacterDataAll(2);
			// The list total comes from the player's MaxCharacter string, so that value must parse
			// as an int.
			list.SetListNumber(0, character_datas.Count, int.Parse(GameManager.playerStatus.MaxCharacter),string.Empty);
			list.SetArrow(UIAnchor.Side.Left, UIAnchor.Side.Right, new Vector3(50, 30, 0),new Vector3(-50, 30, 0));
			scene_param = SessionManager.GetMonsterElaborationSceneParam();
		}
		
		protected override void SetSessionDataDebugScene()
		{
			character_datas = MonsterUtils.MakeDebugCharacterDataList(100);
			list.SetListNumber(0,character_datas.Count, character_datas.Count ,string.Empty);
			
			scene_param = new SessionData.MonsterElaborationSceneParam();
		}
		
		protected override void AwakeScene()
		{
			materials = new List<string>();
		}

		protected override void StartScene()
		{
			MakeList();
		}

		private void MakeList()
		{
			UIData[] datas = new UIData[character_datas.Count];
			for (int i = 0; i < datas.Length; i++)
			{
				datas[i] = character_datas[i];
				datas[i].listId = i;
			}
			
			float scale = (float)Screen.width/(float)Screen.height;
			// A screen aspect ratio above 1.51 passes 8 instead of 7 to the grid. For example,
			// 1920/1080 ≈ 1.78 gives 8, and 1024/768 ≈ 1.33 gives 7.
			list.SetGridData(monsterPrefab, datas, gameObject, scale > 1.51 ? 8 : 7, 3, 116, -125);
			list.thumSort.SortByValue("CharacterAttribute");
			
			// With no stored base ID, the scene starts in base selection. Otherwise it finds the
			// entry whose PlayerCharacterID matches and resumes from last_state.
			if(string.IsNullOrEmpty(scene_param.base_data_player_char_id))
			{
				Load(1);
			}
			else
			{
				for(int i = 0; i < list.thumGrid.datas.Length; i++)
				{
					UICharacterData data = list.thumGrid.datas[i] as UICharacterData;
					if(scene_param.base_data_player_char_id == data.Character.PlayerCharacterID)
					{
						base_data = list.thumGrid.datas[i] as UICharacterData;
					}
				}

				if(scene_param.last_state == 2)
				{
					// A base already at its max level cannot take more experience, so the scene
					// returns to base selection instead of state 2.
					if(base_data.Character.CharacterLV == base_data.Character.CharacterMaxLV)
					{
						Load(1);
					}
					else
					{
						Load(2);
					}
				}
				else if(scene_param.last_state == 3)
				{
					// Rebuilds block markers for material picking: 5 for clones, 2 for party
					// members and 1 for favorites on other entries, and 0 on the base. Any entry
					// that gets a marker other than a lone 5 also gets -2.
					for(int i = 0; i < list.thumGrid.datas.Length; i ++)
					{
						if(i != base_data.listId)
						{
							if(MonsterUtils.isClone(list.thumGrid.datas[i]))
							{
								list.thumGrid.datas[i].blockData.Add(5);
							}
							if(MonsterUtils.isInParty(list.thumGrid.datas[i]))
							{
								list.thumGrid.datas[i].blockData.Add(2);
							}
							if(MonsterUtils.isFavorite(list.thumGrid.datas[i]))
							{
								list.thumGrid.datas[i].blockData.Add(1);
							}
						}
						else
						{
							list.thumGrid.datas[base_data.listId].blockData.Add(0);
						}
						
						if(list.thumGrid.datas[i].blockData.Count == 0 || (list.thumGrid.datas[i].blockData.Count == 1 && list.thumGrid.datas[i].blockData.Contains(5)) )
						{
							continue;
						}
						
						list.thumGrid.datas[i].blockData.Add(-2);
					}
					Load(3);
				}
				else
				{
					Load(1);
				}
			}
		}

		protected override void UpdateScene()
		{
		}

		protected override void StateChange(int changedState)
		{
			// Stored so that MakeList can resume this state after the scene reloads.
			scene_param.last_state = changedState;
			switch(changedState)
			{
				case 1:
					base_data = null;
					scene_param.base_data_player_char_id = string.Empty;
					// Resets every entry for base picking. Clones get 5 and party members get 2.
					// Entries that were picked as materials get -1 before their selection is
					// cleared, so no selection carries into the new base choice.
					foreach(UIData data in list.thumGrid.datas)
					{
						data.blockData = new List<int>();
						UICharacterData character_data = data as UICharacterData;
						if(MonsterUtils.isClone(character_data))
						{
							data.blockData.Add(5);
						}
						if(MonsterUtils.isInParty(character_data))
						{
							data.blockData.Add(2);
						}
						if(data.selectData != -1)
						{
							data.blockData.Add(-1);
						}
						
						data.selectData = -1;
					}
					
					materials.Clear();
					list.ShowList(1);
					list.SetPageNumPosition(new Vector3(0,-174,0));
					foreach(BoxCollider collider in colliders)
					{
						collider.enabled = false;
					}
				
				break;
				case 2:
					list.HideList();
					
					// Rebuilds the block markers against the current base_data before the
					// materials are shown.
					SetCannotElaborationMonster();
					
					// Each button first gets the tab label. The picked materials then fill the
					// buttons from index 0, in grid order rather than pick order.
					foreach(StatusButton button in materialButtons)
						button.SetButton(Localize.Get("s504_s2_btn_tabmaterial"));
					int materialButtonIndex = 0;
					foreach(UIData data in list.thumGrid.datas)
					{
						if(materials.Contains((data as UICharacterData).Character.PlayerCharacterID))
						{
							materialButtons[materialButtonIndex].SetButton(data as UICharacterData);
							materialButtonIndex ++; 
						}
					}
					base_infomation.SetByCharData(base_data);
					
					// The Create button is usable only once at least one material is picked.
					// Btn_Create checks confirm and does nothing when it is false.
					if(materials == null|| materials.Count == 0)
					{
						confirm = false;
					}
					else
					{
						confirm = true;
					}
					// The information panel is refreshed after a 0.41 second delay.
					Invoke("ShowInfomation", 0.41f);
					UIUtils.GrayOutButton(ConfirmButton, ButtonSize.BIG, confirm ? ButtonColor.BLUE : ButtonColor.GRAY);
		
					foreach(BoxCollider collider in colliders)
					{
						collider.enabled = true;
					}
					
					break;
				case 3:
					list.ShowList(1);
					list.SetPageNumPosition(new Vector3(-50, -174,0));
					ShowInfomation();	
					foreach(BoxCollider collider in colliders)
					{
						collider.enabled = false;
					}
				break;
			}
		}
		
		/// <summary>
		/// Taps are routed by base_data: with no base yet, a tap starts base selection, and
		/// otherwise it toggles a material.
		/// </summary>
		private void SelectMonster(UICharacterData data)
		{
			if(base_data == null)
			{
				SelectBaseMonster(data);
			}
			else
			{
				SelectMaterialMonster(data);
			}
		}
		
		private void SelectBaseMonster(UICharacterData data)
		{
			// The ID is stored before confirmation so that CloseSessionDataScene keeps it when the
			// popup leads to the detail scene.
			scene_param.base_data_player_char_id = data.Character.PlayerCharacterID;
			ShowPopup(107, "s504_p107_title", new string[]{"s504_p107_btn_showdetail","s504_p107_btn_selectbase"});
			DetailBaseSelectPopup popup = staticObject.popupManager.showingPopup as DetailBaseSelectPopup;
			popup.SetBaseData(data);
			popup.SetButton("Btn_Select_Elaboration");
			popup.eventTarget = this;
		}
		
		/// <summary>
		/// Called from the DetailBaseSelectPopup after this scene sets itself as the popup's
		/// eventTarget.
		/// </summary>
		public void ConfirmBaseMonster(UICharacterData data)
		{
			ClosePopup();

			base_data = data;
			MoveToState(2);
		}
		
		public void SelectMaterialMonster(UICharacterData data)
		{
			// Only entries with no markers, or with a lone 5, can be toggled. Other taps skip to
			// the recalculation below.
			if(data.blockData.Count == 0 || ( data.blockData.Count == 1 && data.blockData.Contains(5)) )
			{
				if(data.selectData == -1)
				{
					if(materials.Count < 8)
					{
						staticObject.audioController.SePlay(SE_TYPE.UI_TAB);
						materials.Add(data.Character.PlayerCharacterID);
						// selectData becomes the 1-based pick order. For example, the third
						// material picked gets 3.
						list.thumGrid.datas[data.listId].selectData = materials.Count;
					}
				}
				else if(data.selectData != -1)
				{
					staticObject.audioController.SePlay(SE_TYPE.UI_TAB);
					// On removal, every picked entry with a higher order moves down by one. With
					// orders 1, 2 and 3, removing 2 turns 3 into 2, so the order stays gapless.
					int tempSelectData = data.selectData;
					if(materials.Count != 0)
					{
						foreach(UIData datas in list.thumGrid.datas)
						{
							if(materials.Contains((datas as UICharacterData).Character.PlayerCharacterID) && datas.selectData > tempSelectData)
							{
								datas.selectData --;
							}
						}
					}
					data.selectData = -1;
					materials.Remove(data.Character.PlayerCharacterID);
				}
			}

			// Cost is material count × base level × 100. For example, 3 materials on a level 10
			// base cost 3 × 10 × 100 = 3000.
			int expectGold = materials.Count * int.Parse(base_data.Character.CharacterLV) * 100; 
			expectGoldInfo.SetNumber(expectGold, int.Parse(GameManager.playerStatus.Gold));
			
			
			float expExpectAdd = 0f;
			if(materials.Count != 0)
			{
				UIUtils.GrayOutButton(clearButton,ButtonSize.MIDDLE, ButtonColor.YELLOW);
				UIUtils.GrayOutButton(okButton,ButtonSize.MIDDLE, ButtonColor.BLUE);
				foreach(UIData data2 in list.thumGrid.datas)
				{
					UICharacterData temp_chara_data = data2 as UICharacterData;
					if(materials.Contains(temp_chara_data.Character.PlayerCharacterID))
					{
						// A material with the same attribute as the base gives 1.5 times its
						// CharacterComboValue. For example, 100 with the same attribute plus 80
						// with another gives 150 + 80 = 230.
						expExpectAdd += float.Parse(temp_chara_data.Character.CharacterComboValue) * (base_data.Character.CharacterAttribute == temp_chara_data.Character.CharacterAttribute ? 1.5f:1);
					}
				}
			}
			else
			{
				UIUtils.GrayOutButton(clearButton,ButtonSize.MIDDLE, ButtonColor.GRAY);
				UIUtils.GrayOutButton(okButton,ButtonSize.MIDDLE, ButtonColor.GRAY);						
			}
			
			// When all 8 slots are full, every pickable entry that is not yet picked gets -2 so it
			// cannot be tapped. Below 8, SetCannotElaborationMonster rebuilds the markers, which
			// drops those -2 markers again.
			if(materials.Count == 8)
			{
				foreach(UIData un_selected_data in list.thumGrid.datas)
				{
					if(un_selected_data.selectData < 0)
					{
						if(un_selected_data.blockData.Count == 0 || ( un_selected_data.blockData.Count == 1 && un_selected_data.blockData.Contains(5)) )
						{
							un_selected_data.blockData.Add(-2);
						}
					}
				}
			}
			else
			{
				SetCannotElaborationMonster();
			}
			
			expectExpInfo.text = Mathf.CeilToInt(expExpectAdd).ToString();
			// Redraws the grid so that the changed selectData and blockData values appear.
			list.thumGrid.LoadAllData();
		}
		
		protected override void ButtonAction(GameObject btn)
		{
			var btnName = btn.name;
			switch (btnName)
			{
				case "Btn_Base_Monster":
					if(state == 2)
					{
						MoveToState(1);
					}
					break;
				case "Btn_Material":
					ShowInfomation();
					if(state == 2)
					{
						MoveToState(3);
					}
					break;
				case "Btn_Clear":
					// Clears every pick and leaves only the clone marker. ShowInfomation below
					// then calls SetCannotElaborationMonster, because the count is 0 and not 8,
					// which restores the full marker set.
					foreach(UIData data in list.thumGrid.datas)
					{
						list.thumGrid.datas[data.listId].blockData = new List<int>();
						if(MonsterUtils.isClone(list.thumGrid.datas[data.listId]))
						{
							list.thumGrid.datas[data.listId].blockData.Add(5);
						}
						
						list.thumGrid.datas[data.listId].selectData = -1;
					}
					
					materials.Clear();
					
					ShowInfomation();
					break;
				case "Btn_Ok":
					if(state == 3)
					{
						MoveToState(2);
					}
					break;
				case "Btn_Create":
					if(confirm)
					{
						bool selectedLimitedMonster = false;
						bool selectedAccMonster = false;
						foreach(UIData un_selected_data in list.thumGrid.datas)
						{
							UICharacterData data = un_selected_data as UICharacterData;
							
							if(materials.Contains(data.Character.PlayerCharacterID))
							{
								// Picked materials with a CharacterRarity of 3 or more trigger
								// popup 108. PopupAction sends any flag other than confirmaccesory
								// to MonsterMenu.
								if(Int32.Parse(data.Character.CharacterRarity) >= 3)
								{
									selectedLimitedMonster = true;
								}

								// A picked material whose Accessory.Name differs from "0" triggers
								// a yes/no dialog, which is handled in PopupAction.
								if(data.Accessory.Name != "0")
								{
									selectedAccMonster = true;
								}
							}
						}
						
						if(selectedLimitedMonster)
						{
							ShowPopup(108, "s504_p108_title", "s504_p108_msg_confirm");
						}
						else if(selectedAccMonster)
						{
							YesNoDialog("confirmaccesory", "s504_p95_title_confirmaccesory", "s504_p95_msg_confirmaccesory");
						}
						else
						{
							StartAPI();
						}
					}	
					break;
				case "Btn_Recipe":
					if(state == 2)
					{
						MoveToState(1);
					}
					break;
			}
		}
		
		private void StartAPI()
		{
			StartCoroutine(CombineApi() );
			
		}
		
		
		private IEnumerator CombineApi()
		{
			onClicked = true;
			
			// The gold check uses the gold value from the last ShowInfomation call.
			ApiCombine apiCombine = gameObject.AddComponent<ApiCombine>();
			
			if(int.Parse(GameManager.playerStatus.Gold) - gold < 0)
			{
				//王様の金貨が足りない。
				apiCombine.ErrorStatus = 13000;
				apiCombine.CommonErrorHandler();
			}
			else
			{	
				// Sends the base ID and the material ID list.
				apiCombine.SetPostData(base_data.Character.PlayerCharacterID,materials);
				yield return StartCoroutine(apiCombine.Request());
				if(apiCombine.CheckResponseStatus() == false)
				{
					yield break;
				}
				
				// Character data is fetched again after a successful combine, and the scene
				// changes only if both requests succeed.
				ApiGetUserCharInfo apiGetUserCharInfo = gameObject.AddComponent<ApiGetUserCharInfo>();
				
				yield return StartCoroutine( apiGetUserCharInfo.Request(GetUserCharType.NORMAL) );
				if(apiGetUserCharInfo.CheckResponseStatus() == false)
				{
					yield break;
				}
				
				SessionData.MonsterElaborationAniSceneParam monster_elaboration_ani_scene = SessionManager.GetMonsterElaborationAniSceneParam();
				monster_elaboration_ani_scene.character_infomation = base_data;
				Texture[] images = new Texture[materials.Count];
				// Takes the textures of the first materials.Count material buttons. State 2 filled
				// those buttons with the picked materials.
				for(int i = 0; i < images.Length; i++)
				{
					images[i] = materialButtons[i].status.image_character.texture.mainTexture;
					
				}
				monster_elaboration_ani_scene.images = images;
				monster_elaboration_ani_scene.apiResult = apiCombine.apiResult;
				
				SessionManager.SetMonsterElaborationAniSceneParam(monster_elaboration_ani_scene);
				GotoScene("MonsterElaborationAni", true);
			}
		}
		
		private void ShowInfomation()
		{
			// Uses the same cost formula as SelectMaterialMonster. A zero cost shows only the
			// owned gold panel, and a non-zero cost shows owned gold and gold minus cost.
			gold = materials.Count * int.Parse(base_data.Character.CharacterLV) * 100; 
			if(gold == 0)
			{
				goldInfo1.SetActive(true);
				goldInfo2.SetActive(false);
				possessgoldInfo1.text = GameManager.playerStatus.Gold;
			}
			else
			{
				goldInfo1.SetActive(false);
				goldInfo2.SetActive(true);
				possessgoldInfo2.text = GameManager.playerStatus.Gold;
				expectGoldInfo2.text = (int.Parse(GameManager.playerStatus.Gold) - gold).ToString() ;
			}
			expectGoldInfo.SetNumber(gold, int.Parse(GameManager.playerStatus.Gold));
			
			if(materials.Count != 0)
			{
				UIUtils.GrayOutButton(clearButton,ButtonSize.MIDDLE, ButtonColor.YELLOW);
				UIUtils.GrayOutButton(okButton,ButtonSize.MIDDLE, ButtonColor.BLUE);
			}
			else
			{
				UIUtils.GrayOutButton(clearButton,ButtonSize.MIDDLE, ButtonColor.GRAY);
				UIUtils.GrayOutButton(okButton,ButtonSize.MIDDLE, ButtonColor.GRAY);						
			}

			if(materials.Count == 8)
			{
				foreach(UIData un_selected_data in list.thumGrid.datas)
				{
					if(un_selected_data.selectData < 0)
					{
						if(un_selected_data.blockData.Count == 0 || ( un_selected_data.blockData.Count == 1 && un_selected_data.blockData.Contains(5)) )
						{
							un_selected_data.blockData.Add(-2);
						}

					}
				}
			}
			else
			{
				SetCannotElaborationMonster();
			}
			
			// fullLvExp is the second element returned by CharacterLvToExp for the base's current
			// level.
			int currentLvExp = Int32.Parse(base_data.Character.CharacterNextLvEXP);
			int fullLvExp = MonsterUtils.CharacterLvToExp(Int32.Parse(base_data.Character.CharacterLV), base_data)[1];
			
			float expExpectAdd = 0f;
			if(materials.Count != 0)
			{
				foreach(UIData data2 in list.thumGrid.datas)
				{
					UICharacterData temp_chara_data = data2 as UICharacterData;
					if(materials.Contains(temp_chara_data.Character.PlayerCharacterID))
					{
						expExpectAdd += float.Parse(temp_chara_data.Character.CharacterComboValue) * (base_data.Character.CharacterAttribute == temp_chara_data.Character.CharacterAttribute ? 1.5f:1);
					}
				}
			}
			
			// A base at max level shows 0 expected experience, whatever materials are picked.
			if(MonsterUtils.isMaxLv(base_data))
			{
				expExpectAdd = 0;
			}	
			
			expectExpInfo.text = Mathf.CeilToInt(expExpectAdd).ToString();
			
			base_infomation.character_exp_add.text = Mathf.CeilToInt(expExpectAdd).ToString();
			
			// The base bar shows (full − current) / full, and the added bar adds the expected
			// experience, capped at 1. For example, full 1000, current 400 and 230 expected give
			// 0.6 and 0.83.
			base_infomation.slider_character_exp.value =  (float)(fullLvExp - currentLvExp ) / (float)fullLvExp;
			base_infomation.slider_character_exp_add.value = Mathf.Min(1,(float)(fullLvExp - currentLvExp + expExpectAdd )/ (float)fullLvExp);
			// The max-level label turns yellow when the level equals the max level, and white
			// otherwise.
			if(base_infomation.character_max_lv_old.label != null)
			{
				if(base_data.Character.CharacterLV == base_data.Character.CharacterMaxLV)
				{
					base_infomation.character_max_lv_old.label.color = Constants.LABEL_COLOR_YELLOW;
				}
				else
				{
					base_infomation.character_max_lv_old.label.color = Constants.LABEL_COLOR_WHITE;
				}
			}
			
			list.thumGrid.LoadAllData();
		}
		
		/// <summary>
		/// Replaces every entry's markers. The base gets 0. Other entries get 5 for clones, 1 for
		/// favorites or isSpecial(…, 3), and 2 for party members. Any entry left with a marker
		/// other than a lone 5 also gets -2.
		/// </summary>
		private void SetCannotElaborationMonster()
		{
			foreach(UIData data in list.thumGrid.datas)
			{
				data.blockData = new List<int>();
			}
			
			for(int i = 0; i < list.thumGrid.datas.Length; i ++)
			{
				if(i != base_data.listId)
				{
					if(MonsterUtils.isClone(list.thumGrid.datas[i]))
					{
						list.thumGrid.datas[i].blockData.Add(5);
					}
					if(MonsterUtils.isFavorite(list.thumGrid.datas[i]) || MonsterUtils.isSpecial(list.thumGrid.datas[i], 3))
					{
						list.thumGrid.datas[i].blockData.Add(1);
					}
					if(MonsterUtils.isInParty(list.thumGrid.datas[i]))
					{
						list.thumGrid.datas[i].blockData.Add(2);
					}
					
				}
				else
				{
					list.thumGrid.datas[base_data.listId].blockData.Add(0);
				}
				
				if(list.thumGrid.datas[i].blockData.Count == 0 || ( list.thumGrid.datas[i].blockData.Count == 1 && list.thumGrid.datas[i].blockData.Contains(5)) )
				{
					continue;
				}
				
				list.thumGrid.datas[i].blockData.Add(-2);
			}
		}
		
		
		private void SelectMonsterLongPress(UICharacterData data)
		{
			if(data != null)
			{
				MovetoMonsterDetail(data);
			}
		}
		
		protected override void PopupAction (string flag, string action)
		{
			if(flag == "confirmaccesory")
			{
				if(action == "yes")
				{
					StartAPI();
				}
				else
				{
					ClosePopup ();
				}
			}
			else
			{
				GotoScene("MonsterMenu", true);
			}
		}
		
		private void PopupBack(int popupNum)
		{
			ClosePopup();
		}

		protected override void CloseSessionDataScene(string nextSceneName)
		{
			// The stored base ID is kept only when leaving for the animation or detail scene, so
			// MakeList can restore the base when the player returns. Any other exit clears it.
			if(nextSceneName != "MonsterElaborationAni" && nextSceneName != "MonsterDetail"){
				scene_param.base_data_player_char_id = string.Empty;
			}
			
			SessionManager.SetMonsterElaborationSceneParam(scene_param);
		}
}
