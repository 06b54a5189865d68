// Stand-in for the maker's GameCenter / Google Play games sign-in plug-in: nobody is ever signed in.
using UnityEngine;

namespace SydaBex
{
	public class GamecenterPlugin : MonoBehaviour
	{
		public void Init() { }

		public bool IsSignedIn() { return false; }

		/// Signing in fails here: the answer is OnSignOut with the reason.
		public void SignInGamecenter() { OnSignOut("not signed in"); }

		public void SignOutGamecenter() { OnSignOut("signed out"); }

		public string GetGamecenterPlayerID() { return string.Empty; }

		public void UnlockAchievement(string achievementId) { }

		public void SubmitScore(string leaderboardId, long score) { }

		public void ShowAchivements() { }

		public void ShowLeaderBoards() { }

		public virtual void OnSignIn(string playerID) { }

		public virtual void OnSignOut(string message) { }

		public virtual void OnGamecenterError(string errorCode, string errorMessage) { }
	}
}
