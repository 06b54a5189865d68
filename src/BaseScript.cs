/*
 * Abstract base for scenario script handlers. Its string constants name scenario entries such as
 * titles, speakers, pictures, animations, audio, events and windows. Its protected fields hold
 * script steps as Hashtables for subclasses to fill and read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseScript {

	public const string SCENARIO_TITLE		= "scenario_title";
	public const string SCENARIO_NO			= "scenario_no";

	public const string SPEAKER_MAIN		= "speaker_main";
	public const string SPEAKER_CHARACTER	= "speaker_character";

	public const string PICTURE_MAIN		= "picture_main";
	public const string PICTURE_CHARACTER	= "picture_character";

	public const string ANIMATION_ATTACK	= "animation_attack";
	public const string ANIMATION_DANGER	= "animation_danger";
	public const string ANIMATION_IDLE		= "animation_idle";
	public const string ANIMATION_LOSE		= "animation_lose";
	public const string ANIMATION_MOVE		= "animation_move";
	public const string ANIMATION_SKILL		= "animation_skill";
	public const string ANIMATION_WIN		= "animation_win";

	public const string AUDIO_BACKGROUND	= "audio_background";
	public const string AUDIO_BGM			= "audio_bgm";
	public const string AUDIO_BGM_STOP		= "audio_bgm_stop";

	public const string EVENT_CHOICE		= "event_choice";
	public const string EVENT_EFFECT		= "event_effect";
	public const string EVENT_CLEAR			= "event_clear";
	public const string EVENT_NOMAL_BATTLE	= "event_nomal_battle";
	public const string EVENT_BOSS_BATTLE	= "event_boss_battle";


	public const string WINDOW_POEN			= "window_open";
	public const string WINDOW_CLOSE		= "window_close";
	
	/// <summary>
	/// All three fields start null, and nothing in this class assigns them, so subclasses must set
	/// them before use. scripts groups step lists by an int key, and each step is a Hashtable.
	/// </summary>
	protected Dictionary<int, List<Hashtable>> scripts;
	protected List<Hashtable> subScripts;
	protected List<Hashtable> currentScript;
}
