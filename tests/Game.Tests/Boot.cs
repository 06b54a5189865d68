// The test harness: the game started from Level0 with the host's scene table, its data under one temporary GAME_DATA_DIR.
using System;
using System.IO;
using UnityEngine;

namespace GameTests
{
	// The tests share the engine and the game's static state: one at a time.
	[Xunit.CollectionDefinition("Engine", DisableParallelization = true)]
	public class EngineCollection { }

	public static class Boot
	{
		public static readonly string DataDir = Path.Combine(Path.GetTempPath(), "cs-tests-" + Environment.ProcessId);

		// The server stand-in, in-process on a free port; the game reaches it through http_proxy, as in the README.
		public static readonly GameServer.Server Server = GameServer.Server.Start(0);

		// The Photon relay, in-process on a free port; the game reaches it through PHOTON_SERVER.
		public static readonly PhotonServer.Relay Relay = PhotonServer.Relay.Start(0);

		static Boot()
		{
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + Server.Port);
			Environment.SetEnvironmentVariable("PHOTON_SERVER", "127.0.0.1:" + Relay.Port);
			// the answers and the server share the thread pool; on two cores its slow start held answers past the API's 20 s of game time
			System.Threading.ThreadPool.SetMinThreads(16, 16);
		}

		// A fresh install: no data left by an earlier start.
		public static void Fresh()
		{
			if (Directory.Exists(DataDir))
				Directory.Delete(DataDir, true);
			Restart();
		}

		// The process starts again: the engine and the game's static state are new, the data stays.
		public static void Restart()
		{
			PhotonNetwork.Disconnect();
			Engine.Reset();
			GameManager.Game_Initialized_flag = false;
			GameManager.GameInitializedDBFlag = false;
			GameManager.GameFirstDownLoadFlag = false;
			GameManager.PrologueState = 0;
			GameManager.GamePlayMode = QuestData.QuestPlayMode = 1;
			GameManager.TutorialState = 999;
			GameManager.MasterUpdatedTime = GameManager.previousSceneName = GameManager.currentSceneName = string.Empty;
			GameManager.CheckMasterUpdatedTimeFlag = false;
			GameManager.playerStatus = new PlayerStatus();
			ApiController.MasterUpdateStatus = 0;
			UIStateScene.inStateAnimation = false;
			Program.AddScenes();
			Engine.Start("Level0");
		}

		// Runs frames of the given game time, a little real time each, so that the server's answers come in.
		public static void Run(float seconds, float step = 0.05f)
		{
			for (float t = 0; t < seconds; t += step)
			{
				Engine.Step(step);
				System.Threading.Thread.Sleep(2);
			}
		}

		// Runs frames until the condition holds, at most the given game time, and up to five seconds of real time on a slow machine;
		// a step of 0 runs frames of the real time elapsed, as the example does beside another program.
		public static void RunUntil(Func<bool> done, float seconds = 30, float step = 0.05f)
		{
			var clock = System.Diagnostics.Stopwatch.StartNew();
			double last = 0;
			for (float t = 0; (t < seconds || clock.Elapsed.TotalSeconds < Math.Min(seconds, 5)) && !done(); )
			{
				float dt = step > 0 ? step : (float)(clock.Elapsed.TotalSeconds - last);
				last = clock.Elapsed.TotalSeconds;
				Engine.Step(dt);
				t += dt;
				System.Threading.Thread.Sleep(step > 0 ? 2 : 15);
			}
		}

		// What the engine printed while the action ran.
		public static string Printed(Action action)
		{
			TextWriter console = Console.Out;
			var log = new StringWriter();
			Console.SetOut(log);
			try { action(); }
			finally { Console.SetOut(console); }
			return log.ToString();
		}

		// The server answers the given file with one value replaced, while the action runs.
		public static void WithAnswer(string file, string from, string to, Action action)
		{
			string path = Path.Combine(Boot.Server.DataDirectory, file), kept = File.ReadAllText(path);
			File.WriteAllText(path, kept.Replace(from, to));
			try { action(); }
			finally { File.WriteAllText(path, kept); }
		}

		// The screen is up and takes taps.
		public static bool Ready<T>() where T : UIStateScene
		{
			return GameManager.CurrentUiStateScene is T screen && screen.load && !screen.onClicked && !UIStateScene.inStateAnimation;
		}

		// The first start up to Title2's title screen, the policy agreed.
		public static void ToTitle()
		{
			Fresh();
			RunUntil(() => Ready<UserPolicy>(), 10);
			Program.Tap("Btn_Yes");
			RunUntil(() => Ready<TitleMain>() && ((TitleMain)GameManager.CurrentUiStateScene).is_loaded, 60);
		}
	}
}
