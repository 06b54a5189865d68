/*
 * Builds a quest's field and picks where characters walk next. Initialize creates FieldData, sets
 * up and publishes the parts manager, then prunes beacons taken by parts. GetNextMovePosition
 * returns the nearest unvisited remaining beacon and records it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class FieldManager : MonoBehaviour
{
    // get / set
    public string quest_id;
    public FieldData fieldData;
    public FieldPartsManager fieldPartsManager;

    /// <summary>
    /// Pins the root to the origin every frame, undoing any movement.
    /// </summary>
    void Update()
    {
        // reset root position
        transform.position = new Vector3(0f, 0f, 0f);
    }

    /// <summary>
    /// Beacon pruning reads both FieldData and the parts manager, so it runs last. Returns itself
    /// for chaining.
    /// </summary>
    public FieldManager Initialize(string _quest_id)
    {
        // get / set
        this.quest_id = _quest_id;

        // initialize
        InitializeField();
        InitializeFieldParts();
        InitializeFieldBeacon();

        return this;
    }

    public void InitializeField()
    {
        // field data
        fieldData = new FieldData();

        fieldData.InitializeFieldData(gameObject, this.quest_id);
    }

    public void InitializeFieldParts()
    {
        fieldPartsManager.InitializeFieldParts(this);

        QuestData.QuestFieldPartsManager = fieldPartsManager;
    }

    public void InitializeFieldBeacon()
    {
        // 障害物から生成される位置は除く
        foreach (var entry in this.fieldPartsManager.beaconPositionList){
            // Each Value is cast to List<Vector3>, and any other type throws. Remove drops only
            // the first equal entry.
            foreach (Vector3 position in (List<Vector3>)entry.Value) {
                if (this.fieldData.base_beacon_list.Contains(position)) {
                    this.fieldData.base_beacon_list.Remove(position);
                }
            }
        }

        // 動的にゲームオブジェクトが生成される位置は除く 
        List<Vector3> positionList = this.fieldPartsManager.fieldPartsList
                .Where(fp => this.fieldData.base_beacon_list.Contains(fp.box_position))
                .Select(fp => fp.box_position).ToList();
        // Matches are collected with ToList first, because removing from base_beacon_list during
        // the query would throw.
        foreach (Vector3 position in positionList) {
            this.fieldData.base_beacon_list.Remove(position);
        }
    }
    
    public Vector3 GetNextMovePosition(CharacterManager _character_manager)
    {
        CharacterData _character_data = _character_manager.characterData;

        // ------------------------------------------------------------

        // Get next move
        //   - (移動履歴リスト以外) (直近のもの)
        //   - (移動履歴リスト＋＋) (直近のもの)
        List<Vector3> _sorted_base_beacon_list = fieldData.base_beacon_list
            .Select(bp => new { bp })
            .Where(bp => false == _character_data.CharacterMoveHistoryList.Contains(bp.bp))
            .OrderBy(bp => Vector3.Distance(bp.bp, _character_manager.gameObject.transform.position))
            .Select(bp => bp.bp)
            .ToList();

        // Example: beacons (0,0,0), (3,0,0) and (5,0,0), character at (4,0,0), (3,0,0) visited:
        // (5,0,0) at distance 1 wins. If every beacon is visited, this throws
        // ArgumentOutOfRangeException.
        Vector3 next_move_position = _sorted_base_beacon_list[0];

        // ------------------------------------------------------------

        _character_data.SetCharacterMoveHistoryList(next_move_position);

        return next_move_position;
    }
}
