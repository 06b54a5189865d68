// Stands in for Photon Unity Networking (PUN classic): its enums, the RPC attribute, players, rooms, options and message types.
// (ServerConnection, PhotonLogLevel and ViewSynchronization are declared by the game's src/PhotonNetwork.cs.)
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

public enum PeerState
{
	Uninitialized, PeerCreated, Queued, Authenticated, JoinedLobby, DisconnectingFromMasterserver,
	ConnectingToGameserver, ConnectedToGameserver, Joining, Joined, Leaving, DisconnectingFromGameserver,
	ConnectingToMasterserver, QueuedComingFromGameserver, Disconnecting, Disconnected, ConnectedToMaster,
	ConnectingToNameServer, ConnectedToNameServer, DisconnectingFromNameServer, Authenticating
}

public enum DisconnectCause
{
	SecurityExceptionOnConnect = 1022, ExceptionOnConnect = 1023, Exception = 1026, InternalReceiveException = 1039,
	DisconnectByClientTimeout = 1040, DisconnectByServerTimeout = 1041, DisconnectByServerUserLimit = 1042,
	DisconnectByServerLogic = 1043, InvalidRegion = 32756, MaxCcuReached = 32757, InvalidAuthentication = 32767
}

public enum PhotonTargets
{
	All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer
}

/// <summary>Marks the methods that PhotonView.RPC may call.</summary>
[AttributeUsage(AttributeTargets.Method)]
public class RPC : Attribute
{
}

public class AuthenticationValues
{
	public string AuthGetParameters;
	public object AuthPostData;

	public void SetAuthParameters(string user, string token)
	{
		AuthGetParameters = "username=" + Uri.EscapeDataString(user) + "&token=" + Uri.EscapeDataString(token);
	}

	public void SetAuthPostData(string stringData)
	{
		AuthPostData = string.IsNullOrEmpty(stringData) ? null : stringData;
	}
}

public class PhotonPlayer
{
	public readonly int ID;
	public readonly bool isLocal;
	public string name = string.Empty;
	public Hashtable customProperties { get; private set; }

	public PhotonPlayer(bool isLocal, int actorID, string name)
	{
		this.isLocal = isLocal;
		ID = actorID;
		this.name = name;
		customProperties = new Hashtable();
	}

	public bool isMasterClient { get { return isLocal && PhotonNetwork.isMasterClient; } }

	/// <summary>Merges the string keys into customProperties (a null value removes its key) and tells the game's objects.</summary>
	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		if (propertiesToSet == null) return;
		RoomInfo.Merge(customProperties, propertiesToSet);
		PhotonHandler.Send("OnPhotonPlayerPropertiesChanged", new object[] { this, propertiesToSet });
	}
}

public class RoomInfo
{
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();

	public string name { get; protected set; }
	public int playerCount { get { return players.Count; } }
	public int maxPlayers { get; set; }
	public bool open { get; set; }
	public bool visible { get; set; }
	public bool removedFromList { get; set; }
	public Hashtable customProperties { get; private set; }

	protected RoomInfo()
	{
		open = visible = true;
		customProperties = new Hashtable();
	}

	internal static void Merge(Hashtable target, Hashtable propertiesToSet)
	{
		foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(propertiesToSet))
		{
			if (!(pair.Key is string)) continue;
			if (pair.Value == null) target.Remove(pair.Key);
			else target[pair.Key] = pair.Value;
		}
	}
}

public class Room : RoomInfo
{
	internal Room(string roomName, RoomOptions options)
	{
		name = roomName;
		if (options != null) maxPlayers = options.maxPlayers;
	}

	/// <summary>Merges the string keys into customProperties (a null value removes its key) and tells the game's objects.</summary>
	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		if (propertiesToSet == null) return;
		Merge(customProperties, propertiesToSet);
		PhotonHandler.Send("OnPhotonCustomRoomPropertiesChanged", propertiesToSet);
	}
}

public class RoomOptions
{
	public int maxPlayers;
}

/// <summary>The lobby a room is listed in; the game passes null (the default lobby).</summary>
public class TypedLobby
{
}

public class PhotonMessageInfo
{
	public readonly PhotonPlayer sender;
	public readonly double timestamp;
	public readonly PhotonView photonView;

	public PhotonMessageInfo(PhotonPlayer player, double timestamp, PhotonView view)
	{
		sender = player;
		this.timestamp = timestamp;
		photonView = view;
	}
}

public class PhotonStream
{
	private readonly List<object> data = new List<object>();
	private int readIndex;

	public PhotonStream(bool write, object[] incomingData)
	{
		isWriting = write;
		if (incomingData != null) data.AddRange(incomingData);
	}

	public bool isWriting { get; private set; }
	public bool isReading { get { return !isWriting; } }
	public void SendNext(object obj) { data.Add(obj); }
	public object ReceiveNext() { return data[readIndex++]; }
}

namespace Photon
{
	/// <summary>A MonoBehaviour with the PhotonView of its GameObject.</summary>
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView
		{
			get
			{
				PhotonView view = GetComponent<PhotonView>();
				if (view == null)
				{
					// the scene's PhotonView, which the scene file would have held, with a scene view ID
					view = gameObject.AddComponent<PhotonView>();
					view.viewID = PhotonView.AllocateSceneViewID();
				}
				return view;
			}
		}
	}
}
