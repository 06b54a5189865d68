// The Photon cloud stand-in: the relay's side of the wire (frames of tagged values), as the Photon client stand-in's PhotonPeer writes them.
using System;
using System.IO;
using System.Text;

namespace PhotonServer
{
	/// <summary>
	/// A frame is a 4-byte little-endian length and one tagged value. The relay reads the tags it needs: null (0), bool (1),
	/// int (2), string (6), byte[] (7) and object[] (8); property values and RPC arguments (the client's other tags: long,
	/// float, double, Vector3, Quaternion, Hashtable, Hashtable[]) reach it already encoded, as byte[].
	/// </summary>
	internal static class Wire
	{
		/// <summary>The next message, or null when the connection is closed.</summary>
		public static object[] Read(Stream stream)
		{
			byte[] length = new byte[4];
			if (!Fill(stream, length))
			{
				return null;
			}
			byte[] body = new byte[BitConverter.ToInt32(length, 0)];
			if (!Fill(stream, body))
			{
				return null;
			}
			return (object[])Value(new BinaryReader(new MemoryStream(body), Encoding.UTF8));
		}

		public static void Write(Stream stream, object[] message)
		{
			MemoryStream body = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(body, Encoding.UTF8);
			writer.Write(0);
			Value(writer, message);
			writer.Seek(0, SeekOrigin.Begin);
			writer.Write((int)body.Length - 4);
			stream.Write(body.GetBuffer(), 0, (int)body.Length);
		}

		static bool Fill(Stream stream, byte[] buffer)
		{
			for (int read = 0, n; read < buffer.Length; read += n)
			{
				n = stream.Read(buffer, read, buffer.Length - read);
				if (n == 0)
				{
					return false;
				}
			}
			return true;
		}

		static object Value(BinaryReader reader)
		{
			byte tag = reader.ReadByte();
			switch (tag)
			{
				case 0: return null;
				case 1: return reader.ReadBoolean();
				case 2: return reader.ReadInt32();
				case 6: return reader.ReadString();
				case 7: return reader.ReadBytes(reader.ReadInt32());
				case 8:
					object[] items = new object[reader.ReadInt32()];
					for (int i = 0; i < items.Length; i++)
					{
						items[i] = Value(reader);
					}
					return items;
			}
			throw new InvalidDataException("tag " + tag);
		}

		static void Value(BinaryWriter writer, object value)
		{
			if (value == null)
			{
				writer.Write((byte)0);
			}
			else if (value is bool)
			{
				writer.Write((byte)1);
				writer.Write((bool)value);
			}
			else if (value is int)
			{
				writer.Write((byte)2);
				writer.Write((int)value);
			}
			else if (value is string)
			{
				writer.Write((byte)6);
				writer.Write((string)value);
			}
			else if (value is byte[])
			{
				writer.Write((byte)7);
				writer.Write(((byte[])value).Length);
				writer.Write((byte[])value);
			}
			else
			{
				object[] items = (object[])value;
				writer.Write((byte)8);
				writer.Write(items.Length);
				foreach (object item in items)
				{
					Value(writer, item);
				}
			}
		}
	}
}
