// Issue 20: the Photon relay's rules, through its wire as the Photon client stand-in (PhotonPeer) uses it.
using System;
using System.Diagnostics;
using System.Threading;
using ExitGames.Client.Photon;
using Xunit;

namespace GameTests
{
	public class RelayTests
	{
		// The next message of that name the peer gets (others before it are passed over), or null after ten seconds.
		static object[] Next(PhotonPeer peer, string name)
		{
			for (Stopwatch clock = Stopwatch.StartNew(); clock.Elapsed.TotalSeconds < 10; Thread.Sleep(5))
			{
				object[] message;
				while (peer.TryReceive(out message))
					if ((string)message[0] == name) return message;
			}
			return null;
		}

		// Waits for the lobby's room list to say so: the operations of other connections have reached the relay.
		static void Listed(PhotonPeer peer, Func<object[], bool> rooms)
		{
			object[] list;
			do list = Next(peer, "list");
			while (list != null && !rooms((object[])list[1]));
			Assert.NotNull(list);
		}

		static void Rpc(PhotonPeer peer, PhotonTargets target, string method)
		{
			peer.Send("rpc", (int)target, 2, method, PhotonPeer.Serialize(new object[0]));
		}

		// Actor numbers in join order; a full, a closed and a missing room refused, as is a name in use; the master client switched
		// to the next actor when it leaves; the room gone with its last player.
		[Fact]
		public void RoomsTakePlayersInOrderRefuseFullClosedAndMissingOnesAndSwitchTheMaster()
		{
			using (PhotonServer.Relay relay = PhotonServer.Relay.Start(0))
			{
				string address = "127.0.0.1:" + relay.Port;
				PhotonPeer a = new PhotonPeer(address), b = new PhotonPeer(address), c = new PhotonPeer(address);
				a.Send("create", "r", 2, "a", new object[0]);
				object[] joined = Next(a, "joined");
				Assert.Equal(new object[] { 1, true, "r" }, new[] { joined[1], joined[2], joined[3] });
				b.Send("join", "r", "b", new object[] { "player_id", PhotonPeer.Serialize("100002") });
				joined = Next(b, "joined");
				Assert.Equal(2, joined[1]);
				Assert.Equal(1, joined[10]);
				Assert.Equal(2, Next(a, "entered")[1]);

				c.Send("join", "r", "c", new object[0]);
				Assert.Equal(PhotonServer.Relay.GameFull, Next(c, "failed")[2]);
				c.Send("create", "r", 2, "c", new object[0]);
				Assert.Equal(PhotonServer.Relay.GameIdAlreadyExists, Next(c, "failed")[2]);

				a.Disconnect();
				object[] left = Next(b, "left");
				Assert.Equal(new object[] { 1, 2 }, new[] { left[1], left[2] });
				b.Send("flags", false, true, false);
				Listed(c, rooms => rooms.Length == 1 && ((object[])rooms[0])[1] is false);
				c.Send("join", "r", "c", new object[0]);
				Assert.Equal(PhotonServer.Relay.GameClosed, Next(c, "failed")[2]);
				b.Send("leave");
				Listed(c, rooms => rooms.Length == 0);
				c.Send("join", "r", "c", new object[0]);
				Assert.Equal(PhotonServer.Relay.GameDoesNotExist, Next(c, "failed")[2]);
				b.Disconnect();
				c.Disconnect();
			}
		}

		// Buffered RPCs reach a player who joins later (an invisible room is joined by its name), unbuffered ones do not; Others
		// and All do not come back to the sender, MasterClient goes to the master only; a room made again after it emptied has no
		// buffer left.
		[Fact]
		public void RpcsReachTheirTargetsAndTheBufferedOnesLateJoiners()
		{
			using (PhotonServer.Relay relay = PhotonServer.Relay.Start(0))
			{
				string address = "127.0.0.1:" + relay.Port;
				PhotonPeer a = new PhotonPeer(address), b = new PhotonPeer(address);
				a.Send("create", "q", 3, "a", new object[0]);
				Next(a, "joined");
				Listed(b, rooms => rooms.Length == 1);
				Rpc(a, PhotonTargets.AllBuffered, "Buffered");
				Rpc(a, PhotonTargets.Others, "Missed");
				a.Send("flags", true, false, false);
				Listed(b, rooms => rooms.Length == 0);
				b.Send("join", "q", "b", new object[0]);
				Next(b, "joined");
				Assert.Equal(new object[] { "rpc", 1, 2, "Buffered" }, Next(b, "rpc")[..4]);

				Rpc(a, PhotonTargets.Others, "ToOthers");
				Rpc(a, PhotonTargets.All, "ToAll");
				Rpc(a, PhotonTargets.MasterClient, "MasterItself");
				Rpc(a, PhotonTargets.Others, "Last");
				Assert.Equal(new[] { "ToOthers", "ToAll", "Last" }, new[] { Next(b, "rpc")[3], Next(b, "rpc")[3], Next(b, "rpc")[3] });
				Rpc(b, PhotonTargets.MasterClient, "ToMaster");
				Rpc(b, PhotonTargets.All, "Back");
				Assert.Equal(new[] { "ToMaster", "Back" }, new[] { Next(a, "rpc")[3], Next(a, "rpc")[3] });

				a.Send("leave");
				b.Send("leave");
				Listed(a, rooms => rooms.Length == 0);
				a.Send("create", "q", 3, "a", new object[0]);
				Next(a, "joined");
				b.Send("join", "q", "b", new object[0]);
				Next(b, "joined");
				Rpc(a, PhotonTargets.Others, "Fresh");
				Assert.Equal("Fresh", Next(b, "rpc")[3]);
				a.Disconnect();
				b.Disconnect();
			}
		}
	}
}
