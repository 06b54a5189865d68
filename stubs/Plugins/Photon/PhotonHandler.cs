// Stands in for Photon Unity Networking (PUN classic): PhotonHandler, the hidden object that takes in what the relay sent and sends PUN's
// callbacks to the game's objects.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends each callback (OnJoinedRoom, ...) in the frame after the call or the relay's message that caused it, as a message
/// to every GameObject that holds an active MonoBehaviour, as PUN does when the server's answer arrives; then takes in on
/// the main thread what has come from the relay since the last frame (PhotonNetwork.Dispatch).
/// </summary>
internal class PhotonHandler : MonoBehaviour
{
	private class Message
	{
		public int frame;
		public string methodName;
		public object argument;
	}

	private static PhotonHandler instance;
	private static readonly List<Message> queue = new List<Message>();

	internal static void Send(string methodName, object argument = null)
	{
		if (instance == null)
		{
			queue.Clear();	// the world that the waiting callbacks were for is gone
			GameObject go = new GameObject("PhotonMono");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<PhotonHandler>();
		}
		queue.Add(new Message { frame = Time.frameCount, methodName = methodName, argument = argument });
	}

	private void Update()
	{
		List<Message> due = queue.FindAll(m => m.frame < Time.frameCount);
		queue.RemoveAll(due.Contains);
		foreach (Message message in due)
		{
			HashSet<GameObject> receivers = new HashSet<GameObject>();
			foreach (MonoBehaviour component in FindObjectsOfType<MonoBehaviour>())
				receivers.Add(component.gameObject);
			foreach (GameObject go in receivers)
			{
				if (go == null) continue;
				if (message.argument == null) go.SendMessage(message.methodName, SendMessageOptions.DontRequireReceiver);
				else go.SendMessage(message.methodName, message.argument, SendMessageOptions.DontRequireReceiver);
			}
		}
		PhotonNetwork.Dispatch();
	}
}
