// Stands in for Photon Unity Networking (PUN classic): PhotonView, whose RPCs run on the views of this machine.
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class PhotonView : Photon.MonoBehaviour
{
	private static readonly List<PhotonView> views = new List<PhotonView>();
	private static int lastSceneViewID;
	private int id;

	public int ownerId;

	public int viewID
	{
		get { return id; }
		set
		{
			id = value;
			views.RemoveAll(v => v == null);
			if (!views.Contains(this)) views.Add(this);
		}
	}

	/// <summary>Every view on this machine is the local player's (scene views too: the local player is the master client).</summary>
	public bool isMine { get { return true; } }
	public PhotonPlayer owner { get { return PhotonNetwork.player; } }

	internal static int AllocateSceneViewID()
	{
		return ++lastSceneViewID;
	}

	/// <summary>
	/// Calls the [RPC] method on the components of the views with this viewID, when the targets include this client:
	/// All, AllBuffered, AllViaServer, AllBufferedViaServer, and MasterClient (the local player is the master client).
	/// Others and OthersBuffered go to nobody, as no other client is in the room.
	/// </summary>
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (!PhotonNetwork.inRoom)
		{
			Debug.LogWarning("Cannot send RPCs in Lobby! RPC dropped.");
			return;
		}
		if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered) return;
		if (target == PhotonTargets.MasterClient && !PhotonNetwork.isMasterClient) return;

		object[] args = parameters ?? new object[0];
		List<PhotonView> targets = views.FindAll(v => v != null && v.id == id);
		if (!targets.Contains(this)) targets.Add(this);
		foreach (PhotonView view in targets)
		{
			bool found = false;
			foreach (UnityEngine.MonoBehaviour component in view.GetComponents<UnityEngine.MonoBehaviour>())
				found |= Invoke(component, methodName, args, new PhotonMessageInfo(PhotonNetwork.player, Time.time, view));
			if (!found)
				Debug.LogError("PhotonView with ID " + view.id + " has no method \"" + methodName + "\" marked with the [RPC](C#) or @RPC(JS) property! Args: " + args.Length);
		}
	}

	private static bool Invoke(UnityEngine.MonoBehaviour component, string methodName, object[] args, PhotonMessageInfo info)
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (System.Type type = component.GetType(); type != null && type != typeof(UnityEngine.MonoBehaviour); type = type.BaseType)
		{
			foreach (MethodInfo method in type.GetMethods(flags))
			{
				if (method.Name != methodName || !method.IsDefined(typeof(RPC), true)) continue;
				ParameterInfo[] ps = method.GetParameters();
				object[] callArgs = args;
				if (ps.Length == args.Length + 1 && ps[args.Length].ParameterType == typeof(PhotonMessageInfo))
				{
					callArgs = new object[args.Length + 1];
					args.CopyTo(callArgs, 0);
					callArgs[args.Length] = info;
				}
				if (ps.Length != callArgs.Length) continue;
				try
				{
					method.Invoke(component, callArgs);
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
