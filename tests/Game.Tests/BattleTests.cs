// The quest battle (scene QuestMain), single player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests
{
	[Collection("Engine")]
	public class BattleTests
	{
		static IEnumerator Wrap(IEnumerator e, Action end) { yield return e; end(); }

		// Runs a request of the game's to its end.
		static void Call(ApiController api, Func<IEnumerator> request)
		{
			bool done = false;
			api.StartCoroutine(Wrap(request(), () => done = true));
			Boot.RunUntil(() => done, 20);
			Assert.True(done);
		}

		// The screen takes taps (no tap pending, no state animation).
		static bool Ready() { return !GameManager.CurrentUiStateScene.onClicked && !UIStateScene.inStateAnimation; }

		// What a tap does in the example: OnButtonL to the open popup, else the screen.
		static void Tap(string button)
		{
			UIPopup popup = UnityEngine.Object.FindObjectsOfType<UIPopup>().LastOrDefault(p => p.gameObject.activeInHierarchy);
			(popup != null ? popup.gameObject : GameManager.CurrentUiStateScene.gameObject).SendMessage("OnButtonL", new GameObject(button));
		}

		// What the game sets before QuestMain: the master and the AI table (Title2), the quest list (stage select), the
		// offline room, the player, the party and startQuest (QuestPartySelectMain.PrepareQuest), the quest's asset bundles (QuestEnter).
		static QuestManager Enter()
		{
			Boot.Fresh();
			Boot.Run(3);
			GameManager.playerStatus.ID = GameServer.Server.PlayerId;
			GameManager.playerStatus.ActiveQuestNo = "1001";
			GameManager.playerStatus.ActiveDeckNo = "1";
			var go = new GameObject("api");
			var master = go.AddComponent<ApiGetMaster>(); Call(master, master.Request);
			new QuestModel().SetCharacterAi();
			var chars = go.AddComponent<ApiGetUserCharInfo>(); Call(chars, () => chars.Request());
			var quests = go.AddComponent<ApiGetQuestList>(); quests.SetPostData("101"); Call(quests, quests.Request); quests.InsertDB();
			PhotonUtils.roomData = new QuestRoomData { quest_data = new UIQuestData { questId = "1001", questName = "Slime Trouble" } };
			if (PhotonNetwork.inRoom) PhotonNetwork.LeaveRoom();
			PhotonNetwork.offlineMode = true;
			PhotonNetwork.CreateRoom("SingleRoom");
			DBTransfer.dbManager.ClearTable("quest_player");
			new QuestModel().InsertQuestPlayer(new Hashtable { { "team_id", "1" }, { "player_id", GameManager.playerStatus.ID }, { "player_type", "1" }, { "player_name", "Tester" }, { "photon_id", "0" }, { "player_no", "0" } });
			var setParty = go.AddComponent<ApiSetUserParty>(); setParty.SetPostData("1"); Call(setParty, setParty.Request);
			var party = go.AddComponent<ApiGetUserParty>(); party.SetCase(2); party.SetPostData(new List<string> { GameManager.playerStatus.ID }, 1); Call(party, () => party.Request(0));
			var start = go.AddComponent<ApiStartQuest>(); start.SetPostData("1001"); Call(start, start.Request);
			var download = go.AddComponent<DownloadQuestAssetBundles>(); download.StartDownloadAssetBundles(go);
			Boot.RunUntil(() => download == null);
			Application.LoadLevel("QuestMain");
			Boot.RunUntil(() => GameManager.CurrentUiStateScene is BattleUIMain ui && ui.state == 10 && !ui.onClicked && !UIStateScene.inStateAnimation, 40);
			return UnityEngine.Object.FindObjectOfType<QuestManager>();
		}

		// The start button: stamina, the start effect, then the quest plays.
		static QuestManager Started()
		{
			QuestManager qm = Enter();
			Tap("Btn_Start");
			Boot.RunUntil(() => qm.questData.QuestStatus == QuestMessage.QuestStatus.PLAY);
			Assert.Equal(QuestMessage.QuestStatus.PLAY, qm.questData.QuestStatus);
			return qm;
		}

		static IEnumerable<CharacterManager> Team(QuestManager qm, string team) { return qm.characterManagerList.Where(cm => cm.characterData.TeamID == team); }

		[Fact]
		public void QuestLoadsThePartyAndTheEnemiesAndTheAIFights()
		{
			QuestManager qm = Enter();
			Assert.Equal(new[] { "200001", "200002", "200003" }, Team(qm, "1").Select(cm => cm.characterData.PlayerCharacterID));
			Assert.Equal(new[] { "ec4_1", "ec4_2" }, Team(qm, "2").Select(cm => cm.characterData.PlayerCharacterID));
			Assert.All(qm.characterManagerList, cm => Assert.True(cm.characterData.InvokeFlag && cm.characterData.ActiveFlag));
			Assert.Equal(10, GameManager.CurrentUiStateScene.state);
			Vector3 before = Team(qm, "2").First().transform.position;

			qm = Started();
			Boot.RunUntil(() => Vector3.Distance(before, Team(qm, "2").First().transform.position) > 1f && Team(qm, "1").Any(cm => cm.characterData.CurrentHP < cm.characterData.CurrentMaxHP) && Team(qm, "2").Any(cm => cm.characterData.CurrentHP < cm.characterData.CurrentMaxHP));
			Assert.True(Vector3.Distance(before, Team(qm, "2").First().transform.position) > 1f);
			Assert.Contains(Team(qm, "1"), cm => cm.characterData.CurrentHP < cm.characterData.CurrentMaxHP);
			Assert.Contains(Team(qm, "2"), cm => cm.characterData.CurrentHP < cm.characterData.CurrentMaxHP);
		}

		[Fact]
		public void WonQuestShowsTheResultAndGoesToTheStageSelect()
		{
			QuestManager qm = Started();
			BattleUIMain ui = UnityEngine.Object.FindObjectOfType<BattleUIMain>();
			Boot.RunUntil(() => qm.questData.QuestStatus == QuestMessage.QuestStatus.RESULT, 300);
			Assert.Equal(QuestData.QUEST_RESULT_STATUS_WIN, QuestData.QuestResultStatus);
			Assert.All(Team(qm, "2"), cm => Assert.False(cm.characterData.SubsistenceFlag));
			Boot.RunUntil(() => qm.sendEndQuest && ui.state == 12 && ui.resultUI.exp_num.text == "50");
			Assert.True(qm.sendEndQuest);
			Assert.Equal(12, ui.state);
			Assert.Equal("50", ui.resultUI.exp_num.text);
			Assert.True(ui.resultUI.missions[0].star_clear.activeSelf);
			Assert.False(ui.resultUI.missions[1].background.activeSelf);
			// one support in a single-player quest: its profile, not the two members' of a room
			Assert.True(ui.resultUI.support.gameObject.activeSelf && !ui.resultUI.member1.gameObject.activeSelf);
			for (int i = 0; i < 20 && Application.loadedLevelName != "QuestStageSelect"; i++)
			{
				Boot.RunUntil(() => Ready() || Application.loadedLevelName == "QuestStageSelect", 3);
				Tap(GameManager.staticManager.popupManager.showingPopup != null ? "Btn_OK" : "Btn_Touch");
				Boot.Run(2);
			}
			Assert.Equal("QuestStageSelect", ui.nextSceneName);
			Assert.Equal("QuestStageSelect", Application.loadedLevelName);
			Assert.Equal(0, DBTransfer.dbManager.Select("SELECT * FROM quest_character_data", null).Count);
		}

		// The party at 1 HP: the slimes defeat it and the continue dialog shows the crystals.
		static QuestManager Lost(QuestManager qm)
		{
			foreach (CharacterManager cm in Team(qm, "1")) cm.characterData.CurrentHP = 1;
			Boot.RunUntil(() => GameManager.staticManager.popupManager.showingNum == 145 && qm.questData.QuestStatus == QuestMessage.QuestStatus.PAUSE && Ready(), 60);
			Assert.Equal(QuestData.QUEST_RESULT_STATUS_LOSE, QuestData.QuestResultStatus);
			Assert.Equal(QuestMessage.QuestStatus.PAUSE, qm.questData.QuestStatus);
			return qm;
		}

		[Fact]
		public void LostQuestContinuesThenRetires()
		{
			QuestManager qm = Lost(Started());
			Tap("Btn_ContinueYes");
			Boot.RunUntil(() => GameManager.playerStatus.Crystal == "115" && GameManager.staticManager.popupManager.showingPopup == null && qm.questData.QuestStatus == QuestMessage.QuestStatus.PLAY);
			Assert.Equal("115", GameManager.playerStatus.Crystal);
			Assert.Null(GameManager.staticManager.popupManager.showingPopup);
			Assert.Equal(QuestMessage.QuestStatus.PLAY, qm.questData.QuestStatus);
			Assert.All(Team(qm, "1"), cm => Assert.True(cm.characterData.SubsistenceFlag && cm.characterData.CurrentHP > 1));
			Assert.Contains(Team(qm, "2"), cm => cm.characterData.CurrentHP < cm.characterData.CurrentMaxHP);
			// the quest goes on: an ally falling after the continue is not the lost quest again
			CharacterManager fallen = Team(qm, "1").First();
			fallen.characterData.CurrentHP = 1;
			Boot.RunUntil(() => !fallen.characterData.SubsistenceFlag && QuestData.EnemyAdvanceRatioValue > 0, 60);
			Assert.False(fallen.characterData.SubsistenceFlag);
			Assert.Equal(QuestMessage.QuestStatus.PLAY, qm.questData.QuestStatus);
			Assert.Null(GameManager.staticManager.popupManager.showingPopup);

			BattleUIMain ui = UnityEngine.Object.FindObjectOfType<BattleUIMain>();
			Lost(qm);
			Tap("Btn_ContinueNo");
			Boot.RunUntil(() => GameManager.staticManager.popupManager.showingNum == 147 && Ready());
			Assert.Equal(147, GameManager.staticManager.popupManager.showingNum);
			Tap("Btn_RetireYes");
			Boot.RunUntil(() => Application.loadedLevelName == "QuestStageSelect");
			Assert.Equal("120", GameManager.playerStatus.Crystal);
			Assert.Equal("QuestStageSelect", ui.nextSceneName);
			Assert.Equal("QuestStageSelect", Application.loadedLevelName);
		}

		// A character button's tap selects; its drag with a tension stock opens the skill dialog; yes casts the skill.
		[Fact]
		public void ButtonSelectsAndDragCastsTheActiveSkill()
		{
			QuestManager qm = Started();
			BattleUIMain ui = UnityEngine.Object.FindObjectOfType<BattleUIMain>();
			CharacterButton button = ui.characterButtons[2];
			CharacterManager caster = button.characterManager;
			button.OnButtonL(button.gameObject);
			Assert.Equal(new[] { "200003" }, qm.characterManagerList.Where(cm => cm.characterData.CharacterSelectStatus == 1).Select(cm => cm.characterData.PlayerCharacterID));
			Assert.True(caster.characterOptions.go_character_select_mark.activeSelf);

			PlayerManager pm = caster.playerManager;
			Boot.RunUntil(() => pm.skillManager.CanSkill(caster) && button.tensionEffect.activeSelf && !UIStateScene.inStateAnimation, 40);
			Assert.Equal(caster.characterData.CurrentHP.ToString(), button.hitPointLabel.text);
			// NGUI's press and release on the circle, the finger moved right in between (the circle's FSM hands them to the button)
			Input.mousePosition = new Vector3(200, 100, 0);
			button.character.texture.gameObject.SendMessage("OnPress", true);
			Input.mousePosition = new Vector3(300, 100, 0);
			button.character.texture.gameObject.SendMessage("OnPress", false);
			Boot.RunUntil(() => ui.state == 9 && Ready());
			Assert.Equal(9, ui.state);
			Assert.Equal(QuestMessage.QuestStatus.PAUSE, qm.questData.QuestStatus);
			Assert.Equal(new[] { "ec4_2" }, pm.skillManager.co_skill_range_selector.GetInRangeCharacters().Select(cm => cm.characterData.PlayerCharacterID));
			int tension = pm.playerData.Tension, hp = Team(qm, "2").Sum(cm => cm.characterData.CurrentHP);
			Tap("Btn_SkillYes");
			Boot.RunUntil(() => qm.questData.QuestStatus == QuestMessage.QuestStatus.PLAY && Team(qm, "2").Sum(cm => cm.characterData.CurrentHP) < hp);
			Assert.Equal(QuestMessage.QuestStatus.PLAY, qm.questData.QuestStatus);
			Assert.True(pm.playerData.Tension < tension);
			Assert.True(Team(qm, "2").Sum(cm => cm.characterData.CurrentHP) < hp);
			// Leaf Storm also poisons: the slime carries the poison mark of the quest's downloaded icons
			CharacterBadStatus bad = Team(qm, "2").Last().characterDamage.characterBadstatus;
			Boot.RunUntil(() => bad.poisonBadStatus, 5);
			Assert.NotNull(Mark(bad, "5001"));
		}

		// A finger pressed at one screen point, moved to another and lifted over ten frames: the touches the device gives.
		static void Swipe(Vector2 from, Vector2 to)
		{
			Vector2 step = (to - from) / 10;
			for (int i = 0; i <= 10; i++)
			{
				Input.touchList.Clear();
				Input.touchList.Add(new Touch { phase = i == 0 ? TouchPhase.Began : i == 10 ? TouchPhase.Ended : TouchPhase.Moved, position = from + step * i, deltaPosition = i == 0 ? Vector2.zero : step });
				Engine.Step(0.05f);
			}
			Input.touchList.Clear();
		}

		// A finger from a party member across the field (the touches the device gives): it is selected and walks along the drawn line.
		[Fact]
		public void SwipeFromACharacterSelectsAndMovesIt()
		{
			QuestManager qm = Started();
			CharacterManager walker = Team(qm, "1").First();
			Vector3 start = walker.transform.position;
			Vector2 from = Camera.main.WorldToScreenPoint(start);
			Swipe(from, from + new Vector2(0, 250));
			Vector3 end = walker.characterOptions.go_character_navigator.GetComponent<CharacterNavigator>().line_center_list.Last();
			Assert.True(Vector3.Distance(start, end) > 2f);
			Assert.Equal(1, walker.characterData.CharacterSelectStatus);
			Boot.RunUntil(() => Vector3.Distance(walker.transform.position, end) < Vector3.Distance(start, end) - 1f);
			Assert.True(Vector3.Distance(walker.transform.position, end) < Vector3.Distance(start, end) - 1f);

			// a swipe that ends on an enemy locks the walker on to it
			CharacterManager slime = Team(qm, "2").First();
			Vector2 on = Camera.main.WorldToScreenPoint(slime.GetComponentsInChildren<Collider>().First(c => c.gameObject.layer == 14).bounds.center);
			Swipe(Camera.main.WorldToScreenPoint(walker.transform.position), on);
			Assert.Equal(slime.characterData.Id, walker.characterData.CharacterLockOnTargetID);
			Assert.True(slime.characterOptions.go_character_lock_on_mark.activeSelf);
			Assert.Equal(2, walker.characterOptions.go_character_navigator.GetComponent<CharacterNavigator>().color);

			// a swipe that ends on a party member standing over the player's own base goes to the member (the plain line), not to the base
			CharacterManager runner = Team(qm, "1").ElementAt(1), mate = Team(qm, "1").Last();
			Vector3 at = mate.GetComponentsInChildren<Collider>().First(c => c.gameObject.layer == 14).bounds.center;
			var own = new GameObject("base") { layer = 24 };
			own.transform.position = at;
			own.AddComponent<BoxCollider>().size = Vector3.one * 3;
			BaseManager home = own.AddComponent<BaseManager>();
			home.baseData.TeamID = qm.PlayerTeamID.ToString();
			home.baseData.Id = "base1";
			Assert.DoesNotContain("Exception", Boot.Printed(() => Swipe(Camera.main.WorldToScreenPoint(runner.transform.position), Camera.main.WorldToScreenPoint(at))));
			Assert.Equal(1, runner.characterOptions.go_character_navigator.GetComponent<CharacterNavigator>().color);
		}

		// The in-quest icon a bad status puts on its character (a copy of the downloaded prefab).
		static Transform Mark(CharacterBadStatus bad, string icon) { return bad.transform.Cast<Transform>().FirstOrDefault(t => t.name.StartsWith(icon)); }

		// Bad statuses: poison ticks its times then ends with its mark; slows stack three deep; a rate of 100 clears them.
		[Fact]
		public void BadStatusesTickStackAndClear()
		{
			QuestManager qm = Started();
			CharacterManager fire = Team(qm, "1").First(), slime = Team(qm, "2").First();
			CharacterBadStatus bad = slime.characterDamage.characterBadstatus;
			slime.characterData.CurrentHP = slime.characterData.CurrentMaxHP = 100000;
			bad.PhotonSetPoisonDamage(fire.characterData.Id, 5f, 2, false);
			Boot.RunUntil(() => slime.characterData.CurrentHP < 100000, 2);
			Assert.InRange(100000 - slime.characterData.CurrentHP, 5000, 5500);
			Assert.True(bad.poisonBadStatus);
			Assert.NotNull(Mark(bad, "5001"));
			Boot.RunUntil(() => !bad.poisonBadStatus, 10);
			Assert.False(bad.poisonBadStatus);
			Assert.Null(Mark(bad, "5001"));

			for (int i = 0; i < 4; i++) bad.PhotonSetMoveSpeed(fire.characterData.Id, 50f, 60f, false);
			Boot.Run(0.1f);
			Assert.Equal(12.5f, slime.characterData.ActiveSkillSpeedUp, 3);
			Assert.NotNull(Mark(bad, "5003"));
			bad.PhotonSetMoveSpeed(fire.characterData.Id, 100f, 0f, false);
			Boot.Run(0.1f);
			Assert.Equal(100f, slime.characterData.ActiveSkillSpeedUp);
			Assert.Null(Mark(bad, "5003"));
		}

		// The rules the fight rests on, on a started quest's characters placed by hand (no frame runs in between).
		[Fact]
		public void DamageSkillRangeAndAIFollowTheRules()
		{
			QuestManager qm = Started();
			CharacterManager fire = Team(qm, "1").First(), leaf = Team(qm, "1").Last(), slime = Team(qm, "2").First(), slime2 = Team(qm, "2").Last();
			fire.transform.position = Vector3.zero;
			slime.transform.position = new Vector3(0, 0, 1);
			slime.transform.LookAt(fire.transform.position);

			// attributes: fire (1) over water (2), water under fire, the same attribute plain; a hit deals more than a plain blow
			Assert.Equal((int)NetworkDefine.DAMAGE_INFO.COMPATIBLE_HIT, CharacterUtils.GetCompatible(fire, slime));
			Assert.Equal((int)NetworkDefine.DAMAGE_INFO.COMPATIBLE_BAD, CharacterUtils.GetCompatible(slime, fire));
			Assert.Equal((int)NetworkDefine.DAMAGE_INFO.COMPATIBLE_NORMAL, CharacterUtils.GetCompatible(slime2, slime));
			Hashtable front = CharacterUtils.GetDamageInfomation(fire, slime);
			Assert.Equal((int)NetworkDefine.Direction.DIRECTION_FRONT, front["direction"]);
			Assert.True(CharacterUtils.GetAttributeCoefficient(fire, slime) > CharacterUtils.GetAttributeCoefficient(slime2, slime));
			// from behind: more damage and the behind-attack tension
			slime.transform.rotation = Quaternion.Euler(0, slime.transform.rotation.eulerAngles.y + 180, 0);
			Hashtable behind = CharacterUtils.GetDamageInfomation(fire, slime);
			Assert.Equal((int)NetworkDefine.Direction.DIRECTION_BEHIND, behind["direction"]);
			Assert.True((int)behind["damage"] > (int)front["damage"]);
			Assert.NotEqual(front["tension"], behind["tension"]);

			// the fan of Fire Breath (radius 3, 90 degrees ahead): the slime in front is in, the one behind and the far one are out
			fire.transform.rotation = Quaternion.identity;
			slime.transform.position = new Vector3(0, 0, 0.2f);
			slime2.transform.position = new Vector3(0, 0, -0.2f);
			var selector = (UnityEngine.Object.Instantiate(Resources.Load("Contents/Models/Characters/Options/SkillRangeSelector/Prefabs/SkillRangeSelector")) as GameObject).GetComponent<SkillRangeSelector>();
			selector.Init(fire);
			Assert.Equal(new[] { slime }, selector.GetInRangeCharacters());
			slime.transform.position = new Vector3(0, 0, 4f);
			Assert.Empty(selector.GetInRangeCharacters());

			// the wind skill pushes a target away from the skill area's centre, not from where the caster's player stands
			SkillManager skills = fire.playerManager.skillManager;
			List<CharacterActiveSkillEffectData> effects = fire.characterActiveSkill.Data.EffectSetData.DataList;
			fire.characterActiveSkill.Data.EffectSetData.DataList = new List<CharacterActiveSkillEffectData> { new CharacterActiveSkillEffectData { Type = 14, TargetFlag = 1, Val = 10 } };
			Vector3 centre = skills.transform.position + new Vector3(4, 0, 0);
			slime.transform.position = centre + new Vector3(0, 0, 1);
			DamageResult blown = skills.MakeActiveSkillDamage(fire, new List<CharacterManager> { slime }, new List<CharacterManager>(), new SkillRange(fire.transform.position, centre, 3, 0));
			fire.characterActiveSkill.Data.EffectSetData.DataList = effects;
			Vector3 push = blown.wind.Single().distance;
			Assert.Equal(0f, push.x, 3);
			Assert.Equal(1f, push.z, 3);

			// Leafling swiped onto Aquafin, a fusion pair (Mossfin) whose tension is not there yet: the quest plays on
			Assert.Contains(qm.enableList, ee => ee.base_character_manager == leaf && ee.result["character_id"].ToString() == "1005");
			leaf.PhotonTouchTarget(1, "200002");
			Assert.Equal(QuestMessage.QuestStatus.PLAY, qm.questData.QuestStatus);
			// an evolution of the player's own two characters counts for endQuest's evolutions, not as one with another player
			qm.achievementManager.SetEvolutionCount(leaf.characterData.CharacterAttribute);
			qm.achievementManager.SetEvolutionWithOtherPlayerCount(new EvolutionInformation(0, leaf, fire, 20f, null), leaf.characterData.CharacterAttribute);
			Assert.Equal(1, qm.achievementManager.achievement_data.EvolutionTotalCount);
			Hashtable sent = (Hashtable)qm.achievementManager.achievement_data.ApiRequest()[GameManager.playerStatus.ID];
			Assert.Equal(0, ((Hashtable)sent["evolution_with_other_player_cnt"])[leaf.characterData.CharacterAttribute]);

			// the slimes' AI locks on the nearest party member
			leaf.transform.position = new Vector3(5, 0, 5);
			slime2.characterData.CharacterAISelectStatus = 1;
			var ai = new CharacterAIData { characterManager = slime2, characterData = slime2.characterData };
			ai.TargetNearestCharacter();
			Assert.Same(fire, slime2.characterData.AiAttackTarget);
			Assert.Equal(2, slime2.characterData.CharacterAISelectStatus);

			// a floor that comes when all its named floors are low after the time stays away while one of them is still full
			var late = new QuestData.QuestFloor { floorOrder = slime.characterData.InvokeNo, floorType = QuestData.QuestFloor_Type.FLOOR, entryType = QuestData.FLOOR_TIME_ANDNOFOR, entryValue1 = slime.characterData.InvokeNo.ToString(), entryValue2 = fire.characterData.InvokeNo.ToString(), entryValue3 = "0", entryValue4 = "50" };
			QuestData.QuestFloorList.Add(late);
			foreach (CharacterManager cm in Team(qm, "2")) cm.characterData.CurrentHP = 1;
			qm.CharacterAttackDamaged(fire, slime);
			QuestData.QuestFloorList.Remove(late);
			Assert.Equal(QuestData.FALSE, late.doneFlag);
		}
	}
}
