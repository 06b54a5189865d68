// The five screens the first commit names without their script: QuestMenu, PresentBox, FriendList, AccessoryCatalog, AccessoryDetail.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace GameTests
{
	[Collection("Engine")]
	public class MissingScreenTests
	{
		readonly List<string> requests = new List<string>();

		/// <summary>
		/// Each test installs its own callback, so the counts start from zero. Only the second
		/// space-separated word of each line is kept, which is the request path; every log line
		/// needs at least one space.
		/// </summary>
		public MissingScreenTests() { Boot.Server.Log = line => { lock (requests) requests.Add(line.Split(' ')[1]); }; }

		/// <summary>
		/// Counts exact matches, so one path never counts as another.
		/// </summary>
		int Sent(string path) { lock (requests) return requests.FindAll(r => r == path).Count; }

		static void ToMyPage()
		{
			Boot.ToTitle();
			Program.Tap("TapToStart");
			Boot.RunUntil(() => Boot.Ready<MyPageMain>(), 60);
		}

		// Taps the button (to the open popup, else the screen) and waits until the screen T is up and takes taps.
		static T To<T>(params string[] tap) where T : UIStateScene
		{
			// First waits, with the default 30 s, for whatever screen is up to take taps, so the
			// tap does not land during a transition. It then waits up to 40 s for T, and the
			// assert message names the loaded level if T never came up.
			Boot.RunUntil(() => Boot.Ready<UIStateScene>());
			Program.Tap(tap);
			Boot.RunUntil(() => Boot.Ready<T>(), 40);
			Assert.True(Boot.Ready<T>(), Application.loadedLevelName);
			return (T)GameManager.CurrentUiStateScene;
		}

		static UIPopupManager Popups { get { return GameManager.staticManager.popupManager; } }

		// The popup of that number that a tap or an answer brings up: its first label.
		static string Shown(int num)
		{
			// Waits until the manager shows that popup number and its label set has at least one
			// label, so index 0 exists. The assert fails the test if the wait ran out.
			Boot.RunUntil(() => Popups.showingNum == num && Popups.showingPopup.labelSet.labels.Length > 0);
			Assert.Equal(num, Popups.showingNum);
			return Popups.showingPopup.labelSet.labels[0].label.text;
		}

		static void Close(string button)
		{
			Program.Tap(button);
			// Waits until no popup shows and the screen takes taps again, so the next tap is not
			// sent to the closed popup.
			Boot.RunUntil(() => Popups.showingPopup == null && Boot.Ready<UIStateScene>());
			Assert.Null(Popups.showingPopup);
		}

		/// <summary>
		/// Null when no object has that path. Otherwise the text of its UILabel.
		/// </summary>
		static string Label(string path) { GameObject g = GameObject.Find(path); return g == null ? null : g.GetComponent<UILabel>().text; }

		static void Thum(int n, UIThumList list)
		{
			// Waits until the thumbnail list's listFlag is set and the screen is ready before
			// Program.Thum touches thumbnail n.
			Boot.RunUntil(() => list.listFlag && Boot.Ready<UIStateScene>());
			Program.Thum(n);
		}

		[Fact]
		public void QuestMenuLeadsToEachOfItsThreeWaysAndBack()
		{
			ToMyPage();
			To<QuestMenuMain>("btnQuest", "menuManager");
			To<QuestWorldSelectMain>("Btn_SingleQuest");
			// The world list must be shown before the back tap, or the tap would come while the
			// list still moves.
			Boot.RunUntil(() => ((QuestWorldSelectMain)GameManager.CurrentUiStateScene).circleList.listState == UICircleListState.SHOW);
			To<QuestMenuMain>("Btn_QuestMenu");
			QuestMultiStageSelectMain multi = To<QuestMultiStageSelectMain>("Btn_MultiQuest");
			Boot.RunUntil(() => multi.circleList.listState == UICircleListState.SHOW && Boot.Ready<QuestMultiStageSelectMain>());
			To<QuestMenuMain>("Btn_QuestMenu");
			To<QuestRoomSelectMain>("Btn_JoinRoom");
			// Each of the three ways is entered from QuestMenu and left by a button back to it.
			To<QuestMenuMain>("Btn_Back");
		}

		[Fact]
		public void PresentBoxListsTheGiftsReceivesOneThenThePageAndReadsTheListAgain()
		{
			ToMyPage();
			PresentBoxMain box = To<PresentBoxMain>("btnPresent", "menuManager");
			Assert.Equal("Magic Dust", Label("Page 1/Thum 0/present_name"));
			Assert.Equal("x2", Label("Page 1/Thum 0/present_number"));
			Assert.Equal("Leafling", Label("Page 1/Thum 1/present_name"));
			Assert.Equal("2", GameManager.playerStatus.GiftCount);
			// Receiving thumbnail 0 shows popup 95, sends one receiveGift and then reads the list
			// again. That is the second getGiftList, after the one made when the box opened.
			Thum(0, box.list);
			Assert.Equal("Received 1 present(s).", Shown(95));
			Boot.RunUntil(() => Sent("/gift/getGiftList") == 2 && Boot.Ready<PresentBoxMain>());
			Assert.Equal(1, Sent("/gift/receiveGift"));
			Assert.Equal(2, Sent("/gift/getGiftList"));	// the list read again after the answer
			Close("Btn_Ok");
			// Receive all shows popup 93 and raises the totals to 2 receiveGift and 3 getGiftList
			// requests.
			Program.Tap("Btn_ReceiveAll");
			Shown(93);
			Boot.RunUntil(() => Sent("/gift/getGiftList") == 3);
			Assert.Equal(2, Sent("/gift/receiveGift"));
			Assert.Equal(3, Sent("/gift/getGiftList"));
			Close("Btn_Ok");
			// a monster's gift updates no items: the answer's updated_item is an empty list, and the list is read again
			Boot.WithAnswer("gift/receiveGift.json", "{\n\t\t\"list\": {\n\t\t\t\"2\": {\"4002\": 4}\n\t\t},\n\t\t\"category_sum\": {\"2\": 9, \"4\": 2}\n\t}", "[]", () =>
			{
				// After receiving the monster gift, the fourth getGiftList shows the list is still
				// read again.
				Thum(1, box.list);
				Boot.RunUntil(() => Sent("/gift/getGiftList") == 4);
			});
			Assert.Equal(4, Sent("/gift/getGiftList"));
		}

		[Fact]
		public void FriendListLocksOneFriendAndRemovesAnotherOnceItsConfirmationIsAnsweredYes()
		{
			ToMyPage();
			FriendUtils.AddFriend("100002");	// Alice known as a friend, as a quest's support list makes her: her row grays its button
			To<FriendMenuMain>("btnSocial", "menuManager");
			FriendListMain friends = To<FriendListMain>("Btn_FriendList");
			Assert.Equal("Alice", Label("Page 1/Thum 0/status/user_name.label"));
			Assert.Equal("Bob", Label("Page 1/Thum 1/status/user_name.label"));
			Assert.Equal("2/20", Label("FriendListMain/list/numberLabel"));

			// The tap goes to the Thum 0 row. The first lock shows popup 95 and sets lock_flg to
			// "1". The second shows popup 93 and sets it back to "0", making 2 setFriendLock
			// requests.
			Program.Tap("Btn_Lock", "Thum 0");
			Shown(95);
			Assert.Equal("s602_p95_title_lockfriend", Popups.title.text);
			Assert.Equal("1", SessionManager.GetFriendSceneParam().apiResult.friends[0].friend.lock_flg);
			Close("Btn_Ok");
			// the lock button of a locked friend unlocks it
			Program.Tap("Btn_Lock", "Thum 0");
			Shown(93);
			Assert.Equal("s602_p95_title_unlockfriend", Popups.title.text);
			Assert.Equal("0", SessionManager.GetFriendSceneParam().apiResult.friends[0].friend.lock_flg);
			Assert.Equal(2, Sent("/friend/setFriendLock"));
			Close("Btn_Ok");

			Program.Tap("Btn_Remove", "Thum 1");
			// Answering No leaves two rows and sends no removeFriend.
			Assert.Equal("Remove Bob from your friends?", Shown(96));
			Close("Btn_No");
			Assert.Equal(0, Sent("/friend/removeFriend"));
			Assert.Equal(2, friends.list.thumGrid.datas.Length);
			Program.Tap("Btn_Remove", "Thum 1");
			// After Yes in popup 94, one request removes Bob: Alice remains, FriendCount is "1"
			// and the label reads 1/20.
			Shown(94);
			Program.Tap("Btn_Yes");
			Boot.RunUntil(() => friends.list.thumGrid.datas.Length == 1);
			Assert.Equal(1, Sent("/friend/removeFriend"));
			Assert.Equal("Alice", ((UIProfileData)friends.list.thumGrid.datas[0]).user_name);
			Assert.Equal("1", GameManager.playerStatus.FriendCount);
			Assert.Equal("1/20", Label("FriendListMain/list/numberLabel"));
			Close("Btn_Ok");
			Thum(0, friends.list);
			// Touching the remaining row opens Alice's profile with her id 100002.
			Boot.RunUntil(() => Boot.Ready<UserProfileMain>());
			Assert.Equal("100002", SessionManager.GetProfileSceneParam().userid);
		}

		[Fact]
		public void AnAccessoryAndAMaterialAreSoldFromTheirDetailAfterTheConfirmation()
		{
			ToMyPage();
			To<MonsterMenuMain>("btnCharacter", "menuManager");
			To<AccessoryMenuMain>("Btn_Accessory");
			AccessoryCatalogMain catalog = To<AccessoryCatalogMain>("Btn_Catalog");
			Assert.Equal("Sapphire Charm", Label("Page 1/Thum 1/item_name"));
			Assert.Equal("Iron Ore", Label("Page 1/Thum 2/item_name"));
			// The material row shows its count, x5, beside the name.
			Assert.Equal("x5", Label("Page 1/Thum 2/item_number"));
			Thum(1, catalog.itemList);
			Boot.RunUntil(() => Boot.Ready<AccessoryDetailMain>());
			Assert.Equal("Sapphire Charm", Label("AccessoryDetailMain/status/item_name"));
			Program.Tap("Btn_Sell");
			// Answering No to the sell question sends no sellAccessory.
			Assert.Equal("Sell one Sapphire Charm?", Shown((int)POPUP.SELL_ACCESSORY));
			Close("Btn_No");
			Assert.Equal(0, Sent("/accessory/sellAccessory"));
			Program.Tap("Btn_Sell");
			Shown((int)POPUP.SELL_ACCESSORY);
			Program.Tap("Btn_Yes");
			// The sold popup reports the price of 300 and the new total.
			Assert.Equal("Sold for 300 gold. You have 50300 gold.", Shown((int)POPUP.SOLD_CONFIRM));
			// Read before OK, so the +1 counts only the rereading of the item counts on the way
			// back to the catalog.
			int read = Sent("/item/getUserItem");
			catalog = To<AccessoryCatalogMain>("Btn_OK");
			Assert.Equal(read + 1, Sent("/item/getUserItem"));	// the counts read again

			Thum(2, catalog.itemList);
			Boot.RunUntil(() => Boot.Ready<AccessoryDetailMain>());
			Assert.Equal("Iron Ore", Label("AccessoryDetailMain/status/item_name"));
			Program.Tap("Btn_Sell");
			Shown((int)POPUP.SELL_ACCESSORY);
			Program.Tap("Btn_Yes");
			Assert.Equal("Sold for 10 gold. You have 50010 gold.", Shown((int)POPUP.SOLD_CONFIRM));
			// The material went through /craft/sellMaterial, so the accessory count stays at 1.
			Assert.Equal(1, Sent("/craft/sellMaterial"));
			Assert.Equal(1, Sent("/accessory/sellAccessory"));
			To<AccessoryCatalogMain>("Btn_OK");
			// back from the catalog goes to the menu, not to the detail it came from
			To<AccessoryMenuMain>("Btn_Back");
		}

		[Fact]
		public void SellingAnEquippedAccessoryReadsTheMonstersAgain()
		{
			// The answer's flag is 1 for the whole test, the start included. Thumbnail 0 is the
			// accessory that Flamewing wears.
			Boot.WithAnswer("accessory/sellAccessory.json", "\"char_equip_removed_flg\": 0", "\"char_equip_removed_flg\": 1", () =>
			{
				ToMyPage();
				To<MonsterMenuMain>("btnCharacter", "menuManager");
				To<AccessoryMenuMain>("Btn_Accessory");
				AccessoryCatalogMain catalog = To<AccessoryCatalogMain>("Btn_Catalog");
				Thum(0, catalog.itemList);
				Boot.RunUntil(() => Boot.Ready<AccessoryDetailMain>());
				Assert.Equal("Flamewing", Label("AccessoryDetailMain/status/item_equip"));
				// Taken just before the sale, so the final check counts only the reread that the
				// sale causes.
				int read = Sent("/char/getUserCharInfo");
				Program.Tap("Btn_Sell");
				Shown((int)POPUP.SELL_ACCESSORY);
				Program.Tap("Btn_Yes");
				Shown((int)POPUP.SOLD_CONFIRM);
				Boot.RunUntil(() => Sent("/char/getUserCharInfo") > read);
				Assert.Equal(read + 1, Sent("/char/getUserCharInfo"));
			});
		}
	}
}
