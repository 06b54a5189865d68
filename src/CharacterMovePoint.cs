/*
 * Moves a character toward one destination point on each physics step while the shared
 * CharacterData says the action is move and the move type is point. It detours through avoidance
 * waypoints when a sphere cast toward the destination hits an object on the Objects layer.
 * FixedUpdate checks the status, the active, invoke and subsistence flags and an optional delay
 * timer. It then runs CollisionSensor before Move, so a contact found in this step already changes
 * the status that Move's switch acts on. Move is a state machine on CharacterMoveStatus. Start
 * fixes the destination, Progress walks leg by leg, Contact and AttackWait stand still with the
 * same-team wall colliders off, and End resets to waiting and starts a coroutine that may chain a
 * move toward a target. CharacterMovePointer holds the final destination and CurrentMovePointer
 * holds the leg being walked; the move ends when the two are equal on arrival.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using System.Collections;

/// <summary>
/// キャラクター移動座標クラス
/// </summary>
public class CharacterMovePoint : Photon.MonoBehaviour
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
    private int MoveType = CharacterData.Move_Point;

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
        //キャラクター状態
        if (!CheckCharacterStatus())
            return;
        //一定タイミング
        if (!CheckMoveWait())
            return;

        //衝突センサー
        CollisionSensor();

        //ここで移動をさせます
        Move();
    }

    /// <summary>
    /// 活動状態
    /// </summary>
    /// <returns></returns>
    private bool CheckCharacterStatus()
    {
        //キャラが非活性状態なら何もしない
        if (!characterData.ActiveFlag || !characterData.InvokeFlag || !characterData.SubsistenceFlag)
            return false;

        // Reached only when ActiveFlag, InvokeFlag and SubsistenceFlag are all true; any one false
        // stops movement for this step.
        return true;
    }

    /// <summary>
    /// 一定タイミング
    /// </summary>
    /// <param name="_move_wait_time"></param>
    private void SetMoveWait(float _move_wait_time)
    {
        //最初の待ち時間
        move_wait_time = _move_wait_time;

        //秒数カウントリセット
        if (sw_move_wait.IsRunning)
        {
            // Stop plus Reset zeroes the elapsed time, so a new wait is measured from this call. A
            // stopwatch that is not running is simply started.
            sw_move_wait.Stop();
            sw_move_wait.Reset();
        }

        //ストップウォッチスタート
        sw_move_wait.Start();

    }

    /// <summary>
    /// 一定タイミング実行
    /// </summary>
    private bool CheckMoveWait()
    {
        // A wait of 0 is the default and means no delay, so the move runs every step.
        if (0 == move_wait_time)
        {
            return true;
        }

        // Each call subtracts the stopwatch's total elapsed time since it started. Example: a wait
        // of 1.0 checked at 0.3 s leaves 0.7, at 0.6 s leaves 0.1, and at 0.9 s drops below zero
        // and passes.
        move_wait_time -= (float)sw_move_wait.Elapsed.TotalSeconds;
        if (0 >= move_wait_time)
        {
            // Clamping to 0 and resetting the stopwatch sends later calls down the zero fast path
            // above.
            move_wait_time = 0;
            sw_move_wait.Stop();
            sw_move_wait.Reset();
            return true;
        }

        return false;
    }

    /// <summary>
    /// ストップウォッチ
    /// </summary>
    private Stopwatch sw_move_wait = new Stopwatch();

    /// <summary>
    /// 一定タイミング
    /// </summary>
    private float move_wait_time = 0;

    /// <summary>
    /// 移動スピード計算用係数(Defaultを基準とした移動スピードの割合を保持します)
    /// </summary>
    private float speed_coefficient = 1.0f;

    /// <summary>
    /// 前回位置
    /// </summary>
    private Vector3 prePosition;

    /// <summary>
    /// 移動関連
    /// </summary>
    private void Move()
    {
        if (MoveType != characterData.CharacterMoveType)
            return;
        switch (characterData.CharacterMoveStatus)
        {
            // A waiting move does nothing; End below is what sets this status.
            case CharacterData.Move_Status_Wait:
                return;
            case CharacterData.Move_Status_Start: //移動開始
            {
                // Called for its effect on the manager; the speed read while moving is
                // characterData.CurrentSpeed.
                CharacterUtils.GetCharacterMoveSpeed(characterManager);

                //ナビゲーターストップ
                this.characterManager.characterOptions.go_character_navigator.GetComponent<CharacterNavigator>().Stop();

                //攻撃アクション終了する
                characterData.CharacterActionType = CharacterData.Action_Move;
                //アニメーションを走らせる
                characterData.CharacterNewAnimationStatus = CharacterData.Animation_MOVE;
                //移動状態を進行中に
                characterData.CharacterMoveStatus = CharacterData.Move_Status_Progress;
                //移動先　Y座標を無視
                characterData.CharacterMovePointer = Utils.SetPositionYToZero(characterData.CharacterNewMovePointer);
                //回避ルート初期化
                characterData.CharacterAvoidanceRoute = new List<Vector3>();

                //ウォールコライダー追加
                characterManager.characterOptions.SwitchCapsuleColliderOnOffSameTeam(true);

                //回避地点取得用スフィアキャスト
                Vector3 ray_direction = characterData.CharacterMovePointer - transform.position;
                // The cast starts one unit above the character, and the direction's vertical part
                // is forced to 1 rather than the real height difference.
                ray_direction.y = 1;
                Vector3 ray_pos = transform.position;
                ray_pos.y = 1;
                //オブジェクトがぶつかるようにレイヤーマスク
                int layer_mask = 1 << LayerMask.NameToLayer("Objects");
                //スフィアキャスト判定情報
                RaycastHit hit;
                //現在移動位置と移動ポイントの距離取得
                var distance = Vector3.Distance(characterData.CharacterMovePointer, transform.position);
                // A sphere of radius 0.9 is swept no farther than the straight distance to the
                // destination and hits only the Objects layer. The hit object's name is parsed as
                // an integer, so a non-numeric name throws FormatException. The avoidance route
                // was emptied just above, so any entries checked next came from this call.
                if (Physics.SphereCast(ray_pos, 0.9f, ray_direction, out hit, distance, layer_mask))
                {
                    //現在の位置から目的地がわかればその場所に進む
                    QuestData.QuestFieldPartsManager.SimpleGetNextMovePoints(
                            int.Parse(hit.collider.gameObject.name), characterManager);

                }

                // If a detour was planned, its first point, flattened to y 0, becomes the first
                // leg and is removed from the route. Otherwise the character heads straight for
                // the destination.
                if (0 < characterData.CharacterAvoidanceRoute.Count)
                {
                    CurrentMovePointer = Utils.SetPositionYToZero(characterData.CharacterAvoidanceRoute[0]);
                    Utils.Shift(ref characterData.CharacterAvoidanceRoute);
                }
                else
                {
                    CurrentMovePointer = characterData.CharacterMovePointer;
                }
                // LookAt snaps the facing at the start; later steps only ease it with Slerp.
                transform.LookAt(CurrentMovePointer);

                //ネットワーク同期
                if (GameManager.playerStatus.ID == characterData.PlayerID || characterData.PlayerType == PlayerData.PLAYER_TYPE_PC)
                {
                    // Sent when this client owns the character or when the character is of PC
                    // player type. Other clients receive the current leg, not the final
                    // destination.
                    photonView.RPC("PhotonSetMove", PhotonTargets.Others, CurrentMovePointer);
                }
                break;
            }
            // Wall colliders and the contact target are refreshed on every Progress step, because
            // Contact and AttackWait turn the colliders off.
            case CharacterData.Move_Status_Progress: //移動中
                //ウォールコライダー追加
                characterManager.characterOptions.SwitchCapsuleColliderOnOffSameTeam(true);
                //コンタクトターゲット設定
                characterManager.characterOptions.go_contact_trigger.GetComponent<ContactTrigger>().SetContactTarget();

                //アニメーションを走らせる
                characterData.CharacterNewAnimationStatus = CharacterData.Animation_MOVE;
                //ポイントまで距離があれば
                if (Utils.CheckDistance(this.transform.position, CurrentMovePointer, 0.1f))
                {
                    //ポイントに向かって進みます
                    CurrentMovePointer.y = this.transform.position.y;
                    // The leg's y was set to the character's height just before, keeping the turn
                    // level; each step closes a tenth of the angle.
                    this.transform.rotation = Quaternion.Slerp(this.transform.rotation,
                        Quaternion.LookRotation(CurrentMovePointer - this.transform.position), 0.1f);

                    // Example: CurrentSpeed 5 and deltaTime 0.02 give 5 × 0.02 × 0.1 = 0.01 units
                    // per step.
                    Vector3 velocity = (CurrentMovePointer - this.transform.position).normalized *
                                       (float)characterData.CurrentSpeed * Time.deltaTime * 0.1f;
                    velocity.y = 0;
                    characterManager.GetComponent<Rigidbody>().MovePosition(GetComponent<Rigidbody>().position + velocity);
                }
                else
                {
                    //移動先に到着したかどうか判定する
                    if (characterData.CharacterMovePointer == CurrentMovePointer)
                    {
                        //終了工程へ移行する
                        characterData.CharacterMoveStatus = CharacterData.Move_Status_End;
                    }
                    else
                    {
                        // Detour points still queued are taken in order without a new cast.
                        if (0 < characterData.CharacterAvoidanceRoute.Count)
                        {
                            CurrentMovePointer = Utils.SetPositionYToZero(characterData.CharacterAvoidanceRoute[0]);
                            transform.LookAt(CurrentMovePointer);
                            Utils.Shift(ref characterData.CharacterAvoidanceRoute);
                        }
                        else
                        {
                            //回避地点取得用スフィアキャスト
                            Vector3 ray_direction = characterData.CharacterMovePointer - transform.position;
                            // With the detour used up, a new cast runs from the current position
                            // toward the final destination and may plan another detour.
                            ray_direction.y = 1;
                            Vector3 ray_pos = transform.position;
                            ray_pos.y = 1;
                            //オブジェクトがぶつかるようにレイヤーマスク
                            int layer_mask = 1 << LayerMask.NameToLayer("Objects");
                            //スフィアキャスト判定情報
                            RaycastHit hit;
                            //現在移動位置と移動ポイントの距離取得
                            var distance = Vector3.Distance(characterData.CharacterMovePointer, transform.position);
                            // Same 0.9 radius cast as in Start. This time the route is not cleared
                            // first, but it is already empty on this branch.
                            if (Physics.SphereCast(ray_pos, 0.9f, ray_direction, out hit, distance, layer_mask))
                            {
                                //現在の位置から目的地がわかればその場所に進む
                                QuestData.QuestFieldPartsManager.SimpleGetNextMovePoints(
                                        int.Parse(hit.collider.gameObject.name), characterManager);
                            }

                            //回避ルートがあればその地点へ向かう
                            if (0 < characterData.CharacterAvoidanceRoute.Count)
                            {
                                CurrentMovePointer = Utils.SetPositionYToZero(characterData.CharacterAvoidanceRoute[0]);
                                Utils.Shift(ref characterData.CharacterAvoidanceRoute);
                                transform.LookAt(CurrentMovePointer);
                            }
                            else
                            {
                                // With no obstacle, the final destination becomes the leg, so the
                                // next arrival matches the equality check and ends the move.
                                CurrentMovePointer = characterData.CharacterMovePointer;
                            }

                            //ネットワーク同期
                            if (GameManager.playerStatus.ID == characterData.PlayerID || characterData.PlayerType == PlayerData.PLAYER_TYPE_PC)
                            {
                                // Only legs chosen after a fresh cast are sent; detour points
                                // taken from the queue above are not sent.
                                photonView.RPC("PhotonSetMove", PhotonTargets.Others, CurrentMovePointer);
                            }
                        }
                    }
                }
                break;
            // Contact means CollisionSensor found something to engage; CollisionSensor returns the
            // status to Progress on a step where nothing is hit.
            case CharacterData.Move_Status_Contact: //コンタクト
                //ウォールコライダー削除
                characterManager.characterOptions.SwitchCapsuleColliderOnOffSameTeam(false);
                break;
            // CollisionSensor only reverts Contact, so AttackWait stays until other code changes
            // the status. Meanwhile the wait or damage animation plays.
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
                //ウォールコライダー削除
                characterManager.characterOptions.SwitchCapsuleColliderOnOffSameTeam(false);
                //状態を待機状態のリザルト工程へ
                characterData.CharacterMoveStatus = CharacterData.Move_Status_Wait;
                // Setting the move and action types to wait makes FixedUpdate skip this component
                // from the next step on.
                characterData.CharacterMoveType = CharacterData.Move_Wait;
                characterData.CharacterActionType = CharacterData.Action_Wait;
                characterData.CharacterNewAnimationStatus = CharacterData.Animation_WAIT;
                //移動先変数初期化
                characterData.CharacterMovePointer = Vector3.zero;
                // Clearing both pointers keeps a stale destination from matching the arrival check
                // of a later move.
                CurrentMovePointer = Vector3.zero;
                //移動先移動用カウント
                samePositionCount = 0;
                // For CONTROL_PC the manager's action-end handler takes over. Other control types
                // set the wait or damage animation and refresh the contact target here.
                if (characterData.CharacterControlType == CharacterData.CONTROL_PC)
                {
                    characterManager.OnCharacterActionEnd(ActionType);
                }
                else
                {
                    //ダメージ状態ならダメージアニメーション
                    if (!characterManager.CheckDamage())
                        characterManager.characterAnimation.ChangeAnimation(CharacterAnimation.Animation_WAIT);
                    else
                        characterManager.characterAnimation.ChangeAnimation(CharacterAnimation.Animation_DAMAGE);

                    //コンタクトターゲット設定
                    characterManager.characterOptions.go_contact_trigger.GetComponent<ContactTrigger>().SetContactTarget();
                }
                // The coroutine runs after this state reset. Its first check runs inside
                // StartCoroutine, while the action is already wait.
                StartCoroutine(CoroutineMoveEnd());
                break;
        }
    }

    /// <summary>
    /// 移動終了
    /// </summary>
    /// <returns></returns>
    IEnumerator CoroutineMoveEnd()
    {
        // Polls once per frame until the action type is wait. It ends at once here unless
        // something in between changed the action.
        while (CharacterData.Action_Wait != characterData.CharacterActionType)
        {
            //一定秒数待機中
            yield return new WaitForEndOfFrame();
        }
        //ターゲットがあったら移動処理
        if (null != characterData.CharacterMoveTarget && characterData.CharacterMoveTarget.GetComponent<CharacterManager>().characterData.SubsistenceFlag)
        {
            // The chain happens only when the target object is still set and its CharacterData
            // reports SubsistenceFlag; the target's current position becomes the new destination.
            characterData.CharacterNewMovePointer = characterData.CharacterMoveTarget.transform.position;
            // Move_Move is a different move type, so this component stops acting once the manager
            // starts that move.
            characterManager.SetMove(CharacterData.Move_Move);
            //コンタクトターゲット設定
            characterManager.characterOptions.go_contact_trigger.GetComponent<ContactTrigger>().SetContactTarget();
        }

    }


    /// <summary>
    /// 移動終了状態にする
    /// </summary>
    public void SetEndMove()
    {
        // Lets other code end the move; the next Move call runs the End case and does all the
        // cleanup there.
        characterData.CharacterMoveStatus = CharacterData.Move_Status_End;
    }

    /// <summary>
    /// 移動先行列位置
    /// </summary>
    private int samePositionCount = 0;

    /// <summary>
    /// タイマーデータクラス
    /// </summary>
    public class CharacterMovePointTimerData
    {
        /// <summary>
        /// ID
        /// </summary>
        public int Id;
        /// <summary>
        /// データ設定
        /// </summary>
        /// <param name="_id">ID</param>
        public void SetData(int _id)
        {
            this.Id = _id;
        }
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
        // Start is skipped because CurrentMovePointer is not chosen for the new move until Move's
        // Start case runs.
        if (characterData.CharacterStatus == CharacterData.Status_Wait)
            return;
        if (characterData.CharacterActionType != CharacterData.Action_Move)
            return;
        if (characterData.CharacterMoveType != CharacterData.Move_Point)
            return;
        if (characterData.CharacterMoveStatus == CharacterData.Move_Status_Start)
            return;

        //エネミーかフレンドのみに有効
        if (characterManager.playerManager.isPlayer ||
            (!characterManager.playerManager.isConnect && PhotonNetwork.isMasterClient) ||
            characterManager.questManager.PlayerTeamID.ToString() != characterManager.characterData.TeamID && PhotonNetwork.isMasterClient)
        {
            // The sensor runs only for a player-controlled character, for the master client when
            // not connected, or for the master client on a character whose team differs from the
            // player's team. && binds tighter than ||.
            RaycastHit hit;
            Vector3 ray_direction = CurrentMovePointer - transform.position;
            // The same raised origin and vertical direction component of 1 as the avoidance cast,
            // but aimed at the current leg.
            ray_direction.y = 1;
            Vector3 ray_pos = transform.position;
            ray_pos.y = 1;
            //キャラクターコライダーレイヤー
            int layer_mask = 1 << LayerMask.NameToLayer("Character");

            //拠点コライダーチェック
            int layer_mask4 = 1 << LayerMask.NameToLayer("Base");
            // Bases are checked first with a radius 1 sphere over 0.5 units, and each base branch
            // returns, so a base hit wins over a character hit in the same step.
            if (Physics.SphereCast(ray_pos, 1f, ray_direction, out hit, 0.5f, layer_mask4)
                && null != hit.collider.gameObject.GetComponent<BaseManager>())
            {
                collision_sensor_result_status = CharacterData.Move_Hit_Status_Base;
                // The locked-on base leads to Contact and makes it the contact target.
                if (characterData.CharacterLockOnBaseTargetID == hit.collider.gameObject.GetComponent<BaseManager>().baseData.Id)
                {
                    characterData.CharacterMoveStatus = CharacterData.Move_Status_Contact;
                    characterManager.characterOptions.go_contact_trigger.GetComponent<ContactTrigger>().SetBaseContactTarget();
                    return;
                }
                else
                {
                    BaseManager contact_base = hit.collider.GetComponent<BaseManager>();
                    // A base from another team is attacked at once, and its ID is stored as the
                    // on-move lock-on target.
                    if (null != contact_base && characterManager.characterData.TeamID != contact_base.baseData.TeamID)
                    {
                        //攻撃ステータスにして攻撃処理　オートターゲットを無視し直接攻撃する
                        characterData.CharacterMoveStatus = CharacterData.Move_Status_Contact;
                        characterData.CharacterOnMoveLockOnTargetID = contact_base.baseData.Id;
                        characterManager.BaseAttack(contact_base.baseData.Id);
                        return;
                    }
                    else
                    {
                        //今回攻撃対象可能性のある拠点だったら攻撃待機
                        if (null != characterData.AiAttackBaseTarget
                            && characterData.AiAttackBaseTarget.baseData.Id == hit.collider.gameObject.GetComponent<BaseManager>().baseData.Id)
                        {
                            // A same-team base that is the AI attack base or the move target puts
                            // the character into AttackWait. Other same-team bases fall through to
                            // the character check.
                            characterData.CharacterMoveStatus = CharacterData.Move_Status_AttackWait;
                            characterManager.characterOptions.go_contact_trigger.GetComponent<ContactTrigger>().SetBaseContactTarget();
                            return;
                        }
                        else if (characterData.CharacterMoveTargetID == hit.collider.gameObject.GetComponent<BaseManager>().baseData.Id)
                        {
                            //攻撃待機
                            characterData.CharacterMoveStatus = CharacterData.Move_Status_AttackWait;
                            characterManager.characterOptions.go_contact_trigger.GetComponent<ContactTrigger>().SetBaseContactTarget();
                            return;
                        }
                    }
                }
            }

            // The character cast needs a CapsuleCollider on this object. It starts at the
            // capsule's center height and reaches 0.4 of its radius; for a radius of 0.5 that is
            // 0.2 units.
            CapsuleCollider capsule_collider = this.GetComponent<CapsuleCollider>();
            Vector3 ray_pos2 = transform.position;
            ray_pos2.y = capsule_collider.center.y;
            Vector3 ray_direction2 = CurrentMovePointer - transform.position;
            // The direction's vertical component is set to the capsule center height, not to a
            // height difference.
            ray_direction2.y = ray_pos2.y;
            if (Physics.SphereCast(ray_pos2, capsule_collider.radius, ray_direction2, out hit, capsule_collider.radius * 0.4f, layer_mask)
                && null != hit.collider.gameObject.GetComponent<CharacterManager>())
            {
                collision_sensor_result_status = CharacterData.Move_Hit_Status_Character;
                // The locked-on character leads to Contact and a refreshed contact target.
                if (characterData.CharacterLockOnTargetID == hit.collider.gameObject.GetComponent<CharacterManager>().characterData.Id)
                {
                    characterData.CharacterMoveStatus = CharacterData.Move_Status_Contact;
                    characterManager.characterOptions.go_contact_trigger.GetComponent<ContactTrigger>().SetContactTarget();
                    return;
                }
                else
                {
                    CharacterManager contact_character = hit.collider.GetComponent<CharacterManager>();
                    // A character from another team is attacked at once, and its ID is recorded as
                    // the on-move contact.
                    if (null != contact_character && characterManager.characterData.TeamID != contact_character.characterData.TeamID)
                    {
                        //攻撃ステータスにして攻撃処理　オートターゲットを無視し直接攻撃する
                        characterData.CharacterMoveStatus = CharacterData.Move_Status_Contact;
                        characterData.OnMoveContactCharacterID = contact_character.characterData.Id;
                        characterManager.Attack(contact_character.characterData.Id);
                        return;
                    }
                    else
                    {
                        //今回攻撃対象可能性のあるキャラだったら攻撃待機
                        if (null != characterData.AiAttackTarget
                            && characterData.AiAttackTarget.characterData.Id == hit.collider.gameObject.GetComponent<CharacterManager>().characterData.Id)
                        {
                            // A same-team character that is the AI attack target or the move
                            // target leads to AttackWait. Anyone else falls through with no
                            // effect.
                            characterData.CharacterMoveStatus = CharacterData.Move_Status_AttackWait;
                            characterManager.characterOptions.go_contact_trigger.GetComponent<ContactTrigger>().SetContactTarget();
                            return;
                        }
                        else if (characterData.CharacterMoveTargetID == hit.collider.gameObject.GetComponent<CharacterManager>().characterData.Id)
                        {
                            //攻撃待機
                            characterData.CharacterMoveStatus = CharacterData.Move_Status_AttackWait;
                            characterManager.characterOptions.go_contact_trigger.GetComponent<ContactTrigger>().SetContactTarget();
                            return;
                        }
                    }
                }
            }

            // Nothing was engaged this step, so the hit status is cleared and a leftover Contact
            // goes back to Progress, letting movement resume.
            collision_sensor_result_status = CharacterData.Move_Hit_Status_Non;
            if (characterData.CharacterMoveStatus == CharacterData.Move_Status_Contact)
            {
                characterData.CharacterMoveStatus = CharacterData.Move_Status_Progress;
            }
        }
    }
}
