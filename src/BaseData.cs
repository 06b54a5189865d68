/*
 * Holds one spawn entry of a quest floor, filled from a row Hashtable with position, timing, drop
 * and effect values. Entries whose floor_type is 4 take their team, ids and HP from the quest's
 * matching player. All other entries are put on team 2, with HP taken from target_id.
 * BaseFirstPosition keeps the parsed start position.
 */
using UnityEngine;
using System.Linq;
using System;
using System.Collections;
using System.Collections.Generic;

public class BaseData
{
    public QuestManager questManager;
    public PlayerManager playerManager;
    public PlayerData   playerData;
    public int          PhotonID;
    public int          TeamType;
    public int          PlayerType;
    public string       Id;
    public string       QuestID;
    /// <summary>
    /// SetData overwrites TeamID in both branches, but PlayerID keeps "0" for entries whose
    /// floor_type is not 4.
    /// </summary>
    public string       TeamID = "0";
    public string       PlayerID = "0";
    public int          PlayerNo;
    public int          InvokeNo;
    public string       EntryTime;
    public string       EntryEnemyCount;
    public float        PositionX;
    public float        PositionY;
    public float        PositionZ;
    public Vector3      BaseFirstPosition = Vector3.zero;
    public float        Direction;
    public float        Scale;
    public int          Type;
    public string       DropSetID;
    public string       EffectType;
    public bool         ActiveFlag =        true;
    public bool         SubsistenceFlag =   true;
    public int          BaseHp;
    public int          CurrentHp;
    public bool         InvokeFlag;
    public bool         hp0flag;

    public void SetPhotonID(int _photon_id)
    {
        this.PhotonID = _photon_id;
    }

    /// <summary>
    /// Requires questManager.questData and every key read below. A missing key gives null from the
    /// Hashtable, and ToString then throws; the int and float parses throw on non-numeric text.
    /// </summary>
    public void SetData(QuestManager _quest_manager, Hashtable _data)
    {
        this.questManager =    _quest_manager;
        this.QuestID        =   questManager.questData.QuestID;
        this.PlayerNo       =   int.Parse(_data["target_id"].ToString());
        this.InvokeNo       =   int.Parse(_data["floor_order"].ToString());
        this.EntryTime      =   _data["entry_time"].ToString();
        this.EntryEnemyCount =  _data["entry_enemy_cnt"].ToString();
        this.PositionX      =   float.Parse(_data["pos_1"].ToString());
        this.PositionY      =   float.Parse(_data["pos_2"].ToString());
        this.PositionZ      =   float.Parse(_data["pos_3"].ToString());
        this.Direction      =   float.Parse(_data["direction"].ToString());
        this.Scale          =   float.Parse(_data["scale"].ToString());
        this.Type           =   int.Parse(_data["floor_type"].ToString());
        this.DropSetID      =   _data["drop_set_id"].ToString();
        this.EffectType     =   _data["boss_warning_type"].ToString();
        this.BaseFirstPosition = new Vector3(PositionX, PositionY, PositionZ);
        this.InvokeFlag     =   true;
        // floor_type is parsed again here and has the same value as Type. A value of 4 binds the
        // entry to a player, and any other value takes the team-2 branch.
        if (int.Parse(_data["floor_type"].ToString()) != 4) {
            this.TeamID =           2 + "";
            this.TeamType =         2;
            this.PlayerType =       2;
            // For these entries target_id is used both as PlayerNo and as starting and current HP,
            // so a target_id of 500 gives BaseHp = CurrentHp = 500.
            this.BaseHp =           int.Parse(_data["target_id"].ToString());
            this.CurrentHp =        int.Parse(_data["target_id"].ToString());
        }
        else {
            string _player_no =     _data["target_id"].ToString();
            // Matches target_id to each player's PlayerNo by string equality and takes the first
            // match from a copy of the list.
            this.playerManager = new List<PlayerManager>(questManager.playerManagerList).Where(pm => _player_no == pm.playerData.PlayerNo).FirstOrDefault();
            this.playerData =       playerManager.playerData;
            this.TeamID =           playerData.TeamID;
            this.TeamType =         int.Parse(playerData.TeamType);
            this.PlayerID =         playerData.PlayerID;
            this.PlayerType =       int.Parse(playerData.PlayerType);
            this.BaseHp =           playerManager.GetTotalHP();
            this.CurrentHp =        playerManager.GetTotalHP();
        }
    }
}
