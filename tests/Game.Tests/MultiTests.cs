// Issue 11: multi-player rooms over the Photon stand-in.
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests
{
	[Collection("Engine")]
	public class MultiTests
	{
		static bool Shows(string text)
		{
			return Object.FindObjectsOfType<UILabel>().Any(l => l.text == text);
		}

		// The first start to MyPage, then the multi quest list with its quest chosen and a public room made from it.
		static void InRoom()
		{
			PhotonNetwork.Disconnect();
			Boot.ToTitle();
			Program.Tap("TapToStart");
			Boot.RunUntil(() => Boot.Ready<MyPageMain>(), 60);
			Application.LoadLevel("QuestMultiStageSelect");
			Boot.RunUntil(() => Boot.Ready<QuestMultiStageSelectMain>(), 30);
			Program.Tap("Btn_SelectQuest");
			Boot.RunUntil(() => Boot.Ready<QuestMultiStageSelectMain>() && GameManager.CurrentUiStateScene.state == 2, 10);
			Program.Tap("Btn_CreateRoom");
			Boot.RunUntil(() => GameManager.staticManager.popupManager.showingPopup != null, 5);
			Program.Tap("Btn_Open");
			Boot.RunUntil(() => Boot.Ready<QuestRoomInsideMain>() && Shows("Tester"), 30);
		}

		static QuestRoomSelectMain ToRoomSelect()
		{
			Application.LoadLevel("QuestRoomSelect");
			Boot.RunUntil(() => Boot.Ready<QuestRoomSelectMain>(), 30);
			return (QuestRoomSelectMain)GameManager.CurrentUiStateScene;
		}

		[Fact]
		public void RoomMadeListedFoundAndEntered()
		{
			InRoom();
			string id = PhotonUtils.roomData.room_id;
			Assert.Equal(new[] { "100001", "", "" }, new[] { PhotonUtils.roomData.roomHost.userId, PhotonUtils.roomData.roomMember1.userId, PhotonUtils.roomData.roomMember2.userId });
			Assert.Equal(id + "_100001_1001_1001_1", PhotonNetwork.room.name);
			Assert.True(Shows(id) && Shows("QuestNotReady"));

			QuestRoomSelectMain select = ToRoomSelect();
			Assert.False(PhotonNetwork.inRoom);
			Assert.Contains(Object.FindObjectsOfType<UIThumRoom>(), t => t.status.room_Id.text == id);
			select.FindRoom("99999");
			Boot.RunUntil(() => Shows("Popup_No_Room"), 5);
			Assert.True(Shows("Popup_No_Room"));
			Program.Tap("Btn_Yes");
			Boot.RunUntil(() => GameManager.staticManager.popupManager.showingPopup == null, 5);
			select.FindRoom(id);
			Boot.RunUntil(() => Boot.Ready<QuestRoomInsideMain>(), 30);
			Assert.Equal(id, PhotonNetwork.room.name.Split('_')[0]);
		}

		// The host started alone: startMultiQuest's data, then QuestMain in multi mode, set up by SandboxMain as master.
		static QuestManager Started()
		{
			InRoom();
			Program.Tap("Btn_StartQuest");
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

		[Fact]
		public void PrivateRoomsAreNotListedAndAClosedRoomIsFull()
		{
			InRoom();
			QuestRoomSelectMain select = ToRoomSelect();
			foreach (string name in new[] { "11111_100002_1001_1001_0", "22222_100002_1001_1001_1" })
			{
				PhotonNetwork.CreateRoom(name, new RoomOptions { maxPlayers = 3 }, null);
				PhotonNetwork.room.open = false;
				PhotonNetwork.LeaveRoom();
				Boot.Run(0.5f);
			}
			Program.Tap("Btn_Refresh");
			Boot.RunUntil(() => select.roomList.thumGrid.datas.Any(d => ((QuestRoomData)d).room_id == "22222"), 5);
			Assert.DoesNotContain(select.roomList.thumGrid.datas, d => ((QuestRoomData)d).room_id == "11111");
			Assert.Contains(select.roomList.thumGrid.datas, d => ((QuestRoomData)d).room_id == "22222");
			select.FindRoom("22222");
			Boot.RunUntil(() => Shows("Popup_Full_Room"), 5);
			Assert.True(Shows("Popup_Full_Room"));
			Assert.False(PhotonNetwork.inRoom);
		}

		[Fact]
		public void RoomDataConversions()
		{
			GameManager.playerStatus = new PlayerStatus { ID = "100001" };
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
			Assert.Same(quest, back.quest_data);
			Assert.Equal("Host", back.roomHost.detail.userName);
			Assert.True(back.roomMember1.userReady && !back.roomHost.userReady && back.room_lock);
			Assert.Equal(1, PhotonUtils.GetNumber(string.Empty));
			Assert.Equal(0, PhotonUtils.GetNumber("100002"));
			Assert.Equal(new[] { "100001" }, PhotonUtils.GetReadyPlayerIdList());
		}
	}
}
