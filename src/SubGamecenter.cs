/*
 * Connects UI actions to the sign-in, leaderboard and achievement calls of the base plugin.
 * RequestSignIn returns early when the player is already signed in, and every other public request
 * returns early unless IsSignedIn reports true. The plugin's sign-in and sign-out callbacks swap
 * which of two UI objects is shown.
 */
using UnityEngine;
using SydaBex;

public class SubGamecenter : GamecenterPlugin {

	public GameObject signInObject;
	
	public GameObject signOutObject;
	
	long score = 0;
	
	void Start () {
		// Init runs before any request, and the signed-out view stays shown until OnSignIn reports
		// a sign-in.
		Init();
		ChangeSignInOutView( false );
	}

	public void RequestSignIn () {
		if ( IsSignedIn() == true ) {
			return;
		}
		SignInGamecenter();
	}
		
	public void RequestSignOut () {
		if ( IsSignedIn() == false ) {
			return;
		}
		SignOutGamecenter();
	}
	
	public void RequestUnlockPrime() {
		if ( IsSignedIn() == false ) {
			return;
		}
		RequestUnlock( "ACHIEVEMENT_ID_PRIME" );
	}
	
	public void RequestUnlockHumble() {
		if ( IsSignedIn() == false ) {
			return;
		}
		RequestUnlock( "ACHIEVEMENT_ID_HUMBLE" );
	}
	
	public void RequestUnlockDont() {
		if ( IsSignedIn() == false ) {
			return;
		}
		RequestUnlock( "ACHIEVEMENT_ID_DONT" );
	}
	
	public void RequestSubmitScore() {
		if ( IsSignedIn() == false ) {
			return;
		}
		// The post-increment submits the current value and then raises it, so the first call sends
		// 0 and the next sends 1.
		SubmitScore( "LEADERBOARD_ID", score++ );
	}
	
	public void RequestShowAcheivements() {
		if ( IsSignedIn() == false ) {
			return;
		}
		ShowAchivements();
	}
	
	public void RequestShowLeaderboads() {
		if ( IsSignedIn() == false ) {
			return;
		}
		ShowLeaderBoards();
	}
	
	public void RequestGetPlayerID() {
		if ( IsSignedIn() == false ) {
			return;
		}
	}
	
	private void RequestUnlock( string id ) {
		UnlockAchievement( id );
	}
	
	public override void OnSignIn(string playerID) {
		
		ChangeSignInOutView( true );
		
	}
	
	public override void OnSignOut(string message) {
		
		ChangeSignInOutView( false );
		
	}
	
	private void ChangeSignInOutView( bool isSignedIn ) {
		// Exactly one of the two objects is active: signInObject while signed in, signOutObject
		// otherwise, with children following their parent.
		signInObject.SetActiveRecursively( isSignedIn );
		signOutObject.SetActiveRecursively( !isSignedIn );
	}

}
