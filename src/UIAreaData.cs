/*
 * Holds one area's name, description, and cleared and total counts as strings read from a
 * Hashtable, and marks the area cleared when the mission counts match.
 */
using System.Collections;

//========================================
/*! @brief エリア詳細データ格納クラス */
//========================================
public class UIAreaData : UIData
{
    public string areaId;               //!< エリアID
    public string areaName;             //!< エリア名
    public string areaDescription;      //!< エリア説明

    public string mainSuccess;          //!< エリアメインストーリー達成数
    public string mainTotal;            //!< エリアメインストーリー総数
    public string subSuccess;           //!< エリアサブストーリー達成数
    public string subTotal;             //!< エリアサブストーリー総数
    public string missionSucess;        //!< エリアミッション達成数
    public string missionTotal;         //!< エリアミッション総数

    public bool isClear;                //!< エリアクリアフラグ

    //========================================
    // クラスメソッド
    //========================================
    /// <summary>
    /// 引数のHashtableから値を取得し格納
    /// </summary>
    /// <param name="infomation">エリアデータを格納したハッシュテーブル</param>
    public void SetData(Hashtable infomation)
    {
        // Every key is required: a missing one yields null from the Hashtable and ToString throws
        // NullReferenceException, leaving the fields before it already set.
        this.areaId                 = infomation["area_id"].ToString();
        this.areaName               = infomation["name"].ToString();
        this.areaDescription        = infomation["description"].ToString();
        this.mainSuccess            = infomation["main_clear"].ToString();
        this.mainTotal              = infomation["main_total"].ToString();
        this.subSuccess             = infomation["sub_clear"].ToString();
        this.subTotal               = infomation["sub_total"].ToString();
        this.missionSucess          = infomation["main_mission_clear"].ToString();
        this.missionTotal           = infomation["main_mission_total"].ToString();

        // The counts are compared as text, so "5" and "5" set isClear to true while "5" and "05"
        // do not. When they differ, isClear is not assigned and keeps its earlier value, false on
        // a new instance.
        if (this.missionSucess == this.missionTotal)
        {
            this.isClear = (this.missionSucess == this.missionTotal) ? true : false;
        }
    }
}
