/*
 * Wraps the GamecenterPlugin base class for sign-in, achievements and leaderboards, and reports
 * sign-in results through two delegates. Authentication runs Init and then RequestSignIn. The
 * delegates fire either directly, when the current state already matches the request, or from the
 * overridden OnSignIn, OnSignOut and OnGamecenterError callbacks. Every achievement, score and
 * display request does nothing while signed out.
 */
using UnityEngine;

public class MultiDeviceManager : SydaBex.GamecenterPlugin
{
	public GameObject signInObject;
	public GameObject signOutObject;
	public MultiDeviceData multiDeviceData = new MultiDeviceData();

	public delegate void DelegateOnPlayerSignIn();
	public delegate void DelegateOnPlayerSignOut();
	public DelegateOnPlayerSignIn OnPlayerSignIn;
	public DelegateOnPlayerSignOut OnPlayerSignOut;

    /// <summary>
    /// Static, so one error affects every instance; once it is set, RequestSignIn reports sign-out
    /// at once, and nothing in this class resets it.
    /// </summary>
    private static bool OnAndroidPlayerSignInError = false;
	private long score;

	private void Start()
	{
	}

	public void Authentication()
	{
		Init();

		RequestSignIn();
	}
	public void RequestSignIn()
	{
        if ( OnAndroidPlayerSignInError )
        {
            if ( OnPlayerSignOut != null )
			OnPlayerSignOut();

			return;
        }

		// OnPlayerSignIn への呼び出しができていない可能性がある
		if ( IsSignedIn() )
		{
			if ( OnPlayerSignIn != null )
				OnPlayerSignIn();

			return;
		}

		// 内部でOnPlayerSignIn、又はOnPlayerSignOutの呼び出しがある
		SignInGamecenter();
	}

	public void RequestSignOut()
	{
		// OnPlayerSignOut への呼び出しができていない可能性がある
		if ( !IsSignedIn() )
		{
			if ( OnPlayerSignOut != null )
				OnPlayerSignOut();

			return;
		}

		// 内部でOnPlayerSignOutの呼び出しがある
		SignOutGamecenter();
	}

	public void RequestUnlockPrime()
	{
		if ( !IsSignedIn() )
			return;

		RequestUnlock("ACHIEVEMENT_ID_PRIME");
	}

	public void RequestUnlockHumble()
	{
		if ( !IsSignedIn() )
			return;

		RequestUnlock("ACHIEVEMENT_ID_HUMBLE");
	}

	public void RequestUnlockDont()
	{
		if ( !IsSignedIn() )
			return;

		RequestUnlock("ACHIEVEMENT_ID_DONT");
	}

	public void RequestSubmitScore()
	{
		if ( !IsSignedIn() )
			return;

		// Post-increment: the first submission sends 0, the next 1, and so on, counting per
		// instance from zero.
		SubmitScore("LEADERBOARD_ID_TOTAL_SCORE", score++);
	}

	public void RequestShowAcheivements()
	{
		if ( !IsSignedIn() )
			return;

		ShowAchivements();
	}

	public void RequestShowLeaderboads()
	{
		if ( !IsSignedIn() )
			return;

		ShowLeaderBoards();
	}

	public bool RequestIsSignedIn()
	{
		return IsSignedIn();
	}

	public string RequestGetGamecenterPlayerID()
	{
		if ( !IsSignedIn() )
			return string.Empty;

		// While signed out this returns an empty string instead of calling the plugin.
		return GetGamecenterPlayerID();
	}

	private void RequestUnlock(string id)
	{
		UnlockAchievement(id);
	}

	// ログインしている Google Play ゲームサービスのアカウントで呼ばれる
	public override void OnSignIn(string playerID)
	{
		if ( OnPlayerSignIn != null )
			OnPlayerSignIn();
	}

	// ログアウトしたとき、またははじめからログインしていないときに呼ばれる
	public override void OnSignOut(string message)
	{
		if ( OnPlayerSignOut != null )
			OnPlayerSignOut();
	}

    public override void OnGamecenterError(string errorCode, string errorMessage)
    {
        // The flag is set before sign-out is reported, so later sign-in requests skip the plugin
        // entirely.
        OnAndroidPlayerSignInError = true;

        if ( OnPlayerSignOut != null )
            OnPlayerSignOut();
    }

	private void ChangeSignInOutView(bool isSignedIn)
	{
	}
}
