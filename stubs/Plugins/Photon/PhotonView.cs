// Stands in for Photon Unity Networking (PUN classic): PhotonView, whose RPCs run on the views with its ID on each target client.
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class PhotonView : Photon.MonoBehaviour
{
	private static readonly List<PhotonView> views = new List<PhotonView>();
	private static readonly List<KeyValuePair<int, System.Action>> waiting = new List<KeyValuePair<int, System.Action>>();

	// a scene view's ID, as the scene file holds it (the scene table gives it); views made by the code get theirs from viewID
	[SerializeField] private int viewIdField;

	public int viewID
	{
		get { return viewIdField; }
		set
		{
			viewIdField = value;
			Register();
		}
	}

	private void Awake()
	{
		if (viewIdField != 0) Register();
	}

	private void Register()
	{
		views.RemoveAll(v => v == null);
		if (!views.Contains(this)) views.Add(this);
	}

	/// <summary>
	/// Online, sends the RPC through the relay to the others (All, Others, their Buffered kinds) or to the master client, and
	/// calls the [RPC] method here at once for All and for MasterClient on the master. Offline, only the local call.
	/// </summary>
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (!PhotonNetwork.inRoom)
		{
			Debug.LogWarning("Cannot send RPCs in Lobby! RPC dropped.");
			return;
		}
		object[] args = parameters ?? new object[0];
		if (target != PhotonTargets.MasterClient || !PhotonNetwork.isMasterClient)
			PhotonNetwork.Send("rpc", (int)target, viewIdField, methodName, ExitGames.Client.Photon.PhotonPeer.Serialize(args));
		if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered) return;
		if (target == PhotonTargets.MasterClient && !PhotonNetwork.isMasterClient) return;
		Execute(viewIdField, methodName, args);
	}

	/// <summary>
	/// An RPC that the relay brought. One for a view that this client does not hold yet (its scene still loading, as the
	/// other program's load ran ahead of this one's) waits, and runs in a later frame once the view is there; leaving the
	/// room drops what still waits.
	/// </summary>
	internal static void Receive(int viewID, string methodName, object[] args)
	{
		waiting.Add(new KeyValuePair<int, System.Action>(viewID, () => Execute(viewID, methodName, args)));
		RunWaiting();
	}

	internal static void RunWaiting()
	{
		views.RemoveAll(v => v == null);
		foreach (KeyValuePair<int, System.Action> rpc in waiting.ToArray())
			if (views.Exists(v => v.viewIdField == rpc.Key) && waiting.Remove(rpc)) rpc.Value();
	}

	internal static void ClearWaiting()
	{
		waiting.Clear();
	}

	private static void Execute(int viewID, string methodName, object[] args)
	{
		foreach (PhotonView view in views.FindAll(v => v != null && v.viewIdField == viewID))
		{
			bool found = false;
			foreach (UnityEngine.MonoBehaviour component in view.GetComponents<UnityEngine.MonoBehaviour>())
				found |= Invoke(component, methodName, args);
			if (!found)
				Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [RPC](C#) or @RPC(JS) property! Args: " + args.Length);
		}
	}

	private static bool Invoke(UnityEngine.MonoBehaviour component, string methodName, object[] args)
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (System.Type type = component.GetType(); type != null && type != typeof(UnityEngine.MonoBehaviour); type = type.BaseType)
		{
			foreach (MethodInfo method in type.GetMethods(flags))
			{
				if (method.Name != methodName || !method.IsDefined(typeof(RPC), true) || method.GetParameters().Length != args.Length) continue;
				try
				{
					method.Invoke(component, args);
				}
				catch (TargetInvocationException e)
				{
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
				return true;
			}
		}
		return false;
	}
}
