// Issue 5: the monster screens, reached after a first start through Title2 (the player registered, the master data local).
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

namespace GameTests
{
	[Collection("Engine")]
	public class MonsterTests
	{
		// Frames of real time until the condition holds: the server answers in real time and ApiBase times out in game time.
		static void RunUntil(Func<bool> done, float seconds = 30)
		{
			var clock = System.Diagnostics.Stopwatch.StartNew();
			for (double last = 0, now; clock.Elapsed.TotalSeconds < seconds && !done(); last = now) { Thread.Sleep(10); now = clock.Elapsed.TotalSeconds; Engine.Step((float)(now - last)); }
			Assert.True(done == Never || done(), Application.loadedLevelName + " " + Popup()?.name);
		}

		static bool Never() { return false; }

		static UIPopup Popup()
		{
			return GameManager.staticManager.popupManager.showingPopup;
		}

		// What the host's tap does: OnButtonL to the open popup, else the screen.
		static void Tap(string name, string target = null)
		{
			UIPopup popup = Popup();
			GameObject to = target != null ? GameObject.Find(target) : popup != null ? popup.gameObject : GameManager.CurrentUiStateScene.gameObject;
			to.SendMessage("OnButtonL", new GameObject(name));
			Boot.Run(0.2f);
		}

		static T Screen<T>(string button) where T : UIStateScene
		{
			Boot.Fresh();
			RunUntil(() => GameManager.currentSceneName == "UserPolicy");
			Boot.Run(2);
			Tap("Btn_Yes");
			RunUntil(() => GameManager.CurrentUiStateScene is TitleMain title && title.is_loaded && !title.onClicked);
			for (int i = 0; i < 10 && Popup() == null && Application.loadedLevelName == "Title2"; i++)
			{
				Tap("TapToStart");
				RunUntil(Never, 1);
			}
			if (Popup() != null)
				Tap("Btn_201_NewGame");
			RunUntil(() => Application.loadedLevelName == "FirstDownLoad");
			Application.LoadLevel("MonsterMenu");
			RunUntil(Never, 3);
			if (button != null)
				Tap(button);
			RunUntil(() => UnityEngine.Object.FindObjectOfType<T>() != null && !GameManager.CurrentUiStateScene.onClicked);
			Boot.Run(2);
			return UnityEngine.Object.FindObjectOfType<T>();
		}

		static UICharacterData[] Shown(UIThumList list)
		{
			return list.thumGrid.datas.Cast<UICharacterData>().Where(list.thumSort.IsShown).ToArray();
		}

		static UICharacterData Data(UIThumList list, string userCharId)
		{
			return list.thumGrid.datas.Cast<UICharacterData>().First(d => d.Character.PlayerCharacterID == userCharId);
		}

		// A touch on a thumbnail, short or long, as UIThumDragEvent hands it to the grid.
		static void Select(UIThumList list, string userCharId, bool longPress = false)
		{
			list.thumGrid.pressedIconId = Data(list, userCharId).listId;
			if (longPress)
				list.thumGrid.LongPress();
			else
				list.thumGrid.Select();
			Boot.Run(0.2f);
		}

		[Fact]
		public void ListShowsTheMonstersAndSortAndFilterChangeTheOrder()
		{
			MonsterListMain main = Screen<MonsterListMain>("Btn_MonsterList");
			Assert.Equal(new[] { "1001", "1001", "1002", "1002", "1003" }, Shown(main.list).Select(d => d.Character.CharacterID));
			Tap("Btn_SortLV", "list/thumSort");
			Boot.Run(2);
			Assert.Equal(new[] { "1003", "1001", "1002", "1001", "1002" }, Shown(main.list).Select(d => d.Character.CharacterID));
			Tap("Btn_Attribute2", "list/thumSort");
			Boot.Run(2);
			Assert.Equal(new[] { "1003", "1001", "1001" }, Shown(main.list).Select(d => d.Character.CharacterID));
		}

		[Fact]
		public void SellingTwoAfterTheRarityWarning()
		{
			MonsterListMain main = Screen<MonsterListMain>("Btn_MonsterList");
			Select(main.list, "200011");
			Select(main.list, "200012");
			Select(main.list, "200001");
			Assert.Equal("500", main.goldInfomation.text);
			Tap("Btn_Sell");
			Assert.IsType<RarityWarningPopup>(GameManager.staticManager.popupManager.showingPopup);
			Tap("Btn_Yes");
			Boot.Run(0.5f);
			Assert.IsType<SellConfirmPopup>(GameManager.staticManager.popupManager.showingPopup);
			Tap("Btn_Yes");
			RunUntil(() => main.list.thumGrid.datas.Length == 3);
			Assert.DoesNotContain(main.list.thumGrid.datas.Cast<UICharacterData>(), d => d.Character.PlayerCharacterID.StartsWith("20001"));
		}
	
		[Fact]
		public void LockToggledThroughTheLongPressPopup()
		{
			MonsterListMain main = Screen<MonsterListMain>("Btn_MonsterList");
			Select(main.list, "200011", true);
			Assert.IsType<DetailBaseSelectPopup>(Popup());
			Tap("Btn_Regist_Favorite");
			RunUntil(() => Popup() == null);
			Assert.Equal("1", Data(main.list, "200011").Character.LockFlag);
			Select(main.list, "200011", true);
			Tap("Btn_Unregist_Favorite");
			RunUntil(() => Popup() == null);
			Assert.Equal("0", Data(main.list, "200011").Character.LockFlag);
		}
	
		[Fact]
		public void DetailShowsTheStatusOfTheMonsterChosen()
		{
			MonsterListMain main = Screen<MonsterListMain>("Btn_MonsterList");
			Select(main.list, "200003", true);
			Tap("Btn_LookStatus");
			RunUntil(() => UnityEngine.Object.FindObjectOfType<MonsterDetailMain>() != null && !GameManager.CurrentUiStateScene.onClicked);
			UIMonsterStatus status = UnityEngine.Object.FindObjectOfType<MonsterDetailMain>().GetComponent<UIMonsterStatus>();
			Assert.Equal("Leafling", status.character_name.text);
			Assert.Equal("Lv 15", status.character_lv_old_attach.text);
		}
	}
}
