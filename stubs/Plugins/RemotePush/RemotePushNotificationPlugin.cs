// Stand-in for the maker's remote push notification (GCM / APNs) plug-in: registration succeeds with no device token.
using UnityEngine;

namespace SydaBex
{
	public class RemotePushNotificationPlugin : MonoBehaviour
	{
		public static string PROJECT_ID = string.Empty;

		/// Registers this device: answers OnRegistered with an empty token.
		public void Register() { OnRegistered(string.Empty); }

		public virtual void OnRegistered(string token) { }
	}
}
