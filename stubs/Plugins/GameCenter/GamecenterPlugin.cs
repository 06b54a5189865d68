// Stand-in for the maker's GameCenter / Google Play games sign-in plug-in: signing in signs in the device's local player,
// whose ID is a setting (GAMECENTER_PLAYER_ID, default "local_player"); achievements, scores and their views do nothing else.
using System;
using UnityEngine;

namespace SydaBex
{
	public class GamecenterPlugin : MonoBehaviour
	{
		// The device's signed-in player, kept by the service for every plug-in object: null when nobody is signed in.
		static string signedInPlayerID;

		public void Init() { }

		public bool IsSignedIn() { return signedInPlayerID != null; }

		/// Signing in answers OnSignIn with the local player's ID.
		public void SignInGamecenter()
		{
			signedInPlayerID = Environment.GetEnvironmentVariable("GAMECENTER_PLAYER_ID") ?? "local_player";
			OnSignIn(signedInPlayerID);
		}

		public void SignOutGamecenter()
		{
			signedInPlayerID = null;
			OnSignOut("signed out");
		}

		public string GetGamecenterPlayerID() { return signedInPlayerID ?? string.Empty; }

		public void UnlockAchievement(string achievementId) { }

		public void SubmitScore(string leaderboardId, long score) { }

		public void ShowAchivements() { }

		public void ShowLeaderBoards() { }

		public virtual void OnSignIn(string playerID) { }

		public virtual void OnSignOut(string message) { }

		public virtual void OnGamecenterError(string errorCode, string errorMessage) { }
	}
}
