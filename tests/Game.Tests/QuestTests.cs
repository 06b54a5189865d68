// Issue 9: quest selection, party, quest entry and the scenario player.
using System;
using UnityEngine;
using Xunit;

namespace GameTests
{
	[Collection("Engine")]
	public class QuestTests
	{
		static void Tap(string name)
		{
			GameManager.CurrentUiStateScene.gameObject.SendMessage("OnButtonL", new GameObject(name), SendMessageOptions.DontRequireReceiver);
		}

		// Runs frames until the condition holds, at most the given real time (the API answers are real HTTP).
		static void RunUntil(Func<bool> done, double seconds = 20)
		{
			var clock = System.Diagnostics.Stopwatch.StartNew();
			while (clock.Elapsed.TotalSeconds < seconds && !done())
			{
				Engine.Step(0.02f);
				System.Threading.Thread.Sleep(10);
			}
		}

		[Fact]
		public void SecondStartPlaysThePrologueToItsEndAndHandsBack()
		{
			Boot.ToTitle();
			Tap("TapToStart");
			RunUntil(() => GameManager.currentSceneName == "MyPage");
			Boot.Restart();
			RunUntil(() => GameManager.currentSceneName == "Title2");
			RunUntil(() => false, 3);
			Tap("TapToStart");
			ScenarioManager scenario = null;
			RunUntil(() => (scenario = UnityEngine.Object.FindObjectOfType<ScenarioManager>()) != null && scenario.scenario_phase_no == 1);
			Assert.Equal(1, scenario.scenario_phase_no);
			Assert.Equal(1, scenario.phaseCount);
			RunUntil(() => GameManager.currentSceneName == "MyPage");
			Assert.Equal("MyPage", GameManager.currentSceneName);
			Assert.False(scenario.scenarioFlag);
			Assert.Equal(APPLICATION_PROLOGUE_STATE.TRUE, GameManager.PrologueState);
		}
	}
}
