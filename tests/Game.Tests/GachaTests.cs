// The gacha menu, the draws through the animations to the result, the shortage rules.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests
{
	[Collection("Engine")]
	public class GachaTests
	{
		/// <summary>
		/// Filled by the log callback that Menu sets. It is locked because the callback may run on
		/// the server's threads while the test reads it.
		/// </summary>
		readonly List<string> requests = new List<string>();

		/// <summary>
		/// Steps at most 5000 frames of 0.02 s, which is 100 s of game time, sleeping 2 ms of real
		/// time each. It then fails the test if the condition still does not hold.
		/// </summary>
		static void Until(Func<bool> done)
		{
			for (int i = 0; i < 5000 && !done(); i++) { Engine.Step(0.02f); System.Threading.Thread.Sleep(2); }
			Assert.True(done());
		}

		static void Tap(params string[] words) { Program.Tap(words); }

		/// <summary>
		/// Checks no screen type, unlike Boot.Ready. It reads CurrentUiStateScene without a null
		/// check, so a screen must already be up.
		/// </summary>
		static bool Ready() { return GameManager.CurrentUiStateScene.load && !GameManager.CurrentUiStateScene.onClicked && !UIStateScene.inStateAnimation; }

		static T Screen<T>() where T : UIStateScene { return GameManager.CurrentUiStateScene as T; }

		/// <summary>
		/// The name of the popup on show, or null when none is shown. The tests compare it with
		/// names such as Popup_120.
		/// </summary>
		static string Shown() { UIPopup p = GameManager.staticManager.popupManager.showingPopup; return p != null ? p.name : null; }

		// A first start through Title2 (the player registered, the master stored, the tutorial done) and MyPage to the gacha menu.
		GachaMenuMain Menu()
		{
			Boot.Server.Log = line => { lock (requests) requests.Add(line); };
			// snapId is static, so without this a value left by the previous test would carry into
			// this start.
			GachaMenuMain.snapId = 0;	// a new process
			Boot.ToTitle();
			Tap("TapToStart");
			Until(() => Application.loadedLevelName == "MyPage" && Ready());
			Tap("btnGacha", "menuManager");
			Until(() => Screen<GachaMenuMain>() != null && Screen<GachaMenuMain>().circleList.listState == UICircleListState.SHOW && Ready());
			return Screen<GachaMenuMain>();
		}

		/// <summary>
		/// A draw is a log line holding both "Gacha 200" and "execute". A refused tap adds none.
		/// </summary>
		int Draws() { lock (requests) return requests.Count(r => r.Contains("Gacha 200") && r.Contains("execute")); }

		/// <summary>
		/// Only items with gachaData are kept, so list objects without data are left out of the
		/// titles.
		/// </summary>
		static UICircleGacha[] Items() { return UnityEngine.Object.FindObjectsOfType<UICircleGacha>().Where(g => g.gachaData != null).ToArray(); }

		static UICircleGacha Selected(GachaMenuMain menu) { return (UICircleGacha)menu.circleList.selectedItem; }

		static void SelectPointGacha(GachaMenuMain menu)
		{
			Until(() => menu.circleList.listState == UICircleListState.SHOW && Ready());
			// A drag of one item along the list, as NGUI sends it to the list's collider.
			menu.circleList.SendMessage("OnPress", true);
			menu.circleList.SendMessage("OnDrag", new Vector2(0, 190));
			Boot.Run(0.1f);
			menu.circleList.SendMessage("OnPress", false);
			Until(() => Selected(menu).gachaData.gacha_id == "2" && menu.circleList.listState == UICircleListState.SHOW);
		}

		[Fact]
		public void TheMenuListsTheGachasMovesBetweenThemAndShowsAGachasMonsters()
		{
			GachaMenuMain menu = Menu();
			Assert.Equal(new[] { "Crystal Gacha", "Point Gacha" }, Items().Select(g => g.title.text));
			Assert.True(menu.gachaAnimation.crystalButton.activeSelf);
			SelectPointGacha(menu);
			Assert.True(menu.gachaAnimation.normalButton.activeSelf);
			Assert.Equal("title_btn_gacha2", menu.gachaAnimation.maxGachaNum.spriteName);
			Tap("Btn_ContentsInfo");
			Until(() => Shown() == "Popup_138");
			Assert.Equal("★★★★\nBlazewing\n★★★\nFlamewing\n★★\nAquafin\nLeafling", ((GachaListPopup)GameManager.staticManager.popupManager.showingPopup).listLabel.text);
		}

		static void Skip<T>() where T : UIStateScene
		{
			// Waits for animation screen T to load, then taps Btn_Skip on the administration
			// object.
			Until(() => Screen<T>() != null && Screen<T>().load);
			Tap("Btn_Skip", "administration");
		}

		[Fact]
		public void ACrystalAndAPointDrawGoThroughTheAnimationsToTheResultAndBackToTheMenu()
		{
			Menu();
			Tap("Btn_CreateOnce");
			Skip<GachaAni1Main>();
			Skip<GachaAni2Main>();
			Until(() => Screen<GachaAni2Main>().monster_name.text == "Blazewing");
			Tap("Btn_Next", "administration");
			Until(() => Screen<GachaMenuMain>() != null);
			// One crystal draw costs 50, so 70 left means the player started with 120.
			Assert.Equal("70", GameManager.playerStatus.Crystal);

			SelectPointGacha(Screen<GachaMenuMain>());
			Tap("Btn_CreateMax");
			Skip<GachaAni1Main>();
			Skip<GachaAni2Main>();	// the result shows the new monster first in GachaAni2
			Until(() => Screen<GachaAni2Main>().monster_name.text == "Aquafin");
			Tap("Btn_Next", "administration");
			Func<GachaResultAnimation, string> shown = i => i.thum.GetComponent<UIMonsterStatus>().data.Character.CharacterID;
			// The second icon is filled in after the result screen opens, so the check waits for
			// it to show 1003 before reading the icons.
			Until(() => Screen<GachaResultMain>() != null && shown(Screen<GachaResultMain>().monsterTextures[1]) == "1003" && Ready());
			GachaResultAnimation[] icons = Screen<GachaResultMain>().monsterTextures;
			Assert.Equal(new[] { "1002", "1003" }, icons.Take(2).Select(shown));
			// Only two icons show, and the point balance of 0 matches two draws of 150 points
			// each.
			Assert.Equal(0, icons[2].gachaIcon.alpha);
			Tap("Btn_Touch");
			Until(() => Screen<GachaMenuMain>() != null);
			Assert.Equal("0", GameManager.playerStatus.GachaPoint);
			// Each draw button sends one execute request, even when it brings two monsters, so the
			// crystal draw and the max point draw make 2.
			Assert.Equal(2, Draws());
		}

		// The button shows the code's dialog, which is closed again.
		static void Refused(string button, string popup)
		{
			Tap(button);
			Until(() => Shown() == popup);
			// The popup is closed through the manager, not by a button. The wait for no popup and
			// a ready screen lets the next tap be taken.
			GameManager.staticManager.popupManager.ClosePopup();
			Until(() => Shown() == null && Ready());
		}

		[Fact]
		public void TooFewCrystalsOrPointsOrAFullMonsterBoxShowTheCodesDialogAndDrawNothing()
		{
			GachaMenuMain menu = Menu();
			// Ten draws need 500 crystals and the player has 120, so Popup_120 shows.
			Refused("Btn_CreateTen", "Popup_120");	// 500 crystals for ten, the player has 120
			GameManager.playerStatus.Crystal = "49";	// one draw costs 50
			Refused("Btn_CreateOnce", "Popup_120");
			GameManager.playerStatus.Crystal = "50";
			// CharacterNum equal to MaxCharacter makes the box full. Popup_135 then shows even
			// though 50 crystals are enough.
			GameManager.playerStatus.CharacterNum = int.Parse(GameManager.playerStatus.MaxCharacter);
			Refused("Btn_CreateOnce", "Popup_135");

			SelectPointGacha(menu);
			GameManager.playerStatus.CharacterNum = 0;
			GameManager.playerStatus.GachaPoint = "149";	// one point draw costs 150, the most draws 300
			Refused("Btn_CreateOnceNormal", "Popup_119");
			// None of the refused taps reached the server.
			Assert.Equal(0, Draws());
			GameManager.playerStatus.GachaPoint = "150";
			Tap("Btn_CreateOnceNormal");
			// With exactly 150 points the draw goes through to GachaAni1 and one execute request
			// is logged.
			Until(() => Application.loadedLevelName == "GachaAni1");
			Assert.Equal(1, Draws());
		}
	}
}
