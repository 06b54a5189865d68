/*
 * Runs active skills for one side of a quest battle, and holds the static passive-ability math
 * used for damage, tension, HP and status-defence calculations. A skill starts from SkillDrag (a
 * player drag with a confirm popup) or from SkillUseByNPC. Both set inSkillSequence, raise the
 * quest-wide inSkillSequencePlayer counter and create a SkillRangeSelector; SkillButtonNo cancels
 * and undoes all three. StartSkillCutIn plays the cut-in and, in play mode 2, starts
 * SkillSequence, which chains effect and sound asset-bundle loads through callbacks into
 * CoroutineSkillSequence. That coroutine plays per-target effects, spends tension, builds and
 * submits a DamageResult from MakeActiveSkillDamage, then releases the flags and resumes the quest
 * once no sequence remains. The static Ability methods multiply Val/100 factors from passive
 * effects, so several matching effects compound.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Random = UnityEngine.Random;

/// <summary>
/// Instances are reached through a character's playerManager.skillManager, so each side's manager
/// tracks its own sequence while the in-progress counter lives on the shared QuestManager.
/// </summary>
public class SkillManager : MonoBehaviour
{
    // 状態異常を防ぐパッシブ効果（character_passive_skill_effect_type、2xxx:防御系）
    public enum SkillAbilityInfo { 状態異常防止_攻撃低下 = 2301, 状態異常防止_被ダメージ増加 = 2302, 状態異常防止_移動速度減少 = 2303, 状態異常防止_毒ダメージ = 2304 }

    private QuestManager questManager;
    private PlayerManager playerManager;
    /// <summary>
    /// Selector for the skill in progress; it is created when a sequence starts and destroyed on
    /// cancel, in RunContinue, or once CoroutineSkillSequence has read the range.
    /// </summary>
    public SkillRangeSelector co_skill_range_selector;
    /// <summary>
    /// Caster of the current sequence; later steps and the asset-load callbacks read it, so it must
    /// stay the same until CoroutineSkillSequence finishes.
    /// </summary>
    public CharacterManager offenceCharacter;
    public GameObject go_skill_cut_in;
    /// <summary>
    /// Blocks a second skill from this manager; the player side clears it when the sequence ends,
    /// an NPC side after a random delay through ResetSkillFlag.
    /// </summary>
    [HideInInspector] public bool inSkillSequence;
    /// <summary>
    /// Counts cut-ins started; while it is zero in tutorial mode (GamePlayMode 2), the drag handler
    /// leaves the skill buttons untouched.
    /// </summary>
    int skillCount;
    /// <summary>
    /// Created in SkillSequence and kept so LoadActiveSkillSE can queue the sound download on the
    /// same manager.
    /// </summary>
    AssetBundleManager assetbundlemanager;


    /// <summary>
    /// Must run before any skill use, because the sequence methods dereference questManager and
    /// playerManager.
    /// </summary>
    public void Init(QuestManager quest_manager, PlayerManager player_manager)
    {
        questManager = quest_manager;
        playerManager = player_manager;

        inSkillSequence = false;
        // Resets the quest-wide count of sequences in progress, which sequences on every side
        // increment.
        questManager.inSkillSequencePlayer = 0;
    }


    /// <summary>
    /// Abandons any sequence in progress: it destroys the selector and zeroes the shared counter
    /// outright instead of decrementing it, clearing every side's pending count at once.
    /// </summary>
    public void RunContinue()
    {
        if (co_skill_range_selector != null)
        {
            Destroy(co_skill_range_selector.gameObject);
        }
        inSkillSequence = false;
        questManager.inSkillSequencePlayer = 0;
    }

    /// <summary>
    /// スキル発動ができるか判定
    /// </summary>
    public bool CanSkill(CharacterManager character_manager)
    {
        // Refuses while this manager already runs a sequence, then requires PLAY status before the
        // character itself is checked.
        if (inSkillSequence)
        {
            return false;
        }
        var qm = character_manager.questManager;
        if (qm.questData.QuestStatus != QUEST_STATUS.PLAY)
        {
            //バトル中でなければだめ
            return false;
        }

        return CanSkillExecute(character_manager) ? true : false;
    }

    /// <summary>
    /// スキル発動できる環境か
    /// </summary>
    public bool CanSkillExecute(CharacterManager character_manager)
    {
        // Rejects on time over, on any failing character flag, on a missing skill or skill id "0",
        // or when the side's tension is below NeedTension; for example, NeedTension 3 with Tension
        // 2 fails.
        if (character_manager.questManager.timeOverFlag
            || !character_manager.characterData.ActiveFlag
            || !character_manager.characterData.SubsistenceFlag
            || !character_manager.characterData.InvokeFlag
            || character_manager.characterData.Hp0Flag
            || character_manager.characterData.OnEvolutionFlag
            || character_manager.characterActiveSkill == null
            || character_manager.characterActiveSkill.Id == "0"
            || character_manager.characterActiveSkill.Data.NeedTension > character_manager.playerManager.playerData.Tension)
        {
            return false;
        }
        // The branch uses this manager's playerManager, not the character's: on the player side
        // deck slot 6 is refused unless the character's side is a friend, and no range check is
        // made.
        if (playerManager.isPlayer)
        {
            if ((character_manager.characterData.DeckOrder == 6) && (!character_manager.playerManager.isFriend))
            {
                return false;
            }
            return true;
        }
        // Other sides also need at least one character in reach, tested with a throwaway selector.
        if (!IsInSkillRangeCharacter(character_manager))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// とりあえず、選択できる相手がいるかどうか
    /// </summary>
    public bool IsInSkillRangeCharacter(CharacterManager character_manager, float defaultDegree = 0.0f)
    {
        // An effect of type 10 to 13 makes the skill usable with nobody in range, and the method
        // returns before any selector is created.
        foreach(var cs in character_manager.characterActiveSkill.Data.EffectSetData.DataList)
        {
            //活動中の敵・味方によらずスキル発動可能(効果は変わる可能性はあり)/ #2531 #2532 #2534
            if(cs.Type == 10 || cs.Type == 11 || cs.Type == 12 || cs.Type == 13)
            {
                return true;
            }
        }

        // Otherwise a temporary selector is built from the Resources prefab just to count
        // characters in range, and it is destroyed on both exits so none is left in the scene.
        var rangeSelector = (Instantiate(Resources.Load("Contents/Models/Characters/Options/SkillRangeSelector/Prefabs/SkillRangeSelector")) as GameObject).GetComponent<SkillRangeSelector>();
        rangeSelector.Init(character_manager, defaultDegree);

        if (rangeSelector.GetInRangeCharacters().Count > 0)
        {
            Destroy(rangeSelector.gameObject);
            return true;
        }
        Destroy(rangeSelector.gameObject);
        return false;
    }

    /// <summary>
    /// スキルを発動(NPCからの発動)
    /// </summary>
    public void SkillUseByNPC(CharacterManager offence, float defaultDegree=0.0f)
    {
        // A call during a running sequence is ignored, so skills cannot stack; this increment is
        // balanced by the decrement in SkillButtonNo or in CoroutineSkillSequence.
        if (!inSkillSequence)
        {
            inSkillSequence = true;
            questManager.inSkillSequencePlayer++;
            // In play mode 1 the quest pauses for the skill and the pause button is hidden; it
            // returns when the counter reaches zero, or on cancel, outside GamePlayMode 2.
            if (QuestData.QuestPlayMode == 1)
            {
                questManager.QuestPause();
                questManager.uiQuestMain.pauseUI.pause_button.SetActive(false);
            }

            // The NPC path keeps this selector and goes straight to the cut-in with no
            // confirmation popup.
            co_skill_range_selector = (Instantiate(Resources.Load("Contents/Models/Characters/Options/SkillRangeSelector/Prefabs/SkillRangeSelector")) as GameObject).GetComponent<SkillRangeSelector>();
            co_skill_range_selector.Init(offence, defaultDegree);
            offenceCharacter = offence;
            StartSkillCutIn();
        }
    }

    /// <summary>
    /// スキルを発動(キャラボタンのドラッグからの発動)
    /// </summary>
    public void SkillDrag(CharacterButton button)
    {
        // Uses the same guard and counter bookkeeping as SkillUseByNPC, but the player confirms
        // through a popup; SkillButtonNo undoes the setup on cancel.
        if (!inSkillSequence)
        {
            inSkillSequence = true;
            questManager.inSkillSequencePlayer++;
            if (QuestData.QuestPlayMode == 1)
            {
                questManager.QuestPause();
            }
            offenceCharacter = button.characterManager;
            co_skill_range_selector = (Instantiate(Resources.Load("Contents/Models/Characters/Options/SkillRangeSelector/Prefabs/SkillRangeSelector")) as GameObject).GetComponent<SkillRangeSelector>();
            questManager.uiQuestMain.ShowSkillConfirmPopup(playerManager, offenceCharacter);

            // Set when any effect has type 10 to 13, so the confirm button can enable with nobody
            // in range, matching the rule in IsInSkillRangeCharacter.
            bool checkActiveskill = false;
            
            foreach (var cs in offenceCharacter.characterActiveSkill.Data.EffectSetData.DataList)
            {
                //活動中の敵・味方によらずスキル発動可能(効果は変わる可能性はあり)/ #2531 #2532 #2534
                if(cs.Type == 10 || cs.Type == 11 || cs.Type == 12 || cs.Type == 13)
                {
                    checkActiveskill = true;
                }
                
            }
            
            
            // Runs on each drag report from the selector: it refreshes the target pointers,
            // enables the confirm button when someone is in range or checkActiveskill is set, and
            // grays out the cancel button; in tutorial mode 2 before any cut-in (skillCount 0) the
            // buttons stay as they are.
            co_skill_range_selector.OnDrag += (CharacterManager attacker, SkillRangeSelector sel) =>
            {
                var inRangeCharacters = SetPointersVisibility(attacker, sel);
                //チュートリアルの時 ゲームスタートと同時にスキル発動(GamePlayMode==2)
                if (GameManager.GamePlayMode != 2 || skillCount != 0)
                {
                    if (0 < inRangeCharacters.Count() || checkActiveskill == true)
                    {
                        questManager.uiQuestMain.SkillBtnEnable(true);
                    }
                    else
                    {
                        questManager.uiQuestMain.SkillBtnEnable(false);
                    }
                    UIUtils.GrayOutButton(questManager.uiQuestMain.skillNoBtn, ButtonSize.MIDDLE, ButtonColor.RED);
                }
            };
            // Init is called after the handler is attached, and with no degree argument, unlike
            // the NPC path.
            co_skill_range_selector.Init(offenceCharacter);
        }
    }

    /// <summary>
    /// Shows a target pointer on each of this side's active characters inside the selector's range
    /// and hides it on the rest, then returns the in-range list so the caller can count it.
    /// </summary>
    public IEnumerable<CharacterManager> SetPointersVisibility(CharacterManager attacker, SkillRangeSelector selector)
    {
        var playerCharacters = playerManager.GetActiveCharacters();
        var inRangeCharacters = selector.GetInRangeCharacters();
        foreach (var character in playerCharacters)
        {
            if (inRangeCharacters.Contains(character))
            {
                character.characterOptions.SkillTargetPointerOn();
            }
            else
            {
                character.characterOptions.SkillTargetPointerOff();
            }
        }
        return inRangeCharacters;
    }

    public void SkillButtonNo()
    {
        // Resumes a quest left in BATTLE_EVENT status, then tears the sequence down; it must only
        // follow a started sequence, since it decrements the shared counter that the start
        // incremented.
        if (questManager.questData.QuestStatus == QUEST_STATUS.BATTLE_EVENT)	
        {
            questManager.QuestPlay();
        }
        Destroy(co_skill_range_selector.gameObject);
        inSkillSequence = false;
        questManager.inSkillSequencePlayer--;
        // The pause button stays hidden in tutorial mode 2.
        if (GameManager.GamePlayMode != 2)
        {
            questManager.uiQuestMain.pauseUI.pause_button.SetActive(true);
        }
    }

    public void StartSkillCutIn()
    {
        // On the player side, the popup's target is checked again at confirm time; if it no longer
        // qualifies, the sequence is cancelled exactly as if No were pressed.
        if (playerManager.isPlayer && !CanSkillExecute(questManager.uiQuestMain.skillEventTarget))
        {
                    
            SkillButtonNo();
            return;
        }
        
        questManager.animationManager.StartActiveSkill(offenceCharacter, playerManager);
        co_skill_range_selector.isSkillEffect = true;
        // The count rising here is what later lets the tutorial drag handler manage the buttons.
        skillCount++;
        if (QuestData.QuestPlayMode == 2)
        {
            StartCoroutine(SkillSequence());
        }
    }

    public IEnumerator SkillSequence()
    {
        if (questManager.questData.QuestStatus == QUEST_STATUS.END || questManager.timeOverFlag)
        {
            yield break;
        }

        // Turns the caster toward the selector at this manager's own height, so the look rotation
        // stays level, then plays animation state 5 with the in-pause variant.
        var skill_range_position = co_skill_range_selector.transform.position;
        skill_range_position.y = transform.position.y;
        offenceCharacter.transform.LookAt(skill_range_position);
        offenceCharacter.characterAnimation.ChangeAnimationSimpleInPause(5);

        // Loading proceeds as a callback chain: the display-effect bundle (skipped for id "0"),
        // then LoadActiveSkillSE, then the sound bundle (skipped for id "0"), then
        // CoroutineSkillSequence.
        assetbundlemanager = gameObject.AddComponent<AssetBundleManager>();
        if (offenceCharacter.characterActiveSkill.Data.DispEffectId != "0")
        {
            List<string> id_list = new List<string>();
            id_list.Add(offenceCharacter.characterActiveSkill.Data.DispEffectId);
            assetbundlemanager.OnFinishDownloadActiveSkillEffectAssetBundles += LoadActiveSkillSE;
            assetbundlemanager.DownloadActiveSkillEffectAssetBundlesFromLocal(id_list);
        }
        else
        {
            LoadActiveSkillSE();
        }

        // Nothing follows this wait, so it only keeps the coroutine alive for the skill clip's
        // length; the callback chain does not depend on it.
        yield return new WaitForSeconds(offenceCharacter.characterAnimation.animation["skill"].length);
    }

    void LoadActiveSkillSE()
    {
        // Second link of the chain; it reuses the assetbundlemanager stored in SkillSequence, so
        // it must run after that assignment.
        if (offenceCharacter.characterActiveSkill.Data.SoundEffectId == "0")
        {
            ConectToCoroutineSkillSequence();
        }
        else
        {
            List<string> se_id_list = new List<string>();
            se_id_list.Add(offenceCharacter.characterActiveSkill.Data.SoundEffectId);
            assetbundlemanager.OnFinishDownloadSoundEffectAssetBundles += ConectToCoroutineSkillSequence;
            assetbundlemanager.DownloadSoundEffectAssetBundlesFromLocal(se_id_list);
        }
    }

    /// <summary>
    /// Lets the parameterless download callback start the coroutine.
    /// </summary>
    void ConectToCoroutineSkillSequence()
    {
        StartCoroutine(CoroutineSkillSequence());
    }

    IEnumerator CoroutineSkillSequence()
    {
        //セリフを押してスキルの範囲表示させない
        if (offenceCharacter.playerManager.isPlayer)
        {
            // Pointers on every quest character are hidden for player casts before the early exit
            // below, so none stay on screen.
            foreach (var cm in questManager.characterManagerList)
            {
                cm.characterOptions.SkillTargetPointerOff();
            }
        }

        // If the quest ended or timed out while assets loaded, stops before any tension is spent
        // or effect applied.
        if (questManager.questData.QuestStatus == QUEST_STATUS.END || questManager.timeOverFlag)
        {
            yield break;
        }

        // The range is read before Destroy; Unity defers destruction to the end of the frame, and
        // nothing yields before the range queries below, so the selector can still be queried.
        var skillRange = co_skill_range_selector.GetSkillRange();
        Destroy(co_skill_range_selector.gameObject);

        // Spends tension by passing the negated NeedTension, scaled by 1000, to the tension
        // manager.
        offenceCharacter.playerManager.tensionManager.SetAmount(offenceCharacter.characterActiveSkill.Data.NeedTension * -1000);

        // Both lists are filtered to the selector's range once, then shared by the hit effects and
        // by MakeActiveSkillDamage.
        var enemyCharacters = co_skill_range_selector.GetInRangeCharacters(playerManager.GetActiveEnemyCharacters());
        var teamCharacters = co_skill_range_selector.GetInRangeCharacters(playerManager.GetActiveTeamCharacters());

        //スキル演出
        //攻撃タイプによるダメージ計算
        var target_character_manager_list = new List<CharacterManager>();
        // TargetType decides only who gets the hit-effect coroutine; the applied effects follow
        // each effect's TargetFlag inside MakeActiveSkillDamage, and an unknown TargetType leaves
        // this list empty.
        switch (offenceCharacter.characterActiveSkill.Data.TargetType)
        {
            case (int)SkillDescriptions.SKILL_OBJECT.ENEMY:
                target_character_manager_list = enemyCharacters;
                break;
            case (int)SkillDescriptions.SKILL_OBJECT.ALLY:
                target_character_manager_list = teamCharacters;
                break;
            case (int)SkillDescriptions.SKILL_OBJECT.ME:
                target_character_manager_list.Add(offenceCharacter);
                break;
            default:
                break;
        }

        foreach (var target_character_manager in target_character_manager_list)
        {
            // Each effect runs through the target side's SkillManager and is awaited in turn, so
            // the targets react one after another.
            yield return StartCoroutine(target_character_manager.playerManager.skillManager.ActiveSkillEffect(offenceCharacter, target_character_manager));
        }

        // Damage and status entries are submitted only after every hit effect has played.
        MakeActiveSkillDamage(offenceCharacter, enemyCharacters, teamCharacters, skillRange).SubmitResult();

        //スキル発動回数をカウント
        offenceCharacter.characterData.ActiveSkillCount++;

        // The player side can cast again at once; an NPC side waits 10 to 15 whole seconds,
        // because the int overload of Random.Range excludes 16.
        if (playerManager.isPlayer)
        {
            inSkillSequence = false;
        }
        else
        {
            Invoke("ResetSkillFlag", Random.Range(10, 16));
        }

        // The last sequence to finish, across all sides, resumes a quest left in BATTLE_EVENT
        // status and restores the pause button outside tutorial mode 2.
        questManager.inSkillSequencePlayer--;
        if (questManager.inSkillSequencePlayer == 0)
        {
            if (questManager.questData.QuestStatus == QUEST_STATUS.BATTLE_EVENT)	
            {
                questManager.QuestPlay();
            }
            if (GameManager.GamePlayMode != 2)
            {
                questManager.uiQuestMain.pauseUI.pause_button.SetActive(true);
            }
        }

        //ドラッグ状態で残っていたら、攻撃状態に戻しておく
        if (offenceCharacter.characterData.CharacterMoveStatus == 3)
        {
            offenceCharacter.characterData.CharacterActionType = 3;
            offenceCharacter.characterData.CharacterMoveStatus = 2;
            offenceCharacter.characterAnimation.ChangeAnimationSimple(3);
        }
    }

    // ダメージを受けた時点のキャラクターの位置にエフェクトを呼ぶ用コルーチン
    public IEnumerator ActiveSkillEffect(CharacterManager offence, CharacterManager defence)
    {
        var offence_character = offence;

        //回復後にHPが-の値の場合があるので対応 #485
        if (defence.characterData.CurrentHP <= 0)
        {
            // A target already at zero HP or below is processed as defeated and gets no hit, sound
            // or effect.
            defence.questManager.CharacterDefeated(defence);
            yield break;
        }
        //ダメージ演出
        var attack_direction = (defence.transform.position - offence.transform.position).normalized;
        // The direction is flattened to the ground plane before it sets the effect's rotation.
        attack_direction = new Vector3(attack_direction.x, 0, attack_direction.z);
        defence.questManager.CharacterActiveSkillDamaged(offence, defence);

        //EFFECT+SE
        if ("0" != offence_character.characterActiveSkill.Data.SoundEffectId)
        {
            defence.characterOptions.SePlay(offence_character.characterActiveSkill.Data.SoundEffectId);
        }
        
        // The sound still plays when there is no display effect; id "0" means none in both checks.
        if ("0" == offence_character.characterActiveSkill.Data.DispEffectId)
        {
            yield break;
        }

        // The loaded effect is moved under the target's effect base and animated by a coroutine
        // from the target's QuestManager, started here and not awaited.
        var active_skill_effect = AssetManager.AssetLoad(7, offence_character.characterActiveSkill.Data.DispEffectId, 1);
        active_skill_effect.MoveChildCell(defence.characterOptions.go_effect_base.transform);
        //向きを調整
        active_skill_effect.transform.localRotation = Quaternion.Euler(attack_direction);
        StartCoroutine(defence.questManager.EffectAnimationCoroutine(active_skill_effect));
    }


    /// <summary>
    /// Called by name through Invoke after the NPC delay, so renaming it would break that string
    /// call without any compile error.
    /// </summary>
    void ResetSkillFlag()
    {
        inSkillSequence = false;
    }

    /// <summary>
    /// アクティブスキルを発動。影響のある味方&敵キャラのリストを整理する
    /// </summary>
    /// <param name="characterManager">スキルを発動したキャラ</param>
    public DamageResult MakeActiveSkillDamage(CharacterManager characterManager, List<CharacterManager> enemyList, List<CharacterManager> teamList, SkillRange skillArea)
    {
        // Gathers the entries of every effect in the skill into one DamageResult, which the caller
        // applies with SubmitResult.
        DamageResult result = new DamageResult(characterManager);
        foreach (var effectData in characterManager.characterActiveSkill.Data.EffectSetData.DataList)
        {
            // TargetFlag 1 takes the in-range enemies, 2 the in-range team and 3 the caster; any
            // other value leaves the list empty, so the per-target cases add nothing. Flags 1 and
            // 2 use the caller's own list objects.
            var targetList = new List<CharacterManager>();
            switch (effectData.TargetFlag)
            {
                case 1:
                    targetList = enemyList;
                    break;
                case 2:
                    targetList = teamList;
                    break;
                case 3:
                    targetList.Add(characterManager);
                    break;
            }

            switch (effectData.Type)
            {
                case 1:
                    /*威力値で指定された、対戦相手のHP現在値に対してダメージを与え、％の指定で相手のHPと味方のHPに対して発生*/
                    foreach (var target in targetList)
                    {
                        // Negative damage lowers HP: basic damage times the buff, passive and
                        // attribute coefficients, then scaled by Val percent and truncated; for
                        // example, basic 1000 with coefficients 1.2, 1.0 and 1.0 and Val 150 gives
                        // -1800.
                        float damage = CharacterUtils.GetBasicDamage(characterManager) * GetBuffDebuffCoefficient(characterManager, target) * AbilityAboutAttack(characterManager, target, ATTACK_TYPE.ACTIVE_SKILL) * CharacterUtils.GetAttributeCoefficient(characterManager, target) * -1;

                        var hpAdd = new DamageResult.HpAdd(target, (int)(damage * (effectData.Val / 100f)));
                        result.hpAdd.Add(hpAdd);
                    }
                    break;
                case 2:
                    /*威力値で指定された対戦相手の現在HPの値を減らす(回復）*/
                    foreach (var target in targetList)
                    {
                        // Adds the negated Val as a flat amount, so Val 300 gives -300.
                        var hpAdd = new DamageResult.HpAdd(target, effectData.Val * -1);
                        result.hpAdd.Add(hpAdd);
                    }
                    break;
                case 3:
                    /*一定時間、指定された対戦相手の攻撃率を値分減らす*/
                    foreach (var target in targetList)
                    {
                        // Val and Reserve1 pass straight to the timed entry; cases 4 and 5 follow
                        // the same pattern.
                        var atkRate = new DamageResult.AtkRate(effectData, characterManager, target, effectData.Val, effectData.Reserve1);
                        result.atkRate.Add(atkRate);
                    }
                    break;
                case 4:
                    /*一定時間、指定された対戦相手の被攻撃率を値分増やす*/
                    foreach (var target in targetList)
                    {
                        var plusDamage = new DamageResult.PlusDamage(effectData, characterManager, target, effectData.Val, effectData.Reserve1);
                        result.plusDamage.Add(plusDamage);
                    }
                    break;
                case 5:
                    /*一定時間、指定された対戦相手の移動速度を値分減らす*/
                    foreach (var target in targetList)
                    {
                        var moveSpeed = new DamageResult.MoveSpeed(effectData, characterManager, target, effectData.Val, effectData.Reserve1);
                        result.moveSpeed.Add(moveSpeed);
                    }
                    break;
                case 6:
                    /*％の値で指定された、指定された対戦相手の対戦相手の最大HPから計算でHPにダメージを与える*/
                    foreach (var target in targetList)
                    {
                        // A positive amount taken from the target's max HP: max 2000 with Val 10
                        // gives +200. Case 7 adds Val directly.
                        var hpAdd = new DamageResult.HpAdd(target, (int)(target.characterData.CurrentMaxHP * (effectData.Val / 100f)));
                        result.hpAdd.Add(hpAdd);
                    }
                    break;
                case 7:
                    foreach (var target in targetList)
                    {
                        var hpAdd = new DamageResult.HpAdd(target, effectData.Val);
                        result.hpAdd.Add(hpAdd);
                    }
                    break;
                case 8:
                    /*対戦相手のバッドステータスを指定した確率で解除する。回復しない*/
                    foreach (var target in targetList)
                    {
                        // Each bad status picks the matching entry kind, built with fixed
                        // arguments instead of Val; statuses outside 1 to 4 add nothing.
                        switch (effectData.TargetBadStatus)
                        {
                            case 1:
                                result.atkRate.Add(new DamageResult.AtkRate(effectData, characterManager, target, 100, 0));
                                break;
                            case 2:
                                result.plusDamage.Add(new DamageResult.PlusDamage(effectData, characterManager, target, 100, 0));
                                break;
                            case 3:
                                result.moveSpeed.Add(new DamageResult.MoveSpeed(effectData, characterManager, target, 100, 0));
                                break;
                            case 4:
                                result.poison.Add(new DamageResult.PoisonDamage(effectData, characterManager, target, 0, 0));
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                case 9:
                    break;
                case 10:
                    //継続ダメージエリア
                    var poison = new DamageResult.PoisonDamage(effectData, characterManager, null, effectData.Val * 0.1f, effectData.Reserve1);
                    result.poisonArea = new DamageResult.PoisonArea(effectData.TargetFlag, skillArea, effectData.Reserve2, poison);
                    break;
                case 11:
                    //スロウ
                    var slow = new DamageResult.MoveSpeed(effectData, characterManager, null, effectData.Val, effectData.Reserve1);
                    // Unlike case 10, the area's third argument is the fixed 5 rather than a
                    // reserve value.
                    result.slowArea = new DamageResult.SlowArea(effectData.TargetFlag, skillArea, 5, slow);
                    break;
                case 12:
                    break;
                case 13:
                    //爆弾物
                    result.bombArea = new DamageResult.BombArea(characterManager,effectData.TargetFlag, skillArea, effectData.Val, 5);
                    break;
                case 14:
                    //ウインドアタック 範囲内のキャラクターを中心から段々遠ざける
                    foreach (var target in targetList)
                    {
                        // The push vector points from the range centre to the target with length
                        // Val*0.1: an offset of (3,0,4) with Val 20 gives (1.2,0,1.6). A target
                        // exactly at the centre gets a zero vector.
                        var diff_position = target.transform.position - skillArea.Center;
                        var direction = diff_position.normalized * effectData.Val * 0.1f;
                        var windSkill = new DamageResult.WindSkill(target, direction);
                        result.wind.Add(windSkill);
                    }
                    break;
                case 15:
                    //  ポイズンスキル
                    foreach (var target in targetList)
                    {
                        // Per-target poison uses the same Val*0.1 scaling as the poison area.
                        var poison2 = new DamageResult.PoisonDamage(effectData, characterManager, target, effectData.Val * 0.1f, effectData.Reserve1);
                        result.poison.Add(poison2);
                    }
                    break;
                case 17:
                    //エンカレッジドラゴンスキル
                    foreach (var target in targetList)
                    {
                        var ausworf = new DamageResult.AngryDamage(effectData, characterManager, target, effectData.Val);
                        result.angry.Add(ausworf);
                    }
                    break;
            }
        }

        return result;
    }

    /// <summary>
    /// 被攻撃者ごとにアクティブスキルの攻撃係数・被ダメージ率を取得
    /// </summary>
    public static float GetBuffDebuffCoefficient(CharacterManager offence, CharacterManager defence)
    {
        // Both stats are percentages, so ActiveSkillAtkUp 120 and ActiveSkillDamageUp 110 give 1.2
        // * 1.1 = 1.32.
        return offence.characterData.ActiveSkillAtkUp / 100f * defence.characterData.ActiveSkillDamageUp / 100f;
    }

    /// <summary>
    /// Each HP_RETAUN_RATE effect heals the attacker by Val percent of the damage dealt, capped at
    /// max HP; damage 500 with Val 10 heals 50.
    /// </summary>
    public static void AbilityAboutHP(CharacterManager _offence_character_manager, int _damage_amount)
    {
        foreach (var skill in _offence_character_manager.characterPassiveSkill.Data)
        {
            foreach (var effect in skill.EffectSetData.DataList)
            {
                if (effect.Type == (int)(ActiveAndPassiveSkillDescriptions.PASSIVE_EFFECT.HP_RETAUN_RATE))
                {
                    int current_hp = _offence_character_manager.characterData.CurrentHP;
                    _offence_character_manager.characterData.CurrentHP = Mathf.Min(current_hp + (int)((float)_damage_amount * (float)effect.Val / 100.0f), _offence_character_manager.characterData.CurrentMaxHP);
                }
            }
        }
    }

    /// <summary>
    /// Returns a tension multiplier that starts at 1; GIVE effects count only when compatable is
    /// BAD and GRANT effects only when it is GOOD, each multiplying by Val/100, so two matching
    /// effects of 120 and 150 give 1.8.
    /// </summary>
    public static float AbilityAboutTension(CharacterManager character_manager, int compatable)
    {
        float plus = 1.0f;
        foreach (var passive_Skill in character_manager.characterPassiveSkill.Data)
        {
            foreach (var effect in passive_Skill.EffectSetData.DataList)
            {
                if ((effect.Type == (int)(ActiveAndPassiveSkillDescriptions.PASSIVE_EFFECT.GIVE_TENSION_RATE)) && (compatable == (int)(ActiveAndPassiveSkillDescriptions.DAMAGE_TYPE.BAD)))
                {
                    plus = plus * effect.Val / 100.0f;
                }
                if ((effect.Type == (int)(ActiveAndPassiveSkillDescriptions.PASSIVE_EFFECT.GRANT_TENSION_RATE)) && (compatable == (int)(ActiveAndPassiveSkillDescriptions.DAMAGE_TYPE.GOOD)))
                {
                    plus = plus * effect.Val / 100.0f;
                }
            }
        }

        return plus;
    }

    /// <summary>
    /// 初手ステータスアップ処理
    /// </summary>
    public static CharacterStatusUp AbilityAboutFirstSet(CharacterManager _characterManager)
    {
        // Each INITIAL_HP_UP or INITIAL_ATK_UP effect scales the matching field by Val/100, so
        // repeated effects compound on whatever starting values CharacterStatusUp holds.
        CharacterStatusUp statusUpData = new CharacterStatusUp();

        foreach (var passive_skill in _characterManager.characterPassiveSkill.Data)
        {
            foreach (var effect in passive_skill.EffectSetData.DataList)
            {
                if (effect.Type == (int)(ActiveAndPassiveSkillDescriptions.PASSIVE_EFFECT.INITIAL_HP_UP))
                {
                    statusUpData.hp = statusUpData.hp * (float)(effect.Val) / 100.0f;
                }
                if (effect.Type == (int)(ActiveAndPassiveSkillDescriptions.PASSIVE_EFFECT.INITIAL_ATK_UP))
                {
                    statusUpData.atk = statusUpData.atk * (float)(effect.Val) / 100.0f;
                }
            }
        }

        return statusUpData;
    }

    /// <summary>
    /// 攻撃相手のパッシブスキルでのダメージ計算
    /// </summary>
    /// <param name="offence">アタッカー</param>
    /// <param name="defence">ディフェンダー</param>
    public static float AbilityAboutAttack(CharacterManager offence, CharacterManager defence, ATTACK_TYPE type)
    {
        // Attacker-side factors build up in plus and defender-side factors in minus, and the
        // result is their product: plus 1.5 with minus 0.8 gives 1.2. Within one effect the
        // else-if chain applies at most one branch.
        float plus = 1.0f;
        //************  攻撃時のアビリティ ************//
        foreach (var passive_skill in offence.characterPassiveSkill.Data)
        {
            foreach (var effect in passive_skill.EffectSetData.DataList)
            {
                //対象キャラクターのHPがx％以下の時、ATK - K1（自分の）
                if (effect.Type == (int)(ActiveAndPassiveSkillDescriptions.PASSIVE_EFFECT.OWN_HP_LOW_FOR_ATK_UP))
                {
                    // The HP ratio is compared with ConditionReserve percent: 200 of 1000 HP is
                    // 0.2, which passes with ConditionReserve 25.
                    if (((float)offence.characterData.CurrentHP / (float)offence.characterData.CurrentMaxHP) <= effect.ConditionReserve / 100.0f)
                    {
                        plus = plus * effect.Val / 100.0f;
                    }
                }
                //TYPEにあうダメージを＊K％（自分の）
                else if (effect.Type == (int)(ActiveAndPassiveSkillDescriptions.PASSIVE_EFFECT.ON_THE_ATTACK_ACTION_ONLY_TYPE_10_HIT_DAMAGE_PLUS))
                {
                    // Applies when the effect's TargetType is PHYSICAL or GIFT; the attack type
                    // argument is not consulted here.
                    if ((effect.TargetType == (int)(ActiveAndPassiveSkillDescriptions.TYPE.PHYSICAL)) || (effect.TargetType == (int)(ActiveAndPassiveSkillDescriptions.TYPE.GIFT)))
                    {
                        plus = plus * effect.Val / 100.0f;
                    }
                }
                //指定した属性に対して＊K％（自分の）
                else if (effect.Type == (int)(ActiveAndPassiveSkillDescriptions.PASSIVE_EFFECT.FIXED_ATTRIBUTE_ON_ATK_UP))
                {
                    // ConditionAttribute is read as a string of digits, one per attribute, indexed
                    // by the 1-based attribute: 10100 with attribute 3 reads '1' and applies.
                    if (effect.ConditionAttribute.ToString().ToCharArray()[(defence.characterData.CharacterAttribute - 1)] == '1')
                    {
                        plus = plus * effect.Val / 100.0f;
                    }
                }
                //指定した属性を持つキャラクターが出場している場合＊K%（自分の)
                else if (effect.Type == (int)(ActiveAndPassiveSkillDescriptions.PASSIVE_EFFECT.INCLUDE_SPECIFIED_ATTRIBUTE_ON_ATK_UP))
                {
                    // Applies when GetCharacterNum's count for ConditionAttribute reaches
                    // ConditionReserve.
                    if (CharacterUtils.GetCharacterNum(offence, effect.ConditionAttribute) >= effect.ConditionReserve)
                    {
                        plus = plus * effect.Val / 100.0f;
                    }
                }
                // 逆境型スキル 自分のKill数(増減累計)によりK％UP - 最大N％まで
                else if (effect.Type == (int)(ActiveAndPassiveSkillDescriptions.PASSIVE_EFFECT.KILLS_UP))
                {
                    // Each defeated character adds Val-100 points, capped at Reserve1: Val 110
                    // with 3 defeats and Reserve1 125 gives min(130, 125)/100 = 1.25.
                    plus *= Mathf.Min((effect.Val - 100f) * offence.characterDamage.defeatCharacters.Count + 100f, effect.Reserve1) / 100f;
                }
                //昇竜の如く注目ドラゴン（自分）
                else if (effect.Type == (int)(ActiveAndPassiveSkillDescriptions.PASSIVE_EFFECT.ACTION_DIRECTION))
                {
                    // Reserve1 applies when the forward angle to the defender is under 90 degrees,
                    // and Val otherwise.
                    plus *= Utils.GetForwardAngle(offence.transform, defence.transform) < 90 ? effect.Reserve1 / 100f : effect.Val / 100f;
                }
                else if (effect.Type == (int)(ActiveAndPassiveSkillDescriptions.PASSIVE_EFFECT.DEATH))
                {
                    // Each dead character on the attacker's side adds Val-100 points, so Val 120
                    // with 2 dead gives 140 and multiplies by 1.4.
                    plus = plus * ((effect.Val - 100) * offence.playerManager.GetDeadPlayerCharacters().Count + 100) / 100;
                }
                else if (effect.Type == (int)(ActiveAndPassiveSkillDescriptions.PASSIVE_EFFECT.MAP_SPEC))
                {
                    // Compares the quest map id with ConditionReserve as text.
                    if (offence.questManager.questData.QuestMapID == effect.ConditionReserve.ToString())
                        plus = plus * effect.Val / 100.0f;
                }
                else if (effect.Type == (int)(ActiveAndPassiveSkillDescriptions.PASSIVE_EFFECT.TIME_SPEC))
                {
                    // Applies while the elapsed QuestTime is below ConditionReserve.
                    if ((offence.questManager.QuestTime) < (float)effect.ConditionReserve)
                        plus = plus * effect.Val / 100.0f;
                }
                //残されたから＊K%(逆)
                else if (effect.Type == (int)(ActiveAndPassiveSkillDescriptions.PASSIVE_EFFECT.REMAINING_TIME_SPEC))
                {
                    // QuestTimeLimit is parsed from text, and the effect applies while the
                    // remaining time is below ConditionReserve: limit 180 at time 170 leaves 10,
                    // which passes with 15.
                    if (float.Parse(offence.questManager.questData.QuestTimeLimit) - offence.questManager.QuestTime < effect.ConditionReserve)
                        plus = plus * effect.Val / 100.0f;
                }
            }
        }

        //味方に特定の状態を付与しているキャラがいる時、自分の攻撃力が◆倍になる（ATK）
        foreach (var partner_character_manager in offence.playerManager.GetActiveTeamCharacters())
        {
            // Passives of the attacker's active team boost the attacker through its attribute
            // digit or series id, reading the digit string as above.
            foreach (var passive_skill in partner_character_manager.characterPassiveSkill.Data)
            {
                foreach (var effect in passive_skill.EffectSetData.DataList)
                {
                    //指定した属性を持つキャラへスキルによって与えられたアビリティ → 特定の”属性”を持つキャラへ限定
                    if (effect.Type == (int)(ActiveAndPassiveSkillDescriptions.PASSIVE_EFFECT.TARGET_ATTRIBUTE_ALIVE_UP))
                    {
                        if (effect.ConditionAttribute.ToString().ToCharArray()[(offence.characterData.CharacterAttribute - 1)] == '1')
                        {
                            plus = plus * effect.Val / 100.0f;
                        }
                    }
                    //指定したシリーズを持つキャラへスキルによって与えられたアビリティ → 特定の”シリーズ”を持つキャラへ限定
                    if (effect.Type == (int)(ActiveAndPassiveSkillDescriptions.PASSIVE_EFFECT.TARGET_SERIES_ALIVE_UP))
                    {
                        if (effect.ConditionReserve.ToString() == offence.characterData.CharacterSeriesID)
                        {
                            plus = plus * effect.Val / 100.0f;
                        }
                    }
                }
            }
        }

        //************  守備時のアビリティ ************//
        float minus = 1.0f;
        // Defender-side reductions use the same percentage multiplication, so Val 80 scales damage
        // to 0.8.
        foreach (var passive_skill in defence.characterPassiveSkill.Data)
        {
            foreach (var effect in passive_skill.EffectSetData.DataList)
            {
                //自分の体力が 25%以下の時、被ダメージ - H％
                if (effect.Type == (int)(ActiveAndPassiveSkillDescriptions.PASSIVE_EFFECT.OWN_HP_LOW_FOR_DEF_UP))
                {
                    // Uses the same HP-ratio test as the attack side, applied to the defender.
                    if (((float)defence.characterData.CurrentHP / (float)defence.characterData.CurrentMaxHP) <= effect.ConditionReserve / 100.0f)
                    {
                        minus = minus * effect.Val / 100.0f;
                    }
                }
                //指定した属性に対し被ダメージ - G％
                else if (effect.Type == (int)(ActiveAndPassiveSkillDescriptions.PASSIVE_EFFECT.FIXED_ATTRIBUTE_FOR_DEF_UP))
                {
                    // Keyed by the attacker's attribute digit, not the defender's.
                    if (effect.ConditionAttribute.ToString().ToCharArray()[(offence.characterData.CharacterAttribute - 1)] == '1')
                    {
                        minus = minus * effect.Val / 100.0f;
                    }
                }
                //指定した属性を持つキャラクターが出場している場合被ダメージK％軽減（逆）
                else if (effect.Type == (int)(ActiveAndPassiveSkillDescriptions.PASSIVE_EFFECT.INCLUDE_SPECIFIED_ATTRIBUTE_FOR_DEF_UP))
                {
                    if (CharacterUtils.GetCharacterNum(defence, effect.ConditionAttribute) >= effect.ConditionReserve)
                    {
                        minus = minus * effect.Val / 100.0f;
                    }
                }
                else if (effect.Type == (int)(ActiveAndPassiveSkillDescriptions.PASSIVE_EFFECT.DEATH_FOR_DEF_UP))
                {
                    // Dead characters on the defender's side scale the value the same way as DEATH
                    // above.
                    minus = minus * ((effect.Val - 100) * defence.playerManager.GetDeadPlayerCharacters().Count + 100) / 100;
                }
                else if (effect.Type == (int)(ActiveAndPassiveSkillDescriptions.PASSIVE_EFFECT.MAP_SPEC_FOR_DEF))
                {
                    if (defence.questManager.questData.QuestMapID == effect.ConditionReserve.ToString())
                        minus = minus * effect.Val / 100.0f;
                }
                else if (effect.Type == (int)(ActiveAndPassiveSkillDescriptions.PASSIVE_EFFECT.TIME_SPEC_FOR_DEF))
                {
                    if ((defence.questManager.QuestTime) < (float)effect.ConditionReserve)
                        minus = minus * effect.Val / 100.0f;
                }
                //残されたから＊K%減(逆)（逆）
                else if (effect.Type == (int)(ActiveAndPassiveSkillDescriptions.PASSIVE_EFFECT.REMAINING_TIME_SPEC_FOR_DEF))
                {
                    if (float.Parse(defence.questManager.questData.QuestTimeLimit) - defence.questManager.QuestTime < effect.ConditionReserve)
                        minus = minus * effect.Val / 100.0f;
                }
                //アクティブスキルに対する防御アビリティ
                else if (effect.Type == (int)(ActiveAndPassiveSkillDescriptions.PASSIVE_EFFECT.FOR_ACTIVE_SKILL_DEF_UP) && type == ATTACK_TYPE.ACTIVE_SKILL)
                {
                    // Counts only for ACTIVE_SKILL attacks; for other attack types the effect is
                    // present but adds nothing.
                    minus = minus * effect.Val / 100.0f;
                }
            }
        }
        //対戦相手が特定の状態を付与しているキャラがいる時、自分の攻撃力が◆倍になる（ATK）
        foreach (var partner_character_manager in offence.playerManager.GetActiveEnemyCharacters())
        {
            // Passives of the attacker's active enemies act here as defender-side modifiers, keyed
            // by the defender's attribute digit and series id.
            foreach (var passive_skill in partner_character_manager.characterPassiveSkill.Data)
            {
                foreach (var effect in passive_skill.EffectSetData.DataList)
                {

                    //指定した属性を持つキャラへスキルによって与えられたアビリティ → 特定の”属性”を持つキャラへ限定
                    if (effect.Type == (int)(ActiveAndPassiveSkillDescriptions.PASSIVE_EFFECT.TARGET_ATTRIBUTE_ALIVE_DOWN))
                    {
                        if (effect.ConditionAttribute.ToString().ToCharArray()[(defence.characterData.CharacterAttribute - 1)] == '1')
                        {
                            minus = minus * effect.Val / 100.0f;
                        }
                    }
                    
                    //指定したシリーズを持つキャラへスキルによって与えられたアビリティ → 特定の”シリーズ”を持つキャラへ限定
                    if (effect.Type == (int)(ActiveAndPassiveSkillDescriptions.PASSIVE_EFFECT.TARGET_SERIES_ALIVE_DOWN))
                    {
                        if (effect.ConditionReserve.ToString() == defence.characterData.CharacterSeriesID)
                        {
                            minus = minus * effect.Val / 100.0f;
                        }
                    }
                }
            }
        }

        return (plus * minus);
    }

    // 2501 enduranceスキルによってダメージを補正
    public static float AbilityAboutResetDamage(CharacterManager defence, float damage)
    {
        // The first ENDURANCE effect whose roll succeeds caps the damage at Val, and a failed roll
        // moves on to the next effect. Random.Range(0, 100) yields 0 to 99, so Rate 30 succeeds 30
        // percent of the time; damage 500 with Val 1 then becomes 1.
        foreach (var skill in defence.characterPassiveSkill.Data)
        {
            foreach (var effect in skill.EffectSetData.DataList)
            {
                if (effect.Type == (int)ActiveAndPassiveSkillDescriptions.PASSIVE_EFFECT.ENDURANCE)
                {
                    int num = Random.Range(0, 100);
                    if (num < effect.Rate)
                    {
                        return Mathf.Min(damage, effect.Val);
                    }
                }
            }
        }
        return damage;
    }

    /// <summary>
    /// Decides whether the defender resists an offence effect: the first passive whose Type equals
    /// skill settles it, with true meaning resisted, and it returns false when no passive matches
    /// or there is no passive data.
    /// </summary>
    public static bool AbilityAboutDefence(CharacterActiveSkillEffectData offenceSkillData, CharacterManager defence, int skill)
    {
        if(defence.characterPassiveSkill.Data != null)
        {
            foreach (var passive_skill in defence.characterPassiveSkill.Data)
            {
                foreach (var effect in passive_skill.EffectSetData.DataList)
                {
                    //あるスキルへの防御アビリティ
                    if (effect.Type == skill)
                    {
                        // Defence fails when the roll is below the offence Rate minus the effect
                        // Rate, so a difference of zero or less makes the defence hold every time.
                        int num = Random.Range(0, 100);
                        //Rate= 80　EffectRate=20の時　80-20=60 の確率で成功
                        if (num < (offenceSkillData.Rate - effect.Rate))
                        {
                            return false;
                        }
                        return true;
                    }
                }
            }
        }
        return false;

    }
}
