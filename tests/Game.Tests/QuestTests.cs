// Quest selection, party, quest entry and the scenario player.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace GameTests
{
	/// <summary>
	/// The shared "Engine" collection runs these tests one at a time with the other engine tests,
	/// because each one resets the engine and GameManager's static fields through Boot.Fresh.
	/// </summary>
	[Collection("Engine")]
	public class QuestTests
	{
		/// <summary>
		/// Sends OnButtonL to the current screen's object with a new GameObject named after the
		/// button, so the handler tells buttons apart by that name alone. DontRequireReceiver lets
		/// a screen without the handler ignore the tap instead of raising an error.
		/// </summary>
		static void Tap(string name)
		{
			GameManager.CurrentUiStateScene.gameObject.SendMessage("OnButtonL", new GameObject(name), SendMessageOptions.DontRequireReceiver);
		}

		// Runs frames until the condition holds, at most the given real time (the API answers are real HTTP).
		static void RunUntil(Func<bool> done, double seconds = 20)
		{
			// Unlike Boot.RunUntil, only real time limits this loop, and each frame is a fixed
			// 0.02 s of game time. Since every pass sleeps at least 10 ms, 20 s of real time runs
			// at most 2000 frames, that is 40 s of game time.
			var clock = System.Diagnostics.Stopwatch.StartNew();
			// The condition is checked before each frame, so one already true runs no frame. On
			// timeout the loop just returns, and the Assert that follows reports the failure.
			while (clock.Elapsed.TotalSeconds < seconds && !done())
			{
				Engine.Step(0.02f);
				System.Threading.Thread.Sleep(10);
			}
		}

		// A first start with asset bundles to fetch (as TitleMain sends it on): the prologue plays while they load, then hands back.
		[Fact]
		public void FirstStartPlaysThePrologueToItsEndAndHandsBack()
		{
			Boot.Fresh();
			RunUntil(() => GameManager.currentSceneName == "UserPolicy");
			// A condition that never holds turns RunUntil into a plain two-second wait, letting
			// the screen finish its entry before the tap.
			RunUntil(() => false, 2);
			Tap("Btn_Yes");
			RunUntil(() => GameManager.currentSceneName == "Title2");
			RunUntil(() => false, 2);
			// Sets up the state TitleMain leaves before FirstDownLoad: start status 1, the
			// prologue state read from ApplicationModel, and a download parameter that flags
			// bundles to fetch but gives an empty list. The scene is then loaded directly.
			GameManager.SetGameStartStatus(1);
			GameManager.PrologueState = new ApplicationModel().GetPrologueState();
			SessionManager.SetFirstDownloadSceneParam(new SessionData.FirstDownloadSceneParam { is_asset_bundle_to_down_load = true, asset_bundle_list = new List<Hashtable>() });
			Application.LoadLevel("FirstDownLoad");
			ScenarioManager scenario = null;
			// FirstDownloadMain is gone once MyPage loads, so the lambda keeps its ScenarioManager
			// whenever it has at least one phase. The Asserts below read that kept object.
			RunUntil(() => { FirstDownloadMain f = UnityEngine.Object.FindObjectOfType<FirstDownloadMain>(); if (f != null && f.scenarioMain.scenarioManager.phaseCount > 0) scenario = f.scenarioMain.scenarioManager; return GameManager.currentSceneName == "MyPage"; });
			Assert.Equal("MyPage", GameManager.currentSceneName);
			// One phase matches the single phase that 1_FirstDownload.xml parses into in the XML
			// test below.
			Assert.Equal(1, scenario.phaseCount);
			Assert.Equal(1, scenario.scenario_phase_no);
			Assert.False(scenario.scenarioFlag);
			Assert.Equal(APPLICATION_PROLOGUE_STATE.TRUE, new ApplicationModel().GetPrologueState());
		}

		// A new player's first start up to MyPage, then the scene the test looks at, loaded as the host's load command does.
		static void StartAt(string scene)
		{
			Boot.Fresh();
			RunUntil(() => GameManager.currentSceneName == "UserPolicy");
			RunUntil(() => false, 2);
			Tap("Btn_Yes");
			RunUntil(() => GameManager.currentSceneName == "Title2");
			RunUntil(() => false, 2);
			Tap("TapToStart");
			RunUntil(() => false, 2);
			Tap("Btn_201_NewGame");
			RunUntil(() => GameManager.currentSceneName == "MyPage");
			RunUntil(() => false, 2);
			// MyPage is already the loaded level, so it is not loaded again, and the final wait
			// returns at once.
			if (scene != "MyPage")
				Application.LoadLevel(scene);
			RunUntil(() => Application.loadedLevelName == scene);
		}

		/// <summary>
		/// Returns null while the current screen is of another type, which is why the waits below
		/// check for null before reading the screen's fields.
		/// </summary>
		static T Screen<T>() where T : UIStateScene { return GameManager.CurrentUiStateScene as T; }

		// A finger turning a circle list one item on.
		static void TurnOne(UICircleList list)
		{
			// A press, a 190-unit drag along y and a release. The tests expect this to make the
			// list snap to the next item.
			list.SendMessage("OnPress", true);
			list.SendMessage("OnDrag", new Vector2(0, 190));
			list.SendMessage("OnPress", false);
		}

		// Until the screen takes taps again.
		static void Settle() { RunUntil(() => GameManager.CurrentUiStateScene.load && !GameManager.CurrentUiStateScene.onClicked && !UIStateScene.inStateAnimation); }

		[Fact]
		public void AWorldsAreaShowsItsStageAndQuestWithCostAndTheQuestIsChosen()
		{
			StartAt("QuestWorldSelect");
			QuestWorldSelectMain worlds = Screen<QuestWorldSelectMain>();
			RunUntil(() => worlds.circleList.listState == UICircleListState.SHOW);
			Settle();
			Tap("Btn_SelectWorld");
			// All three parts must hold together, because the list animates between its area and
			// world contents before the world item is selected and shown.
			RunUntil(() => worlds.worldStatus.worldName.text == "Green Continent" && worlds.circleList.listState == UICircleListState.SHOW && worlds.circleList.selectedItem is UICircleWorld);
			Settle();
			Tap("Btn_World_Ok");
			RunUntil(() => worlds.circleList.selectedItem is UICircleArea && worlds.circleList.listState == UICircleListState.SHOW);
			Assert.Equal("Sunny Meadow", worlds.areaStatus.areaName.text);
			Settle();
			Tap("Btn_Area_Ok");
			// Waits for state 3 with no click pending before the quest is read from the selected
			// item.
			RunUntil(() => Screen<QuestStageSelectMain>() != null && Screen<QuestStageSelectMain>().state == 3 && !Screen<QuestStageSelectMain>().onClicked);
			QuestStageSelectMain stages = Screen<QuestStageSelectMain>();
			Assert.Equal("11", GameManager.playerStatus.ActiveAreaNo);
			Assert.Equal("101", GameManager.playerStatus.ActiveStageNo);
			UIQuestData quest = ((UICircleQuest)stages.circleList.selectedItem).questData;
			Assert.Equal("Slime Trouble", quest.questName);
			Assert.Equal("5", quest.comsumptionAp);
			// Compares the mission labels' texts as an array, so both their order and their count
			// must match.
			Assert.Equal(new[] { "Clear the quest", "No ally falls", "Clear within 3 minutes" }, Array.ConvertAll(stages.questStatus.missions.descripstions, l => l.text));
			RunUntil(() => stages.circleList.listState == UICircleListState.SHOW);
			Settle();
			Tap("Btn_OK");
			RunUntil(() => Screen<QuestSupportSelectMain>() != null);
			Assert.Equal("1001", GameManager.playerStatus.ActiveQuestNo);
		}

		// A world other than the first, turned to in the world list and confirmed, stays the active world once its areas show.
		[Fact]
		public void ASecondWorldChosenInTheListStaysTheActiveWorld()
		{
			Boot.WithAnswer("quest/getBigMapList.json", "\"exec_condition\": \"\"}", "\"exec_condition\": \"\"}, {\"big_map_id\": \"2\", \"name\": \"Red Desert\", \"description\": \"Hot sands.\", \"start_at\": \"2026/01/01 00:00:00\", \"end_at\": \"2099/12/31 23:59:59\", \"view_condition\": \"\", \"exec_condition\": \"\"}", () =>
			{
				StartAt("QuestWorldSelect");
				QuestWorldSelectMain worlds = Screen<QuestWorldSelectMain>();
				RunUntil(() => worlds.circleList.listState == UICircleListState.SHOW);
				Settle();
				Tap("Btn_SelectWorld");
				RunUntil(() => worlds.circleList.listState == UICircleListState.SHOW && worlds.circleList.selectedItem is UICircleWorld);
				Settle();
				// One item on from the first world is the appended Red Desert.
				TurnOne(worlds.circleList);
				RunUntil(() => worlds.worldStatus.worldName.text == "Red Desert" && worlds.circleList.listState == UICircleListState.SHOW);
				Assert.Equal("Red Desert", worlds.worldStatus.worldName.text);
				Settle();
				Tap("Btn_World_Ok");
				RunUntil(() => worlds.circleList.selectedItem is UICircleArea && worlds.circleList.listState == UICircleListState.SHOW);
				Assert.IsType<UICircleArea>(worlds.circleList.selectedItem);
				// "2" is the big_map_id given in the injected entry.
				Assert.Equal("2", GameManager.playerStatus.ActiveWorldNo);
			});
		}

		// From a world's area to its quest shown on the stage screen.
		static QuestStageSelectMain ToQuest()
		{
			// Taps Btn_Area_Ok as soon as the list shows, without going through the world list as
			// the first test does.
			StartAt("QuestWorldSelect");
			RunUntil(() => Screen<QuestWorldSelectMain>().circleList.listState == UICircleListState.SHOW);
			Settle();
			Tap("Btn_Area_Ok");
			RunUntil(() => Screen<QuestStageSelectMain>() != null && Screen<QuestStageSelectMain>().state == 3 && Screen<QuestStageSelectMain>().circleList.listState == UICircleListState.SHOW);
			Settle();
			return Screen<QuestStageSelectMain>();
		}

		/// <summary>
		/// Confirms the first quest and returns once support select has loaded and takes taps.
		/// </summary>
		static void ToSupportSelect()
		{
			ToQuest();
			Tap("Btn_OK");
			RunUntil(() => Screen<QuestSupportSelectMain>() != null && Screen<QuestSupportSelectMain>().load);
			Settle();
		}

		[Fact]
		public void ASupportAndPartyStartTheQuestThroughQuestEnter()
		{
			ToSupportSelect();
			QuestSupportSelectMain support = Screen<QuestSupportSelectMain>();
			// What the list's grid sends for a tapped player.
			var chosen = (ApiGetUserList.ApiGetUserListResult)support.supportList.thumGrid.datas[0];
			// Passes the first support entry straight to the screen's SelectSupport handler.
			support.SendMessage("SelectSupport", chosen);
			RunUntil(() => Screen<QuestPartySelectMain>() != null && Screen<QuestPartySelectMain>().load);
			Settle();
			// A swipe to the next deck, as UIThumDragEvent hands it to the grid.
			UIThumGrid decks = Screen<QuestPartySelectMain>().deckList.thumGrid;
			// A drag that starts and then ends 400 units to the left moves the deck list on by
			// one. ActiveDeckNo is checked right away, before any frame runs.
			decks.StartDrag(decks.uithumlist.dragEvent);
			decks.DragEndEvent(new Vector3(-400, 0, 0), 0);
			Assert.Equal("2", GameManager.playerStatus.ActiveDeckNo);
			Tap("Btn_Go");
			RunUntil(() => Application.loadedLevelName == "QuestEnter");
			// The quest's manage id and the session's deck and support player are all set by the
			// time QuestEnter loads.
			Assert.Equal("9001", QuestManager.ManageID);
			Assert.Equal("2", SessionManager.GetQuestSceneParam().session_deck_id);
			Assert.Equal(chosen.player_id, SessionManager.GetQuestSceneParam().session_support_player_id);
			// QuestEnter fetches the quest's bundles and goes on to the quest's start scenario (m_scenario_list: quest 1001).
			Assert.True(SessionManager.GetQuestEnterSceneParam().session_is_start_scenario);
			RunUntil(() => Application.loadedLevelName == "QuestScenario");
			Assert.Equal("QuestScenario", Application.loadedLevelName);
		}

		// The second quest costs 28, more than the player's 25 stamina: the cure dialog instead of the support list; its yes recovers the stamina (chargeElement), then the quest goes on.
		[Fact]
		public void TooLittleStaminaAsksToRecoverItAndYesRecoversIt()
		{
			QuestStageSelectMain stages = ToQuest();
			// Moves from quest 1001 to 1002, whose cost is 28.
			TurnOne(stages.circleList);
			RunUntil(() => ((UICircleQuest)stages.circleList.selectedItem).questData.questId == "1002" && stages.circleList.listState == UICircleListState.SHOW);
			Assert.Equal("btn_big_blue", stages.btn_ok.GetComponent<UISprite>().spriteName);
			// A quest costing more than the player's stamina can ever hold is greyed out.
			string max = GameManager.playerStatus.MaxStamina;
			// Drops the maximum to 27, one below the cost of 28, and sends ChangeSnapItem to
			// redraw the button without turning the list. The real maximum is put back so the
			// later steps use it.
			GameManager.playerStatus.MaxStamina = "27";
			stages.SendMessage("ChangeSnapItem");
			Assert.Equal("btn_big_gray", stages.btn_ok.GetComponent<UISprite>().spriteName);
			GameManager.playerStatus.MaxStamina = max;
			Settle();
			Tap("Btn_OK");
			// With 25 stamina against a cost of 28, Btn_OK opens a dialog and the scene stays
			// QuestStageSelect.
			RunUntil(() => stages.staticObject.popupManager.showingPopup is CommonDialog);
			Assert.Equal("QuestStageSelect", GameManager.currentSceneName);
			UIPopup cure = stages.staticObject.popupManager.showingPopup;
			Assert.Equal("CureStamina", ((CommonDialog)cure).flag);
			// Sent to the popup's own object, because Tap only reaches the screen.
			cure.SendMessage("OnButtonL", new GameObject("Btn_Yes"));
			// Waits for the stamina and for a different popup. That next popup is dismissed with
			// Btn_Ok before the screen takes taps again.
			RunUntil(() => GameManager.playerStatus.StaminaVal == "30" && stages.staticObject.popupManager.showingPopup != cure);
			Assert.Equal("30", GameManager.playerStatus.StaminaVal);
			stages.staticObject.popupManager.showingPopup.SendMessage("OnButtonL", new GameObject("Btn_Ok"));
			Settle();
			// Now 30 stamina covers the cost of 28, so the quest goes on to support select.
			Tap("Btn_OK");
			RunUntil(() => Screen<QuestSupportSelectMain>() != null);
			Assert.Equal("1002", GameManager.playerStatus.ActiveQuestNo);
		}

		// The quest's start scenario as PartySelect's CheckScenario sets it (getScenario): two timed phases (the BGM fading between its volume list's volumes, scaled by the player's BGM volume), then on to the quest.
		[Fact]
		public void AQuestsStoryPlaysItsPhasesToTheEndAndGoesOnToTheQuest()
		{
			StartAt("MyPage");
			var api = GameManager.CurrentUiStateScene.gameObject.AddComponent<ApiGetScenario>();
			api.SetPostData("1", 0);
			// The bgm element's self-closing end becomes an open tag holding a four-second fade
			// from 0.4 to 0.8, then the closing bgm tag. The request is awaited inside the action,
			// so its answer is read before the file is restored.
			Boot.WithAnswer("scenario/getScenario.json", "/></bgmList>", "><audioVolumeList><audioVolume start_delay='0' duration='4' from_volume='0.4' to_volume='0.8' /></audioVolumeList></bgm></bgmList>", () =>
			{
				GameManager.CurrentUiStateScene.StartCoroutine(api.Request(0));
				RunUntil(() => api.ScenarioList != null);
			});
			// Puts the scenario in the static fields the scene reads, as PartySelect would.
			QuestData.scenarioData = api.ScenarioList;
			QuestScenario.scenarioData = api.ScenarioList[0];
			GameManager.playerStatus.ActiveQuestNo = "1001";
			Application.LoadLevel("QuestScenario");
			RunUntil(() => Screen<QuestScenarioMain>() != null && Screen<QuestScenarioMain>().scenarioMain.scenarioManager.scenario_phase_no == 1);
			ScenarioManager scenario = Screen<QuestScenarioMain>().scenarioMain.scenarioManager;
			Assert.Equal(2, scenario.phaseCount);
			AudioController audio = scenario.uiScenario.staticObject.audioController;
			RunUntil(() => audio.audio_source_bgm.GetComponent<TweenVolume>() != null, 2);
			TweenVolume fade = audio.audio_source_bgm.GetComponent<TweenVolume>();
			// The volumes are scaled by the player's BGM volume. For example, a bgmVolume of 0.5
			// gives a fade from 0.2 to 0.4, checked to three decimal places.
			Assert.Equal(0.4f * audio.bgmVolume, fade.from, 3);
			Assert.Equal(0.8f * audio.bgmVolume, fade.to, 3);
			RunUntil(() => GameObject.Find("ScenarioSpeak_1001") != null && GameObject.Find("ScenarioSpeak_1001").GetComponent<UILabel>().text.Length > 0, 4);
			// xUnit's StartsWith takes the expected start first, so this passes while the label
			// shows any non-empty prefix of the line as it types out.
			Assert.StartsWith(GameObject.Find("ScenarioSpeak_1001").GetComponent<UILabel>().text, "Let's go, partner!");
			// The field of view moves toward 30 (the XML's to_params), so the check holds once it
			// has passed below 40.
			RunUntil(() => scenario.go_camera.GetComponent<Camera>().fieldOfView < 40f, 4);
			Assert.InRange(scenario.go_camera.GetComponent<Camera>().fieldOfView, 30f, 39.9f);
			// The character walks from 0,0,0 to 0,0,2.
			RunUntil(() => UnityEngine.Object.FindObjectOfType<ScenarioMove>() is ScenarioMove m && m.transform.position.z >= 1.9f, 6);
			Assert.InRange(UnityEngine.Object.FindObjectOfType<ScenarioMove>().transform.position.z, 1.9f, 2.2f);
			RunUntil(() => scenario.scenario_phase_no == 2);
			RunUntil(() => GameManager.currentSceneName == "QuestMain");
			Assert.Equal("QuestMain", GameManager.currentSceneName);
			// No unread start scenario is left for quest 1001. A null result counts as empty.
			Assert.Empty(new ScenarioModel().GetQuestScenarioUnread("1", "4", "1001") ?? new List<Hashtable>());
		}

		// A party over the player's cost is refused with the code's error (14003) before startQuest.
		[Fact]
		public void APartyOverThePlayersCostDoesNotStartTheQuest()
		{
			ToSupportSelect();
			QuestSupportSelectMain support = Screen<QuestSupportSelectMain>();
			support.SendMessage("SelectSupport", support.supportList.thumGrid.datas[0]);
			RunUntil(() => Screen<QuestPartySelectMain>() != null && Screen<QuestPartySelectMain>().load);
			Settle();
			// Cleared so that the null checked below can only mean this attempt set nothing,
			// whatever an earlier test left in the static field.
			QuestManager.ManageID = null;
			// A cost of 1 is below any party's cost, so Btn_Go is refused with a popup and the
			// scene stays.
			GameManager.playerStatus.Cost = "1";
			Tap("Btn_Go");
			RunUntil(() => GameManager.staticManager.popupManager.showingPopup != null);
			Assert.NotNull(GameManager.staticManager.popupManager.showingPopup);
			Assert.Equal("QuestPartySelect", Application.loadedLevelName);
			Assert.Null(QuestManager.ManageID);
		}

		// The scenario XML as getScenario gives it, read as ScenarioManager reads it: phases, their lists and attributes.
		[Fact]
		public void TheScenarioXmlReadsIntoPhasesAndTheirLists()
		{
			string json = System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "data", "scenario", "getScenario.json"));
			var content = (string)((IDictionary)((IList)((IDictionary)MiniJSON.Json.Deserialize(json))["scenario"])[0])["content"];
			ScenarioList list = ScenarioXmlDeserializer.DeserializeXml<ScenarioList>(content);
			Assert.Equal("1", list.topFadeDuration);
			Assert.Equal(2, list.phase.Count);
			ScenarioList.Phase first = list.phase[0];
			// stage_type stays a string, so it is compared with the enum's integer written out as
			// text.
			Assert.Equal(((int)STAGE_TYPE.FIELD).ToString(), first.stage_type);
			Assert.Equal(4, first.duration);
			ScenarioList.Character character = first.characterList.character[0];
			Assert.Equal("l_l", character.speakList.speak[0].dialogue_type);
			Assert.Equal("0,0,2", character.moveList.move[0].to_position);
			Assert.Equal("30", first.cameraWorker.cameraFieldViewList.cameraFieldView[0].to_params);
			Assert.Equal("1", first.audioList.bgmList[0].bgm[0].type);
			Assert.Equal("bo", list.phase[1].fadeList.fade[0].type);
			// The second phase has no characterList element, so the field stays null.
			Assert.Null(list.phase[1].characterList);
			// The prologue XML from Resources reads into one phase, the phaseCount the first test
			// expects.
			Assert.Single(ScenarioXmlDeserializer.DeserializeXml<ScenarioList>(System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", "XmlFiles", "1_FirstDownload.xml"))).phase);
		}
	}
}
