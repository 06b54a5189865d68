/*
 * Base state shared by the tutorial managers. It holds the scene containers for characters and
 * dialogue bubbles, the current phase's count, number, type, duration and tap wait, and the fixed
 * local positions and scale used to place dialogue windows. NonSerialized fields are runtime-only
 * and stay out of Unity serialization.
 */
using System;
using System.Net.Sockets;
using System.Xml.Serialization; 
using UnityEngine;

public class TutorialBaseManager : MonoBehaviour
{
	public GameObject hi_div_characters;
	public GameObject ui_div_dialogues;
	
	public GameObject[] tutorial_images;

	[NonSerialized]
	public GameObject event_character;
	[NonSerialized]
	public GameObject event_dialogue;
	[NonSerialized]
	public int phaseDuration;
	[NonSerialized]
	public int phaseCount;
	[NonSerialized]
	public int phaseTapWait;
	[NonSerialized]
	public int event_phase_no;
	[NonSerialized]
	public string next_scene_name;
	
	[NonSerialized]
	public Vector3 _dialogue_hi_window = new Vector3 (0, 200, 0);
	[NonSerialized]
	public Vector3 _dialogue_lo_window = new Vector3 (0, -200, 0);
	[NonSerialized]
	public Vector3 _default_scale = new Vector3 (1, 1, 1);
	[NonSerialized]
	public Vector3 _default_position = new Vector3 (0, 0, 0);
	[NonSerialized]
	public Vector3 _dialogue_check_window = new Vector3 (0, 1000, 0);
	[NonSerialized]
	public int phaseType = 1; 
}
