// Shop, options, settings, profile, help, contract, multi-device and maintenance.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace GameTests
{
	/// <summary>
	/// Covers the shop, options, settings, profile, help and contract, multi-device link, transfer
	/// code, data transfer and the close screen, each test starting at the title or MyPage.
	/// requests collects every line the test server logs. Listen clears it and installs the logger,
	/// and Asked searches it, so tests check which APIs were or were not called. To waits until the
	/// screen takes taps, optionally taps, waits for the named scene to load, then plays two more
	/// seconds. Most checks compare the popup manager's title label, read by Title.
	/// </summary>
	[Collection("Engine")]
	public class ShopTests
	{
		/// <summary>
		/// Every access locks the list, because the logger that Listen installs adds to it as the
		/// server answers.
		/// </summary>
		static readonly List<string> requests = new List<string>();

		// A first start up to MyPage; then the menu's button to a screen, until it has loaded.
		static void ToMyPage()
		{
			Boot.ToTitle();
			// TapToStart waits for TitleMain's is_loaded as well as the screen being ready.
			RunUntil(() => Boot.Ready<TitleMain>() && ((TitleMain)GameManager.CurrentUiStateScene).is_loaded);
			Program.Tap("TapToStart");
			To("MyPage");
			// Listening starts only at MyPage, so start-up calls are left out of the log.
			Listen();
		}

		static void Listen()
		{
			lock (requests) requests.Clear();
			// Replaces any earlier logger on the server.
			Boot.Server.Log = line => { lock (requests) requests.Add(line); };
		}

		static void To(string scene, params string[] tap)
		{
			// the screen takes taps once its animation and its own waits are over
			RunUntil(() => Boot.Ready<UIStateScene>());
			// The names go to Program.Tap together, as one params list.
			if (tap.Length > 0) Program.Tap(tap);
			RunUntil(() => Application.loadedLevelName == scene && GameManager.CurrentUiStateScene != null && GameManager.CurrentUiStateScene.load);
			// On a wrong scene, the failure message carries the loaded scene and the popup title.
			Assert.True(scene == Application.loadedLevelName, Application.loadedLevelName + " " + Title());
			// Two more seconds let the screen finish before the next tap.
			Boot.Run(2);
		}

		// Runs frames until the condition holds, at most the given real time (the answers are real HTTP).
		static void RunUntil(Func<bool> done, double seconds = 20)
		{
			var clock = System.Diagnostics.Stopwatch.StartNew();
			// A 0.05 s step with a 5 ms sleep: a 20 s limit allows at most 4000 passes, up to 200
			// s of game time.
			while (clock.Elapsed.TotalSeconds < seconds && !done()) { Engine.Step(0.05f); System.Threading.Thread.Sleep(5); }
		}

		/// <summary>
		/// A substring match, so "addCrystal" would also match a line naming addCrystalAndroid.
		/// </summary>
		static bool Asked(string api) { lock (requests) return requests.Exists(r => r.Contains(api)); }
		static string Title() { return GameManager.staticManager.popupManager.title.text; }
		static void TapUntil(string button, Func<bool> done) { Program.Tap(button); RunUntil(done); }
		/// <summary>
		/// Finds the object by path, such as "Thum 0/crystal", and reads its UILabel.
		/// </summary>
		static string Text(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }
		static void TapAndRun(string button, float seconds = 1) { Program.Tap(button); Boot.Run(seconds); }

		[Fact]
		public void ShopCuresStaminaAndExpandsTheMonsterBoxForCrystalsFromTheAnswers()
		{
			ToMyPage();
			To("ShopMenu", "btnShop", "menuManager");
			Assert.Equal("25", GameManager.playerStatus.StaminaVal);
			TapAndRun("Btn_CureStamina");
			Program.Tap("Btn_Yes");
			// The cure raises stamina from 25 to 30, and the next check expects 115 crystals.
			RunUntil(() => GameManager.playerStatus.StaminaVal == "30");
			Assert.Equal("115", GameManager.playerStatus.Crystal);
			RunUntil(() => Title() == "s1001_p95_title_curestamina");
			Assert.Equal("s1001_p95_title_curestamina", Title());
			TapAndRun("Btn_Ok");
			TapAndRun("Btn_ExpandMonsterBox");
			Assert.Equal("s1001_p133_title_expandmonster", Title());
			Program.Tap("Btn_ExpandYes");
			RunUntil(() => Title() == "s1001_p95_title_expandmonster");
			// The box expansion takes crystals from 115 to 110 and sets MaxCharacter to 110.
			Assert.Equal("110", GameManager.playerStatus.MaxCharacter);
			Assert.Equal("110", GameManager.playerStatus.Crystal);
		}

		[Fact]
		public void WithoutCrystalsTheShopShowsTheErrorAndAsksNothing()
		{
			// The body runs with the MyPage answer's crystal value changed from 120 to 0.
			Boot.WithAnswer("specialized/getMyPageInfo.json", "\"crystal\": 120", "\"crystal\": 0", () =>
			{
				ToMyPage();
				To("ShopMenu", "btnShop", "menuManager");
				TapAndRun("Btn_CureStamina");
				TapUntil("Btn_Yes", () => Title() == "ERROR_13003_TITLE");
				Assert.Equal("ERROR_13003_TITLE", Title());
				TapAndRun("Btn_No");
				TapAndRun("Btn_ExpandItemBox");
				Assert.Equal("s1001_p133_title_expanditem", Title());
				TapUntil("Btn_ExpandYes", () => Title() == "ERROR_13003_TITLE");
				Assert.Equal("ERROR_13003_TITLE", Title());
				// Both refusals happen without a chargeElement or expandMaxVal request.
				Assert.False(Asked("chargeElement") || Asked("expandMaxVal"));
			});
		}

		[Fact]
		public void ManaPurchaseIsCancelledWhileUnpaidAndAddsCrystalsOnlyWhenPaid()
		{
			ToMyPage();
			To("ShopMenu", "btnShop", "menuManager");
			TapAndRun("Btn_ManaPurchase");
			Assert.Equal("s1001_p127_title_ageconfirm", Title());
			// Btn_Age3 answers the age popup, sends changeAdultLv and leads to ShopMana.
			To("ShopMana", "Btn_Age3");
			Assert.True(Asked("changeAdultLv"));
			UIThumGrid grid = UnityEngine.Object.FindObjectOfType<UIThumGrid>();
			Assert.Equal("10", Text("Thum 0/crystal"));
			// Icon 0 with Select picks the first item, the one labelled 10 crystals.
			grid.pressedIconId = 0;
			grid.Select();
			RunUntil(() => Asked("connectConfirmAndroid"));
			Boot.Run(1);
			Assert.True(Asked("connectConfirmAndroid"));
			// Unpaid, the purchase is confirmed with the server, but no addCrystal call is made
			// and CrystalCharge stays 20.
			Assert.False(Asked("addCrystal"));
			Assert.Equal("20", GameManager.playerStatus.CrystalCharge);
			// The paid answer is on only for the second Select and is reset in finally, so later
			// tests see unpaid purchases again.
			SydaBex.BillingWithFOXPlugin.AnswerPaidForTests = true;
			try
			{
				grid.Select();
				RunUntil(() => GameManager.playerStatus.CrystalCharge != "20");
			}
			finally { SydaBex.BillingWithFOXPlugin.AnswerPaidForTests = false; }
			Assert.True(Asked("addCrystalAndroid"));
			// Paid, the first item's 10 crystals take CrystalCharge from 20 to 30.
			Assert.Equal("30", GameManager.playerStatus.CrystalCharge);
			RunUntil(() => Title() == "s1002_p95_title_manapurchase");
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
			// Leaving Setting for OptionMenu is the step after which setUserSetting is expected.
			To("OptionMenu", "btnOption", "menuManager");
			Assert.True(Asked("setUserSetting"));
			Boot.Restart();
			RunUntil(() => Application.loadedLevelName == "Title2");
			// After the restart, the volume of 0.2 and push setting 0 are read back at Title2.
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
			// 20 letters are cut to 16.
			Assert.Equal("ABCDEFGHIJKLMNOP", input.value);
			input.value = "あいうえおかきくけこ";
			// 10 kana are cut to 8.
			Assert.Equal("あいうえおかきく", input.value);
			input.value = "Bob";
			// The first Ok waits for the editname result title; the second waits for the new name
			// on the profile.
			TapUntil("Btn_Ok", () => Title() == "s902_p95_title_editname");
			TapUntil("Btn_Ok", () => profile.status.user_name.text == "Bob");
			Assert.Equal("Bob", profile.status.user_name.text);
			TapAndRun("Btn_EditComment");
			UnityEngine.Object.FindObjectOfType<EditUserCommentPopup>().input.value = "Hi";
			TapUntil("Btn_Ok", () => GameManager.staticManager.popupManager.showingPopup is CommonDialog);
			TapUntil("Btn_Ok", () => profile.status.user_comment.text == "Hi");
			Assert.Equal("Hi", profile.status.user_comment.text);
			// An empty name and a one-letter name are both refused before changeUsername is sent.
			// The log is cleared each round, so the check covers only that round.
			foreach (string name in new[] { "", "B" })
			{
				lock (requests) requests.Clear();
				TapAndRun("Btn_EditName");
				UnityEngine.Object.FindObjectOfType<EditUserNamePopup>().input.value = name;
				TapUntil("Btn_Ok", () => GameManager.staticManager.popupManager.showingPopup is CommonDialog);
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
			Assert.Equal("Basics", Text("Popup_151/grid/prefab(Clone)/label"));
			TapAndRun("Btn_1");
			Assert.Equal("Basics", Title());
			TapUntil("Btn_1", () => Title() == "What is this game?");
			Assert.Equal("What is this game?", Title());
			Assert.Equal("Collect monsters, build a party and clear quests.", Text("Popup_154/message"));
			To("OptionMenu", "Btn_Close");
			To("Contract", "Btn_Contract");
			TapUntil("Btn_Credit", () => Title() == "Credits");
			Assert.Equal("Made by the CrossSpirits team.", Text("Popup_154/message"));
		}

		[Fact]
		public void ADeviceIsAddedAndAllAreRemovedAsTheServerListsThem()
		{
			ToMyPage();
			To("OptionMenu", "btnOption", "menuManager");
			// signed in with the device's player, the options go on to the device link
			To("MultiDevice", "Btn_MultiDevice");
			RunUntil(() => Title() == "s905_p150_title_multidevice");
			Assert.Equal("s905_p150_title_multidevice", Title());
			TapAndRun("Btn_Apply");
			Program.Tap("Btn_Ok");
			RunUntil(() => Title() == "s905_p95_title_multideviceset");
			Assert.True(Asked("addMultiDevice"));
			Assert.Equal(1, GameManager.MultiDeviceRegisterType);
			// getMultiInfo answers with status "3" instead of "1", and the scene is loaded again
			// so it reads that answer.
			Boot.WithAnswer("device/getMultiInfo.json", "\"status\": \"1\"", "\"status\": \"3\"", () =>
			{
				Application.LoadLevel("MultiDevice");
				To("MultiDevice");
				RunUntil(() => Title() == "s905_p150_title_multidevice");
				TapAndRun("Btn_DissolveAll");
				Program.Tap("Btn_Ok");
				RunUntil(() => Asked("delAllMultiDevice") && Title() == "s905_p95_title_multideviceset");
				Assert.Equal("s905_p95_title_multideviceset", Title());
			});
		}

		[Fact]
		public void TheTitleIssuesTheTransferCodeAndSetsTheSecretWordTyped()
		{
			Boot.ToTitle();
			Listen();
			TapAndRun("Btn_Transportdate");
			TapUntil("Btn_101Next", () => Title() == "s101_p102_title_transportdata");
			// The popup shows the player's transfer id and password.
			Assert.Equal("000100001", Text("Popup_102/labels0.label"));
			Assert.Equal("abcd1234efgh", Text("Popup_102/labels1.label"));
			// Three rounds are refused with the validation title ("abc", "abc1", and "secret"
			// checked against "secreT", which differ only in case). The last, matching round gets
			// the p103 title.
			foreach (var (word, check, title) in new[] { ("abc", "abc", "s101_p95_title_validation"), ("abc1", "abc1", "s101_p95_title_validation"), ("secret", "secreT", "s101_p95_title_validation"), ("secret", "secret", "s101_p103_title_transportdata") })
			{
				RunUntil(() => Title() == "s101_p102_title_transportdata");
				GameObject.Find("Popup_102/labels2.label").GetComponent<UIInput>().value = word;
				GameObject.Find("Popup_102/labels3.label").GetComponent<UIInput>().value = check;
				TapUntil("Btn_102Configuration", () => Title() == title);
				Assert.Equal(title, Title());
				// setSecretWord is expected only in the p103 round; requests is not cleared
				// between rounds, and that round comes last.
				Assert.Equal(title.Contains("p103"), Asked("setSecretWord"));
				TapAndRun("Btn_Ok");
			}
		}

		[Fact]
		public void DataTransferTakesTheTypedIdPasswordAndSecretWordToMyPage()
		{
			Boot.ToTitle();
			Listen();
			TapAndRun("Btn_Close");
			Program.Tap("Btn_201_Continue");
			// An id one digit short, then a shortened password, then the right pair; only the last
			// reaches MyPage.
			foreach (var (id, password, ok) in new[] { ("00010000", "abcd1234efgh", false), ("000100001", "abcd1234", false), ("000100001", "abcd1234efgh", true) })
			{
				RunUntil(() => Title() == "s101_p148_title_transportdata");
				List<UIInput> inputs = ((UIPopupInput)GameManager.staticManager.popupManager.showingPopup).InputBoxList;
				inputs[0].value = id;
				inputs[1].value = password;
				inputs[2].value = "secret";
				Program.Tap("Btn_148_Ok");
				if (ok) To("MyPage");
				else RunUntil(() => Title() == "s101_p95_title_incorrectinput");
				// changeDevice has been sent only once the right pair is given.
				Assert.Equal(ok, Asked("changeDevice"));
				if (!ok) TapAndRun("Btn_Ok");
			}
		}

		[Fact]
		public void TheCloseScreenTellsTheServiceHasEnded()
		{
			Boot.ToTitle();
			Application.LoadLevel("Close");
			RunUntil(() => Title() == "s201_p152_title_closeservice");
			Assert.Equal("s201_p152_title_closeservice", Title());
			// The close popup's message label is read from CloseMainPopup itself.
			Assert.Equal("s201_p152_msg2_closeservice", UnityEngine.Object.FindObjectOfType<CloseMainPopup>().message.text);
		}
	}
}
