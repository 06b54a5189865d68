// The tutorial, with the server stand-in's tutorial status swapped for each test.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests
{
	[Collection("Engine")]
	public class TutorialTests
	{
		const string Speaker = "tutorialUIController(Clone)";

		static bool Shows(string text)
		{
			return UnityEngine.Object.FindObjectsOfType<UILabel>().Any(l => l.text.StartsWith(text));
		}

		// Runs the test with the server saying the tutorial is at the given scene; counts the status saves.
		static void WithStatus(string scene, Action<Func<int>> test)
		{
			int saves = 0;
			Boot.Server.Log = line => { if (line.Contains("/tutorial/setTutorialStatus")) System.Threading.Interlocked.Increment(ref saves); };
			try
			{
				Boot.WithAnswer("tutorial/getTutorialStatus.json", "\"999\"", "\"" + scene + "\"", () =>
				{
					Boot.ToTitle();
					test(() => saves);
				});
			}
			finally
			{
				Boot.Server.Log = null;
			}
		}

		static void Skip<T>() where T : UIStateScene
		{
			Boot.RunUntil(() => GameManager.CurrentUiStateScene is T screen && screen.load, 30);
			Program.Tap("Btn_Skip", "administration");
		}

		static void StartNewGame()
		{
			Program.Tap("TapToStart");
			Boot.Run(1);
			Program.Tap("Btn_201_NewGame");
			Boot.RunUntil(() => Shows("Your party stands here."), 60);
		}

		[Fact]
		public void NewPlayerIsLedThroughMyPageTheGachaTheQuestAndItsEndToMyPageEachStepSaved()
		{
			WithStatus("0", saves =>
			{
				Assert.Equal(2, GameManager.GamePlayMode);
				Assert.Equal(TUTORIAL_STATUS.CFT_ATTACK, GameManager.TutorialState);
				StartNewGame();
				Assert.Equal("MyPage", Engine.SceneName);
				Assert.Equal(TUTORIAL_STATUS.CONFIRM_MENU, GameManager.TutorialState);
				Assert.DoesNotContain("Exception", Boot.Printed(() => Boot.Run(1)));	// the tutorial's MyPage has no banners to scroll
				Boot.RunUntil(() => UnityEngine.Object.FindObjectOfType<TutorialFocus>() != null, 5);
				Assert.NotNull(UnityEngine.Object.FindObjectOfType<TutorialFocus>());
				Program.Tap("Next", Speaker);
				Boot.RunUntil(() => Shows("Tap the Gacha button."), 5);
				Assert.True(Shows("Tap the Gacha button."));
				Program.Tap("btnGacha", "menuManager");
				Boot.RunUntil(() => saves() == 3, 5);
				Assert.Equal(3, saves());
				Assert.Equal(TUTORIAL_STATUS.GACHA, GameManager.TutorialState);
				Boot.RunUntil(() => Boot.Ready<GachaMenuMain>() && UnityEngine.Object.FindObjectOfType<TutorialUIManager>()?.event_phase_no == 2, 30);
				Program.Tap("Btn_CreateMax");
				Skip<GachaAni1Main>();
				UIStateScene last = null;
				for (int egg = 0; egg < 3; egg++, last = GameManager.CurrentUiStateScene)	// the tutorial's three monsters, one GachaAni2 each
				{
					Boot.RunUntil(() => GameManager.CurrentUiStateScene is GachaAni2Main && GameManager.CurrentUiStateScene != last, 30);
					Skip<GachaAni2Main>();
					if (egg < 2)
						Program.Tap("Btn_Next", "administration");
				}
				Boot.RunUntil(() => UnityEngine.Object.FindObjectOfType<TutorialUIManager>() is TutorialUIManager m && !m.tutorial_lock, 10);
				Input.touchList.Add(new Touch { phase = TouchPhase.Began });
				Boot.Run(0.1f);
				Input.touchList.Clear();
				Boot.RunUntil(() => saves() == 4, 20);
				Assert.Equal(TUTORIAL_STATUS.NORMAL_QUEST, GameManager.TutorialState);
				PlayTheQuest();
				Assert.Equal(5, saves());
				Assert.Equal(TUTORIAL_STATUS.SCENARIO, GameManager.TutorialState);
				Boot.RunUntil(() => GameManager.staticManager.popupManager.showingPopup is TutorialEndPopup, 30);
				Program.Tap("Btn_Decide");
				Boot.RunUntil(() => Boot.Ready<MyPageMain>(), 60);
				Assert.True(Boot.Ready<MyPageMain>());
				Assert.Equal(6, saves());
				Assert.Equal(TUTORIAL_STATUS.COMPLETE, GameManager.TutorialState);
				Assert.Equal(1, GameManager.GamePlayMode);
			});
		}

		// The tutorial's quest: its dialogue and the start focus, the start, the fight to the result, the result's taps, then the portal scenario.
		static void PlayTheQuest()
		{
			Boot.RunUntil(() => Boot.Ready<BattleUIMain>() && GameManager.CurrentUiStateScene.state == 10 && UnityEngine.Object.FindObjectOfType<TutorialFocus>() != null, 60);
			Assert.Equal(1, UnityEngine.Object.FindObjectOfType<TutorialQuestManager>().event_phase_no);
			Program.Tap("Btn_Start");
			Boot.RunUntil(() => QuestData.QuestResultStatus == QuestData.QUEST_RESULT_STATUS_WIN && GameManager.CurrentUiStateScene.state == 12, 180);
			Assert.Equal(QuestData.QUEST_RESULT_STATUS_WIN, QuestData.QuestResultStatus);
			for (int i = 0; i < 12 && Engine.SceneName != "QuestScenario"; i++)
			{
				if (GameManager.staticManager.popupManager.showingPopup != null)
					Program.Tap("Btn_OK");
				else
					Program.Tap("Btn_Touch", "ui_main_battle");
				Boot.Run(3);
			}
			Assert.Equal("QuestScenario", Engine.SceneName);
		}

		// A midway state resumes there: before the menu it is moved on to the menu and saved; the menu's and the gacha's own steps are not saved again.
		[Theory]
		[InlineData("2", 1, "MyPage")]
		[InlineData("3", 0, "MyPage")]
		[InlineData("4", 0, "GachaMenu")]
		[InlineData("5", 0, "QuestMain")]
		public void MidwayPlayerResumesAtTheSavedStep(string scene, int saved, string screen)
		{
			WithStatus(scene, saves =>
			{
				Program.Tap("TapToStart");
				Boot.Run(1);
				Program.Tap("Btn_201_NewGame");
				Boot.RunUntil(() => Engine.SceneName == screen && GameManager.CurrentUiStateScene is UIStateScene s && s.load, 60);
				Assert.Equal(screen, Engine.SceneName);
				Boot.RunUntil(() => saves() == saved, 5);
				Assert.Equal(saved, saves());
				Assert.Equal(int.Parse(scene) < TUTORIAL_STATUS.CONFIRM_MENU ? TUTORIAL_STATUS.CONFIRM_MENU : int.Parse(scene), GameManager.TutorialState);
			});
		}

		// Resumed at the quest's end, the portal scenario plays and the name is asked; a name shorter than two letters is refused before anything is sent.
		[Fact]
		public void PlayerSavedAtTheScenarioResumesThereAndATooShortNameIsRefused()
		{
			WithStatus("7", saves =>
			{
				Program.Tap("TapToStart");
				Boot.Run(1);
				Program.Tap("Btn_201_NewGame");
				Boot.RunUntil(() => GameManager.staticManager.popupManager.showingPopup is TutorialEndPopup, 60);
				Assert.Equal("QuestScenario", Engine.SceneName);
				TutorialEndPopup popup = (TutorialEndPopup)GameManager.staticManager.popupManager.showingPopup;
				Assert.Equal("Tester", popup.input.value);
				popup.input.value = "A";
				Program.Tap("Btn_Decide");
				Boot.RunUntil(() => GameManager.staticManager.popupManager.title.text == "s101_p95_title_incorrectinput", 10);
				Assert.Equal("s101_p95_title_incorrectinput", GameManager.staticManager.popupManager.title.text);
				Boot.Run(1);
				Assert.Equal(0, saves());
				Assert.Equal(TUTORIAL_STATUS.SCENARIO, GameManager.TutorialState);
			});
		}

		// A player who has finished the tutorial goes straight to MyPage, where the sub-tutorial runs once.
		[Fact]
		public void FinishedPlayerGoesStraightOnAndSeesTheSubTutorialOnce()
		{
			WithStatus("999", saves =>
			{
				Program.Tap("TapToStart");
				Boot.RunUntil(() => Shows("Quests, gacha and your monsters"), 60);
				Assert.Equal(1, GameManager.GamePlayMode);
				Program.Tap("Next", Speaker);
				Boot.RunUntil(() => GameObject.Find(Speaker) == null, 5);
				Assert.Null(GameObject.Find(Speaker));
				Boot.RunUntil(() => new TutorialModel().CheckSubTutorialState("MyPage") == 1, 5);
				Assert.Equal(1, new TutorialModel().CheckSubTutorialState("MyPage"));
				Assert.Equal(0, saves());
			});
		}
	}
}
