// Issue 7: accessories, achievements and friends, from MyPage after a first start.
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests
{
	[Collection("Engine")]
	public class SocialTests
	{
		readonly System.Collections.Generic.List<string> requests = new System.Collections.Generic.List<string>();

		public SocialTests() { Boot.Server.Log = line => { lock (requests) requests.Add(line.Split(' ')[1]); }; }

		// Runs frames until the condition holds, at most the given real time (the API answers are real HTTP).
		static void RunUntil(System.Func<bool> done, double seconds = 20)
		{
			var clock = System.Diagnostics.Stopwatch.StartNew();
			while (clock.Elapsed.TotalSeconds < seconds && !done())
			{
				Engine.Step(0.02f);
				System.Threading.Thread.Sleep(10);
			}
		}

		static void ToMyPage()
		{
			Boot.ToTitle();
			Program.Tap("TapToStart");
			RunUntil(() => GameManager.CurrentUiStateScene is MyPageMain && GameManager.CurrentUiStateScene.state > 0, 40);
		}

		static T Open<T>(string scene) where T : UIStateScene
		{
			ToMyPage();
			Application.LoadLevel(scene);
			return Ready<T>();
		}

		// The screen loaded, its first state shown and its lists come in.
		static T Ready<T>() where T : UIStateScene
		{
			RunUntil(() => GameManager.CurrentUiStateScene is T && GameManager.CurrentUiStateScene.state > 0);
			RunUntil(() => false, 2);
			return (T)GameManager.CurrentUiStateScene;
		}

		static void Do(System.Action action) { action(); RunUntil(() => false, 1.5); }

		static string PopupTitle() { return GameManager.staticManager.popupManager.showingPopup == null ? null : GameManager.staticManager.popupManager.title.text; }

		static void ClosePopup() { Do(() => GameManager.staticManager.popupManager.ClosePopup()); }

		static string Label(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }

		[Fact]
		public void AccessoriesAreListedEquippedAndCraftedWhenTheMaterialsSuffice()
		{
			Open<AccessoryMenuMain>("AccessoryMenu");
			Program.Tap("Btn_Equip");
			AccessoryEquipMain equip = Ready<AccessoryEquipMain>();
			RunUntil(() => equip.equipList.listFlag, 10);
			Assert.Equal("Sapphire Charm", Label("equipList/thumGrid/Page 1/Thum 1/item_name"));
			Assert.Equal("Flamewing", Label("equipList/thumGrid/Page 1/Thum 0/item_equip"));
			Do(() => Program.Thum(1));
			RunUntil(() => equip.monsterList.listFlag, 10);
			string monster = ((UICharacterData)equip.monsterList.thumGrid.datas[1]).Character.CharacterName;
			Do(() => Program.Thum(1));
			Assert.Equal(monster, ((AccessoryData)equip.equipList.thumGrid.datas[1]).characterName);
			Assert.Contains("/accessory/setAccessory", requests);

			Application.LoadLevel("AccessoryMenu");
			Ready<AccessoryMenuMain>();
			Program.Tap("Btn_Create");
			Ready<AccessoryRecipeMain>();
			Do(() => Program.Thum(1));
			Assert.False(GameObject.Find("Btn_Create").GetComponent<BoxCollider>().enabled);
			Assert.Equal("2/5", Label("AccessoryRecipeMain/ingredients0/item_number"));
			Do(() => Program.Tap("Btn_Back"));
			Do(() => Program.Thum(0));
			Assert.True(GameObject.Find("Btn_Create").GetComponent<BoxCollider>().enabled);
			Do(() => Program.Tap("Btn_Create"));
			Assert.Equal("Ruby Ring", Label("AccessoryRecipeMain/resultItem/item_name"));
			Assert.Equal("2/3", Label("AccessoryRecipeMain/ingredients0/item_number"));
		}

		[Fact]
		public void CraftingWarnsOfAnEquippedAccessoryAndRecountsTheOtherRecipes()
		{
			Open<AccessoryMenuMain>("AccessoryMenu");
			Program.Tap("Btn_Create");
			AccessoryRecipeMain screen = Ready<AccessoryRecipeMain>();
			RunUntil(() => screen.recipeList.listFlag, 10);
			UIThumGrid grid = screen.recipeList.thumGrid;
			RecipeData ruby = (RecipeData)grid.datas[0], sapphire = (RecipeData)grid.datas[1];
			// The Ruby Ring that 5002 takes is the one Flamewing wears: the code asks before using it.
			Do(() => Program.Thum(1));
			GameObject.Find("Btn_Create").GetComponent<BoxCollider>().enabled = true;
			Do(() => Program.Tap("Btn_Create"));
			Assert.Equal("s512_p96_title_accessorywarning", PopupTitle());
			Do(() => Program.Tap("Btn_No"));
			Assert.DoesNotContain("/craft/execCraft", requests);
			// Crafting 5001 spends 3 of 5 ore and 1 of 2 dust and makes a Ruby Ring: 5001 is short now, 5002 counts two rings and one dust.
			ClosePopup();
			Do(() => Program.Tap("Btn_Back"));
			Do(() => Program.Thum(0));
			Do(() => Program.Tap("Btn_Create"));
			Assert.False(ruby.ItemPossessionFlag);
			Assert.Equal(2, sapphire.ingredientData.Single(i => i.ItemId == "3001").ItemNumber);
			Assert.Equal(1, sapphire.ingredientData.Single(i => i.ItemId == "4002").ItemNumber);
		}

		[Fact]
		public void AchievementsListProgressAndAClearedRewardIsReceived()
		{
			Open<AchievementMenuMain>("AchievementMenu");
			Assert.Equal("1 / 1", Label("AchievementMenuMain/totalGrid/totalPrefab(Clone)/status/progress"));
			GameObject first = GameObject.Find("AchievementMenuMain/totalGrid/totalPrefab(Clone)");
			Assert.Equal("Crystal x5 ", first.GetComponent<AchievementPrefab>().status.reward.text);
			Do(() => Program.Tap("Btn_Receive", "totalPrefab(Clone)"));
			Assert.Equal("s801_p95_title_achievement", PopupTitle());
			Assert.Null(GameObject.Find("Btn_Receive"));
			Assert.Contains("/achievement/getAchievementGift", requests);
		}

		[Fact]
		public void FriendsAreSearchedAskedCancelledApprovedAndRefused()
		{
			FriendMenuMain menu = Open<FriendMenuMain>("FriendMenu");
			Assert.Equal("2", GameManager.playerStatus.FriendCount);
			Do(() => Program.Tap("Btn_FriendSearch"));
			UIInput input = Object.FindObjectOfType<FriendSearchPopup>().input;
			input.value = "100002";
			Do(() => Program.Tap("Btn_Search"));
			Assert.Equal("s601_p95_title_notexistid", PopupTitle());
			ClosePopup();
			Do(() => Program.Tap("Btn_FriendSearch"));
			Object.FindObjectOfType<FriendSearchPopup>().input.value = "000100006";
			Do(() => Program.Tap("Btn_Search"));
			Assert.Equal("Eve", Label("Popup_122/status/user_name.label"));
			Do(() => Program.Tap("Btn_ApplyFriend"));
			Assert.Equal("s601_p124_title_friendapply", PopupTitle());
			Assert.Contains("/friend/sendRequest", requests);
			ClosePopup();

			Do(() => Program.Tap("Btn_ApplicationPending"));
			FriendRequestMain request = Ready<FriendRequestMain>();
			Assert.Equal("Dave", Label("Thum 0/status/user_name.label"));
			Do(() => Program.Tap("Btn_Cancel", "Thum 0"));
			Assert.Empty(request.list.thumGrid.datas);
			Assert.Contains("/friend/cancelRequest", requests);

			// The server keeps no state: back on the menu, Carol asks again, to be approved once and refused once.
			foreach (string answer in new[] { "Btn_Approval", "Btn_Refuse" })
			{
				Application.LoadLevel("FriendMenu");
				Ready<FriendMenuMain>();
				Program.Tap("Btn_ApprovalPending");
				FriendRequestedMain requested = Ready<FriendRequestedMain>();
				Assert.Equal("Carol", Label("Thum 0/status/user_name.label"));
				Do(() => Program.Tap(answer, "Thum 0"));
				Assert.Empty(requested.list.thumGrid.datas);
			}
			Assert.Contains("/friend/agreeRequest", requests);
			Assert.Contains("/friend/refuseRequest", requests);
		}

		[Fact]
		public void AFriendRequestIsRefusedAtEitherSidesLimitOrAKnownPlayer()
		{
			FriendMenuMain menu = Open<FriendMenuMain>("FriendMenu");
			string Answer(System.Action<ApiSearchByIdResult> change, string max = "20")
			{
				var found = new ApiSearchByIdResult { user_id = "100006", is_friend = "0", is_request = "0", is_requested = "0", can_request_cnt = "10", friend_max = "20", friend_num = "2" };
				change(found);
				GameManager.playerStatus.MaxFriend = max;
				Do(() => menu.ApplyFriend(found));
				string title = PopupTitle();
				ClosePopup();
				return title;
			}
			Assert.Equal("s601_p95_title_friendalready", Answer(f => f.is_friend = "1"));
			Assert.Equal("s601_p95_title_requestid", Answer(f => f.is_request = "1"));
			Assert.Equal("s601_p95_title_requestedid", Answer(f => f.is_requested = "1"));
			Assert.Equal("s601_p95_title_maxownfriend", Answer(f => { }, "2"));
			Assert.Equal("s601_p95_title_maxfriend", Answer(f => f.can_request_cnt = "0"));
			Assert.Equal("s601_p95_title_maxfriend", Answer(f => f.friend_num = "20"));
			Assert.DoesNotContain("/friend/sendRequest", requests);
			Do(() => menu.SearchById("000100001"));
			Assert.Equal("s601_p95_title_searchownid", PopupTitle());
		}
	}
}
