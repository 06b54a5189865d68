// Stands in for Photon Unity Networking (PUN classic): the ExitGames.Client.Photon types of Photon3Unity3D.dll that the game uses.
using System.Collections;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	/// <summary>Photon's Hashtable: a Dictionary whose indexer answers null for a missing key.</summary>
	public class Hashtable : Dictionary<object, object>
	{
		public Hashtable() { }
		public Hashtable(int capacity) : base(capacity) { }

		public new object this[object key]
		{
			get { object value; return TryGetValue(key, out value) ? value : null; }
			set { base[key] = value; }
		}

		public new IEnumerator<DictionaryEntry> GetEnumerator()
		{
			foreach (KeyValuePair<object, object> pair in (Dictionary<object, object>)this)
				yield return new DictionaryEntry(pair.Key, pair.Value);
		}
	}

	public enum ConnectionProtocol : byte
	{
		Udp = 0,
		Tcp = 1
	}
}
