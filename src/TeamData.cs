/*
 * Holds a single team ID string and nothing else.
 */
using UnityEngine;

//========================================
/*! @brief チーム情報を保持するクラス */
//========================================
public class TeamData
{
    public string teamID;   //!< チームID

    //コンストラクタ
    public TeamData(){}
}
