// Stands in for Photon Unity Networking (PUN classic): PhotonPeer of Photon3Unity3D.dll, the client's connection and its serialization,
// here a TCP connection to the Photon cloud stand-in (stubs/PhotonServer) on this machine.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

namespace ExitGames.Client.Photon
{
	/// <summary>
	/// A message either way is a frame: a 4-byte little-endian length and one tagged value, an array [name, fields...].
	/// Tags: null 0, bool 1, int 2, long 3, float 4, double 5, string 6, byte[] 7, object[] 8, Hashtable 9, Hashtable[] 10,
	/// Vector3 11, Quaternion 12. Property values and RPC arguments go inside the message as byte[] of their own tagged value,
	/// which the relay keeps and forwards unread. What arrives waits in a queue until the main thread takes it; a closed
	/// connection arrives as the message ["closed"].
	/// </summary>
	public class PhotonPeer
	{
		private readonly TcpClient client = new TcpClient { NoDelay = true };
		private readonly NetworkStream stream;
		private readonly ConcurrentQueue<object[]> incoming = new ConcurrentQueue<object[]>();

		/// <summary>Connects to "host:port"; a SocketException when nothing answers there.</summary>
		public PhotonPeer(string address)
		{
			int colon = address.LastIndexOf(':');
			client.Connect(address.Substring(0, colon), int.Parse(address.Substring(colon + 1)));
			stream = client.GetStream();
			new Thread(Receive) { IsBackground = true, Name = "PhotonPeer" }.Start();
		}

		public void Send(params object[] message)
		{
			byte[] body = Serialize(message);
			byte[] frame = new byte[body.Length + 4];
			BitConverter.GetBytes(body.Length).CopyTo(frame, 0);
			body.CopyTo(frame, 4);
			try
			{
				lock (stream) stream.Write(frame, 0, frame.Length);
			}
			catch (IOException)
			{
				// the connection is gone: its reader reports it
			}
			catch (ObjectDisposedException)
			{
			}
		}

		public bool TryReceive(out object[] message)
		{
			return incoming.TryDequeue(out message);
		}

		public void Disconnect()
		{
			client.Close();
		}

		private void Receive()
		{
			try
			{
				byte[] length = new byte[4];
				while (Fill(length))
				{
					byte[] body = new byte[BitConverter.ToInt32(length, 0)];
					if (!Fill(body)) break;
					incoming.Enqueue((object[])Deserialize(body));
				}
			}
			catch (IOException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
			incoming.Enqueue(new object[] { "closed" });
		}

		private bool Fill(byte[] buffer)
		{
			for (int read = 0, n; read < buffer.Length; read += n)
			{
				n = stream.Read(buffer, read, buffer.Length - read);
				if (n == 0) return false;
			}
			return true;
		}

		public static byte[] Serialize(object value)
		{
			MemoryStream data = new MemoryStream();
			Write(new BinaryWriter(data, Encoding.UTF8), value);
			return data.ToArray();
		}

		public static object Deserialize(byte[] data)
		{
			return Read(new BinaryReader(new MemoryStream(data), Encoding.UTF8));
		}

		private static void Write(BinaryWriter writer, object value)
		{
			if (value == null) writer.Write((byte)0);
			else if (value is bool) { writer.Write((byte)1); writer.Write((bool)value); }
			else if (value is int) { writer.Write((byte)2); writer.Write((int)value); }
			else if (value is long) { writer.Write((byte)3); writer.Write((long)value); }
			else if (value is float) { writer.Write((byte)4); writer.Write((float)value); }
			else if (value is double) { writer.Write((byte)5); writer.Write((double)value); }
			else if (value is string) { writer.Write((byte)6); writer.Write((string)value); }
			else if (value is byte[]) { writer.Write((byte)7); writer.Write(((byte[])value).Length); writer.Write((byte[])value); }
			else if (value is Hashtable)
			{
				writer.Write((byte)9);
				writer.Write(((Hashtable)value).Count);
				foreach (KeyValuePair<object, object> pair in (Dictionary<object, object>)value)
				{
					Write(writer, pair.Key);
					Write(writer, pair.Value);
				}
			}
			else if (value is Vector3)
			{
				Vector3 v = (Vector3)value;
				writer.Write((byte)11); writer.Write(v.x); writer.Write(v.y); writer.Write(v.z);
			}
			else if (value is Quaternion)
			{
				Quaternion q = (Quaternion)value;
				writer.Write((byte)12); writer.Write(q.x); writer.Write(q.y); writer.Write(q.z); writer.Write(q.w);
			}
			else
			{
				object[] items = (object[])value;
				writer.Write((byte)(value is Hashtable[] ? 10 : 8));
				writer.Write(items.Length);
				foreach (object item in items) Write(writer, item);
			}
		}

		private static object Read(BinaryReader reader)
		{
			byte tag = reader.ReadByte();
			switch (tag)
			{
				case 0: return null;
				case 1: return reader.ReadBoolean();
				case 2: return reader.ReadInt32();
				case 3: return reader.ReadInt64();
				case 4: return reader.ReadSingle();
				case 5: return reader.ReadDouble();
				case 6: return reader.ReadString();
				case 7: return reader.ReadBytes(reader.ReadInt32());
				case 9:
					Hashtable table = new Hashtable();
					for (int i = reader.ReadInt32(); i > 0; i--) table[Read(reader)] = Read(reader);
					return table;
				case 11: return new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
				case 12: return new Quaternion(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
			}
			object[] items = tag == 10 ? new Hashtable[reader.ReadInt32()] : tag == 8 ? new object[reader.ReadInt32()] : null;
			if (items == null) throw new InvalidDataException("tag " + tag);
			for (int i = 0; i < items.Length; i++) items[i] = Read(reader);
			return items;
		}
	}
}
