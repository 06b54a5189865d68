/*
 * Tracks game time as a server timestamp plus the time a shared Stopwatch has run since its last
 * reset. SetInGameClock must run before GetNow is meaningful, and pausing then restarting leaves
 * the paused span out of the elapsed time.
 */
using System;
using System.Diagnostics;

public static class GameClock
{
	public static DateTime defaultDataTime = DateTime.Parse ("0001-01-01 00:00:00");
	private static Stopwatch Clock = new Stopwatch ();
	public static DateTime InGameClock;
	public static DateTime Now;

	public static void SetInGameClock (string server_time_string)
	{
		DateTime now = DateTime.Parse (server_time_string);
		GameClock.InGameClock = now;
		StartClock ();
	}

	public static DateTime GetNow ()
	{
		return GameClock.InGameClock + Clock.Elapsed;
	}

	/// <summary>
	/// Reset always runs, so elapsed time restarts from zero whether or not the clock was running.
	/// </summary>
	public static void StartClock ()
	{
		if (Clock.IsRunning) {
			Clock.Stop ();
			Clock.Reset ();
		}
		Clock.Reset ();
		Clock.Start ();
	}

	public static void PauseClock ()
	{
		Clock.Stop ();
	}

	public static void StopClock ()
	{
		Clock.Stop ();
	}
	
	public static void ReStartClock ()
	{
		Clock.Start ();
	}
	
	public static void ResetClock ()
	{
		Clock.Reset ();
	}
}
