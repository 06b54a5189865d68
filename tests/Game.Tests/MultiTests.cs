// Multi-player rooms over the Photon stand-in; two players, each a program, over the Photon relay.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace GameTests
{
	[Collection("Engine")]
	public class MultiTests
	{
		static bool Shows(string text)
		{
			return Object.FindObjectsOfType<UILabel>().Any(l => l.text == text);
		}

		// The first start to MyPage.
		static void ToMyPage()
		{
			// Drops any relay connection an earlier test left.
			PhotonNetwork.Disconnect();
			Boot.ToTitle();
			Program.Tap("TapToStart");
			Boot.RunUntil(() => Boot.Ready<MyPageMain>(), 60);
		}

		// Then the multi quest list with its quest chosen and a public room made from it.
		static void InRoom()
		{
			ToMyPage();
			Application.LoadLevel("QuestMultiStageSelect");
			Boot.RunUntil(() => Boot.Ready<QuestMultiStageSelectMain>(), 30);
			Program.Tap("Btn_SelectQuest");
			// State 2 follows the quest choice.
			Boot.RunUntil(() => Boot.Ready<QuestMultiStageSelectMain>() && GameManager.CurrentUiStateScene.state == 2, 10);
			Program.Tap("Btn_CreateRoom");
			Boot.RunUntil(() => GameManager.staticManager.popupManager.showingPopup != null, 5);
			Program.Tap("Btn_Open");
			// The room screen counts as entered once it shows the player's own name.
			Boot.RunUntil(() => Boot.Ready<QuestRoomInsideMain>() && Shows("Tester"), 30);
		}

		static QuestRoomSelectMain ToRoomSelect()
		{
			Application.LoadLevel("QuestRoomSelect");
			Boot.RunUntil(() => Boot.Ready<QuestRoomSelectMain>(), 30);
			return (QuestRoomSelectMain)GameManager.CurrentUiStateScene;
		}

		// The second player, as the README runs it: the example in a program of its own, with its own GAME_DATA_DIR and game
		// server (a copy of the built one whose data answers player 100002, Alice, with 100001 as the other), on this test's relay.
		sealed class Guest : IDisposable
		{
			/// <summary>
			/// The process id keeps concurrent test processes out of each other's copies.
			/// </summary>
			readonly string dir = Path.Combine(Path.GetTempPath(), "cs-guest-" + Environment.ProcessId);
			readonly Process server, game;
			readonly List<string> output = new List<string>();

			public Guest()
			{
				string bin = AppContext.BaseDirectory;
				foreach (string file in Directory.GetFiles(Path.Combine(bin, "data"), "*.json", SearchOption.AllDirectories))
				{
					string copy = Path.Combine(dir, Path.GetRelativePath(bin, file));
					Directory.CreateDirectory(Path.GetDirectoryName(copy));
					// Swaps the two ids and the two names through the "#" placeholder; "100001"
					// becomes "#" and then "100002". A quoted "#" already in the data would be
					// rewritten as well.
					File.WriteAllText(copy, File.ReadAllText(file).Replace("\"100001\"", "\"#\"").Replace("\"100002\"", "\"100001\"").Replace("\"#\"", "\"100002\"")
						.Replace("\"Tester\"", "\"#\"").Replace("\"Alice\"", "\"Tester\"").Replace("\"#\"", "\"Alice\""));
				}
				// Only the server's files are copied; the example program runs from the build
				// directory.
				foreach (string file in new[] { "GameServer.dll", "GameServer.runtimeconfig.json", "GameServer.deps.json" })
					File.Copy(Path.Combine(bin, file), Path.Combine(dir, file), true);
				server = Start(Path.Combine(dir, "GameServer.dll") + " 0", new Dictionary<string, string>());
				// The server's first output line is its address; the port follows the last colon.
				string port = server.StandardOutput.ReadLine().Split(':').Last();
				// The guest's HTTP goes to its own server, its saved game into its own directory,
				// and its Photon traffic to this test's relay.
				game = Start(Path.Combine(bin, "Example.dll"), new Dictionary<string, string> { { "http_proxy", "http://127.0.0.1:" + port }, { "GAME_DATA_DIR", Path.Combine(dir, "game") }, { "PHOTON_SERVER", "127.0.0.1:" + Boot.Relay.Port } });
				// The handler runs on another thread, hence the lock; e.Data is null at end of
				// stream and Output drops it.
				game.OutputDataReceived += (sender, e) => { lock (output) output.Add(e.Data); };
				game.BeginOutputReadLine();
			}

			static Process Start(string arguments, Dictionary<string, string> environment)
			{
				ProcessStartInfo start = new ProcessStartInfo("dotnet", arguments) { RedirectStandardInput = true, RedirectStandardOutput = true };
				foreach (KeyValuePair<string, string> setting in environment)
					start.Environment[setting.Key] = setting.Value;
				return Process.Start(start);
			}

			// Typed commands, which the guest runs in its own time, in order.
			public void Type(string commands)
			{
				// Flushing sends the commands now instead of when the buffer fills.
				game.StandardInput.Write(commands);
				game.StandardInput.Flush();
			}

			public bool Exited { get { return game.HasExited; } }

			public string[] Output { get { lock (output) return output.Where(l => l != null).ToArray(); } }

			public void Dispose()
			{
				// Both processes end before their directory is deleted.
				foreach (Process p in new[] { game, server })
					if (!p.HasExited) p.Kill();
				Directory.Delete(dir, true);
			}
		}

		// Jobs 1-4 with two programs: the host here, the guest an example program, the frames in real time as both programs run
		// them. The guest finds the room by its number and is ready; the host starts; SandboxMain's RPCs give the guest the
		// characters, which fight; the guest quits in the battle; the master turns its characters into NPCs and the quest ends.
		[Fact]
		public void TwoPlayersMeetInARoomFightAndTheMasterTakesOverTheGuestWhoQuits()
		{
			using (Guest guest = new Guest())
			{
				// The guest works through this while the host builds the room; the room number is
				// known only afterwards, so it follows in a second batch.
				guest.Type("wait 5\ntap Btn_Yes\nwait 8\ntap TapToStart\nwait 12\ntap btnQuest menuManager\nwait 4\ntap Btn_JoinRoom\nwait 6\n");
				InRoom();
				string id = PhotonUtils.roomData.room_id;
				// One tap per digit: room "12345" becomes Btn_1 to Btn_5, then Btn_Enter.
				guest.Type("tap Btn_FindRoom\nwait 1\n" + string.Concat(id.Select(digit => "tap Btn_" + digit + "\n")) + "tap Btn_Enter\nwait 6\nshow\ntap Btn_Ready\n");
				Boot.RunUntil(() => PhotonUtils.roomData.roomMember1.userReady, 120, 0);
				Assert.Equal("100002", PhotonUtils.roomData.roomMember1.userId);
				// The guest's show output proves it sees the room by the same number.
				Assert.Contains(guest.Output, l => l.EndsWith("room_status/room_Id.label: label \"" + id + "\""));

				Program.Tap("Btn_StartQuest");
				// Eight characters: three for each player and two enemies.
				Boot.RunUntil(() => Object.FindObjectOfType<QuestManager>() is QuestManager m && m.characterManagerList.Count == 8
					&& GameManager.CurrentUiStateScene.state == 10 && !GameManager.CurrentUiStateScene.onClicked && !UIStateScene.inStateAnimation, 120, 0);
				QuestManager qm = Object.FindObjectOfType<QuestManager>();
				// Distinct leaves one entry per owner: both players and the enemy side.
				Assert.Equal(new[] { "100001", "100002", "ec1" }, qm.playerManagerList.Select(pm => pm.playerData.PlayerID).Distinct());
				Program.Tap("Btn_Start");
				guest.Type("wait 7\nshow\nquit\n");
				Boot.RunUntil(() => guest.Exited, 60, 0);
				// The guest echoes each command after "> ", so only what it printed from the
				// battle's start on is looked at.
				string[] seen = guest.Output.SkipWhile(l => l != "> wait 7").ToArray();
				Assert.Contains("scene QuestMain", seen);
				Assert.Contains(seen, l => l.Contains("/Player100002/Characters/Character: character 200101 hp "));
				// An enemy off both full hp values shows the fight has taken place.
				Assert.Contains(seen, l => l.Contains("character ec4_") && !l.Contains(" hp 400/400") && !l.Contains(" hp 250/250"));

				CharacterManager[] guests = qm.characterManagerList.Where(cm => cm.characterData.PlayerID == "100002").ToArray();
				Boot.RunUntil(() => guests.All(cm => cm.characterData.CharacterControlType == 2) && qm.sendEndQuest, 120, 0);
				Assert.All(guests, cm => Assert.Equal("999999", cm.characterData.CharacterChangeAiID));
				Assert.True(qm.sendEndQuest);
				// Only the host is left in the room.
				Assert.Single(PhotonNetwork.playerList);
			}
		}

		// The host started alone: startMultiQuest's data, then QuestMain in multi mode, set up by SandboxMain as master.
		static QuestManager Started()
		{
			InRoom();
			Program.Tap("Btn_StartQuest");
			// Five characters alone: the player's three and two enemies.
			Boot.RunUntil(() => Object.FindObjectOfType<QuestManager>() is QuestManager qm && qm.characterManagerList.Count == 5 && qm.baseManagerList.Count > 0, 60);
			return Object.FindObjectOfType<QuestManager>();
		}

		[Fact]
		public void ReadyAndStartCallStartMultiQuestIntoQuestMain()
		{
			QuestManager qm = Started();
			Assert.True(PhotonUtils.roomData.roomHost.userReady);
			Assert.Equal("3", PhotonUtils.roomData.start_flag);
			Assert.Equal(1, PhotonUtils.memberCount);
			// Once started, the room is taken off the list and hidden.
			Assert.True(PhotonNetwork.room.removedFromList && !PhotonNetwork.room.visible);
			Assert.Equal("1001", SessionManager.GetQuestSceneParam().session_quest_id);
			Assert.Equal("QuestMain", Application.loadedLevelName);
			Assert.Equal(2, QuestData.QuestPlayMode);
			Assert.Equal("1001", qm.questData.QuestID);
			Assert.Equal("9002", QuestManager.ManageID);
			Assert.Equal(1, qm.IsMasterClient());
		}

		// SandboxMain's own set-up: the room's player count, teams/players/characters from its prefabs, each character with its
		// allocated PhotonView, the bases under go_base (PhotonInitializeBase).
		[Fact]
		public void SandboxBuildsTheTeamsCharactersAndBasesThroughItsRPCs()
		{
			QuestManager qm = Started();
			SandboxMain sandbox = Object.FindObjectOfType<SandboxMain>();
			Assert.Equal(1, sandbox.PlayerCount);
			Assert.NotNull(sandbox.transform.Find("Teams/Team1/Players/Player100001/Characters/Character"));
			Assert.NotNull(sandbox.transform.Find("Teams/Team2/Players/Playerec1/Characters/Character"));
			// Every character has its own view id above 1000.
			Assert.Equal(5, qm.characterManagerList.Select(cm => cm.photonView.viewID).Distinct().Count(id => id > 1000));
			Assert.Equal(new[] { "200001", "200002", "200003", "ec4_1", "ec4_2" }, qm.characterManagerList.Select(cm => cm.characterData.PlayerCharacterID));
			Assert.All(qm.baseManagerList, bm => Assert.Same(sandbox.go_base.transform, bm.transform.parent));
		}

		// The master's end of the multi quest: endMultiQuest, its result on the battle screen; then the room is left.
		[Fact]
		public void EndMultiQuestShowsItsResultAndTheRoomIsLeft()
		{
			QuestManager qm = Started();
			qm.SendApiEndQuest();
			Boot.RunUntil(() => qm.sendEndQuest, 30);
			Assert.True(QuestData.firstClear);
			Assert.Equal("0", qm.GetComponent<ApiEndMultiQuest>().apiResult.player_lv.is_lv_up);
			BattleUIMain ui = Object.FindObjectOfType<BattleUIMain>();
			// Leaving the battle screen leaves the room; the wait covers the disconnect.
			ui.GotoScene("QuestMenu", true);
			Boot.RunUntil(() => !PhotonNetwork.inRoom, 10);
			Assert.False(PhotonNetwork.inRoom);
			Assert.False(PhotonUtils.hideMenuHome);
		}

		[Fact]
		public void HostDismissesTheRoomAndLeaves()
		{
			InRoom();
			Program.Tap("Btn_CloseRoom");
			Boot.RunUntil(() => GameManager.staticManager.popupManager.showingPopup != null, 5);
			Program.Tap("Btn_Yes");
			Boot.RunUntil(() => SceneController.nextSceneName == "QuestMenu", 10);
			Assert.False(PhotonNetwork.inRoom);
			Assert.Equal("-2", PhotonUtils.roomData.start_flag);
			Assert.Equal(0, SessionManager.GetQuestRoomSceneParam().room_status);
		}

		// A start that the server refuses: the room is left for the quest menu, and no quest is entered.
		[Fact]
		public void RefusedStartLeavesTheRoom()
		{
			InRoom();
			// Without this answer file the server cannot answer startMultiQuest.
			string answer = Path.Combine(Boot.Server.DataDirectory, "quest/startMultiQuest.json");
			File.Move(answer, answer + ".held");
			try
			{
				Program.Tap("Btn_StartQuest");
				// Waits for either outcome, so a wrong entry into QuestMain ends the wait and
				// fails the assertions below.
				Boot.RunUntil(() => SceneController.nextSceneName == "QuestMenu" || Application.loadedLevelName == "QuestMain", 30);
			}
			finally { File.Move(answer + ".held", answer); }
			Assert.Equal("-1", PhotonUtils.roomData.start_flag);
			Assert.False(PhotonNetwork.inRoom);
			Assert.Equal(-1, SessionManager.GetQuestRoomSceneParam().room_status);
		}

		// The room list shows the public rooms that other programs hold on the relay; a closed one is full; a number no room has is missing.
		[Fact]
		public void PrivateRoomsAreNotListedAClosedRoomIsFullAndAMissingOneSaysSo()
		{
			ToMyPage();
			PhotonPeer[] others = { new PhotonPeer(Environment.GetEnvironmentVariable("PHOTON_SERVER")), new PhotonPeer(Environment.GetEnvironmentVariable("PHOTON_SERVER")) };
			// Room names read id_host_quest_icon_lock; the final "0" makes 11111 locked, so it is
			// left off the list.
			others[0].Send("create", "11111_100002_1001_1001_0", 3, "100002", new object[0]);
			others[1].Send("create", "22222_100003_1001_1001_1", 3, "100003", new object[0]);
			// The flags sent for 22222 are what make it show as full below.
			others[1].Send("flags", false, true, false);
			QuestRoomSelectMain select = ToRoomSelect();
			Program.Tap("Btn_Refresh");
			Boot.RunUntil(() => select.roomList.thumGrid.datas.Any(d => ((QuestRoomData)d).room_id == "22222"), 5);
			Assert.DoesNotContain(select.roomList.thumGrid.datas, d => ((QuestRoomData)d).room_id == "11111");
			Assert.Contains(select.roomList.thumGrid.datas, d => ((QuestRoomData)d).room_id == "22222");
			select.FindRoom("22222");
			Boot.RunUntil(() => Shows("Popup_Full_Room"), 5);
			Assert.True(Shows("Popup_Full_Room"));
			Program.Tap("Btn_Yes");
			Boot.RunUntil(() => GameManager.staticManager.popupManager.showingPopup == null, 5);
			Assert.False(select.onClicked);	// the screen takes taps again
			select.FindRoom("99999");
			Boot.RunUntil(() => Shows("Popup_No_Room"), 5);
			Assert.True(Shows("Popup_No_Room"));
			Assert.False(PhotonNetwork.inRoom);
			foreach (PhotonPeer other in others)
				other.Disconnect();
		}

		[Fact]
		public void RoomDataConversions()
		{
			// Sets the player's own id, which the member and ready lookups below compare against.
			GameManager.playerStatus = new PlayerStatus { ID = "100001" };
			// "12345_100002_1001_1003_0" splits into room, host, quest and icon, and its final "0"
			// locks the room.
			PhotonUtils.roomData = PhotonUtils.ConvertRoomNameToRoomData("12345_100002_1001_1003_0");
			Assert.True(PhotonUtils.roomData.room_lock);
			Assert.Equal(new[] { "12345", "100002", "1001", "1003" }, new[] { PhotonUtils.roomData.room_id, PhotonUtils.roomData.roomHost.userId, PhotonUtils.roomData.quest_id, PhotonUtils.roomData.icon_id });
			Assert.False(PhotonUtils.ConvertRoomNameToRoomData("12345_100002_1001_1003_1").room_lock);

			PhotonUtils.roomData.stage_id = "101";
			PhotonUtils.roomData.stage_name = "Meadow";
			PhotonUtils.roomData.quest_data = new UIQuestData();
			PhotonUtils.roomData.roomHost.detail = new UIRoomMemberData.DataDetail { userName = "Host" };
			PhotonUtils.roomData.roomMember1.userId = "100001";
			PhotonUtils.roomData.roomMember1.userReady = true;
			UIQuestData quest = PhotonUtils.roomData.quest_data;
			QuestRoomData back = PhotonUtils.ConvertPhotonHashtableToRoomdata(PhotonUtils.ConvertRoomdataToPhotonHashtable());
			// quest_data comes back as the same object, not a copy.
			Assert.Same(quest, back.quest_data);
			Assert.Equal("Host", back.roomHost.detail.userName);
			// Only member 1 was marked ready; the host stays not ready.
			Assert.True(back.roomMember1.userReady && !back.roomHost.userReady && back.room_lock);
			// An empty id gives 1; the host's id gives 0.
			Assert.Equal(1, PhotonUtils.GetNumber(string.Empty));
			Assert.Equal(0, PhotonUtils.GetNumber("100002"));
			Assert.Equal(new[] { "100001" }, PhotonUtils.GetReadyPlayerIdList());
		}
	}
}
