/*
 * Resolves one normal attack hit on this character as a coroutine. It fetches the damage table
 * from CharacterUtils, shows the number, plays sound and subtracts HP. It then plays the hit
 * effects and finally applies flinch, events, abilities and defeat. Initialize sets the shared
 * references, creates the defeat list and attaches a CharacterBadStatus component, so it must run
 * before Damage. The coroutine records the quest's continue count and abandons its remaining steps
 * if a continue happens during one of its waits. Update separately applies a short wind push
 * requested through SetPositionByWind.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ダメージ計算とか
/// </summary>
public class CharacterDamage : MonoBehaviour
{
    /// <summary>
    /// Signature for OnCharacterDamage, which is invoked after each resolved hit here and after
    /// each poison tick in CharacterBadStatus.
    /// </summary>
    public delegate void DelegateOnCharacterDamage();

    QuestManager questManager;
    public CharacterManager characterManager;
    public CharacterData characterData;

    public DelegateOnCharacterDamage OnCharacterDamage;

    /// <summary>
    /// 自分が倒したキャラ
    /// </summary>
    public List<CharacterManager> defeatCharacters;

    /// <summary>
    /// Wind push stored as a velocity in units per second. Update applies it while windTime is set,
    /// and windTimer counts how long it has run.
    /// </summary>
    Vector3 wind = Vector3.zero;

    bool windTime = false;
    float windTimer = 0;

    public CharacterBadStatus characterBadstatus;

    public void Initialize(CharacterManager _character_manager)
    {
        this.questManager = _character_manager.questManager;

        this.characterManager = _character_manager;
        this.characterData = this.characterManager.characterData;

        defeatCharacters = new List<CharacterManager>();

        // The status component is added to the same GameObject and initialised with the same
        // manager.
        characterBadstatus = this.gameObject.AddComponent<CharacterBadStatus>();
        characterBadstatus.Init(_character_manager);
    }

    /// <summary>
    /// キャラクターダメージ
    /// 相手、自分、ダメージ計算情報
    /// </summary>
    public IEnumerator Damage(CharacterManager _offence_character_manager)
    {
        // Taken before any yield and compared after each wait, to detect a continue that reset the
        // quest in the meantime.
        int continueCount = questManager.questContinueManager.questContinueCount;
        CharacterManager offence_character = _offence_character_manager;
        // HPが0以下,activeFlaseで切る
        if (characterData.CurrentHP <= 0 || characterData.ActiveFlag == false)
        {
            // Dead or inactive targets ignore further hits.
            yield break;
        }

        Hashtable _damage_information = CharacterUtils.GetDamageInfomation(offence_character, characterManager);

        // Displayed value: the damage is parsed as a float, rounded up and negated, so 12.3 is
        // shown as -13.
        int int_damage = Mathf.CeilToInt(float.Parse(_damage_information["damage"].ToString())) * -1;

        // Only COMPATIBLE_HIT counts as critical for the number display.
        bool critical =
            int.Parse(_damage_information["compatible"].ToString()) == (int)NetworkDefine.DAMAGE_INFO.COMPATIBLE_HIT ? true : false;

        characterManager.characterOptions.SetDamageNumber(
            int_damage,
            critical,
            offence_character.transform.position,
            characterManager.transform.position);

        switch (int.Parse(_damage_information["compatible"].ToString()))
        {
            case (int)NetworkDefine.DAMAGE_INFO.COMPATIBLE_BAD:
                // 弱点攻撃
                characterManager.characterOptions.SePlay(SE_TYPE.QUEST_ATTACK_WEAK);
                break;
            case (int)NetworkDefine.DAMAGE_INFO.COMPATIBLE_NORMAL:
                // 通常攻撃
                characterManager.characterOptions.SePlay(SE_TYPE.QUEST_ATTACK_NORMAL);
                break;
            case (int)NetworkDefine.DAMAGE_INFO.COMPATIBLE_HIT:
                // 必殺
                characterManager.characterOptions.SePlay(SE_TYPE.QUEST_ATTACK_STRONG);
                break;
        }

        //こちらがバックアタック
        if ((int)_damage_information["direction"] == (int)NetworkDefine.Direction.DIRECTION_BEHIND)
        {
            characterManager.characterOptions.SePlay(SE_TYPE.QUEST_BACK_ATTACK);
            _offence_character_manager.characterOptions.SetBackStab();
        }

        //ここでHPを引く
        characterManager.characterData.CurrentHP -= (int)_damage_information["damage"];

        //HPが0以下だったら死亡チェック
        if (0 >= this.characterData.CurrentHP)
        {
            // 体力が0
            if (this.characterData.CurrentHP == 0)
            {
                // HP has already been reduced by the unboxed integer damage, before any effect
                // wait. HP of exactly 0 plays the down animation; below 0 plays the overkill
                // animation.
                characterManager.characterAnimation.ChangeAnimationSimple(NetworkDefine.AnimationType.CHARACTER_DEFENDER_DOWN);
            }
            else
            {
                // HPが0以下はオーバーキル
                characterManager.characterAnimation.ChangeAnimationSimple(NetworkDefine.AnimationType.CHARACTER_DEFENDER_OVERKILL);
            }

            // メッセージ 倒された
            if (QuestData.QuestPlayMode == (int)NetworkDefine.QuestPlayMode.NORMAL)
            {
                // プレイヤー
                if (characterManager.playerManager.isPlayer == true)
                {
                    // Team or enemy defeat message, keyed by the defeated character's id; it
                    // appears only in NORMAL play mode.
                    characterManager.questManager.uiQuestMain.quest_messsage_manager.GetMessages(
                        QuestMessage.DYNAMIC_MESSAGE_TYPE.DEFEAT_TEAM,
                        characterManager.characterData.CharacterID,
                        string.Empty);
                }
                // エネミー
                else
                {
                    characterManager.questManager.uiQuestMain.quest_messsage_manager.GetMessages(
                        QuestMessage.DYNAMIC_MESSAGE_TYPE.DEFEAT_ENEMY,
                        characterManager.characterData.CharacterID,
                        string.Empty);
                }
            }

            // Hp0Flag marks the death now, but Defeated or PhotonDefeated runs only near the end
            // of the coroutine, after the effects.
            this.characterData.Hp0Flag = true;
        }

        // 攻撃時の味方のテンションゲージ増加
        AttackTension((int)_damage_information["tension"], _offence_character_manager);

        //ヒット弾道演出
        string effectId = _damage_information["attack_hit_effect_id"].ToString();
        string short_effect_id = "12001";
        // The attacker's attribute picks the travelling hit effect, replacing the id read from the
        // damage table. Attributes outside 1 to 5 fall back to 12001.
        int attr = _offence_character_manager.characterData.CharacterAttribute;
        switch (attr)
        {
            case 1:
                effectId = "12003";
                break;
            case 2:
                effectId = "12002";
                break;
            case 3:
                effectId = "12004";
                break;
            case 4:
                effectId = "12005";
                break;
            case 5:
                effectId = "12001";
                break;
            default:
                effectId = "12001";
                break;
        }
        if ("0" != effectId)
        {
            // The travelling effect starts at the attacker, faces the defender, moves to it over
            // 0.2 seconds and is then destroyed.
            float hit_effect_animation_duration = 0.2f;

            GameObject _go_long_hit_effect = AssetManager.AssetLoad(
                                                (int)NetworkDefine.AssetFileVersion.VERSION_HitEffect,
                                                effectId,
                                                1);

            _go_long_hit_effect.SetActive(false);

            _go_long_hit_effect.transform.parent = characterManager.characterOptions.go_effect_base.transform;

            _go_long_hit_effect.transform.localScale = Vector3.one;

            _go_long_hit_effect.transform.position = offence_character.gameObject.transform.position;

            _go_long_hit_effect.transform.LookAt(characterManager.transform.position);

            _go_long_hit_effect.SetActive(true);

            // Ids numerically at or above 12001 move as a short attack; lower ids move as a long
            // attack.
            if (int.Parse(effectId) >= int.Parse(short_effect_id))
            {
                _go_long_hit_effect.AddComponent<MoveAnimation>().SetMoveAnimationByShortAttack(offence_character.transform.position, characterManager.transform.position, hit_effect_animation_duration);
            }
            else
            {
                _go_long_hit_effect.AddComponent<MoveAnimation>().SetMoveAnimationByLongAttack(offence_character.transform.position, characterManager.transform.position, hit_effect_animation_duration);
            }

            yield return new WaitForSeconds(hit_effect_animation_duration);

            if (null != _go_long_hit_effect)
            {
                Destroy(_go_long_hit_effect);
            }
        }

        // A continue during the wait means the quest state was reset, so the rest of this hit is
        // dropped.
        if (continueCount != questManager.questContinueManager.questContinueCount)
        {
            yield break;
        }
        // エフェクトを再生
        GameObject _go_hit_effect = AssetManager.AssetLoad(
                                        (int)NetworkDefine.AssetFileVersion.VERSION_HitEffect,
                                        _damage_information["attack_hit_attribute_effect_id"].ToString(),
                                        1);

        _go_hit_effect.SetActive(false);

        _go_hit_effect.transform.parent = characterManager.characterOptions.go_effect_base.transform;

        _go_hit_effect.transform.localScale = Vector3.one;

        // The attribute hit effect plays at the defender, and the coroutine waits for
        // EffectAnimationCoroutine to finish before continuing.
        _go_hit_effect.transform.position = characterManager.gameObject.transform.position;

        _go_hit_effect.transform.LookAt(characterManager.transform.position);

        _go_hit_effect.SetActive(true);

        yield return StartCoroutine(characterManager.questManager.EffectAnimationCoroutine(_go_hit_effect, false));
        if (continueCount != questManager.questContinueManager.questContinueCount)
        {
            yield break;
        }

        // 怯みモーション
        if (characterData.CharacterActionType == (int)NetworkDefine.CharacterActionType.CHARACTER_ACTIONTYPE_ATTACK)
        {
            // Only a character that is currently attacking reacts: below half HP it plays the
            // dangerous animation, otherwise the flinch animation.
            if (!this.CheckDamage())
            {
                this.characterManager.characterAnimation.ChangeAnimation(NetworkDefine.AnimationType.CHARACTER_DEFENDER_FLINCH);
            }
            else
            {
                this.characterManager.characterAnimation.ChangeAnimation(NetworkDefine.AnimationType.CHARACTER_DEFENDER_DANGEROUS);
            }

        }

        characterManager.questManager.CharacterAttackDamaged(_offence_character_manager, characterManager);

        // ダメージイベント実行
        if (this.OnCharacterDamage != null)
        {
            this.OnCharacterDamage();
        }

        // アビリティ関連
        SkillManager.AbilityAboutHP(_offence_character_manager, (int)_damage_information["damage"]);
        // 死亡するかどうか
        if (0 >= this.characterData.CurrentHP)
        {
            // The attacker lists this character only once, even if several hits land after HP
            // reached 0. Solo play defeats the character directly; multiplayer goes through
            // PhotonDefeated.
            if (!offence_character.characterDamage.defeatCharacters.Contains(characterManager))
            {
                offence_character.characterDamage.defeatCharacters.Add(characterManager);
            }
            // 自分
            if (GameManager.GamePlayMode == (int)NetworkDefine.GAME_PLAY_MODE.GAME_PLAY_MODE_SOLO)
            {
                characterManager.Defeated();
            }
            // マルチ
            else
            {
                characterManager.PhotonDefeated();
            }
        }

        //バックアタックとちぇっく
        if ((int)_damage_information["direction"] == (int)NetworkDefine.Direction.DIRECTION_BEHIND)
        {
            // The back attack is counted on the defender's data.
            characterData.AttackBehindCount++;
        }

        // ダメージを受けた後にマップにキャラがいるかの計算を行う
        characterManager.minimapCharacter.Attacked();
    }

    /// <summary>
    /// キャラクターが怯んでるかどうかの確認
    /// </summary>
    public bool CheckDamage()
    {
        // HPの半分の確認
        if (this.characterData.CharacterHP / 2 > this.characterData.CurrentHP)
        {
            // Example: with maximum HP 1000, current HP 499 gives true and current HP 500 gives
            // false.
            return true;
        }
        return false;
    }

    /// <summary>
    /// Moves the character by wind × deltaTime each frame until windTimer passes one second, so the
    /// total push is about the given vector. The push is then cleared.
    /// </summary>
    void Update()
    {
        if (windTime)
        {
            windTimer += Time.deltaTime;
            this.transform.position += wind * Time.deltaTime;
            if (windTimer > 1)
            {
                windTimer = 0;
                windTime = false;
                wind = Vector3.zero;
            }
        }
    }

    public void SetPositionByWind(Vector3 distance)
    {
        // A new push during a running one replaces the velocity but keeps the running timer, so it
        // lasts only for the time that is left.
        wind = distance;
        windTime = true;
    }

    //攻撃者側にテンションゲージ増加
    public void AttackTension(int _tension_status, CharacterManager _offence_character_manager)
    {
        // Tension status 3 gives a base of 50 and status 4 gives 25. Any other value gives 0, so
        // nothing is added.
        float addAmount = 0f;
        if (_tension_status == 3)
            addAmount = 50f;
        else if (_tension_status == 4)
            addAmount = 25f;

        //パッシブ 追撃時ゲージ増加量増加
        if (_offence_character_manager != null)
        {
            // The ability result minus one is used as the multiplier. Example: a result of 1.2
            // with a base of 50 adds 50 × 0.2 = 10. Results of 1 or less add nothing.
            float skillResult = SkillManager.AbilityAboutTension(_offence_character_manager, _tension_status) - 1f;
            float resultValue = addAmount * skillResult;

            if (resultValue > 0)
                _offence_character_manager.playerManager.tensionManager.SetAmount(resultValue);
        }
    }
}
