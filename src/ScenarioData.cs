/*
 * Holds one scenario line read from a Hashtable, keeping the source table and its parsed list ID,
 * order, speaker name and text; each enum ties its single value to a SCENARIO_* enum.
 */
using System.Collections;

//========================================
/*! @brief シナリオ情報を保持するクラス */
//========================================
public class ScenarioData
{
    public enum TYPE { QUEST = (int)SCENARIO_TYPE.QUEST }                            //!< シナリオ種別
    public enum PLAY_FUNCTION_ID { QUEST = (int)SCENARIO_FUNCTION_ID_TYPE.QUEST }    //!< 再生する機能
    public enum ORDER { START = (int)SCENARIO_ORDER.START }                          //!< シナリオ順番（scenario_order）
    public Hashtable src_data;      //!< シナリオ元データ
    public string scenarioListId;   //!< シナリオキー
    public int scenarioOrder;       //!< シナリオ順番
    public string name;             //!< シナリオのキャラ名
    public string content;          //!< シナリオのセリフ

    /// <summary>
    /// Hashtableの値をセット
    /// </summary>
    /// <param name="_src_data">セットするデータ</param>
    public void SetData(Hashtable _src_data)
    {
        this.src_data = _src_data;
        // All four keys are required: a missing one returns null and ToString throws.
        // scenario_order must be integer text, e.g. "2" gives 2.
        this.scenarioListId = this.src_data["scenario_list_id"].ToString();
        this.scenarioOrder = int.Parse(this.src_data["scenario_order"].ToString());
        this.name = this.src_data["name"].ToString();
        this.content = this.src_data["content"].ToString();
    }
}
