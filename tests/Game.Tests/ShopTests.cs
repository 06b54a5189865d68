// Issue 8: shop, options, settings, profile, help, contract, multi-device and maintenance.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace GameTests
{
	[Collection("Engine")]
	public class ShopTests
	{
		static readonly List<string> requests = new List<string>();

		// A first start up to MyPage; then the menu's button to a screen, until it has loaded.
		static void ToMyPage()
		{
			Boot.ToTitle();
			RunUntil(() => UnityEngine.Object.FindObjectOfType<TitleMain>() is TitleMain title && title.is_loaded);
			Program.Tap("TapToStart");
			To("MyPage");
			lock (requests) requests.Clear();
			Boot.Server.Log = line => { lock (requests) requests.Add(line); };
		}

		static void To(string scene, params string[] tap)
		{
			if (tap.Length > 0) Program.Tap(tap);
			RunUntil(() => Application.loadedLevelName == scene && GameManager.CurrentUiStateScene != null && GameManager.CurrentUiStateScene.load);
			Assert.True(scene == Application.loadedLevelName, Application.loadedLevelName + " " + Title());
			Boot.Run(2);
		}

		// Runs frames until the condition holds, at most the given real time (the answers are real HTTP).
		static void RunUntil(Func<bool> done, double seconds = 20)
		{
			var clock = System.Diagnostics.Stopwatch.StartNew();
			while (clock.Elapsed.TotalSeconds < seconds && !done()) { Engine.Step(0.05f); System.Threading.Thread.Sleep(5); }
		}

		static bool Asked(string api) { lock (requests) return requests.Exists(r => r.Contains(api)); }
		static string Title() { return GameManager.staticManager.popupManager.title.text; }
		static void TapAndRun(string button, float seconds = 1) { Program.Tap(button); Boot.Run(seconds); }

		// The server answers the given file with one value replaced, while the action runs.
		static void WithAnswer(string file, string from, string to, Action action)
		{
			string path = Path.Combine(Boot.Server.DataDirectory, file), kept = File.ReadAllText(path);
			File.WriteAllText(path, kept.Replace(from, to));
			try { action(); }
			finally { File.WriteAllText(path, kept); }
		}

		[Fact]
		public void ShopCuresStaminaAndExpandsTheMonsterBoxForCrystalsFromTheAnswers()
		{
			ToMyPage();
			To("ShopMenu", "btnShop", "menuManager");
			Assert.Equal("25", GameManager.playerStatus.StaminaVal);
			TapAndRun("Btn_CureStamina");
			Program.Tap("Btn_Yes");
			RunUntil(() => GameManager.playerStatus.StaminaVal == "30");
			Assert.Equal("115", GameManager.playerStatus.Crystal);
			Assert.Equal("s1001_p95_title_curestamina", Title());
			TapAndRun("Btn_Ok");
			TapAndRun("Btn_ExpandMonsterBox");
			Assert.Equal("s1001_p133_title_expandmonster", Title());
			Program.Tap("Btn_ExpandYes");
			RunUntil(() => GameManager.playerStatus.MaxCharacter == "110");
			Assert.Equal("s1001_p95_title_expandmonster", Title());
		}

		[Fact]
		public void WithoutCrystalsTheShopShowsTheErrorAndAsksNothing()
		{
			WithAnswer("specialized/getMyPageInfo.json", "\"crystal\": 120", "\"crystal\": 0", () =>
			{
				ToMyPage();
				To("ShopMenu", "btnShop", "menuManager");
				TapAndRun("Btn_CureStamina");
				TapAndRun("Btn_Yes", 2);
				Assert.Equal("ERROR_13003_TITLE", Title());
				TapAndRun("Btn_No");
				TapAndRun("Btn_ExpandItemBox");
				Assert.Equal("s1001_p133_title_expanditem", Title());
				TapAndRun("Btn_ExpandYes", 2);
				Assert.Equal("ERROR_13003_TITLE", Title());
				Assert.False(Asked("chargeElement") || Asked("expandMaxVal"));
			});
		}

		[Fact]
		public void ManaPurchaseIsCancelledWhileUnpaidAndAddsCrystalsOnlyWhenPaid()
		{
			ToMyPage();
			Application.LoadLevel("ShopMana");
			To("ShopMana");
			UIThumGrid grid = UnityEngine.Object.FindObjectOfType<UIThumGrid>();
			Assert.Equal("10", GameObject.Find("Thum 0/crystal").GetComponent<UILabel>().text);
			grid.pressedIconId = 0;
			grid.Select();
			Boot.Run(3);
			Assert.True(Asked("connectConfirmAndroid"));
			Assert.False(Asked("addCrystal"));
			Assert.Equal("20", GameManager.playerStatus.CrystalCharge);
			SydaBex.BillingWithFOXPlugin.AnswerPaidForTests = true;
			try
			{
				grid.Select();
				RunUntil(() => GameManager.playerStatus.CrystalCharge != "20");
			}
			finally { SydaBex.BillingWithFOXPlugin.AnswerPaidForTests = false; }
			Assert.True(Asked("addCrystalAndroid"));
			Assert.Equal("30", GameManager.playerStatus.CrystalCharge);
			Assert.Equal("s1002_p95_title_manapurchase", Title());
		}

		[Fact]
		public void SettingsAreSentWhenLeavingAndKeptAfterARestart()
		{
			ToMyPage();
			To("OptionMenu", "btnOption", "menuManager");
			To("Setting", "Btn_Setting");
			UnityEngine.Object.FindObjectOfType<SettingMain>().volumeBGM.value = 0.2f;
			TapAndRun("Btn_Push");
			To("OptionMenu", "btnOption", "menuManager");
			Assert.True(Asked("setUserSetting"));
			Boot.Restart();
			RunUntil(() => Application.loadedLevelName == "Title2");
			Assert.Equal(0.2f, UnityEngine.Object.FindObjectOfType<AudioController>().bgmVolume);
			Assert.Equal(0, GameManager.pushSetting);
		}

		[Fact]
		public void ProfileNameAndCommentChangeAndTheNameRulesHold()
		{
			ToMyPage();
			To("OptionMenu", "btnOption", "menuManager");
			To("UserProfile", "Btn_Profile");
			UserProfileMain profile = (UserProfileMain)GameManager.CurrentUiStateScene;
			TapAndRun("Btn_EditName");
			UIInput input = UnityEngine.Object.FindObjectOfType<EditUserNamePopup>().input;
			input.value = "ABCDEFGHIJKLMNOPQRST";
			Assert.Equal("ABCDEFGHIJKLMNOP", input.value);
			input.value = "あいうえおかきくけこ";
			Assert.Equal("あいうえおかきく", input.value);
			input.value = "Bob";
			TapAndRun("Btn_Ok", 2);
			TapAndRun("Btn_Ok");
			Assert.Equal("Bob", profile.status.user_name.text);
			TapAndRun("Btn_EditComment");
			UnityEngine.Object.FindObjectOfType<EditUserCommentPopup>().input.value = "Hi";
			TapAndRun("Btn_Ok", 2);
			TapAndRun("Btn_Ok");
			Assert.Equal("Hi", profile.status.user_comment.text);
			foreach (string name in new[] { "", "B" })
			{
				lock (requests) requests.Clear();
				TapAndRun("Btn_EditName");
				UnityEngine.Object.FindObjectOfType<EditUserNamePopup>().input.value = name;
				TapAndRun("Btn_Ok", 2);
				Assert.Equal("s902_p95_msg_editnamefail", GameManager.staticManager.popupManager.showingPopup.labelSet.labels[0].text);
				Assert.False(Asked("changeUsername"));
				TapAndRun("Btn_Ok");
			}
		}

		[Fact]
		public void HelpAndContractShowTheCategoriesAndTheirTexts()
		{
			ToMyPage();
			To("OptionMenu", "btnOption", "menuManager");
			To("HelpMenu", "Btn_Help");
			Assert.Equal("Basics", GameObject.Find("Popup_151/grid/prefab(Clone)/label").GetComponent<UILabel>().text);
			TapAndRun("Btn_1");
			Assert.Equal("Basics", Title());
			TapAndRun("Btn_1", 2);
			Assert.Equal("What is this game?", Title());
			Assert.Equal("Collect monsters, build a party and clear quests.", GameObject.Find("Popup_154/message").GetComponent<UILabel>().text);
			To("OptionMenu", "Btn_Close");
			To("Contract", "Btn_Contract");
			TapAndRun("Btn_Credit");
			Assert.Equal("Credits", Title());
			Assert.Equal("Made by the CrossSpirits team.", GameObject.Find("Popup_154/message").GetComponent<UILabel>().text);
		}

		[Fact]
		public void ADeviceIsAddedAndAllAreRemovedAsTheServerListsThem()
		{
			ToMyPage();
			Application.LoadLevel("MultiDevice");
			To("MultiDevice");
			Boot.Run(2);
			Assert.Equal("s905_p150_title_multidevice", Title());
			TapAndRun("Btn_Apply");
			Program.Tap("Btn_Ok");
			RunUntil(() => Title() == "s905_p95_title_multideviceset");
			Assert.True(Asked("addMultiDevice"));
			Assert.Equal(1, GameManager.MultiDeviceRegisterType);
			WithAnswer("device/getMultiInfo.json", "\"status\": \"1\"", "\"status\": \"3\"", () =>
			{
				Application.LoadLevel("MultiDevice");
				To("MultiDevice");
				Boot.Run(2);
				TapAndRun("Btn_DissolveAll");
				Program.Tap("Btn_Ok");
				RunUntil(() => Asked("delAllMultiDevice") && Title() == "s905_p95_title_multideviceset");
				Assert.Equal("s905_p95_title_multideviceset", Title());
			});
		}

		[Fact]
		public void TheTitleIssuesTheTransferCode()
		{
			Boot.ToTitle();
			TapAndRun("Btn_Transportdate");
			TapAndRun("Btn_101Next", 3);
			Assert.Equal("s101_p102_title_transportdata", Title());
			Assert.Equal("000100001", GameObject.Find("Popup_102/Label0").GetComponent<UILabel>().text);
			Assert.Equal("abcd1234", GameObject.Find("Popup_102/Label1").GetComponent<UILabel>().text);
		}

		[Fact]
		public void TheCloseScreenTellsTheServiceHasEnded()
		{
			Boot.ToTitle();
			Application.LoadLevel("Close");
			Boot.Run(3);
			Assert.Equal("s201_p152_title_closeservice", Title());
			Assert.Equal("s201_p152_msg2_closeservice", UnityEngine.Object.FindObjectOfType<CloseMainPopup>().message.text);
		}
	}
}
