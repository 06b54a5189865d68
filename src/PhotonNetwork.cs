/*
 * Enums for server connection kinds, log verbosity and view sync modes; each type's default value
 * is its first member.
 */
using System.Runtime.CompilerServices;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.SceneManagement;

public enum ServerConnection
{
	MasterServer,
	GameServer,
	NameServer
}

public enum PhotonLogLevel
{
	ErrorsOnly,
	Informational,
	Full
}

public enum ViewSynchronization
{
	Off,
	ReliableDeltaCompressed,
	Unreliable,
	UnreliableOnChange
}
