/*
 * Holds one player's team and identity fields read from an API Hashtable, plus a tension value,
 * part of which can be locked.
 */
using UnityEngine;
using System.Collections;

public class PlayerData {
	public static class PLAYER_TYPE { public const int AI = 2; }	// player_type の値[1:プレイヤー/2:CPU(ec)]
	public const int PLAYER_TYPE_PC = PLAYER_TYPE.AI;
	public string TeamID;
	public string TeamType;
	public string PlayerID;
	public string PlayerType;
	public string PlayerNo;
	public bool ActiveFlag;
	public int Tension;
	
	public int lockedTension;

	public int availableTension {
		get {
			// Gives the unlocked tension; e.g. Tension 10 with lockedTension 3 gives 7. The result
			// is negative whenever lockedTension exceeds Tension.
			return this.Tension - lockedTension;
		}
	}


	//Api呼出結果を取って行動対象キャラデータを作成
	public void SetPlayerData(Hashtable _player_data)

	{
		this.TeamID = _player_data["team_id"].ToString();
		this.TeamType= _player_data["team_type"].ToString();
		this.PlayerID = _player_data["player_id"].ToString();
		this.PlayerType = _player_data["player_type"].ToString();
		this.PlayerNo = _player_data["player_no"].ToString();
		
		ActiveFlag = false;
	}
}
