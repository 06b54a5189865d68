// The screen framework and the first-run path to MyPage.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests
{
	/// <summary>
	/// Checks the user-policy screen, the first start from Title2 through loading to MyPage,
	/// MyPage's player and party, the title's dialogs, back navigation and the master-update
	/// prompt. Boot and Program do the start-up, taps and frame stepping. Popups are told apart by
	/// the popup manager's showingNum, and texts by Shows. AtMyPage reaches MyPage twice: as a
	/// first start, then after storing the prologue as seen and restarting.
	/// </summary>
	[Collection("Engine")]
	public class ScreenTests
	{
		static UIPopupManager Popups { get { return GameManager.staticManager.popupManager; } }

		/// <summary>
		/// An exact whole-text match over every UILabel; text inside a longer label does not count.
		/// </summary>
		static bool Shows(string text)
		{
			return Object.FindObjectsOfType<UILabel>().Any(l => l.text == text);
		}

		static void TapToStartUntilMyPage()
		{
			Program.Tap("TapToStart");
			Boot.RunUntil(() => Boot.Ready<MyPageMain>(), 60);
		}

		// A player who has been through the first start and seen the prologue, at MyPage again from Title2.
		static void AtMyPage()
		{
			Boot.ToTitle();
			TapToStartUntilMyPage();
			// The prologue state is stored before Restart so the restarted title reads it. The
			// wait after the restart also needs TitleMain's is_loaded.
			new ApplicationModel().SetPrologueState();
			Boot.Restart();
			Boot.RunUntil(() => Boot.Ready<TitleMain>() && ((TitleMain)GameManager.CurrentUiStateScene).is_loaded, 60);
			TapToStartUntilMyPage();
		}

		[Fact]
		public void UserPolicyIsAgreedOnceAndKept()
		{
			Boot.Fresh();
			Boot.RunUntil(() => Boot.Ready<UserPolicy>(), 10);
			Program.Tap("Btn_No");
			// Refusing does not leave the screen. Closing its popup goes back to popup 128, and
			// only Btn_Yes moves on to Title2.
			Boot.RunUntil(() => Popups.showingNum == 129, 10);
			Assert.Equal(129, Popups.showingNum);
			Program.Tap("Btn_Close");
			Boot.RunUntil(() => Popups.showingNum == 128, 10);
			Assert.Equal(128, Popups.showingNum);
			Program.Tap("Btn_Yes");
			Boot.RunUntil(() => Engine.SceneName == "Title2", 10);
			Assert.Equal(1, new ApplicationModel().GetConfirmUserPolicy());
		}

		[Fact]
		public void FirstStartRegistersDownloadsAndGoesThroughLoadingToMyPage()
		{
			Boot.ToTitle();
			// After ToTitle, the player id and the master update time equal the test server's
			// values.
			Assert.Equal(GameServer.Server.PlayerId, GameManager.playerStatus.ID);
			Assert.Equal(GameServer.Server.MasterUpdateTime, new ApplicationModel().GetClientMasterUpdatedAt());
			var scenes = new List<string>();
			Program.Tap("TapToStart");
			// A scene name is added only when it differs from the last entry, so the list records
			// scene changes rather than frames.
			Boot.RunUntil(() => { if (scenes.LastOrDefault() != Engine.SceneName) scenes.Add(Engine.SceneName); return Engine.SceneName == "MyPage"; }, 60);
			// Loading appears twice, before and after FirstDownLoad.
			Assert.Equal(new[] { "Title2", "Loading", "FirstDownLoad", "Loading", "MyPage" }, scenes);
			Assert.NotEmpty(DBTransfer.dbManager.Select("SELECT * FROM t_asset_version;"));
			// SceneController's history is compared from its eighth entry on.
			Assert.Equal(new[] { "Title2", "FirstDownLoad", "MyPage" }, SceneController.sceneNames.Skip(7));
		}

		[Fact]
		public void MyPageShowsThePlayerAndItsPartyAndItsFooterLeads()
		{
			AtMyPage();
			Boot.RunUntil(() => Shows("Tester") && Shows("Flamewing"), 10);
			Assert.True(Shows("Tester"));
			Assert.True(Shows("Flamewing"));
			Program.Tap("btnCharacter", "menuManager");
			Boot.RunUntil(() => GameManager.currentSceneName == "MonsterMenu", 10);
			Assert.Equal("MonsterMenu", GameManager.currentSceneName);
		}

		[Fact]
		public void TitleDialogsOpenTheirPopupsAndCallTheirApis()
		{
			Boot.ToTitle();
			Program.Tap("Btn_Transportdate");
			Boot.RunUntil(() => Popups.showingNum == 101, 10);
			Assert.Equal(101, Popups.showingNum);
			Program.Tap("Btn_101Next");
			Boot.RunUntil(() => Popups.showingNum == 102, 10);
			Assert.True(Shows("000100001"));
			Program.Tap("Btn_102Close");
			Boot.RunUntil(() => Popups.showingPopup == null, 10);
			Assert.Null(Popups.showingPopup);
			Program.Tap("Btn_CashClear");
			Boot.RunUntil(() => Popups.showingNum == 96, 10);
			Assert.Equal(96, Popups.showingNum);
		}

		[Fact]
		public void BackLeadsToThePreviousSceneAndANewerMasterAsksForTheUpdate()
		{
			AtMyPage();
			Program.Tap("btnOption", "menuManager");
			Boot.RunUntil(() => Boot.Ready<OptionMenuMain>(), 30);
			Program.Tap("Btn_Back");
			Boot.RunUntil(() => Boot.Ready<MyPageMain>(), 30);
			Assert.Equal("MyPage", SceneController.sceneNames.Last());
			// A newer master time makes the next footer tap show the update popup instead of
			// opening MonsterMenu.
			GameManager.MasterUpdatedTime = "2025/01/01 00:00:00";
			Program.Tap("btnCharacter", "menuManager");
			Boot.RunUntil(() => Popups.showingPopup != null, 30);
			Assert.True(Shows("COMMON_MASTER_UPDATE"));
			Program.Tap("Btn_Ok");
			Boot.RunUntil(() => Engine.SceneName == "Title2", 30);
			// Once Btn_Ok has led back to Title2, MasterUpdateStatus reads 0.
			Assert.Equal(0, ApiController.MasterUpdateStatus);
		}
	}
}
