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
public class RPC : System.Attribute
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

	/// <summary>The actor number the relay gave the player in its room (the local player: 1 until it joins one).</summary>
	public int ID { get; internal set; }

	public bool isMasterClient { get { return PhotonNetwork.room != null && PhotonNetwork.room.masterClientId == ID; } }

	/// <summary>
	/// Merges the string keys into customProperties (a null value removes its key), tells the game's objects, and in an online
	/// room sends them to the relay, which tells the others.
	/// </summary>
	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		if (propertiesToSet == null) return;
		RoomInfo.Merge(customProperties, propertiesToSet);
		PhotonNetwork.Send("playerprops", RoomInfo.ToWire(propertiesToSet));
		PhotonHandler.Send("OnPhotonPlayerPropertiesChanged", new object[] { this, propertiesToSet });
	}
}

public class RoomInfo
{
	public string name { get; protected set; }
	public int playerCount { get; private set; }
	public int maxPlayers { get; protected set; }
	public bool open { get; protected set; }
	public bool visible { get; protected set; }
	public bool removedFromList { get; protected set; }

	protected RoomInfo()
	{
		open = visible = true;
	}

	/// <summary>A room of the lobby's list, as the relay lists it.</summary>
	internal RoomInfo(object[] listed) : this()
	{
		name = (string)listed[0];
		open = (bool)listed[1];
		maxPlayers = (int)listed[2];
		playerCount = (int)listed[3];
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

	/// <summary>The string keys as the relay keeps them: [key, value's tagged bytes (null removes it), ...].</summary>
	internal static object[] ToWire(Hashtable properties)
	{
		List<object> wire = new List<object>();
		foreach (KeyValuePair<object, object> pair in (Dictionary<object, object>)properties)
		{
			if (!(pair.Key is string)) continue;
			wire.Add(pair.Key);
			wire.Add(pair.Value == null ? null : PhotonPeer.Serialize(pair.Value));
		}
		return wire.ToArray();
	}

	internal static Hashtable FromWire(object[] wire)
	{
		Hashtable properties = new Hashtable();
		for (int i = 0; i < wire.Length; i += 2)
			properties[wire[i]] = wire[i + 1] == null ? null : PhotonPeer.Deserialize((byte[])wire[i + 1]);
		return properties;
	}
}

/// <summary>The room the local player is in: its flags and custom properties go to the relay, which tells the others.</summary>
public class Room : RoomInfo
{
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal int masterClientId;

	internal Room(string roomName, int maxPlayers)
	{
		name = roomName;
		this.maxPlayers = maxPlayers;
		customProperties = new Hashtable();
	}

	public new int playerCount { get { return players.Count; } }
	public Hashtable customProperties { get; private set; }

	public new bool open
	{
		get { return base.open; }
		set { base.open = value; SendFlags(); }
	}

	public new bool visible
	{
		get { return base.visible; }
		set { base.visible = value; SendFlags(); }
	}

	public new bool removedFromList
	{
		get { return base.removedFromList; }
		set { base.removedFromList = value; SendFlags(); }
	}

	internal void SetFlags(bool open, bool visible, bool removedFromList)
	{
		base.open = open;
		base.visible = visible;
		base.removedFromList = removedFromList;
	}

	private void SendFlags()
	{
		PhotonNetwork.Send("flags", open, visible, removedFromList);
	}

	/// <summary>Merges the string keys into customProperties (a null value removes its key), sends them and tells the game's objects.</summary>
	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		if (propertiesToSet == null) return;
		Merge(customProperties, propertiesToSet);
		PhotonNetwork.Send("roomprops", ToWire(propertiesToSet));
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

/// <summary>The message info and stream of PUN's callbacks OnPhotonInstantiate and OnPhotonSerializeView, which the game only declares.</summary>
public class PhotonMessageInfo
{
}

public class PhotonStream
{
}

namespace Photon
{
	/// <summary>A MonoBehaviour with the PhotonView of its GameObject.</summary>
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView
		{
			get { return GetComponent<PhotonView>(); }
		}
	}
}
