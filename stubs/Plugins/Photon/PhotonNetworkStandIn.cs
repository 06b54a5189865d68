// Stands in for Photon Unity Networking (PUN classic): the static PhotonNetwork, online over the Photon cloud stand-in (stubs/PhotonServer)
// that the setting PHOTON_SERVER=host:port names, offline in-process.
// (This file is not named PhotonNetwork.cs: the game's src/PhotonNetwork.cs holds only some of PUN's enums.)
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// ConnectToMaster connects to the relay that PHOTON_SERVER names, never to the address the game passes; without the setting,
/// or with nothing answering there, the game gets OnFailedToConnectToPhoton and OnDisconnectedFromPhoton, and a lost
/// connection gives OnConnectionFail and OnDisconnectedFromPhoton. Connected, the client is in the lobby and keeps
/// the room list the relay sends; in a room it keeps the players, the properties and the master client as the relay tells
/// them. What arrives on the socket reaches the game on its main thread (PhotonHandler), the callbacks a frame after the call
/// or the message that caused them. Offline mode makes rooms for this client alone, as before, and sends nothing.
/// </summary>
public static class PhotonNetwork
{
	private static PhotonPeer peer;
	private static RoomInfo[] roomList = new RoomInfo[0];
	private static PeerState state = PeerState.PeerCreated;
	private static bool offline;
	private static int lastViewID;

	public static AuthenticationValues AuthValues { get; set; }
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

	/// <summary>Connected and able to call operations: in the lobby or in a room, not on the way to either.</summary>
	public static bool connectedAndReady
	{
		get { return offline || state == PeerState.JoinedLobby || state == PeerState.Joined; }
	}

	public static PeerState connectionStateDetailed
	{
		get { return offline ? (room != null ? PeerState.Joined : PeerState.ConnectedToMaster) : state; }
	}

	public static bool inRoom { get { return room != null; } }
	public static bool isMasterClient { get { return offline || player.isMasterClient; } }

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
		// The protocol is ignored here, while PUN classic sets it as the transport of the next
		// connection.
		return true;
	}

	/// <summary>Connects to the relay that PHOTON_SERVER (host:port) names: the address, port and app ID given are not contacted.</summary>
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
		string server = System.Environment.GetEnvironmentVariable("PHOTON_SERVER");
		try
		{
			peer = string.IsNullOrEmpty(server) ? null : new PhotonPeer(server);
		}
		catch (SocketException)
		{
			peer = null;
		}
		if (peer == null)
		{
			// as PUN: the failure, followed by OnDisconnectedFromPhoton
			PhotonHandler.Send("OnFailedToConnectToPhoton", DisconnectCause.ExceptionOnConnect);
			PhotonHandler.Send("OnDisconnectedFromPhoton");
			return true;
		}
		state = PeerState.ConnectingToMasterserver;
		PhotonHandler.Send("OnConnectedToPhoton");
		return true;
	}

	public static void Disconnect()
	{
		if (!connected) return;
		if (peer != null) peer.Disconnect();
		peer = null;
		Leave();
		offline = false;
		state = PeerState.PeerCreated;	// as PUN classic's NetworkingPeer: a new connect is possible
		PhotonHandler.Send("OnDisconnectedFromPhoton");
	}

	public static RoomInfo[] GetRoomList()
	{
		return offline || !connected ? new RoomInfo[0] : roomList;
	}

	public static bool CreateRoom(string roomName)
	{
		return CreateRoom(roomName, null, null);
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!CanJoin("CreateRoom")) return false;
		// PUN classic leaves a missing room name for the server to choose, while this stub makes a
		// GUID itself.
		if (string.IsNullOrEmpty(roomName)) roomName = System.Guid.NewGuid().ToString();
		// Only maxPlayers of the options reaches the relay. PUN classic also sends the options'
		// visibility, openness and custom room properties, and uses the lobby given.
		int maxPlayers = roomOptions != null ? roomOptions.maxPlayers : 0;
		if (offline)
		{
			Enter(new Room(roomName, maxPlayers), "OnCreatedRoom");
			return true;
		}
		state = PeerState.Joining;
		peer.Send("create", roomName, maxPlayers, player.name, RoomInfo.ToWire(player.customProperties));
		return true;
	}

	public static bool JoinRoom(string roomName)
	{
		if (!CanJoin("JoinRoom")) return false;
		if (offline)
		{
			Enter(new Room(roomName, 0), null);
			return true;
		}
		state = PeerState.Joining;
		peer.Send("join", roomName, player.name, RoomInfo.ToWire(player.customProperties));
		return true;
	}

	public static bool LeaveRoom()
	{
		if (room == null)
		{
			Debug.LogWarning("PhotonNetwork.room is null. You don't have to call LeaveRoom() when you're not in one. State: " + connectionStateDetailed);
			return false;
		}
		Send("leave");
		Leave();
		PhotonHandler.Send("OnLeftRoom");
		if (!offline) state = PeerState.ConnectingToMasterserver;	// back in the lobby when the relay's list comes
		return true;
	}

	public static int AllocateViewID()
	{
		// PUN classic skips IDs in use and throws once the player's 999 are taken. This stub
		// counts on into the next player's range and never resets the counter, so player 2 after
		// two earlier calls gets 2003.
		return player.ID * 1000 + ++lastViewID;
	}

	/// <summary>Sends an operation to the relay while in an online room.</summary>
	internal static void Send(params object[] message)
	{
		if (peer != null && room != null) peer.Send(message);
	}

	/// <summary>PhotonHandler's part each frame: what the relay sent, applied on the main thread.</summary>
	internal static void Dispatch()
	{
		object[] message;
		while (peer != null && peer.TryReceive(out message))
			Receive(message);
		PhotonView.RunWaiting();
	}

	private static void Receive(object[] message)
	{
		string name = (string)message[0];
		// what the relay sent about a room before it had this client's leave
		if (room == null && name != "list" && name != "joined" && name != "failed" && name != "closed") return;
		switch (name)
		{
			case "list":
				roomList = ((object[])message[1]).Select(listed => new RoomInfo((object[])listed)).ToArray();
				if (state == PeerState.ConnectingToMasterserver)
				{
					state = PeerState.JoinedLobby;
					PhotonHandler.Send("OnJoinedLobby");
				}
				if (state == PeerState.JoinedLobby) PhotonHandler.Send("OnReceivedRoomListUpdate");
				break;
			case "joined":
				player.ID = (int)message[1];
				Room joined = new Room((string)message[3], (int)message[4]);
				joined.SetFlags((bool)message[5], (bool)message[6], (bool)message[7]);
				RoomInfo.Merge(joined.customProperties, RoomInfo.FromWire((object[])message[8]));
				foreach (object[] entry in ((object[])message[9]).Cast<object[]>())
					joined.players.Add((int)entry[0] == player.ID ? player : NewPlayer(entry[0], entry[1], entry[2]));
				joined.masterClientId = (int)message[10];
				Enter(joined, (bool)message[2] ? "OnCreatedRoom" : null);
				break;
			case "failed":
				state = PeerState.JoinedLobby;
				PhotonHandler.Send((bool)message[1] ? "OnPhotonCreateRoomFailed" : "OnPhotonJoinRoomFailed", new object[] { (short)(int)message[2], message[3] });
				break;
			case "entered":
				PhotonPlayer entered = NewPlayer(message[1], message[2], message[3]);
				room.players.Add(entered);
				PhotonHandler.Send("OnPhotonPlayerConnected", entered);
				break;
			case "left":
				PhotonPlayer left = room.players.Find(p => p.ID == (int)message[1]);
				room.players.Remove(left);
				PhotonHandler.Send("OnPhotonPlayerDisconnected", left);
				if (room.masterClientId == (int)message[2]) break;
				room.masterClientId = (int)message[2];
				PhotonHandler.Send("OnMasterClientSwitched", room.players.Find(p => p.ID == room.masterClientId));
				break;
			case "roomprops":
				Hashtable changed = RoomInfo.FromWire((object[])message[1]);
				RoomInfo.Merge(room.customProperties, changed);
				PhotonHandler.Send("OnPhotonCustomRoomPropertiesChanged", changed);
				break;
			case "flags":
				room.SetFlags((bool)message[1], (bool)message[2], (bool)message[3]);
				break;
			case "playerprops":
				PhotonPlayer target = room.players.Find(p => p.ID == (int)message[1]);
				Hashtable properties = RoomInfo.FromWire((object[])message[2]);
				RoomInfo.Merge(target.customProperties, properties);
				PhotonHandler.Send("OnPhotonPlayerPropertiesChanged", new object[] { target, properties });
				break;
			case "rpc":
				PhotonView.Receive((int)message[2], (string)message[3], (object[])PhotonPeer.Deserialize((byte[])message[4]));
				break;
			case "closed":
				peer = null;
				Leave();
				state = PeerState.PeerCreated;
				PhotonHandler.Send("OnConnectionFail", DisconnectCause.DisconnectByServerLogic);
				PhotonHandler.Send("OnDisconnectedFromPhoton");
				break;
		}
	}

	private static PhotonPlayer NewPlayer(object actor, object name, object properties)
	{
		PhotonPlayer other = new PhotonPlayer(false, (int)actor, (string)name);
		RoomInfo.Merge(other.customProperties, RoomInfo.FromWire((object[])properties));
		return other;
	}

	private static bool CanJoin(string operation)
	{
		if (room == null && (offline || state == PeerState.JoinedLobby)) return true;
		Debug.LogError(operation + " failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
		return false;
	}

	private static void Enter(Room joined, string firstMessage)
	{
		room = joined;
		if (offline)
		{
			player.ID = room.masterClientId = 1;
			room.players.Add(player);
		}
		else state = PeerState.Joined;
		if (firstMessage != null) PhotonHandler.Send(firstMessage);
		PhotonHandler.Send("OnJoinedRoom");
	}

	private static void Leave()
	{
		room = null;
		PhotonView.ClearWaiting();
	}
}
