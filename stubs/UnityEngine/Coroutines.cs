// Part of the stand-in for the Unity engine: coroutines and what they wait for.
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal string methodName;
		internal object wait;
		internal float resumeAt;
		internal int frame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

		internal void Step()
		{
			while (!done)
			{
				bool more;
				try { more = routine.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; }
				if (done) return;
				if (!more) { Finish(); return; }
				object y = routine.Current;
				if (y is IEnumerator inner && !(y is CustomYieldInstruction)) y = owner.StartCoroutine(inner);
				wait = y;
				frame = Time.frameCount;
				if (y is WaitForSeconds w) resumeAt = Time.time + w.seconds;
				if (!(y is Coroutine c && c.done)) return;
			}
		}

		void Finish()
		{
			done = true;
			Engine.coroutines.Remove(this);
			foreach (Coroutine w in Engine.coroutines.Where(c => c.wait == this).ToList()) w.Step();
		}

		internal void Stop() { done = true; }

		internal bool Ready()
		{
			switch (wait)
			{
				case WaitForEndOfFrame _: return false;
				case WaitForSeconds _: return Time.time >= resumeAt;
				case Coroutine c: return c.done;
				case CustomYieldInstruction y: return !y.keepWaiting;
				case AsyncOperation a: return a.isDone;
				default: return frame < Time.frameCount;
			}
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>
	/// WaitForFixedUpdate has no case in Coroutine.Ready, so this stub resumes it on the next
	/// frame's coroutine pass after Update, unlike Unity, which resumes it after the next
	/// FixedUpdate.
	/// </summary>
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string scene;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; } = true;
	}
}
