// Accessories, achievements and friends, from MyPage after a first start.
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests
{
	/// <summary>
	/// Tests in one xUnit collection run one at a time, which these need because they all drive the
	/// same Engine, Boot.Server and GameManager statics.
	/// </summary>
	[Collection("Engine")]
	public class SocialTests
	{
		/// <summary>
		/// Request paths logged by the server during this test, appended by the log callback and
		/// read by Sent, both under this list's lock.
		/// </summary>
		readonly System.Collections.Generic.List<string> requests = new System.Collections.Generic.List<string>();

		/// <summary>
		/// Keeps only the second space-separated word of each log line, the part Sent compares with
		/// paths such as "/friend/sendRequest"; a line "X /a/b" adds "/a/b".
		/// </summary>
		public SocialTests() { Boot.Server.Log = line => { lock (requests) requests.Add(line.Split(' ')[1]); }; }

		// Runs frames until the condition holds, at most the given real time (the API answers are real HTTP).
		static void RunUntil(System.Func<bool> done, double seconds = 20)
		{
			// Gives up silently when time runs out, so callers assert the condition again
			// afterwards.
			var clock = System.Diagnostics.Stopwatch.StartNew();
			while (clock.Elapsed.TotalSeconds < seconds && !done())
			{
				// Each pass advances 0.02 s of game time, then sleeps 10 ms of real time so HTTP
				// answers can arrive between frames.
				Engine.Step(0.02f);
				System.Threading.Thread.Sleep(10);
			}
		}

		/// <summary>
		/// Every test starts over from the title screen and a first start, so no screen or popup
		/// carries over from an earlier test.
		/// </summary>
		static void ToMyPage()
		{
			Boot.ToTitle();
			Program.Tap("TapToStart");
			// MyPage counts as reached only once its state leaves 0; the first start may take
			// longer than the default 20 s, hence 40.
			RunUntil(() => GameManager.CurrentUiStateScene is MyPageMain && GameManager.CurrentUiStateScene.state > 0, 40);
		}

		static T Open<T>(string scene, System.Func<T, bool> shown = null) where T : UIStateScene
		{
			ToMyPage();
			// Loads the screen directly instead of tapping through MyPage.
			Application.LoadLevel(scene);
			return Ready(shown);
		}

		// The screen loaded, takes taps, and shows what the caller waits for (its list come in, its state reached).
		static T Ready<T>(System.Func<T, bool> shown = null) where T : UIStateScene
		{
			// The cast is reached only after Boot.Ready<T>() is true, because && skips the right
			// side otherwise.
			RunUntil(() => Boot.Ready<T>() && (shown == null || shown((T)GameManager.CurrentUiStateScene)));
			// Repeats the wait's condition so a timeout fails here, not at a later, less clear
			// assertion.
			Assert.True(Boot.Ready<T>() && (shown == null || shown((T)GameManager.CurrentUiStateScene)));
			return (T)GameManager.CurrentUiStateScene;
		}

		/// <summary>
		/// Exact match only: a logged path with anything added to it does not count.
		/// </summary>
		bool Sent(string path) { lock (requests) return requests.Contains(path); }

		static UIPopup Popup() { return GameManager.staticManager.popupManager.showingPopup; }

		/// <summary>
		/// Null when no popup is up, so callers can wait for a title to appear.
		/// </summary>
		static string PopupTitle() { return Popup() == null ? null : GameManager.staticManager.popupManager.title.text; }

		// The popup that comes up after a tap or an answer (the one of that number, where one replaces another), its title.
		static string Shown(int num = 0) { RunUntil(() => Popup() != null && (num == 0 || GameManager.staticManager.popupManager.showingNum == num)); return PopupTitle(); }

		/// <summary>
		/// Waits until showingPopup is cleared, so the next Shown() cannot return the title of the
		/// popup just closed.
		/// </summary>
		static void ClosePopup() { GameManager.staticManager.popupManager.ClosePopup(); RunUntil(() => Popup() == null); Assert.Null(Popup()); }

		/// <summary>
		/// Null when no object has that path; an object found without a UILabel would throw.
		/// </summary>
		static string Label(string path) { GameObject g = GameObject.Find(path); return g == null ? null : g.GetComponent<UILabel>().text; }

		[Fact]
		public void AccessoriesAreListedEquippedAndCraftedWhenTheMaterialsSuffice()
		{
			Open<AccessoryMenuMain>("AccessoryMenu");
			Program.Tap("Btn_Equip");
			// listFlag is the wait for the equip list to arrive; state 1 is that list, state 2 the
			// monster list opened by tapping an accessory.
			AccessoryEquipMain equip = Ready<AccessoryEquipMain>(s => s.equipList.listFlag);
			Assert.Equal("Sapphire Charm", Label("equipList/thumGrid/Page 1/Thum 1/item_name"));
			Assert.Equal("Flamewing", Label("equipList/thumGrid/Page 1/Thum 0/item_equip"));
			Program.Thum(1);
			Ready<AccessoryEquipMain>(s => s.state == 2 && s.monsterList.listFlag);
			// The chosen monster's name is read before the second tap, so it can be compared with
			// the accessory's wearer afterwards.
			string monster = ((UICharacterData)equip.monsterList.thumGrid.datas[1]).Character.CharacterName;
			Program.Thum(1);
			Ready<AccessoryEquipMain>(s => s.state == 1 && s.equipList.listFlag);
			Assert.Equal(monster, ((AccessoryData)equip.equipList.thumGrid.datas[1]).characterName);
			Assert.True(Sent("/accessory/setAccessory"));

			Application.LoadLevel("AccessoryMenu");
			Ready<AccessoryMenuMain>();
			Program.Tap("Btn_Create");
			Ready<AccessoryRecipeMain>(s => s.recipeList.listFlag);
			Program.Thum(1);
			Ready<AccessoryRecipeMain>(s => s.state == 2);
			// Recipe 1 lacks materials, so its create button takes no taps.
			Assert.False(GameObject.Find("Btn_Create").GetComponent<BoxCollider>().enabled);
			Assert.Equal("2/5", Label("AccessoryRecipeMain/ingredients0/item_number"));
			Program.Tap("Btn_Back");
			Ready<AccessoryRecipeMain>(s => s.state == 1 && s.recipeList.listFlag);
			Program.Thum(0);
			Ready<AccessoryRecipeMain>(s => s.state == 2);
			Assert.True(GameObject.Find("Btn_Create").GetComponent<BoxCollider>().enabled);
			Program.Tap("Btn_Create");
			// Counts read held/needed: of 5 ore the craft spends 3, leaving 5 − 3 = 2 against 3
			// needed, "2/3".
			RunUntil(() => Label("AccessoryRecipeMain/ingredients0/item_number") == "2/3");	// the counts after the craft's answer
			Assert.Equal("Ruby Ring", Label("AccessoryRecipeMain/resultItem/item_name"));
			Assert.Equal("2/3", Label("AccessoryRecipeMain/ingredients0/item_number"));
		}

		[Fact]
		public void CraftingWarnsOfAnEquippedAccessoryAndRecountsTheOtherRecipes()
		{
			Open<AccessoryMenuMain>("AccessoryMenu");
			Program.Tap("Btn_Create");
			AccessoryRecipeMain screen = Ready<AccessoryRecipeMain>(s => s.recipeList.listFlag);
			UIThumGrid grid = screen.recipeList.thumGrid;
			// These RecipeData objects are kept across the craft, so the later assertions expect
			// the same objects to be updated in place.
			RecipeData ruby = (RecipeData)grid.datas[0], sapphire = (RecipeData)grid.datas[1];
			// The Ruby Ring that 5002 takes is the one Flamewing wears: the code asks before using it.
			Program.Thum(1);
			Ready<AccessoryRecipeMain>(s => s.state == 2);
			// The collider is forced on despite the short materials, so the tap reaches the check
			// for an equipped accessory.
			GameObject.Find("Btn_Create").GetComponent<BoxCollider>().enabled = true;
			Program.Tap("Btn_Create");
			Assert.Equal("s512_p96_title_accessorywarning", Shown());
			Program.Tap("Btn_No");
			RunUntil(() => Popup() == null);
			Assert.Null(Popup());	// No closes the dialog and crafts nothing
			Assert.False(Sent("/craft/execCraft"));
			// Crafting 5001 spends 3 of 5 ore and 1 of 2 dust and makes a Ruby Ring: 5001 is short now, 5002 counts two rings and one dust.
			Program.Tap("Btn_Back");
			Ready<AccessoryRecipeMain>(s => s.state == 1 && s.recipeList.listFlag);
			Program.Thum(0);
			Ready<AccessoryRecipeMain>(s => s.state == 2);
			Program.Tap("Btn_Create");
			// With 2 ore left against 3 needed, recipe 5001 no longer counts as possible.
			RunUntil(() => !ruby.ItemPossessionFlag);
			Assert.False(ruby.ItemPossessionFlag);
			Assert.Equal(2, sapphire.ingredientData.Single(i => i.ItemId == "3001").ItemNumber);
			Assert.Equal(1, sapphire.ingredientData.Single(i => i.ItemId == "4002").ItemNumber);
		}

		[Fact]
		public void AchievementsListProgressAndAClearedRewardIsReceived()
		{
			// The screen counts as shown once the first total row has been cloned into the grid.
			Open<AchievementMenuMain>("AchievementMenu", s => GameObject.Find("AchievementMenuMain/totalGrid/totalPrefab(Clone)") != null);
			Assert.Equal("1 / 1", Label("AchievementMenuMain/totalGrid/totalPrefab(Clone)/status/progress"));
			GameObject first = GameObject.Find("AchievementMenuMain/totalGrid/totalPrefab(Clone)");
			Assert.Equal("Crystal x5 ", first.GetComponent<AchievementPrefab>().status.reward.text);
			Program.Tap("Btn_Receive", "totalPrefab(Clone)");
			Assert.Equal("s801_p95_title_achievement", Shown());	// after the gift's answer
			// A received reward leaves no receive button.
			Assert.Null(GameObject.Find("Btn_Receive"));
			Assert.True(Sent("/achievement/getAchievementGift"));
		}

		[Fact]
		public void FriendsAreSearchedAskedCancelledApprovedAndRefused()
		{
			Open<FriendMenuMain>("FriendMenu");
			Assert.Equal("2", GameManager.playerStatus.FriendCount);
			// The first id finds no player and gets popup 95; the second leads on to the found
			// player's popup, Popup_122.
			foreach (string id in new[] { "100002", "000100006" })
			{
				Program.Tap("Btn_FriendSearch");
				// 125 is the search popup; waiting for its number keeps an earlier popup from
				// counting.
				Shown(125);
				Object.FindObjectOfType<FriendSearchPopup>().input.value = id;
				Program.Tap("Btn_Search");
				if (id == "100002")
				{
					Assert.Equal("s601_p95_title_notexistid", Shown(95));
					ClosePopup();
				}
			}
			RunUntil(() => !string.IsNullOrEmpty(Label("Popup_122/status/user_name.label")));	// the search's answer
			Assert.Equal("Eve", Label("Popup_122/status/user_name.label"));
			Program.Tap("Btn_ApplyFriend");
			Assert.Equal("s601_p124_title_friendapply", Shown(124));
			Assert.True(Sent("/friend/sendRequest"));
			ClosePopup();

			Program.Tap("Btn_ApplicationPending");
			FriendRequestMain request = Ready<FriendRequestMain>(s => Label("Thum 0/status/user_name.label") != null);
			Assert.Equal("Dave", Label("Thum 0/status/user_name.label"));
			Program.Tap("Btn_Cancel", "Thum 0");
			// Cancelling removes the only pending request, leaving the list empty.
			RunUntil(() => request.list.thumGrid.datas.Length == 0);
			Assert.Empty(request.list.thumGrid.datas);
			Assert.True(Sent("/friend/cancelRequest"));

			// The server keeps no state: back on the menu, Carol asks again, to be approved once and refused once.
			foreach (string answer in new[] { "Btn_Approval", "Btn_Refuse" })
			{
				// Each pass reloads the menu, so Carol's request is listed again for the next
				// answer.
				Application.LoadLevel("FriendMenu");
				Ready<FriendMenuMain>();
				Program.Tap("Btn_ApprovalPending");
				FriendRequestedMain requested = Ready<FriendRequestedMain>(s => Label("Thum 0/status/user_name.label") != null);
				Assert.Equal("Carol", Label("Thum 0/status/user_name.label"));
				Program.Tap(answer, "Thum 0");
				RunUntil(() => requested.list.thumGrid.datas.Length == 0);
				Assert.Empty(requested.list.thumGrid.datas);
			}
			Assert.True(Sent("/friend/agreeRequest") && Sent("/friend/refuseRequest"));
		}

		[Fact]
		public void AFriendRequestIsRefusedAtEitherSidesLimitOrAKnownPlayer()
		{
			FriendMenuMain menu = Open<FriendMenuMain>("FriendMenu");
			// Builds a search result that passes every check, changes one field, sets the own
			// friend limit, calls ApplyFriend directly and returns the refusal popup's title.
			string Answer(System.Action<ApiSearchByIdResult> change, string max = "20")
			{
				// Defaults: the other side has 2 friends of 20 and 10 requests left; the player
				// has 2 friends of max.
				var found = new ApiSearchByIdResult { user_id = "100006", is_friend = "0", is_request = "0", is_requested = "0", can_request_cnt = "10", friend_max = "20", friend_num = "2" };
				change(found);
				GameManager.playerStatus.MaxFriend = max;
				menu.ApplyFriend(found);
				string title = Shown();
				ClosePopup();
				return title;
			}
			Assert.Equal("s601_p95_title_friendalready", Answer(f => f.is_friend = "1"));
			Assert.Equal("s601_p95_title_requestid", Answer(f => f.is_request = "1"));
			Assert.Equal("s601_p95_title_requestedid", Answer(f => f.is_requested = "1"));
			// With max "2" the player's own 2 friends already fill the list.
			Assert.Equal("s601_p95_title_maxownfriend", Answer(f => { }, "2"));
			// The other side's limit is hit both with no requests left and with 20 friends of 20.
			Assert.Equal("s601_p95_title_maxfriend", Answer(f => f.can_request_cnt = "0"));
			Assert.Equal("s601_p95_title_maxfriend", Answer(f => f.friend_num = "20"));
			// No case reached the server; every refusal was decided from the result alone.
			Assert.False(Sent("/friend/sendRequest"));
			menu.SearchById("000100001");
			Assert.Equal("s601_p95_title_searchownid", Shown());
		}
	}
}
