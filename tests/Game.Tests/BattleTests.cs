// Issue 10: the quest battle (scene QuestMain), single player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests
{
	[Collection("Engine")]
	public class BattleTests
	{
		// Runs an API request of the game's to its end.
		static void Call(ApiController api, Func<IEnumerator> request)
		{
			bool done = false;
			api.StartCoroutine(Wrap(request(), () => done = true));
			for (int i = 0; i < 2000 && !done; i++)
				Play(0.05f);
			Assert.True(done);
		}

		static string P(Transform t) { return t.parent == null ? t.name : P(t.parent) + "/" + t.name; }
		// Frames of game time, with real time for the HTTP requests in between.
		static void Play(float seconds) { for (float t = 0; t < seconds; t += 0.05f) { Engine.Step(0.05f); System.Threading.Thread.Sleep(5); } }

		static void Tap(string button) { UnityEngine.Object.FindObjectOfType<BattleUIMain>().SendMessage("OnButtonL", new GameObject(button)); }

		static void Dump(QuestManager qm)
		{
			Console.WriteLine("STATUS " + qm.questData.QuestStatus + " time " + qm.QuestTime + " state " + GameManager.CurrentUiStateScene?.state + " clicked " + GameManager.CurrentUiStateScene?.onClicked + " anim " + UIStateScene.inStateAnimation + " load " + GameManager.CurrentUiStateScene?.load);
			foreach (CharacterManager cm in qm.characterManagerList)
				Console.WriteLine("CHAR " + cm.characterData.PlayerCharacterID + " team " + cm.characterData.TeamID + " hp " + cm.characterData.CurrentHP + "/" + cm.characterData.CurrentMaxHP + " st " + cm.characterData.CharacterStatus + " act " + cm.characterData.ActiveFlag + " inv " + cm.characterData.InvokeFlag + " live " + cm.characterData.SubsistenceFlag + " pos " + cm.transform.position + " anim " + cm.characterData.CharacterAnimationStatus);
		}

		static IEnumerator Wrap(IEnumerator e, Action end) { yield return e; end(); }

		// What the quest selection sets before QuestMain (QuestPartySelectMain.PrepareQuest): the offline room, the player, the party and startQuest.
		static QuestManager Enter()
		{
			Boot.Fresh();
			Boot.Run(3);
			GameManager.playerStatus.ID = GameServer.Server.PlayerId;
			GameManager.playerStatus.ActiveQuestNo = "1001";
			GameManager.playerStatus.ActiveDeckNo = "1";
			var go = new GameObject("api");
			var master = go.AddComponent<ApiGetMaster>(); Call(master, master.Request);
			var chars = go.AddComponent<ApiGetUserCharInfo>(); Call(chars, () => chars.Request());
			var quests = go.AddComponent<ApiGetQuestList>(); quests.SetPostData("101"); Call(quests, quests.Request); quests.InsertDB();
			PhotonUtils.roomData = new QuestRoomData { quest_data = new UIQuestData { questId = "1001", questName = "Slime Trouble" } };
			PhotonNetwork.offlineMode = true;
			PhotonNetwork.CreateRoom("SingleRoom");
			DBTransfer.dbManager.ClearTable("quest_player");
			new QuestModel().InsertQuestPlayer(new Hashtable { { "team_id", "1" }, { "player_id", GameManager.playerStatus.ID }, { "player_type", "1" }, { "player_name", "Tester" }, { "photon_id", "0" }, { "player_no", "0" } });
			var setParty = go.AddComponent<ApiSetUserParty>(); setParty.SetPostData("1"); Call(setParty, setParty.Request);
			var party = go.AddComponent<ApiGetUserParty>(); party.SetCase(2); party.SetPostData(new List<string> { GameManager.playerStatus.ID }, 1); Call(party, () => party.Request(0));
			var start = go.AddComponent<ApiStartQuest>(); start.SetPostData("1001"); Call(start, start.Request);
			var download = go.AddComponent<DownloadQuestAssetBundles>(); download.StartDownloadAssetBundles(go);
			while (download != null) Play(0.1f);
			Application.LoadLevel("QuestMain");
			Play(1);
			foreach (var g in UnityEngine.Object.FindObjectsOfType<Transform>()) Console.WriteLine("OBJ " + P(g) + " : " + string.Join(",", g.GetComponents<Component>().Select(c => c.GetType().Name)));
			return UnityEngine.Object.FindObjectOfType<QuestManager>();
		}

		[Fact]
		public void QuestLoadsThePartyAndTheEnemies()
		{
			Enter();
			QuestManager qm = UnityEngine.Object.FindObjectOfType<QuestManager>();
			Play(10);
			Dump(qm);
			Tap("Btn_Start");
			for (int i = 0; i < 12; i++) { Play(2); Dump(qm); }
			Console.WriteLine("SCENE " + Application.loadedLevelName);
			foreach (string t in new[] { "quest_player", "quest_deck", "quest_character_data", "m_quest", "quest_list", "m_character", "t_player_character", "quest_floor_list", "t_enemy_character", "t_player_deck" })
				Console.WriteLine("TABLE " + t + " " + DBTransfer.dbManager.Select("SELECT count(*) AS n FROM " + t, null)[0]["n"]);
			qm = UnityEngine.Object.FindObjectOfType<QuestManager>();
			Assert.NotNull(qm);
		}
	}
}
