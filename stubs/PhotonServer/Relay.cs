// The Photon cloud stand-in: a relay between the game's programs on this machine (rooms, players, properties, RPCs), with no rules of the game.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace PhotonServer
{
	/// <summary>
	/// Listens on 127.0.0.1. A message either way is a frame: a 4-byte little-endian length, then one tagged value (see Wire),
	/// an array whose first item names the operation or the event. A connection outside a room is in the lobby and gets the
	/// room list (the visible rooms not removed from it) each time it changes. A room is kept by name with open, visible,
	/// removedFromList, maxPlayers and its custom properties, its players by actor number in the order they joined; the master
	/// client is the lowest actor number. Property values and RPC arguments are the client's tagged bytes, kept and forwarded
	/// as they came. A closed connection leaves its room; a room with no players is gone, and its buffered RPCs with it.
	/// </summary>
	public sealed class Relay : IDisposable
	{
		/// <summary>Photon's error codes for a refused create or join.</summary>
		public const int GameIdAlreadyExists = 32766, GameFull = 32765, GameClosed = 32764, GameDoesNotExist = 32758;
		// PhotonTargets as the clients send them: the others get All and Others (the sender ran All itself), the master MasterClient
		const int MasterClient = 2, AllBuffered = 3, OthersBuffered = 4;

		sealed class Peer
		{
			public Stream stream;
			public Room room;
			public int actor;
			public string name;
			public Dictionary<string, byte[]> properties;
		}

		sealed class Room
		{
			public string name;
			public int maxPlayers, lastActor;
			public bool open = true, visible = true, removedFromList;
			public readonly Dictionary<string, byte[]> properties = new Dictionary<string, byte[]>();
			public readonly List<Peer> players = new List<Peer>();
			public readonly List<object[]> buffered = new List<object[]>();
		}

		readonly TcpListener listener;
		readonly object gate = new object();
		readonly List<Peer> peers = new List<Peer>();
		readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();
		int disposed;

		/// <summary>Called with one line per operation: actor, operation, room. Null: silent.</summary>
		public Action<string> Log;

		public int Port { get; private set; }

		Relay(int port)
		{
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Port = ((IPEndPoint)listener.LocalEndpoint).Port;
		}

		/// <summary>Starts listening on 127.0.0.1:port (0 = a free port) and returns at once.</summary>
		public static Relay Start(int port)
		{
			Relay relay = new Relay(port);
			Thread thread = new Thread(relay.AcceptLoop);
			thread.IsBackground = true;
			thread.Name = "PhotonServer accept";
			thread.Start();
			return relay;
		}

		public void Dispose()
		{
			if (Interlocked.Exchange(ref disposed, 1) != 0)
			{
				return;
			}
			listener.Stop();
		}

		void AcceptLoop()
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = listener.AcceptTcpClient();
				}
				catch (SocketException)
				{
					break;
				}
				catch (ObjectDisposedException)
				{
					break;
				}
				client.NoDelay = true;
				Peer peer = new Peer { stream = client.GetStream() };
				lock (gate)
				{
					peers.Add(peer);
					Send(peer, "list", RoomList());
				}
				Thread thread = new Thread(() => Serve(client, peer));
				thread.IsBackground = true;
				thread.Start();
			}
		}

		void Serve(TcpClient client, Peer peer)
		{
			using (client)
			{
				try
				{
					while (true)
					{
						object[] message = Wire.Read(peer.stream);
						if (message == null)
						{
							break;
						}
						lock (gate)
						{
							Handle(peer, message);
						}
					}
				}
				catch (IOException)
				{
				}
				catch (InvalidDataException)
				{
				}
				lock (gate)
				{
					Record(peer, "disconnected");
					Leave(peer);
					peers.Remove(peer);
				}
			}
		}

		void Handle(Peer peer, object[] message)
		{
			string operation = (string)message[0];
			Record(peer, operation, operation == "rpc" ? (string)message[3] : message.Length > 1 ? message[1] as string : null);
			Room room = peer.room;
			switch (operation)
			{
				case "create":
					if (room != null)
					{
						return;
					}
					if (rooms.ContainsKey((string)message[1]))
					{
						Send(peer, "failed", true, GameIdAlreadyExists, "A game with the specified id already exist.");
						return;
					}
					room = new Room { name = (string)message[1], maxPlayers = (int)message[2] };
					rooms[room.name] = room;
					Enter(peer, room, true, (string)message[3], (object[])message[4]);
					break;
				case "join":
					if (room != null)
					{
						return;
					}
					rooms.TryGetValue((string)message[1], out room);
					if (room == null || !room.open || (room.maxPlayers > 0 && room.players.Count >= room.maxPlayers))
					{
						int code = room == null ? GameDoesNotExist : !room.open ? GameClosed : GameFull;
						Send(peer, "failed", false, code, room == null ? "Game does not exist" : !room.open ? "Game closed" : "Game full");
						return;
					}
					Enter(peer, room, false, (string)message[2], (object[])message[3]);
					break;
				case "leave":
					Leave(peer);
					break;
				case "roomprops":
					Merge(room.properties, (object[])message[1]);
					SendOthers(peer, "roomprops", message[1]);
					break;
				case "flags":
					room.open = (bool)message[1];
					room.visible = (bool)message[2];
					room.removedFromList = (bool)message[3];
					SendOthers(peer, "flags", message[1], message[2], message[3]);
					ListChanged();
					break;
				case "playerprops":
					Merge(peer.properties, (object[])message[1]);
					SendOthers(peer, "playerprops", peer.actor, message[1]);
					break;
				case "rpc":
					int target = (int)message[1];
					object[] rpc = new object[] { "rpc", peer.actor, message[2], message[3], message[4] };
					if (target == AllBuffered || target == OthersBuffered)
					{
						room.buffered.Add(rpc);
					}
					foreach (Peer other in room.players.Where(p => p != peer && (target != MasterClient || p == room.players[0])))
					{
						Send(other, rpc);
					}
					break;
			}
		}

		// The player gets its actor number, the room and its players, then the buffered RPCs; the others are told of it.
		void Enter(Peer peer, Room room, bool created, string name, object[] properties)
		{
			peer.room = room;
			peer.actor = ++room.lastActor;
			peer.name = name;
			peer.properties = new Dictionary<string, byte[]>();
			Merge(peer.properties, properties);
			room.players.Add(peer);
			object[] players = room.players.Select(p => (object)new object[] { p.actor, p.name, Properties(p.properties) }).ToArray();
			Send(peer, "joined", peer.actor, created, room.name, room.maxPlayers, room.open, room.visible, room.removedFromList, Properties(room.properties), players, room.players[0].actor);
			foreach (object[] rpc in room.buffered)
			{
				Send(peer, rpc);
			}
			SendOthers(peer, "entered", peer.actor, name, properties);
			ListChanged();
		}

		// The others are told who left and who is master now (join order keeps the lowest actor number first).
		void Leave(Peer peer)
		{
			Room room = peer.room;
			if (room == null)
			{
				return;
			}
			room.players.Remove(peer);
			peer.room = null;
			if (room.players.Count == 0)
			{
				rooms.Remove(room.name);
			}
			else
			{
				foreach (Peer other in room.players)
				{
					Send(other, "left", peer.actor, room.players[0].actor);
				}
			}
			ListChanged();
		}

		void ListChanged()
		{
			object[] list = RoomList();
			foreach (Peer peer in peers.Where(p => p.room == null))
			{
				Send(peer, "list", list);
			}
		}

		object[] RoomList()
		{
			return rooms.Values.Where(r => r.visible && !r.removedFromList).Select(r => (object)new object[] { r.name, r.open, r.maxPlayers, r.players.Count }).ToArray();
		}

		// Properties travel as [key, value, key, value, ...]; a null value removes its key.
		static void Merge(Dictionary<string, byte[]> target, object[] properties)
		{
			for (int i = 0; i < properties.Length; i += 2)
			{
				if (properties[i + 1] == null)
				{
					target.Remove((string)properties[i]);
				}
				else
				{
					target[(string)properties[i]] = (byte[])properties[i + 1];
				}
			}
		}

		static object[] Properties(Dictionary<string, byte[]> properties)
		{
			return properties.SelectMany(p => new object[] { p.Key, p.Value }).ToArray();
		}

		void SendOthers(Peer peer, params object[] message)
		{
			foreach (Peer other in peer.room.players.Where(p => p != peer))
			{
				Send(other, message);
			}
		}

		static void Send(Peer peer, params object[] message)
		{
			try
			{
				Wire.Write(peer.stream, message);
			}
			catch (IOException)
			{
				// the connection is gone: its reader leaves the room
			}
			catch (ObjectDisposedException)
			{
			}
		}

		void Record(Peer peer, string operation, string detail = null)
		{
			Action<string> log = Log;
			if (log != null)
			{
				log("actor " + peer.actor + (peer.room != null ? " in " + peer.room.name : string.Empty) + ": " + operation + (detail != null ? " " + detail : string.Empty));
			}
		}
	}
}
