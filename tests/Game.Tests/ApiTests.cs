// The API layer against the server stand-in (requests, answers, errors, gzip, the master tables).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace GameTests
{
	// A screen that calls the API and does nothing else.
	public class ApiScreen : UIStateScene
	{
		/// <summary>
		/// Each scene hook is left empty; Booted adds one of these so that a screen exists while
		/// API objects run.
		/// </summary>
		protected override void AwakeScene() { } protected override void StartScene() { } protected override void SetSessionDataScene() { }
		protected override void SetSessionDataDebugScene() { } protected override void CloseSessionDataScene(string nextScene) { }
		protected override void ButtonAction(GameObject btn) { } protected override void PopupAction(string flag, string btn) { } protected override void StateChange(int changedState) { }
	}

	/// <summary>
	/// Tests in the Engine collection run one after another, because they share static game state
	/// such as GameManager and the engine clock.
	/// </summary>
	[Collection("Engine")]
	public class ApiTests
	{
		static List<string> L(params string[] a) { return a.ToList(); }
		static object[] A(params object[] a) { return a; }
		static Hashtable H(params object[] kv) { var h = new Hashtable(); for (int i = 0; i < kv.Length; i += 2) h[kv[i]] = kv[i + 1]; return h; }

		// SetPostData arguments by class, with the data set's IDs (player 100001, friend 100002, monster 200001, quest 1001, ...).
		static readonly Dictionary<string, object[]> Post = new Dictionary<string, object[]>
		{
			["ApiAddCrystal"] = A("crystal_1", "1", "receipt"), ["ApiAddCrystalAndroid"] = A("crystal_1", "1", "data", "sig"),
			["ApiAddMultiDevice"] = A("1"), ["ApiAgreeRequest"] = A("100002"), ["ApiApply"] = A("200001", "200101", "Hi"),
			["ApiCancelAndroid"] = A("1"), ["ApiCancelApple"] = A("1"), ["ApiCancelChar"] = A("200001"), ["ApiCancelCrohn"] = A("1"),
			["ApiCancelRequest"] = A("100002"), ["ApiChangeAdultLv"] = A(2), ["ApiChangeChar"] = A("200001", "0"),
			["ApiChangeDevice"] = A("100001", "pass", "word"), ["ApiChangeName"] = A("Tester"), ["ApiChargeElement"] = A(1),
			["ApiChkStatus"] = A(L("100002")), ["ApiClearCheckAchievement"] = A(L("1")), ["ApiCombine"] = A("200001", L("200002")),
			["ApiConnectConfirm"] = A("1"), ["ApiConnectConfirmAndroid"] = A("1"), ["ApiContinueQuest"] = A("1001", "1"),
			["ApiDecreaseElement"] = A(1, 1, 5, "1001", "1"),
			["ApiEndMultiQuest"] = A("1001", "1", L("5001"), L("1"), new ApiAchievementBaseData(), L("100002"), L()),
			["ApiEndQuest"] = A("1001", "1", L("5001"), L("1"), new ApiAchievementBaseData()),
			["ApiEvolve"] = A("200001", "200002"), ["ApiExecCraft"] = A(H("1", 1)), ["ApiExecuteCrystalGacha"] = A(1, 1),
			["ApiExecutePointGacha"] = A(2, 1), ["ApiExpandMaxVal"] = A(1), ["ApiGetAchievementGift"] = A("1"),
			["ApiGetAreaList"] = A("1"), ["ApiGetChangeDeviceInfo"] = A(0), ["ApiGetCodeInfo"] = A(L("1")), ["ApiGetCrohn"] = A("1"),
			["ApiGetCrohnList"] = A("200001"), ["ApiGetDefName"] = A(1), ["ApiGetDeviceSetting"] = A(L("1")),
			["ApiGetFriendInfo"] = A("1", "10", "1", "10"), ["ApiGetGachaCharList"] = A(1), ["ApiGetGiftList"] = A(1, 10),
			["ApiGetInfoContents"] = A(1), ["ApiGetMasterAccessoryInfo"] = A(L("3001")), ["ApiGetMasterCharInfo"] = A(L("1001")),
			["ApiGetMasterMaterial"] = A(L("4001")), ["ApiGetMasterMaterialInfo"] = A(L("4001")), ["ApiGetQuestList"] = A("101"),
			["ApiGetScenario"] = A("1", 1), ["ApiGetStageList"] = A("11"), ["ApiGetTargetUserList"] = A("200001"),
			["ApiGetUserBook"] = A(1), ["ApiGetUserItem"] = A("2"), ["ApiGetUserParty"] = A(L("100002"), 1), ["ApiGetWorldList"] = A("1"),
			["ApiInput"] = A("100002", "CODE"), ["ApiReceiveGift"] = A(L("1")), ["ApiRefuseRequest"] = A("100002"),
			["ApiRegistUser"] = A("Tester"), ["ApiRemoveFriend"] = A("100002"), ["ApiRetireQuest"] = A("1001", "1", new ApiAchievementBaseData()),
			["ApiSearchById"] = A("100002", "1"), ["ApiSellAccessory"] = A(H("3002", 1)), ["ApiSellChar"] = A(L("200003")),
			["ApiSellMaterial"] = A(H("4001", 1)), ["ApiSend"] = A("Hello", L("100002")), ["ApiSendRequest"] = A("100002"),
			["ApiSetAccessory"] = A(H("200001", L("3001"))), ["ApiSetChar"] = A("200001", "0"), ["ApiSetCharLock"] = A("200001", 1),
			["ApiSetEncountOnly"] = A(L("1001")), ["ApiSetFirstData"] = A(L("1001")), ["ApiSetFriendLock"] = A(H("100002", 1)),
			["ApiSetSecretWord"] = A("word", "word"), ["ApiSetTutorialStatus"] = A("1"), ["ApiSetUserComment"] = A("Hi"),
			["ApiSetUserParty"] = A("1"), ["ApiSetUserSetting"] = A(H("bgm_setting", 0.8f, "se_setting", 0.8f, "push_setting", 1)),
			["ApiSetUserWarnFlg"] = A("1"), ["ApiStartMultiQuest"] = A("1001", L("100002")), ["ApiStartQuest"] = A("1001"),
			["ApiSubmit"] = A("1"), ["ApiUpdateLoginDevice"] = A(H("1", 1)),
		};

		static void Booted()
		{
			Boot.Fresh();
			// Waits, within a limit of 5, until a scene name is set, so that boot has finished
			// before any request.
			Boot.RunUntil(() => GameManager.currentSceneName != string.Empty, 5);
			// Matches the player ID the server answers with; ResponseHandlerBranches shows that a
			// different chk_user_id makes the game switch player and return to the title.
			GameManager.playerStatus.ID = GameServer.Server.PlayerId;
			new GameObject("screen").AddComponent<ApiScreen>();
		}

		// Runs the request until it ends; returns what the engine printed meanwhile.
		static string Drive(ApiController api, Func<IEnumerator> start)
		{
			return Boot.Printed(() =>
			{
				api.StartCoroutine(start());
				// Stops as soon as either status leaves 0, or after 3000 steps of 0.01, about 30
				// seconds of game time, which outlasts the 20 s timeout.
				for (int i = 0; i < 3000 && api.ResponseStatus == 0 && api.ConnectionStatus == 0; i++)
				{
					Engine.Step(0.01f);	// about real time: ApiBase times out after 20 s of game time
					System.Threading.Thread.Sleep(10);
				}
				// A further quarter second lets work that follows the answer, such as popups or
				// scene changes, run and print inside the capture.
				Boot.Run(0.25f);
			});
		}

		static object Call(object target, string method, object[] args)
		{
			// Candidates are ordered by parameter count, and the first one taken has the right
			// name and leading parameters that accept each given argument by type. With a list and
			// 1, for example, an overload taking a List and then an int matches. A null argument
			// never matches, since IsInstanceOfType is false for null.
			var m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).OrderBy(x => x.GetParameters().Length)
				.First(x => x.Name == method && x.GetParameters().Length >= args.Length && args.Select((a, i) => x.GetParameters()[i].ParameterType.IsInstanceOfType(a)).All(b => b));
			// Parameters beyond the given arguments get their default value, or a boxed 0 if they
			// have none, so a call with no arguments still reaches methods such as Request(int).
			return m.Invoke(target, args.Concat(m.GetParameters().Skip(args.Length).Select(p => p.HasDefaultValue ? p.DefaultValue : 0)).ToArray());
		}

		[Fact]
		public void EveryApiClassReadsTheServersAnswer()
		{
			Booted();
			var failed = new List<string>();
			// OrderBy on the negated StartsWith sorts false first, so every ApiStart class runs,
			// in name order, before the rest; classes without a Request method are left out.
			var types = typeof(ApiController).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(ApiController)) && t.GetMethod("Request") != null)
				.OrderBy(t => !t.Name.StartsWith("ApiStart")).ThenBy(t => t.Name).ToList();	// a quest starts before it ends
			foreach (var type in types)
			{
				var api = (ApiController)new GameObject(type.Name).AddComponent(type);
				object[] args;
				// SetPostData is called when the table has arguments for the class, or with no
				// arguments when the class has a parameterless SetPostData; otherwise the request
				// goes out with nothing set.
				if (Post.TryGetValue(type.Name, out args) || type.GetMethod("SetPostData", Type.EmptyTypes) != null)
				{
					// Some SetPostData methods return an enumerator that must be drained to build
					// the post data; for the others the cast gives null and the loop is skipped.
					var e = Call(api, "SetPostData", args ?? new object[0]) as IEnumerator;
					while (e != null && e.MoveNext()) { }
				}
				string output = Drive(api, () => (IEnumerator)Call(api, "Request", new object[0]));
				// A class fails if its answer was not read as a success, if anything printed an
				// exception, or if the request URL does not end with its API name.
				if (api.ResponseStatus != 1 || output.Contains("Exception") || !api.request_url.EndsWith("/" + api.api_name))
					failed.Add(type.Name + ": " + api.ResponseStatus + "/" + api.ConnectionStatus + " " + output);
				UnityEngine.Object.Destroy(api.gameObject);
			}
			Assert.True(types.Count > 90);
			Assert.Empty(failed);
		}

		[Fact]
		public void GetUserInfoGoesThroughApiBaseToTheServerAndBack()
		{
			Booted();
			var api = new GameObject("api").AddComponent<ApiGetUserInfo>();
			Drive(api, () => api.Request());
			Assert.Equal("http://game-api.example/user/getUserInfo", api.request_url);
			Assert.Equal(1, api.ResponseStatus);
			Assert.Equal("gzip", api.www.responseHeaders["CONTENT-ENCODING"]);	// read through DecompressLibrary
			Assert.Equal("Tester", GameManager.playerStatus.Name);
			Assert.Equal("1", GameManager.playerStatus.GiftCount);
			Assert.Equal("5", GameManager.playerStatus.FriendGiftCount);
			Assert.Equal("80", api.apiResult.setting.bgm);
			Assert.Equal("100001", api.ResultStatus["chk_user_id"].ToString());
		}

		static string Answer(int stats, string user = "100001", string master = GameServer.Server.MasterUpdateTime, int err = 0)
		{
			// The defaults match the booted player and the server's master update time, so each
			// call changes only the value whose branch is being tested.
			return "{\"status\":{\"respons_stats\":" + stats + ",\"server_time\":\"2026/01/02 00:00:00\",\"err_code\":" + err
				+ ",\"chk_user_id\":\"" + user + "\",\"master_update_time\":\"" + master + "\"},\"data\":{\"gift_cnt\":1}}";
		}

		[Fact]
		public void ResponseHandlerBranches()
		{
			Booted();
			var api = new GameObject("api").AddComponent<ApiGetUserInfo>();
			// ResponseHandler is called directly here, without a request, so the API name and the
			// received state are set by hand.
			api.api_name = "getUserInfo";
			api.WWWResponseState = 1;
			api.ResponseHandler(Answer(0));
			Assert.Equal(1, api.ResponseStatus);
			// The JSON reader gives whole numbers as long, hence 1L.
			Assert.Equal(1L, api.ResultData["gift_cnt"]);

			// A newer master on the server marks the master for update; the same time does not.
			GameManager.MasterUpdatedTime = GameServer.Server.MasterUpdateTime;
			// The master time is compared only while this flag is set; an equal time leaves
			// MasterUpdateStatus at 0, and a later server time sets it to 1.
			GameManager.CheckMasterUpdatedTimeFlag = true;
			api.ResponseHandler(Answer(0));
			Assert.Equal(0, ApiController.MasterUpdateStatus);
			api.ResponseHandler(Answer(0, master: "2026/02/01 00:00:00"));
			Assert.Equal(1, ApiController.MasterUpdateStatus);
			// The static values are put back so that the player-change step below and later tests
			// start from their defaults.
			ApiController.MasterUpdateStatus = 0;
			GameManager.MasterUpdatedTime = string.Empty;

			// Another player ID in the answer: the game takes it and goes back to the title.
			api.ResponseHandler(Answer(0, user: "100009"));
			Assert.Equal("100009", GameManager.playerStatus.ID);
			Boot.RunUntil(() => GameManager.currentSceneName == "Title2", 10);
			Assert.Equal("Title2", GameManager.currentSceneName);
		}

		[Fact]
		public void AnApiErrorShowsTheErrorPopupWithItsCode()
		{
			Booted();
			var api = new GameObject("api").AddComponent<ApiController>();
			// The hook supplies the API name and URL; the server has no such API and answers with
			// its missing-API error code.
			api.OnSetInformation = () => { api.api_name = "noSuchApi"; api.request_url = "http://game-api.example/user/noSuchApi"; };
			Drive(api, () => api.ApiRequest());
			Boot.RunUntil(() => GameManager.staticManager.popupManager.showingPopup is ErrorPopup, 10);
			Assert.Equal(2, api.ResponseStatus);
			Assert.Equal(GameServer.Server.MissingApiErrorCode, api.ErrorStatus);
			Assert.IsType<ErrorPopup>(GameManager.staticManager.popupManager.showingPopup);
			Assert.True(ErrorManager.on_error_popup);
			// The popup flag is static, so it is cleared for the tests that follow.
			ErrorManager.on_error_popup = false;
		}

		[Fact]
		public void NoServerEndsTheRequestWithAConnectionError()
		{
			Booted();
			// Binding to port 0 lets the system pick a free port; stopping the listener leaves
			// that port closed, so the connection is refused.
			var closed = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			closed.Start();
			int port = ((System.Net.IPEndPoint)closed.LocalEndpoint).Port;
			closed.Stop();
			var api = new GameObject("api").AddComponent<ApiController>();
			api.OnSetInformation = () => { api.api_name = "getUserInfo"; api.request_url = "https://127.0.0.1:" + port + "/user/getUserInfo"; };	// https skips http_proxy: straight to the closed port
			// Set to true first, so the assertion below can tell that the handler cleared it.
			UIPopupManager.showBackbutton = true;
			Drive(api, () => api.ApiRequest());
			Assert.False(UIPopupManager.showBackbutton);	// ConnectionErrorHandler ran
			Assert.Equal(4, api.ConnectionStatus);
			Assert.Equal(2, api.ResponseStatus);
		}

		// A character with two talents (a searched player's party) is read with both talents' effects.
		[Fact]
		public void ACharacterWithTwoTalentsIsRead()
		{
			Booted();
			var api = new GameObject("api").AddComponent<ApiSearchById>();
			api.SetPostData("100002", "1");
			string output = null;
			// WithAnswer swaps the first text for the second in the answer file while the request
			// runs. The inserted talent ends with a comma, so the file's own talents follow it in
			// the same array.
			Boot.WithAnswer("user/searchById.json", "\"char_talent\": [", "\"char_talent\": [{\"char_talent_id\": \"203\", \"name\": \"Quick Fins\", \"description\": \"Moves a little faster.\", \"passive_set_id\": \"203\", \"effecs\": [{\"passive_effect_id\": \"2003\", \"effect_type\": 3, \"target_type\": 1, \"rate\": 10000, \"effect_val\": 5}]},", () => output = Drive(api, () => api.Request()));
			Assert.DoesNotContain("Exception", output);
			Assert.Equal(2, api.apiResult.active_party.selected[0].info.passive_effect.Count);
		}

		[Fact]
		public void GetMasterFillsTheMasterTablesThatTheModelsRead()
		{
			Booted();
			var api = new GameObject("api").AddComponent<ApiGetMaster>();
			var e = api.SetPostData();
			// The enumerator is drained so the post data exists before the request.
			while (e.MoveNext()) { }
			// a key's text in another language, stored first, gives way to the player's language
			Boot.WithAnswer("tutorial/getMaster.json", "{\"language_id\": \"1\", \"type_id\": 1, \"detail_id\": \"ERROR_1_TITLE\"", "{\"language_id\": \"2\", \"type_id\": 1, \"detail_id\": \"ERROR_1_TITLE\", \"disp_text\": \"Erreur de communication\"}, {\"language_id\": \"1\", \"type_id\": 1, \"detail_id\": \"ERROR_1_TITLE\"", () => Drive(api, () => api.Request()));
			Boot.Run(1);
			Assert.Equal(1, api.ResponseStatus);
			// The answer is written into a database file through SaveTo, drained like SetPostData;
			// the game's database manager is then set to type 2 for the reads below.
			var file = new DBManager().SetType(1).OpenDB();
			e = api.SaveTo(file);
			while (e.MoveNext()) { }
			file.CloseDB();
			DBTransfer.SetDBManager(2);
			// Labels stay cached after the first Get, so they are dropped to make Localize read
			// the newly saved language rows.
			Localize.ClearLabels();
			Assert.Equal("Flamewing", new CharacterModel().GetMasterCharacterData("1001")["character_name"]);
			// The player's language text wins even though the other row was stored first, because
			// Localize sorts matching-language rows ahead and keeps the first text per key.
			Assert.Equal("Communication error", Localize.Get("ERROR_1_TITLE"));
			Assert.Equal(GameServer.Server.MasterUpdateTime, GameManager.MasterUpdatedTime);
			Assert.Equal(GameServer.Server.MasterUpdateTime, new ApplicationModel().GetClientMasterUpdatedAt());
		}
	}
}
