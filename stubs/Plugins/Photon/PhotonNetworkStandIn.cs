// Stands in for Photon Unity Networking (PUN classic): the static PhotonNetwork, with an in-process Photon server and no socket.
// (This file is not named PhotonNetwork.cs: the game's src/PhotonNetwork.cs holds only some of PUN's enums.)
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// Connecting always succeeds and nothing leaves the process: the rooms live on this machine, the local player is the
/// only player and the master client of the room it is in. A room stays listed after its last player leaves, so that
/// rooms created here can be listed and joined again. The callbacks reach the game's objects a frame later.
/// </summary>
public static class PhotonNetwork
{
	private const short GameIdAlreadyExists = 32766, GameFull = 32765, GameClosed = 32764, GameDoesNotExist = 32758;
	private static readonly List<Room> rooms = new List<Room>();
	private static PeerState state = PeerState.PeerCreated;
	private static bool offline;
	private static int lastViewID;

	public static AuthenticationValues AuthValues { get; set; }
	public static bool autoJoinLobby = true;
	public static readonly PhotonPlayer player = new PhotonPlayer(true, 1, string.Empty);
	public static Room room { get; private set; }

	public static string playerName
	{
		get { return player.name; }
		set { player.name = value; }
	}

	public static PhotonPlayer[] playerList
	{
		get { return room == null ? new PhotonPlayer[0] : room.players.ToArray(); }
	}

	public static bool connected
	{
		get { return offline || (state != PeerState.PeerCreated && state != PeerState.Disconnected); }
	}

	public static PeerState connectionStateDetailed
	{
		get { return offline ? (room != null ? PeerState.Joined : PeerState.ConnectedToMaster) : state; }
	}

	public static bool inRoom { get { return room != null; } }
	public static bool isMasterClient { get { return offline || room != null; } }

	/// <summary>Offline mode: rooms are made for this client alone and are not listed.</summary>
	public static bool offlineMode
	{
		get { return offline; }
		set
		{
			if (value == offline) return;
			if (value && connected)
			{
				Debug.LogError("Can't start OFFLINE mode while connected!");
				return;
			}
			offline = value;
			room = null;
			if (offline) PhotonHandler.Send("OnConnectedToMaster");
		}
	}

	public static bool SwitchToProtocol(ConnectionProtocol cp)
	{
		return true;
	}

	/// <summary>Connects to this machine's stand-in server: the address, port and app ID are not contacted.</summary>
	public static bool ConnectToMaster(string serverAddress, int port, string appID, string gameVersion)
	{
		if (connected && !offline)
		{
			Debug.LogWarning("ConnectToMaster() failed. Can only connect while in state 'Disconnected'. Current state: " + state);
			return false;
		}
		if (offline)
		{
			offlineMode = false;
			Debug.LogWarning("ConnectToMaster() disabled the offline mode. No longer offline.");
		}
		PhotonHandler.Send("OnConnectedToPhoton");
		ReturnToMaster();
		return true;
	}

	public static void Disconnect()
	{
		if (!connected) return;
		Leave();
		offline = false;
		state = PeerState.PeerCreated;	// as PUN classic's NetworkingPeer: a new connect is possible
		PhotonHandler.Send("OnDisconnectedFromPhoton");
	}

	public static RoomInfo[] GetRoomList()
	{
		if (offline || !connected) return new RoomInfo[0];
		return rooms.Where(r => r.visible && !r.removedFromList).ToArray<RoomInfo>();
	}

	public static bool CreateRoom(string roomName)
	{
		return CreateRoom(roomName, null, null);
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!CanJoin("CreateRoom")) return false;
		if (string.IsNullOrEmpty(roomName)) roomName = System.Guid.NewGuid().ToString();
		if (!offline && rooms.Exists(r => r.name == roomName))
		{
			PhotonHandler.Send("OnPhotonCreateRoomFailed", new object[] { GameIdAlreadyExists, "A game with the specified id already exist." });
			return true;
		}
		Room created = new Room(roomName, roomOptions);
		if (!offline) rooms.Add(created);
		Enter(created, "OnCreatedRoom");
		return true;
	}

	public static bool JoinRoom(string roomName)
	{
		if (!CanJoin("JoinRoom")) return false;
		if (offline)
		{
			Enter(new Room(roomName, null), null);
			return true;
		}
		Room found = rooms.Find(r => r.name == roomName);
		if (found == null || !found.open || (found.maxPlayers > 0 && found.playerCount >= found.maxPlayers))
		{
			short code = found == null ? GameDoesNotExist : found.open ? GameFull : GameClosed;
			PhotonHandler.Send("OnPhotonJoinRoomFailed", new object[] { code, found == null ? "Game does not exist" : "Game full or closed" });
			return true;
		}
		Enter(found, null);
		return true;
	}

	public static bool LeaveRoom()
	{
		if (room == null)
		{
			Debug.LogWarning("PhotonNetwork.room is null. You don't have to call LeaveRoom() when you're not in one. State: " + connectionStateDetailed);
			return false;
		}
		Leave();
		PhotonHandler.Send("OnLeftRoom");
		if (!offline) ReturnToMaster();
		return true;
	}

	public static int AllocateViewID()
	{
		return player.ID * 1000 + ++lastViewID;
	}

	/// <summary>Makes the prefab from Resources on this machine, with a PhotonView owned by the local player.</summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		if (!connected)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current connectionStateDetailed: " + connectionStateDetailed);
			return null;
		}
		GameObject go = (GameObject)Object.Instantiate(Resources.Load(prefabName), position, rotation);
		PhotonView view = go.GetComponent<PhotonView>();
		if (view == null) view = go.AddComponent<PhotonView>();
		view.viewID = AllocateViewID();
		view.ownerId = player.ID;
		go.SendMessage("OnPhotonInstantiate", new PhotonMessageInfo(player, Time.time, view), SendMessageOptions.DontRequireReceiver);
		return go;
	}

	private static bool CanJoin(string operation)
	{
		if (room == null && (offline || state == PeerState.JoinedLobby || state == PeerState.ConnectedToMaster)) return true;
		Debug.LogError(operation + " failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
		return false;
	}

	private static void Enter(Room joined, string firstMessage)
	{
		room = joined;
		room.players.Add(player);
		if (!offline) state = PeerState.Joined;
		if (firstMessage != null) PhotonHandler.Send(firstMessage);
		PhotonHandler.Send("OnJoinedRoom");
	}

	private static void Leave()
	{
		if (room != null) room.players.Remove(player);
		room = null;
	}

	private static void ReturnToMaster()
	{
		state = autoJoinLobby ? PeerState.JoinedLobby : PeerState.ConnectedToMaster;
		if (autoJoinLobby)
		{
			PhotonHandler.Send("OnJoinedLobby");
			PhotonHandler.Send("OnReceivedRoomListUpdate");
		}
		else PhotonHandler.Send("OnConnectedToMaster");
	}
}
