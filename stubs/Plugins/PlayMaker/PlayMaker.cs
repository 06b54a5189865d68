// Stand-in for PlayMaker (Hutong Games): FSMs keep their variables and the events sent to them; of the graphs (scene data) only the transitions a scene table gives are run.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public class NamedVariable
	{
		public string Name = string.Empty;
		public override string ToString() { return Name; }
	}

	public class FsmBool : NamedVariable
	{
		public bool Value;
		public static implicit operator FsmBool(bool value) { return new FsmBool { Value = value }; }
	}

	public class FsmInt : NamedVariable
	{
		public int Value;
		public static implicit operator FsmInt(int value) { return new FsmInt { Value = value }; }
	}

	public class FsmFloat : NamedVariable
	{
		public float Value;
		public static implicit operator FsmFloat(float value) { return new FsmFloat { Value = value }; }
	}

	public class FsmString : NamedVariable
	{
		public string Value = string.Empty;
		public static implicit operator FsmString(string value) { return new FsmString { Value = value }; }
	}

	public class FsmGameObject : NamedVariable
	{
		public GameObject Value;
		public static implicit operator FsmGameObject(GameObject value) { return new FsmGameObject { Value = value }; }
	}

	public class FsmObject : NamedVariable
	{
		public UnityEngine.Object Value;
	}

	/// The variables of one FSM by name; asking for one it lacks adds it.
	public class FsmVariables
	{
		readonly Dictionary<string, NamedVariable> mVars = new Dictionary<string, NamedVariable>();

		T Get<T>(string name) where T : NamedVariable, new()
		{
			NamedVariable v;
			if (!mVars.TryGetValue(name, out v) || !(v is T)) mVars[name] = v = new T { Name = name };
			return (T)v;
		}

		public FsmBool GetFsmBool(string name) { return Get<FsmBool>(name); }
		public FsmInt GetFsmInt(string name) { return Get<FsmInt>(name); }
		public FsmFloat GetFsmFloat(string name) { return Get<FsmFloat>(name); }
		public FsmString GetFsmString(string name) { return Get<FsmString>(name); }
		public FsmGameObject GetFsmGameObject(string name) { return Get<FsmGameObject>(name); }
		public FsmObject GetFsmObject(string name) { return Get<FsmObject>(name); }
	}

	public class Fsm
	{
		public string Name = "FSM";
		public GameObject GameObject;
		public FsmVariables Variables = new FsmVariables();
		public readonly List<string> SentEvents = new List<string>();

		public void Event(string eventName) { SentEvents.Add(eventName); }

		public FsmInt GetFsmInt(string name) { return Variables.GetFsmInt(name); }
		public FsmFloat GetFsmFloat(string name) { return Variables.GetFsmFloat(name); }
		public FsmBool GetFsmBool(string name) { return Variables.GetFsmBool(name); }
		public FsmString GetFsmString(string name) { return Variables.GetFsmString(name); }
		public FsmGameObject GetFsmGameObject(string name) { return Variables.GetFsmGameObject(name); }
	}

	public abstract class FsmStateAction
	{
		public Fsm Fsm;
		public GameObject Owner;
		public bool Finished;

		public virtual void Reset() { }
		public virtual void OnEnter() { }
		public virtual void OnUpdate() { }
		public virtual void OnExit() { }
		public void Finish() { Finished = true; }
	}

	public enum UIHint { None, FsmString, FsmInt, FsmFloat, FsmBool, FsmGameObject, Variable }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActionCategoryAttribute : System.Attribute
	{
		public readonly string Category;
		public ActionCategoryAttribute(string category) { Category = category; }
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class TooltipAttribute : System.Attribute
	{
		public readonly string Text;
		public TooltipAttribute(string text) { Text = text; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RequiredFieldAttribute : System.Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class UIHintAttribute : System.Attribute
	{
		public readonly UIHint Hint;
		public UIHintAttribute(UIHint hint) { Hint = hint; }
	}
}

/// A PlayMaker state machine on a GameObject: keeps its variables and records the events sent to it.
public class PlayMakerFSM : MonoBehaviour
{
	HutongGames.PlayMaker.Fsm mFsm;

	public HutongGames.PlayMaker.Fsm Fsm
	{
		get { if (mFsm == null) mFsm = new HutongGames.PlayMaker.Fsm { GameObject = gameObject }; return mFsm; }
	}

	public string FsmName { get { return Fsm.Name; } set { Fsm.Name = value; } }
	public HutongGames.PlayMaker.FsmVariables FsmVariables { get { return Fsm.Variables; } }
	/// The events sent to this FSM, oldest first.
	public List<string> SentEvents { get { return Fsm.SentEvents; } }

	/// The few transitions of the graph that a scene needs, from the host's scene table: "EVENT>Object.Method" sends
	/// the message to the object of that name (PlayMaker's Send Message action), "EVENT>load SCENE" loads the scene.
	public string[] graph = new string[0];

	public void SendEvent(string eventName)
	{
		Fsm.Event(eventName);
		foreach (string entry in graph)
		{
			if (!entry.StartsWith(eventName + ">", StringComparison.Ordinal)) continue;
			string action = entry.Substring(eventName.Length + 1);
			if (action.StartsWith("load ", StringComparison.Ordinal)) { Application.LoadLevel(action.Substring(5)); continue; }
			int dot = action.LastIndexOf('.');
			GameObject target = GameObject.Find(action.Substring(0, dot));
			if (target != null) target.SendMessage(action.Substring(dot + 1), SendMessageOptions.DontRequireReceiver);
		}
	}

	// A tap on the FSM's object (PlayMaker's NGUI event proxy): the event named after the button.
	void OnButtonL(GameObject btn) { SendEvent(btn.name); }
	// A press and its release on it (the same proxy's NGUI events).
	void OnPress(bool pressed) { SendEvent(pressed ? "NGUI / ON PRESS" : "NGUI / ON RELEASE"); }
}
