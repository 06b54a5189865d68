/*
 * Holds static, process-wide player data: a list of friend IDs without duplicates and a map from
 * player ID to name. AddPlayerName keeps the first name given for an ID, and GetPlayerName returns
 * an empty string for unknown IDs.
 */
using System.Collections.Generic;
using System.Collections;

public static class FriendUtils {
	public static List<string> friendList = new List<string>();
	public static Hashtable userNameList = new Hashtable();
	
	public static void AddFriend(string playerId) {
		if (!friendList.Contains(playerId)) {
			friendList.Add(playerId);
		}
	}
	
	public static void RemoveFriend(string playerId) {
		if (friendList.Contains(playerId)) {
			friendList.Remove(playerId);
		}
	}
	
	public static bool isFriend(string playerId) {
		if (friendList.Contains(playerId)) {
			return true;
		} else {
			return false;
		}
	}

	public static void AddPlayerName(string playerId, string playerName) {
		// A linear key scan turns an existing ID into a no-op, so Hashtable.Add never receives a
		// duplicate key.
		foreach(string key in userNameList.Keys) {
			if (key == playerId) {
				return;
			}
		}
		userNameList.Add(playerId, playerName);
	}
	
	public static string GetPlayerName(string playerId) {
		foreach(string key in userNameList.Keys) {
			if (key == playerId) {
				return userNameList[key].ToString();
			}
		}
		return string.Empty;
	}
}
