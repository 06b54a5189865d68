// The monster screens, reached after a first start through Title2 (the player registered, the master data local).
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
			// Each frame's step is the real time since the previous frame, taken after a 10 ms
			// sleep. It runs until the condition holds or the given real seconds pass.
			for (double last = 0, now; clock.Elapsed.TotalSeconds < seconds && !done(); last = now) { Thread.Sleep(10); now = clock.Elapsed.TotalSeconds; Engine.Step((float)(now - last)); }
			// If the wait ran out, fails with the level name and the showing popup's name. The
			// check passes without calling done only when done is a delegate to Never.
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
			// Waits for state animations to end, then picks the named object, else the open popup,
			// else the screen. It sends OnButtonL with a new object bearing the button's name and
			// runs 0.2 s of game time.
			RunUntil(() => !UIStateScene.inStateAnimation);
			UIPopup popup = Popup();
			GameObject to = target != null ? GameObject.Find(target) : popup != null ? popup.gameObject : GameManager.CurrentUiStateScene.gameObject;
			to.SendMessage("OnButtonL", new GameObject(name));
			Boot.Run(0.2f);
		}

		// A button of the popup that a touch on a thumbnail opens, once the popup is up.
		static void TapInPopup(string name)
		{
			// Also waits for the popup to appear and the screen to take touches, since a
			// thumbnail's popup opens a few frames after the touch.
			RunUntil(() => Popup() != null && !UIStateScene.inStateAnimation && !GameManager.CurrentUiStateScene.onClicked);
			Tap(name);
		}

		static T Screen<T>(string button, string scene = "MonsterMenu") where T : UIStateScene
		{
			// Each test starts from a fresh install through Title2 to MyPage.
			Boot.ToTitle();
			Program.Tap("TapToStart");
			Boot.RunUntil(() => Boot.Ready<MyPageMain>(), 60);
			// The scene is loaded directly, not through MyPage's menu.
			Application.LoadLevel(scene);
			RunUntil(() => Application.loadedLevelName == scene && GameManager.CurrentUiStateScene != null);
			// The player's status as MyPage's ApiGetMyPageInfo sets it.
			ApiGetMyPageInfo info = GameManager.CurrentUiStateScene.gameObject.AddComponent<ApiGetMyPageInfo>();
			// The player's status is requested here by running ApiGetMyPageInfo's Request
			// coroutine on the new screen. The wait needs its ResultData filled.
			GameManager.CurrentUiStateScene.StartCoroutine(info.Request(0));
			RunUntil(() => info.ResultData.Count > 0 && GameManager.CurrentUiStateScene.load && !GameManager.CurrentUiStateScene.onClicked);
			if (button != null)
				Tap(button);
			// T is found among the scene's objects rather than as CurrentUiStateScene, and must be
			// loaded, idle and clickable.
			RunUntil(() => UnityEngine.Object.FindObjectOfType<T>() is T screen && screen.load && !screen.onClicked && !UIStateScene.inStateAnimation && GameManager.staticManager.canClick);
			return UnityEngine.Object.FindObjectOfType<T>();
		}

		static UICharacterData[] Shown(UIThumList list)
		{
			// Keeps only the data the sort filter shows, in grid order.
			return list.thumGrid.datas.Cast<UICharacterData>().Where(list.thumSort.IsShown).ToArray();
		}

		static UICharacterData Data(UIThumList list, string userCharId)
		{
			// Throws if no data has that player character id.
			return list.thumGrid.datas.Cast<UICharacterData>().First(d => d.Character.PlayerCharacterID == userCharId);
		}

		// A touch on a thumbnail, short or long, as UIThumDragEvent hands it to the grid.
		static void Select(UIThumList list, string userCharId, bool longPress = false)
		{
			// The index is looked up inside the lambda, which runs only after the sort has ended,
			// so it is taken from the final order.
			Select(list, () => Array.IndexOf(list.thumGrid.datas, Data(list, userCharId)), longPress);
		}

		static void Select(UIThumList list, int listId, bool longPress = false)
		{
			Select(list, () => listId, longPress);
		}

		// Once the screen takes touches and the list's sort has ended (the sort numbers the data in their new order).
		static void Select(UIThumList list, Func<int> listId, bool longPress)
		{
			RunUntil(() => !GameManager.CurrentUiStateScene.onClicked && !UIStateScene.inStateAnimation && GameManager.staticManager.canClick && list.canSort);
			// The grid acts on pressedIconId, so it is set before Select or LongPress.
			list.thumGrid.pressedIconId = listId();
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
			Func<string> shown = () => string.Join(" ", Shown(main.list).Select(d => d.Character.CharacterID));
			// Seven monsters in their first order. The level sort reorders them, and the
			// Attribute2 filter leaves five.
			Assert.Equal("1001 1001 1001 1002 1002 1003 1003", shown());
			Tap("Btn_SortLV", "list/thumSort");
			RunUntil(() => shown() == "1001 1001 1003 1001 1002 1002 1003");
			Tap("Btn_Attribute2", "list/thumSort");
			RunUntil(() => shown() == "1001 1001 1003 1001 1003");
		}

		[Fact]
		public void SellingTwoAfterTheRarityWarning()
		{
			MonsterListMain main = Screen<MonsterListMain>("Btn_MonsterList");
			Select(main.list, "200011");
			Select(main.list, "200012");
			Select(main.list, "200001");
			// Three monsters are selected for 500 gold. Selling shows the rarity warning first,
			// then the sell confirmation.
			Assert.Equal("500", main.goldInfomation.text);
			Tap("Btn_Sell");
			Assert.IsType<RarityWarningPopup>(GameManager.staticManager.popupManager.showingPopup);
			Tap("Btn_Yes");
			RunUntil(() => Popup() is SellConfirmPopup);
			Tap("Btn_Yes");
			RunUntil(() => main.list.thumGrid.datas.Length == 5);
			// The ids are sorted before the comparison, so the grid's own order does not matter.
			Assert.Equal(new[] { "200001", "200002", "200003", "200013", "200014" }, main.list.thumGrid.datas.Cast<UICharacterData>().Select(d => d.Character.PlayerCharacterID).OrderBy(id => id));
		}
	
		[Fact]
		public void LockToggledThroughTheLongPressPopup()
		{
			MonsterListMain main = Screen<MonsterListMain>("Btn_MonsterList");
			Select(main.list, "200011", true);
			RunUntil(() => Popup() is DetailBaseSelectPopup && !UIStateScene.inStateAnimation);
			// For an unlocked monster, the long-press popup's second button registers it as a
			// favorite. That sets LockFlag to "1", and the unregister button sets it back to "0".
			Assert.Equal("Btn_Regist_Favorite", ((DetailBaseSelectPopup)Popup()).btn2.name);
			Tap("Btn_Regist_Favorite");
			RunUntil(() => Popup() == null && Data(main.list, "200011").Character.LockFlag == "1");
			Select(main.list, "200011", true);
			TapInPopup("Btn_Unregist_Favorite");
			RunUntil(() => Popup() == null && Data(main.list, "200011").Character.LockFlag == "0");
		}
	
		[Fact]
		public void DetailShowsTheStatusOfTheMonsterChosen()
		{
			MonsterListMain main = Screen<MonsterListMain>("Btn_MonsterList");
			Select(main.list, "200003", true);
			TapInPopup("Btn_LookStatus");
			RunUntil(() => UnityEngine.Object.FindObjectOfType<MonsterDetailMain>() != null && !GameManager.CurrentUiStateScene.onClicked);
			UIMonsterStatus status = UnityEngine.Object.FindObjectOfType<MonsterDetailMain>().GetComponent<UIMonsterStatus>();
			Assert.Equal("Leafling", status.character_name.text);
			Assert.Equal("Lv 15", status.character_lv_old_attach.text);
			// its ATK has a plus value (+2): the ATK labels blink
			UIWidget atk = UnityEngine.Object.FindObjectOfType<MonsterDetailMain>().blink.atkBlink.tas[0].GetComponent<UIWidget>();
			// Waits up to 30 s of real time for the blink to lower the alpha below 1.
			RunUntil(() => atk.alpha < 1f);
			Assert.True(atk.alpha < 1f);
		}
	
		[Fact]
		public void PartyEditingPutsInAndTakesOut()
		{
			MonsterDeckMakingMain main = Screen<MonsterDeckMakingMain>("Btn_DeckMaking");
			// Index 3 of the deck list is selected, then 200011 is chosen from the character list
			// to fill it.
			Select(main.deckList, 3);
			Select(main.characterList, "200011");
			TapInPopup("Btn_Select_DeckMaking");
			RunUntil(() => ((UICharacterData)main.deckList.thumGrid.datas[3]).Character.PlayerCharacterID == "200011");
			// A second of game time passes before the same slot is selected again.
			Boot.Run(1);
			Select(main.deckList, 3);
			// Choosing list item 0 for the slot empties it, and its name reads "-".
			Select(main.characterList, 0);
			RunUntil(() => ((UICharacterData)main.deckList.thumGrid.datas[3]).Character.CharacterName == "-");
		}
	
		[Fact]
		public void PowerUpWithABaseAndTwoMaterials()
		{
			MonsterElaborationMain main = Screen<MonsterElaborationMain>("Btn_Elaboration");
			Select(main.list, "200003");
			TapInPopup("Btn_Select_Elaboration");
			Tap("Btn_Material");
			Select(main.list, "200012");
			Select(main.list, "200013");
			Tap("Btn_Ok");
			// Two materials at 15 × 100 each cost 3000. With 50000 gold the expected balance is
			// 47000, as the last wait requires.
			RunUntil(() => main.expectGoldInfo2.text == (int.Parse(GameManager.playerStatus.Gold) - 2 * 15 * 100).ToString());
			Tap("Btn_Create");
			RunUntil(() => GameManager.CurrentUiStateScene is UIMonsterElaborationAni shown && shown.beforeLv.text == "15");
			UIMonsterElaborationAni ani = (UIMonsterElaborationAni)GameManager.CurrentUiStateScene;
			Assert.Equal("Leafling", ani.GetComponent<UIMonsterStatus>().character_name.text);
			Tap("Btn_Skip", "administration");
			// The skip jumps to the result: level 15 becomes 16, shown as (+1).
			RunUntil(() => ani.afterLv.text == "16" && ani.lvadd.text == "(+1)");
			Tap("Btn_Next", "administration");
			RunUntil(() => GameManager.CurrentUiStateScene is MonsterElaborationMain next && next.load && GameManager.playerStatus.Gold == "47000");
		}
	
		[Fact]
		public void UniqueEvolutionOfTwoFlamewingsThroughTheAnimationAndItsSkip()
		{
			MonsterEvolutionMain main = Screen<MonsterEvolutionMain>("Btn_Evolution");
			Select(main.list, "200011");
			Tap("Btn_Material3");
			Select(main.list, "200014");
			// The material completes the evolution, and the result popup previews Blazewing.
			RunUntil(() => Popup() is EvolutionResultPopup);
			Assert.Equal("Blazewing", ((EvolutionResultPopup)Popup()).result_status.character_name.label.text);
			Tap("Btn_OK");
			// The evolution costs 3000 gold. Create first asks through popup 108 before the
			// animation starts.
			RunUntil(() => main.expectGoldInfo2.text == (int.Parse(GameManager.playerStatus.Gold) - 3000).ToString());
			Tap("Btn_Create");
			Assert.Equal(108, GameManager.staticManager.popupManager.showingNum);
			Tap("Btn_Yes");
			RunUntil(() => GameManager.CurrentUiStateScene is MonsterEvolutionAniMain && !GameManager.CurrentUiStateScene.onClicked);
			MonsterEvolutionAniMain ani = (MonsterEvolutionAniMain)GameManager.CurrentUiStateScene;
			Tap("Btn_Skip", "administration");
			RunUntil(() => ani.resultMonster.character_name.label.text == "Blazewing");
			Tap("Btn_Next", "administration");
			RunUntil(() => GameManager.CurrentUiStateScene is MonsterEvolutionMain);
		}

		[Fact]
		public void AwakeningScreenOpensAndGoesBackToTheMenu()
		{
			Screen<MonsterAwakenMain>("Btn_Awaken");
			Tap("Btn_Back");
			RunUntil(() => Application.loadedLevelName == "MonsterMenu" && GameManager.CurrentUiStateScene is MonsterMenuMain);
		}

		[Fact]
		public void CloneReceivedThenAppliedForWithAPartnerFound()
		{
			MonsterCloneMain main = Screen<MonsterCloneMain>("Btn_Clone");
			// Slot 0 opens with a Blazewing ready. Receiving it clears the name.
			Assert.Equal("Blazewing", main.status[0].result.character_name.label.text);
			Tap("Btn_Receive");
			RunUntil(() => main.status[0].result.character_name.label.text == "");
			Tap("Btn_Empty1");
			// Empty1 switches the screen to state 2, where a monster is chosen for the
			// application.
			RunUntil(() => main.state == 2 && main.list.listFlag);
			Select(main.list, "200011");
			TapInPopup("Btn_Regist_Clone");
			RunUntil(() => UnityEngine.Object.FindObjectsOfType<UIFriendStatus>().Length == 2 && !main.onClicked);
			// The click is sent straight to Alice's UIFriendStatus among the two shown. Slot 0
			// then shows her with the Flamewing applied.
			UnityEngine.Object.FindObjectsOfType<UIFriendStatus>().First(f => f.userName.text == "Alice").SendMessage("OnClick");
			RunUntil(() => Popup() is EvolutionResultPopup);
			Tap("Btn_OK");
			RunUntil(() => main.status[0].userName.text == "Alice" && !main.onClicked);
			Assert.Equal("Flamewing", main.status[0].character.character_name.label.text);
		}

		// Refusing an application to one of the player's monsters takes it off that monster's list; the player's own application stays.
		[Fact]
		public void RefusedApplicationLeavesItsListAndTheOwnApplicationStays()
		{
			MonsterCloneMain main = Screen<MonsterCloneMain>("Btn_Clone");
			Tap("Btn_Apply2");
			RunUntil(() => UnityEngine.Object.FindObjectsOfType<UIFriendStatus>().Any(f => f.userName.text == "Alice") && !main.onClicked);
			// Btn_Refuse is sent to Alice's row. The screen goes back to state 1, slot 1's
			// application count reads 0, and slot 0's Blazewing stays.
			UnityEngine.Object.FindObjectsOfType<UIFriendStatus>().First(f => f.userName.text == "Alice").SendMessage("OnButtonL", new GameObject("Btn_Refuse"));
			RunUntil(() => main.state == 1 && !main.onClicked);
			Assert.Equal("Blazewing", main.status[0].result.character_name.label.text);
			Assert.Equal("0", main.status[1].applyCount.text);
		}

		[Fact]
		public void DictionaryShowsSeenAndOwnedFromTheUserBook()
		{
			MonsterDictionaryMain main = Screen<MonsterDictionaryMain>(null, "MonsterDictionary");
			// datas may be null until the list is built, so it is read with ?. and the wait needs
			// 21 entries.
			RunUntil(() => main.list.thumGrid.datas?.Length == 21);
			// Only four monsters have a nonzero gray: three at 1 and 1004 at 0.5. The invariant
			// culture formats 0.5 with a point in any locale.
			Assert.Equal(new[] { "1001:1", "1002:1", "1003:1", "1004:0.5" }, main.list.thumGrid.datas.Cast<UICharacterData>().Where(d => d.gray != 0).Select(d => d.Character.CharacterID + ":" + d.gray.ToString(System.Globalization.CultureInfo.InvariantCulture)));
		}
	}
}
