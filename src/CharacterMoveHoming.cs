/*
 * Drives a character along a list of waypoints on each physics step, but only while the shared
 * CharacterData says the action is move and the move type is homing. All state is read from and
 * written to the CharacterData owned by the sibling CharacterManager, which Start fetches, so
 * Start must run before the first FixedUpdate. Move is a small state machine on
 * CharacterMoveStatus. Start picks the first waypoint and goes to Progress. Progress steers the
 * Rigidbody toward the waypoint and advances the list when it arrives. End puts the character back
 * to waiting and, if a move target object is set, asks the manager for a new move toward it.
 * Waypoints are sent to other clients only by the client whose player ID matches the character's,
 * and the RPC handler puts those clients into a point move.
 */
using UnityEngine;

/// <summary>
/// キャラクター移動ホーミングクラス
/// </summary>
public class CharacterMoveHoming : Photon.MonoBehaviour
{
    /// <summary>
    /// キャラクター管理
    /// </summary>
    private CharacterManager characterManager;

    /// <summary>
    /// キャラクターデータ
    /// </summary>
    private CharacterData characterData;

    /// <summary>
    /// 行動タイプ
    /// </summary>
    private int ActionType = CharacterData.Action_Move;

    /// <summary>
    /// 移動タイプ
    /// </summary>
    private int MoveType = CharacterData.Move_Move_Homing;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
    {
        // GetComponent returns null when no CharacterManager is on this GameObject, and the next
        // line then throws.
        characterManager = this.gameObject.GetComponent<CharacterManager>();
        characterData = characterManager.characterData;
    }

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
    {

    }

    /// <summary>
    /// 固定タイマー
    /// </summary>
    void FixedUpdate()
    {
        // Several move components can share one character; these three guards let only the one
        // whose MoveType matches the shared CharacterMoveType act.
        if (characterData.CharacterStatus == CharacterData.Status_Wait)
            return;
        if (ActionType != characterData.CharacterActionType)
            return;
        if (MoveType != characterData.CharacterMoveType)
            return;
        Move();
    }

    /// <summary>
    /// 移動
    /// </summary>
    private void Move()
    {
        // Repeats FixedUpdate's move-type test, so a direct call does nothing while another move
        // type is active.
        if (MoveType != characterData.CharacterMoveType)
            return;
        // Move_Status_Wait has no case here, so a finished move sits idle until something else
        // changes the status.
        switch (characterData.CharacterMoveStatus)
        {
            // Start needs CharacterMovePositions to hold at least two entries. Index 0 stands for
            // the character's own spot, which Progress keeps overwriting, and index 1 is the
            // waypoint being walked to.
            case CharacterData.Move_Status_Start: //移動開始
                // The return value is not kept, so this is called only for its effect on the
                // manager; the speed used while moving is characterData.CurrentSpeed.
                CharacterUtils.GetCharacterMoveSpeed(characterManager);
                //攻撃アクション終了する
                characterData.CharacterActionType = CharacterData.Action_Move;
                //アニメーションを走らせる
                characterData.CharacterNewAnimationStatus = CharacterData.Animation_MOVE;
                //移動状態を進行中に
                characterData.CharacterMoveStatus = CharacterData.Move_Status_Progress;
                //移動ポイント保存
                characterData.CharacterMovePointer = Utils.SetPositionYToZero(characterData.CharacterMovePositions[1]);
                //ネットワーク同期
                if (GameManager.playerStatus.ID == characterData.PlayerID)
                {
                    // Start announces the first waypoint through PhotonSetMove, and later
                    // waypoints go through PhotonSetMoveHoming.
                    photonView.RPC("PhotonSetMove", PhotonTargets.Others, characterData.CharacterMovePointer);
                }
                break;
            case CharacterData.Move_Status_Progress: //移動中
                //アニメーションを走らせる
                characterData.CharacterNewAnimationStatus = CharacterData.Animation_MOVE;
                //ポイントまで距離があれば
                if (Utils.CheckDistance(this.transform.position, characterData.CharacterMovePointer, 0.1f))
                {
                    //先頭の移動ポイントを現在位置に更新
                    characterData.CharacterMovePositions[0] = this.transform.position;
                    //ライン更新
                    characterManager.characterOptions.go_character_navigator.GetComponent<CharacterNavigator>()
                        .SetLine(characterData.CharacterMovePositions);
                    //ポイントに向かって進みます
                    characterData.CharacterMovePointer.y = this.transform.position.y;
                    // The waypoint's y was just set to the character's own height, so LookRotation
                    // stays level. A Slerp factor of 0.1 turns a tenth of the remaining angle each
                    // step.
                    this.transform.rotation = Quaternion.Slerp(this.transform.rotation,
                        Quaternion.LookRotation(characterData.CharacterMovePointer - this.transform.position), 0.1f);
                    // Example: CurrentSpeed 5 and deltaTime 0.02 give 0.1 units here, and the 0.1
                    // factor below cuts the step to 0.01 units.
                    Vector3 velocity = (characterData.CharacterMovePointer - this.transform.position).normalized *
                                       (float) characterData.CurrentSpeed * Time.deltaTime;
                    // Zeroing y keeps motion on the ground plane even if the pointer and body
                    // heights differ.
                    velocity.y = 0;
                    // Both Rigidbody lookups land on this GameObject, since the manager was
                    // fetched from it.
                    characterManager.GetComponent<Rigidbody>().MovePosition(GetComponent<Rigidbody>().position + velocity * 0.1f);
                }
                else
                {
                    // With two or fewer entries, the waypoint just reached at index 1 is the last
                    // one, so the move ends. Otherwise the list is advanced and index 1 is read
                    // again as the next waypoint.
                    if (2 >= characterData.CharacterMovePositions.Count)
                    {
                        //終了工程へ移行する
                        characterData.CharacterMoveStatus = CharacterData.Move_Status_End;
                    }
                    else
                    {
                        Utils.Shift(ref characterData.CharacterMovePositions);
                        //移動ポイント保存
                        characterData.CharacterMovePointer = Utils.SetPositionYToZero(characterData.CharacterMovePositions[1]);
                        //ネットワーク同期
                        if (GameManager.playerStatus.ID == characterData.PlayerID)
                        {
                            photonView.RPC("PhotonSetMoveHoming", PhotonTargets.Others, characterData.CharacterMovePointer);
                        }
                    }
                }
                break;
            case CharacterData.Move_Status_End: //終了
                //状態を待機状態のリザルト工程へ
                characterData.CharacterMoveStatus = CharacterData.Move_Status_Wait;
                // Setting the move and action types to wait makes FixedUpdate's guards skip Move
                // from the next step on.
                characterData.CharacterMoveType = CharacterData.Move_Wait;
                characterData.CharacterActionType = CharacterData.Action_Wait;
                //キャラクターアニメーション待機中
                characterData.CharacterNewAnimationStatus = CharacterData.Animation_WAIT;
                // Resets the navigator whose line was redrawn on every Progress step.
                characterManager.characterOptions.go_character_navigator.GetComponent<CharacterNavigator>().ReSet();
                //ターゲットがあれば再度移動に設定する
                if (null != characterData.CharacterMoveTarget)
                {
                    // The target's current position is copied before SetMove, so the new Move_Move
                    // move heads to where the target is now; this component then stops acting
                    // because the move type no longer matches.
                    characterData.CharacterNewMovePointer = characterData.CharacterMoveTarget.transform.position;
                    characterManager.SetMove(CharacterData.Move_Move);
                }
                break;
        }
    }

    /// <summary>
    /// ネットワーク同期
    /// </summary>
    /// <param name="_point"></param>
    [RPC]
    public void PhotonSetMoveHoming(Vector3 _point)
    {
        // Runs on receiving clients. It switches them to Move_Point at Start status with the
        // received point, so the point-move component rather than this one carries the motion out
        // there.
        characterManager.SetCharacterActionType(CharacterData.Action_Move);
        characterData.CharacterMoveType = CharacterData.Move_Point;
        characterData.CharacterMoveStatus = CharacterData.Move_Status_Start;
        characterData.CharacterNewMovePointer = _point;
        // Changes the animation at once instead of going through CharacterNewAnimationStatus.
        characterManager.characterAnimation.ChangeAnimation(CharacterAnimation.Animation_MOVE);
    }
}
