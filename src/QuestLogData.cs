/*
 * Holds the play time and defeat counts of one quest run as strings, with a reference to its
 * QuestData; SetData stores that reference without copying, so later changes to the QuestData show
 * through here.
 */
using UnityEngine;

//========================================
/*! @brief クエストログ関連のデータを保持するクラス */
//========================================
public class QuestLogData
{
    public QuestData questData;                 //!< クエストデータクラス
    public string QuestPlayTime;                //!< クエストプレイ時間
    public string defeatedTeamCount;            //!< やられたチーム数
    public string defeatedPlayerCount;          //!< やられたプレイヤー数
    public string defeatedCharacterCount;       //!< やられたキャラ数

	//コンストラクタ
	public QuestLogData()
    {
    }

    /// <summary>
    /// QuestDataクラスをセット
    /// </summary>
    /// <param name="_quest_data">questDataクラス</param>
    public void SetData(QuestData _quest_data)
    {
        this.questData = _quest_data;
    }
}
