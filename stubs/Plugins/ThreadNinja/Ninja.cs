// Stand-in for Thread Ninja (CielaSpike): StartCoroutineAsync runs the coroutine on the main thread, skipping the thread-jump markers.
using System;
using System.Collections;
using UnityEngine;

namespace CielaSpike
{
	public static class Ninja
	{
		public static readonly object JumpBack = new object();
		public static readonly object JumpToUnity = new object();
	}

	/// A coroutine run through Thread Ninja; yields what the routine yields, less the markers.
	public class Task : IEnumerator
	{
		readonly IEnumerator mRoutine;
		object mCurrent;

		public Task(IEnumerator routine) { mRoutine = routine; State = TaskState.Init; }

		public TaskState State { get; private set; }
		public Exception Exception { get; private set; }
		public object Current { get { return mCurrent; } }

		public void Cancel() { if (State == TaskState.Init || State == TaskState.Running) State = TaskState.Cancelled; }

		public bool MoveNext()
		{
			if (State == TaskState.Init) State = TaskState.Running;
			if (State != TaskState.Running) return false;
			try
			{
				while (mRoutine.MoveNext())
				{
					mCurrent = mRoutine.Current;
					// The markers are passed over in the same MoveNext call, so the code before
					// and after each one runs in one frame on the main thread, where Thread Ninja
					// would move it between a background thread and the main thread.
					if (mCurrent != Ninja.JumpBack && mCurrent != Ninja.JumpToUnity) return true;
				}
			}
			catch (Exception e)
			{
				Exception = e;
				State = TaskState.Error;
				throw;
			}
			mCurrent = null;
			State = TaskState.Done;
			return false;
		}

		public void Reset() { throw new NotSupportedException(); }
	}

	public static class ThreadNinjaMonoBehaviourExtensions
	{
		public static Coroutine StartCoroutineAsync(this MonoBehaviour behaviour, IEnumerator routine, out Task task)
		{
			task = new Task(routine);
			return behaviour.StartCoroutine(task);
		}

		public static Coroutine StartCoroutineAsync(this MonoBehaviour behaviour, IEnumerator routine)
		{
			Task task;
			return behaviour.StartCoroutineAsync(routine, out task);
		}
	}
}
