/*
 * Walks a character through the waypoint list CharacterMovePositions while the shared
 * CharacterData says the action is move and the move type is vector. When a sphere cast between
 * consecutive waypoints hits an object on the Objects layer, it inserts avoidance detours.
 * FixedUpdate checks the status, action and move type, then runs CollisionSensor before Move, so a
 * contact found this step changes the status Move acts on. Move's Start takes index 0 as the first
 * target. Progress steers, and on arrival it uses up queued detour points before advancing the
 * list. Contact and AttackWait stand still, and End calls CharacterMovePositionEnd, which resets
 * to waiting and starts a coroutine that may chain a move toward a target. PhotonSetMove is the
 * RPC handler that turns a received point into a point move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// キャラクター移動座標クラス
/// </summary>
public class CharacterMovePositions : Photon.MonoBehaviour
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
    private int MoveType = CharacterData.Move_Vector;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
    {
        // Needs a CharacterManager on the same GameObject; without one the following line throws.
        characterManager = this.gameObject.GetComponent<CharacterManager>();
        characterData = characterManager.characterData;
    }

    /// <summary>
    /// キャラクター移動処理
    /// </summary>
    void FixedUpdate()
    {
        //キャラクターが待機状態なのであれば何もしない
        if (characterData.CharacterStatus == CharacterData.Status_Wait)
            return;
        //アクションタイプここでは移動が選択されているか
        if (ActionType != characterData.CharacterActionType)
            return;
        //キャラクターの行動が「移動」かどうか判断
        if (MoveType != characterData.CharacterMoveType)
            return;

        //衝突センサー
        CollisionSensor();

        //ここで移動をさせます
        Move();
    }

    /// <summary>
    /// 移動関連
    /// </summary>
    private void Move()
    {
        // Repeats FixedUpdate's move-type test, so a direct call does nothing while another move
        // type is active.
        if (MoveType != characterData.CharacterMoveType)
            return;
        switch (characterData.CharacterMoveStatus)
        {
            // With one waypoint or none, the move ends at once. Otherwise index 0, flattened to y
            // 0, is the first target.
            case CharacterData.Move_Status_Start: //移動開始
                // Called for its effect on the manager; the speed read while moving is
                // characterData.CurrentSpeed.
                CharacterUtils.GetCharacterMoveSpeed(characterManager);
                //残りの距離が少なければ終了工程へ進む
                if (1 >= characterData.CharacterMovePositions.Count)
                {
                    //終了工程へ移行する
                    characterData.CharacterMoveStatus = CharacterData.Move_Status_End;
                }
                else
                {
                    //回避ルート初期化
                    characterData.CharacterAvoidanceRoute = new List<Vector3>();

                    //攻撃アクション終了する
                    characterData.CharacterActionType = CharacterData.Action_Move;
                    //アニメーションを走らせる
                    characterData.CharacterNewAnimationStatus = CharacterData.Animation_MOVE;
                    //移動状態を進行中に
                    characterData.CharacterMoveStatus = CharacterData.Move_Status_Progress;
                    //移動ポイント保存
                    characterData.CharacterMovePointer = Utils.SetPositionYToZero(characterData.CharacterMovePositions[0]);
                    //次の移動先計算用にセット
                    CurrentMovePointer = characterData.CharacterMovePointer;
                    //すばやく変な片方に進まないように前もって回転させる
                    transform.rotation = Quaternion.Slerp(this.transform.rotation,
                            Quaternion.LookRotation(CurrentMovePointer - this.transform.position), 0.2f);
                    //ウォールコライダー追加
                    characterManager.characterOptions.SwitchCapsuleColliderOnOffSameTeam(true);
                    //ネットワーク同期
                    if (GameManager.playerStatus.ID == characterData.PlayerID)
                    {
                        // Sent only by the client whose player ID matches the character's.
                        photonView.RPC("PhotonSetMove", PhotonTargets.Others, characterData.CharacterMovePointer);
                    }

                }
                break;
            // Wall colliders and the contact target are refreshed every step, because Contact and
            // AttackWait turn the colliders off.
            case CharacterData.Move_Status_Progress: //移動中
                //ウォールコライダー追加
                characterManager.characterOptions.SwitchCapsuleColliderOnOffSameTeam(true);
                //コンタクトターゲット設定
                characterManager.characterOptions.go_contact_trigger.GetComponent<ContactTrigger>().SetContactTarget();

                //ポイントまで距離があれば
                if (Utils.CheckDistance(this.transform.position, CurrentMovePointer, 0.1f))
                {
                    //ポイントに向かって進みます
                    CurrentMovePointer.y = this.transform.position.y;
                    // The target's y was set to the character's height just before, keeping the
                    // turn level; each step closes a tenth of the angle.
                    this.transform.rotation = Quaternion.Slerp(this.transform.rotation,
                        Quaternion.LookRotation(CurrentMovePointer - this.transform.position), 0.1f);
                    // Example: CurrentSpeed 5 and deltaTime 0.02 give 5 × 0.02 × 0.1 = 0.01 units
                    // per step.
                    Vector3 velocity = (CurrentMovePointer - this.transform.position).normalized *
                                       (float) characterData.CurrentSpeed * Time.deltaTime * 0.1f;
                    velocity.y = 0;
                    characterManager.GetComponent<Rigidbody>().MovePosition(GetComponent<Rigidbody>().position + velocity);
                    // Returning here skips the RPC at the bottom, so steps that only move send
                    // nothing; only steps that pick a new target do.
                    return;
                }
                else
                {
                    // Queued detour points are used before the waypoint list advances.
                    if (0 < characterData.CharacterAvoidanceRoute.Count)
                    {
                        characterData.CharacterMovePointer = Utils.SetPositionYToZero(characterData.CharacterAvoidanceRoute[0]);
                        //次の移動先計算用にセット
                        CurrentMovePointer =
                            characterData.CharacterMovePointer;
                        transform.LookAt(CurrentMovePointer);
                        Utils.Shift(ref characterData.CharacterAvoidanceRoute);
                    }
                    else
                    {
                        //移動先に着いたら
                        //次の目的地リストに更新
                        Utils.Shift(ref characterData.CharacterMovePositions);
                        //次の目的地をチェック
                        if (0 >= characterData.CharacterMovePositions.Count)
                        {
                            //終了工程へ移行する
                            characterData.CharacterMoveStatus = CharacterData.Move_Status_End;
                            // No waypoints are left, so the move ends without sending an RPC.
                            return;
                        }
                        else
                        {
                            characterData.CharacterNewAnimationStatus = CharacterData.Animation_MOVE;

                            //回避地点取得用スフィアキャスト
                            Vector3 ray_direction = characterData.CharacterMovePositions[0] - CurrentMovePointer;
                            // The cast starts at the point just reached, not at the character, and
                            // is raised to y 1 with the direction's vertical part forced to 1.
                            ray_direction.y = 1;
                            Vector3 ray_pos = CurrentMovePointer;
                            ray_pos.y = 1;
                            //オブジェクトがぶつかるようにレイヤーマスク
                            int layer_mask = 1 << LayerMask.NameToLayer("Objects");
                            //スフィアキャスト判定情報
                            RaycastHit hit;
                            //現在移動位置と移動ポイントの距離取得
                            var distance = Vector3.Distance(characterData.CharacterMovePositions[0], CurrentMovePointer);
                            // Uses a 0.9 radius sweep as far as the next waypoint, on the Objects
                            // layer only. The hit object's name is parsed as an integer field-part
                            // ID. The route is empty on this branch, so any entries checked next
                            // came from this call.
                            if (Physics.SphereCast(ray_pos, 0.9f, ray_direction, out hit, distance, layer_mask))
                            {
                                //現在の位置から目的地がわかればその場所に進む
                                QuestData.QuestFieldPartsManager.SimpleGetNextMovePosition(
                                        int.Parse(hit.collider.gameObject.name), characterManager);
                            }


                            //回避ルートがあればその地点へ向かう
                            if (0 < characterData.CharacterAvoidanceRoute.Count)
                            {
                                // The first detour point becomes the target instead of the
                                // waypoint and is removed from the queue.
                                characterData.CharacterMovePointer = Utils.SetPositionYToZero(characterData.CharacterAvoidanceRoute[0]);
                                //次の移動先計算用にセット
                                CurrentMovePointer =
                                    characterData.CharacterMovePointer;
                                transform.LookAt(CurrentMovePointer);
                                Utils.Shift(ref characterData.CharacterAvoidanceRoute);
                            }
                            else
                            {
                                //次の移動先計算用にセット
                                if (characterData.CharacterMovePositions.Count > 0)
                                {
                                    characterData.CharacterMovePointer = Utils.SetPositionYToZero(characterData.CharacterMovePositions[0]);
                                }
                                // Without a detour, the next waypoint becomes the target, and the
                                // navigator line is redrawn from the remaining list.
                                CurrentMovePointer =
                                    characterData.CharacterMovePointer;
                                transform.LookAt(CurrentMovePointer);
                                characterManager.characterOptions.go_character_navigator.GetComponent<CharacterNavigator>().SetLine(characterData.CharacterMovePositions);
                            }
                        }
                    }
                }
                //ネットワーク同期
                if (GameManager.playerStatus.ID == characterData.PlayerID)
                {
                    // Reached only after a new target was chosen, since moving steps and the end
                    // of the list returned earlier.
                    photonView.RPC("PhotonSetMove", PhotonTargets.Others, characterData.CharacterMovePointer);
                }
                break;
            // Contact leaves the character standing with wall colliders off; CollisionSensor sets
            // Progress again when nothing is hit.
            case CharacterData.Move_Status_Contact: //コンタクト
                //ウォールコライダー削除
                characterManager.characterOptions.SwitchCapsuleColliderOnOffSameTeam(false);
                break;
            // CollisionSensor never reverts AttackWait, so this holds until other code changes the
            // status.
            case CharacterData.Move_Status_AttackWait: //攻撃待機
                //ウォールコライダー削除
                characterManager.characterOptions.SwitchCapsuleColliderOnOffSameTeam(false);
                //ダメージ状態ならダメージアニメーション
                if (!characterManager.CheckDamage())
                    characterManager.characterAnimation.ChangeAnimation((int)CharacterAnimation.Animation_WAIT);
                else
                    characterManager.characterAnimation.ChangeAnimation((int)CharacterAnimation.Animation_DAMAGE);
                break;
            case CharacterData.Move_Status_End: //終了
                // All end handling lives in CharacterMovePositionEnd so that other code can call
                // it too.
                CharacterMovePositionEnd();
                break;
        }
    }

    /// <summary>
    /// 移動終了
    /// </summary>
    /// <returns></returns>
    public void CharacterMovePositionEnd(bool set_contact_target_flag = true)
    {
        //ウォールコライダー削除
        characterManager.characterOptions.SwitchCapsuleColliderOnOffSameTeam(false);
        //状態を待機状態のリザルト工程へ
        characterData.CharacterMoveStatus = CharacterData.Move_Status_Wait;
        // Setting the move and action types to wait makes FixedUpdate skip this component from the
        // next step on.
        characterData.CharacterMoveType = CharacterData.Move_Wait;
        characterData.CharacterActionType = CharacterData.Action_Wait;
        // Clears the line the navigator drew during Progress.
        characterManager.characterOptions.go_character_navigator.GetComponent<CharacterNavigator>().ReSet();
        //ダメージ状態ならダメージアニメーション
        if (!characterManager.CheckDamage())
            characterManager.characterAnimation.ChangeAnimation((int)CharacterAnimation.Animation_WAIT);
        else
            characterManager.characterAnimation.ChangeAnimation((int)CharacterAnimation.Animation_DAMAGE);

        //コンタクトターゲット設定
        if (set_contact_target_flag)
            characterManager.characterOptions.go_contact_trigger.GetComponent<ContactTrigger>().SetContactTarget();

        // Passing false for set_contact_target_flag skips the contact-target refresh above; the
        // coroutine starts either way.
        StartCoroutine(CoroutineMoveEnd());
    }

    /// <summary>
    /// 移動終了
    /// </summary>
    /// <returns></returns>
    IEnumerator CoroutineMoveEnd()
    {
        // Polls once per frame until the action type is wait. Since it was just set to wait, the
        // loop ends at once unless something in between changed it.
        while (CharacterData.Action_Wait != characterData.CharacterActionType)
        {
            //一定秒数待機中
            yield return new WaitForEndOfFrame();
        }
        //ターゲットがあったら移動処理
        if (null != characterData.CharacterMoveTarget && characterData.CharacterMoveTarget.GetComponent<CharacterManager>().characterData.SubsistenceFlag)
        {
            // The chain happens only if the target object is still set and its CharacterData
            // reports SubsistenceFlag. The target's current position feeds a Move_Move move, which
            // this component does not handle.
            characterData.CharacterNewMovePointer = characterData.CharacterMoveTarget.transform.position;
            characterManager.SetMove(CharacterData.Move_Move);
            //コンタクトターゲット設定
            characterManager.characterOptions.go_contact_trigger.GetComponent<ContactTrigger>().SetContactTarget();
        }

    }

    /// <summary>
    /// ネットワーク同期
    /// </summary>
    /// <param name="_point"></param>
    [RPC]
    public void PhotonSetMove(Vector3 _point)
    {
        // Runs on receiving clients. Switching to Move_Point at Start status with the received
        // point hands motion to the point-move component there, not to this vector one.
        characterManager.SetCharacterActionType(CharacterData.Action_Move);
        characterData.CharacterMoveType = CharacterData.Move_Point;
        characterData.CharacterMoveStatus = CharacterData.Move_Status_Start;
        characterData.CharacterNewMovePointer = _point;
        // Changes the animation at once instead of going through CharacterNewAnimationStatus.
        characterManager.characterAnimation.ChangeAnimation(CharacterAnimation.Animation_MOVE);
    }

    /// <summary>
    /// 衝突オブジェクト取得用
    /// </summary>
    private int collision_sensor_result_status = CharacterData.Move_Hit_Status_Non;

    /// <summary>
    /// 現在の移動先
    /// </summary>
    private Vector3 CurrentMovePointer;

    /// <summary>
    /// 衝突オブジェクト取得用
    /// </summary>
    private void CollisionSensor()
    {
        if (characterData.CharacterStatus == CharacterData.Status_Wait)
            return;
        if (characterData.CharacterActionType != CharacterData.Action_Move)
            return;
        if (characterData.CharacterMoveType != CharacterData.Move_Vector)
            return;
        // Start is skipped because the first target is not chosen until Move's Start case runs.
        if (characterData.CharacterMoveStatus == CharacterData.Move_Status_Start)
            return;

        //キャラクターコライダーレイヤー
        int layer_mask = 1 << LayerMask.NameToLayer("Character");
        RaycastHit hit;
        // Needs a CapsuleCollider on this object. The cast starts at the capsule's center height
        // and points along the character's facing.
        CapsuleCollider capsule_collider = this.GetComponent<CapsuleCollider>();
        Vector3 ray_pos = transform.position;
        ray_pos.y = capsule_collider.center.y;
        Vector3 ray_direction = transform.forward;
        // The direction's vertical component is set to the capsule center height.
        ray_direction.y = ray_pos.y;
        //拠点コライダーチェック
        int layer_mask4 = 1 << LayerMask.NameToLayer("Base");
        // Reaches only 0.1 of the capsule radius, so 0.05 units for a radius of 0.5. Bases are
        // checked before characters.
        if (Physics.SphereCast(ray_pos, capsule_collider.radius, ray_direction, out hit, capsule_collider.radius * 0.1f, layer_mask4))
        {
            collision_sensor_result_status = CharacterData.Move_Hit_Status_Base;
            BaseManager contact_base = hit.collider.GetComponent<BaseManager>();
            // A base from another team leads to Contact and records its ID as the on-move lock-on
            // target. A same-team base falls through to the character check.
            if (null != contact_base && characterManager.characterData.TeamID != contact_base.baseData.TeamID)
            {
                //攻撃ステータスにして攻撃処理　オートターゲットを無視し直接攻撃する
                characterData.CharacterMoveStatus = CharacterData.Move_Status_Contact;
                characterData.CharacterOnMoveLockOnTargetID = contact_base.baseData.Id;
                characterManager.characterOptions.go_contact_trigger.GetComponent<ContactTrigger>().SetBaseContactTarget();
                return;
            }
        }

        if (Physics.SphereCast(ray_pos, capsule_collider.radius, ray_direction, out hit, capsule_collider.radius * 0.1f, layer_mask))
        {
            collision_sensor_result_status = CharacterData.Move_Hit_Status_Character;
            CharacterManager contact_character = hit.collider.GetComponent<CharacterManager>();
            if (null != contact_character)
            {
                // Only a character from another team causes Contact; same-team characters are
                // ignored.
                if (characterManager.characterData.TeamID != contact_character.characterData.TeamID)
                {
                    //攻撃ステータスにして攻撃処理　オートターゲットを無視し直接攻撃する
                    characterData.CharacterMoveStatus = CharacterData.Move_Status_Contact;
                    characterData.OnMoveContactCharacterID = contact_character.characterData.Id;
                    characterManager.characterOptions.go_contact_trigger.GetComponent<ContactTrigger>().SetContactTarget();
                    return;
                }
            }

        }

        // Nothing was engaged, so a leftover Contact goes back to Progress and movement resumes.
        if (characterData.CharacterMoveStatus == CharacterData.Move_Status_Contact)
        {
            characterData.CharacterMoveStatus = CharacterData.Move_Status_Progress;
        }
    }
}
