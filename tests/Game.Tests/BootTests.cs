// The start from Level0 through Level1.
using Microsoft.Data.Sqlite;
using UnityEngine;
using Xunit;

namespace GameTests
{
	[Collection("Engine")]
	public class BootTests
	{
		/// <summary>
		/// Opens a new connection for each query and returns the first column of the first row.
		/// Pooling=False means the database file is not held open after disposal, so a later
		/// Boot.Fresh can delete the data directory.
		/// </summary>
		static object Scalar(string sql)
		{
			using (var connection = new SqliteConnection("Data Source=" + GameManager.GetApplicationDBPath() + ";Pooling=False"))
			{
				connection.Open();
				var command = connection.CreateCommand();
				command.CommandText = sql;
				return command.ExecuteScalar();
			}
		}

		[Fact]
		public void FirstStartCreatesTheDatabaseAndAsksForTheUserPolicy()
		{
			Boot.Fresh();
			// The wait ends once any scene name is set, within 5 s of game time. On a fresh
			// install, that first scene is expected to be UserPolicy.
			Boot.RunUntil(() => GameManager.currentSceneName != string.Empty, 5);
			Assert.Equal("UserPolicy", GameManager.currentSceneName);
			Assert.Equal(1L, Scalar("SELECT count(*) FROM sqlite_master WHERE name = 't_application_setting'"));
		}

		[Fact]
		public void SecondStartKeepsTheTablesOfTheFirst()
		{
			Boot.Fresh();
			Boot.RunUntil(() => GameManager.currentSceneName != string.Empty, 5);
			// The engine is reset before the rows are changed. Restart then starts it again and
			// keeps the data directory.
			Engine.Reset();
			// The policy is marked as agreed, so the restart is expected to go to Title2 instead
			// of UserPolicy. The stored bgm_setting of 0.3 is expected as the AudioController's
			// bgmVolume.
			Scalar("UPDATE t_application_status SET confirm_user_policy_status = '1'; UPDATE t_application_setting SET bgm_setting = '0.3'");
			Boot.Restart();
			Boot.RunUntil(() => GameManager.currentSceneName != string.Empty, 5);
			Assert.Equal("Title2", GameManager.currentSceneName);
			Assert.Equal(0.3f, FindObjectOfAudio().bgmVolume);
		}

		static AudioController FindObjectOfAudio()
		{
			return Object.FindObjectOfType<AudioController>();
		}
	}
}
