/*
 * Tracks timed stat modifiers, poison and taunt on one character, and turns them into the
 * percentage values on CharacterData each frame. Each Set method first runs the target's defence
 * ability check locally. It then broadcasts a buffered Photon RPC, and the RPC handler rebuilds
 * the effect on every client, finding the attacker by id and taking start and end times from that
 * client's quest clock. Update expires entries, multiplies the remaining rates into
 * ActiveSkillAtkUp, ActiveSkillDamageUp and ActiveSkillSpeedUp, ticks poison, releases taunt
 * control, and finally drives the status icon properties. Init must run before Update or any RPC,
 * because all of them read characterManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterBadStatus : Photon.MonoBehaviour
{
    public CharacterManager characterManager;
    public CharacterData characterData;

    /// <summary>
    /// Single-slot effects: a newer attack buff, damage-taken reduction, speed buff or taunt
    /// replaces the older one instead of stacking.
    /// </summary>
    private DamageResult.AtkRate atkRateUp;
    private DamageResult.PlusDamage damageDown;
    private DamageResult.MoveSpeed speedUp;
    private DamageResult.AngryDamage angry;

    /// <summary>
    /// Stacking effects, capped at three entries each by the RPC handlers. When a fourth arrives,
    /// the oldest entry at index 0 is dropped. Update multiplies all their rates together.
    /// </summary>
    private List<DamageResult.AtkRate> atkRateDown = new List<DamageResult.AtkRate>();
    private List<DamageResult.PlusDamage> damageUp = new List<DamageResult.PlusDamage>();
    private List<DamageResult.MoveSpeed> speedDown = new List<DamageResult.MoveSpeed>();
    private List<DamageResult.PoisonDamage> poison = new List<DamageResult.PoisonDamage>();

    /// <summary>
    /// Each icon object is paired with a flag. The matching property setter creates or destroys the
    /// object only when the flag changes value.
    /// </summary>
    private GameObject atkEffect;
    private bool _atkBadStatus;

    private GameObject damageEffect;
    private bool _damageBadStatus;

    private GameObject speedEffect;
    private bool _speedBadStatus;

    private GameObject poisonEffect;
    private bool _poisonBadStatus;

    private GameObject angryffect;
    private bool _angryBadStatus;

    public CharacterBadStatus()
    {
    }

    /// <summary>
    /// Stores the owning manager and its data. Every other member dereferences these, so this must
    /// be called before the first Update or RPC reaches the component.
    /// </summary>
    public void Init(CharacterManager cm)
    {
        characterManager = cm;
        characterData = cm.characterData;
    }

	/// <summary>
	/// For the local player's character, each running effect adjusts itself through its own
	/// RunContinue, using the quest time limit and the current quest time. For any other character,
	/// every effect, including taunt, is dropped.
	/// </summary>
	public void RunContinue()
    {
        if (characterManager.playerManager.isPlayer)
        {
            // int.Parse throws if QuestTimeLimit is not a plain integer string.
            int limit = int.Parse(characterManager.questManager.questData.QuestTimeLimit);
            if (atkRateUp != null)
            {
                atkRateUp.RunContinue(limit, characterManager.questManager.QuestTime);
            }
            foreach (DamageResult.AtkRate atkRateDownData in atkRateDown)
            {
                atkRateDownData.RunContinue(limit, characterManager.questManager.QuestTime);
            }
            foreach (DamageResult.PlusDamage damageUpData in damageUp)
            {
                damageUpData.RunContinue(limit, characterManager.questManager.QuestTime);
            }
            if (damageDown != null)
            {
                damageDown.RunContinue(limit, characterManager.questManager.QuestTime);
            }
            if (speedUp != null)
            {
                speedUp.RunContinue(limit, characterManager.questManager.QuestTime);
            }
            foreach (DamageResult.MoveSpeed speedDownData in speedDown)
            {
                speedDownData.RunContinue(limit, characterManager.questManager.QuestTime);
            }
            foreach (DamageResult.PoisonDamage poisonData in poison)
            {
                poisonData.RunContinue(limit, characterManager.questManager.QuestTime);
            }
        }
        else
        {
            atkRateUp = null;
            atkRateDown.Clear();
            damageUp.Clear();
            damageDown = null;
            speedUp = null;
            speedDown.Clear();
            poison.Clear();
            angry = null;
        }
    }

    /// <summary>
    /// A rate below 100 lowers attack, so only debuffs go through the defence ability check. Buffs
    /// and the 100 reset are always sent. The RPC carries the attacker's id rather than the object,
    /// so every client can look the attacker up in its own character list.
    /// </summary>
    public void SetAtkRate(DamageResult.AtkRate atk)
    {
        if(atk.rate < 100f && SkillManager.AbilityAboutDefence(atk.skillData, characterManager, (int)SkillManager.SkillAbilityInfo.状態異常防止_攻撃低下))
        {
            return;
        }
        // AllBuffered also replays the call to players who join later, so the effect is rebuilt on
        // their clients as well.
        photonView.RPC("PhotonSetAtkRate", PhotonTargets.AllBuffered, new object[] { atk.offence.characterData.Id, atk.rate, atk.time });
    }

    [RPC]
    public void PhotonSetAtkRate(string charId, float rate, float time)
    {
        // Exactly 100 is a reset marker: it clears all attack debuffs but leaves atkRateUp in
        // place until it expires.
        if (rate == 100f)
        {
            atkRateDown.Clear();
            return;
        }

        // The skill data argument is null here, so the rebuilt effect carries only attacker,
        // target, rate and duration. The end time is start plus duration, both on this client's
        // quest clock.
        DamageResult.AtkRate atk = new DamageResult.AtkRate(null, GetOffenceCharacter(charId), characterManager, rate, time);
        atk.startTime = characterManager.questManager.QuestTime;
        atk.endTime = atk.startTime + atk.time;
        if(rate > 100f)
        {
            atkRateUp = atk;
        }
        else if(rate < 100f)
        {
            // Example: with debuffs [A, B, C], a fourth debuff D removes A, and the list becomes
            // [B, C, D].
            if (atkRateDown.Count >= 3)
            {
                atkRateDown.RemoveAt(0);
            }
            atkRateDown.Add(atk);
        }
        return;
    }

    /// <summary>
    /// For damage taken, the sense is reversed: a rate above 100 makes the character take more
    /// damage, so that is the case the defence ability can block.
    /// </summary>
    public void SetPlusDamage(DamageResult.PlusDamage damage)
    {
        if (damage.rate > 100f && SkillManager.AbilityAboutDefence(damage.skillData, characterManager, (int)SkillManager.SkillAbilityInfo.状態異常防止_被ダメージ増加))
        {
            return;
        }
        photonView.RPC("PhotonSetPlusDamage", PhotonTargets.AllBuffered, new object[] { damage.offence.characterData.Id, damage.rate, damage.time });
    }

    [RPC]
    public void PhotonSetPlusDamage(string charId, float rate, float time)
    {
        // 100 clears only the stacked damage-taken increases; damageDown stays until it expires.
        if (rate == 100f)
        {
            damageUp.Clear();
            return;
        }
        DamageResult.PlusDamage dmg = new DamageResult.PlusDamage(null, GetOffenceCharacter(charId), characterManager, rate, time);
        dmg.startTime = characterManager.questManager.QuestTime;
        dmg.endTime = dmg.startTime + dmg.time;
        if (rate > 100f)
        {
            if (damageUp.Count >= 3)
            {
                damageUp.RemoveAt(0);
            }
            damageUp.Add(dmg);
        }
        else if (rate < 100f)
        {
            damageDown = dmg;
        }
        return;
    }

    /// <summary>
    /// pool is forwarded to every client so that the handler can refuse a second pooled effect.
    /// </summary>
    public void SetMoveSpeed(DamageResult.MoveSpeed ms, bool pool = false)
    {
        if (ms.rate < 100f && SkillManager.AbilityAboutDefence(ms.skillData, characterManager, (int)SkillManager.SkillAbilityInfo.状態異常防止_移動速度減少))
        {
            return;
        }
        photonView.RPC("PhotonSetMoveSpeed", PhotonTargets.AllBuffered, new object[] { ms.offence.characterData.Id, ms.rate, ms.time, pool });
    }

    [RPC]
    public void PhotonSetMoveSpeed(string charId, float rate, float time, bool pool)
    {
        if (rate == 100f)
        {
            speedDown.Clear();
            return;
        }

        DamageResult.MoveSpeed speed = new DamageResult.MoveSpeed(null, GetOffenceCharacter(charId), characterManager, rate, time);
        speed.pool = pool;
        speed.startTime = characterManager.questManager.QuestTime;
        speed.endTime = speed.startTime + speed.time;

        //プールなら、すでにある場合登録しない。
        foreach (DamageResult.MoveSpeed item in speedDown)
        {
            // A pooled effect is ignored while any pooled entry is already in speedDown. This
            // check runs before the rate test, so it also blocks a pooled speed buff. Non-pooled
            // effects are never blocked here.
            if (item.pool && speed.pool)
            {
                return;
            }
        }

        if (rate > 100f)
        {
            speedUp = speed;
        }
        else if (rate < 100f)
        {
            if (speedDown.Count >= 3)
            {
                speedDown.RemoveAt(0);
            }
            speedDown.Add(speed);
        }
        return;
    }

    /// <summary>
    /// Poison has no buff or debuff direction, so the defence ability is checked on every
    /// application. times, the number of ticks, is sent instead of a duration.
    /// </summary>
    public void SetPoisonDamage(DamageResult.PoisonDamage poisonDamage, bool pool = false)
    {
        if (SkillManager.AbilityAboutDefence(poisonDamage.skillData, characterManager, (int)SkillManager.SkillAbilityInfo.状態異常防止_毒ダメージ))
        {
            return;
        }
        photonView.RPC("PhotonSetPoisonDamage", PhotonTargets.AllBuffered, new object[] { poisonDamage.offence.characterData.Id, poisonDamage.rate, poisonDamage.times, pool });
    }

    [RPC]
    public void PhotonSetPoisonDamage(string charId, float rate, int times, bool pool)
    {
        // For poison the reset marker is a rate of 0, not 100; it clears every poison entry.
        if (rate == 0f)
        {
            poison.Clear();
            return;
        }

        DamageResult.PoisonDamage poisonDamage = 
            new DamageResult.PoisonDamage (null, GetOffenceCharacter(charId), characterManager, rate, times);
        poisonDamage.pool = pool;
        poisonDamage.startTime = characterManager.questManager.QuestTime;
        // endTime equals startTime, so the first tick fires on the first Update after the quest
        // clock moves past the moment of application. After that, Update spaces the ticks by the
        // effect's time.
        poisonDamage.endTime = poisonDamage.startTime;

        //プールなら、すでにある場合登録しない。
        foreach (DamageResult.PoisonDamage item in poison)
        {
            if (item.pool && poisonDamage.pool)
            {
                return;
            }
        }
        // Same three-entry cap as the debuff lists. The pooled check above also limits pooled
        // poison to one entry at a time.
        if (poison.Count >= 3)
        {
            poison.RemoveAt(0);
        }
        poison.Add(poisonDamage);
    }

    /// <summary>
    /// 挑発からのエンドウェイトアタックセット
    /// </summary>
    public void SetAngryDamage(DamageResult.AngryDamage angryDamage)
    {
        // Only the attacker's id and the duration are sent. No defence ability is checked for
        // taunt.
        photonView.RPC("PhotonSetAngryDamage", PhotonTargets.AllBuffered, new object[] { angryDamage.offence.characterData.Id, angryDamage.time });
    }

    [RPC]
    public void PhotonSetAngryDamage(string charId, float time)
    {
        // The local variable shadows the field; the assignment below stores it in the field.
        DamageResult.AngryDamage angry = new DamageResult.AngryDamage(null, GetOffenceCharacter(charId), characterManager, time);
        angry.startTime = characterManager.questManager.QuestTime;
        angry.endTime = angry.startTime + angry.time;
        this.angry = angry;
        //コントロールをキャラクターに渡す
        characterData.ControlFlag = false;
        // Control has already been taken away, and the character is aimed at the attacker's
        // current position and object, then set moving with AI select status 2. Update keeps
        // ControlFlag false until the taunt ends.
        characterData.CharacterNewMovePointer = angry.offence.transform.position;
        characterData.CharacterMoveTarget = angry.offence.gameObject;
        characterData.CharacterMoveTargetID = angry.offence.characterData.Id;
        characterManager.SetMove(1);
        //エンドウェイトアタック
        characterData.CharacterAISelectStatus = 2;
    }

    /// <summary>
    /// Linear search of the quest's character list by id. Returns null when no character matches.
    /// The result becomes the effect's offence character.
    /// </summary>
    private CharacterManager GetOffenceCharacter(string id)
    {
        foreach (CharacterManager cm in characterManager.questManager.characterManagerList)
        {
            if (cm.characterData.Id == id)
            {
                return cm;
            }
        }
        return null;
    }

    // Update is called once per frame
    void Update()
    {
        //テーブルのレート参照
        float currentQuestTime = characterManager.questManager.QuestTime;
        // An effect expires only once its end time is strictly earlier than the current quest
        // time.
        if (atkRateUp != null || atkRateDown.Count != 0)
        {
            if (atkRateUp != null && atkRateUp.endTime < currentQuestTime)
            {
                atkRateUp = null;
            }
            DamageResult.AtkRate removeRate = null;
            foreach (DamageResult.AtkRate ar in atkRateDown)
            {
                if (ar.endTime < currentQuestTime)
                {
                    removeRate = ar;
                }
            }
            if (removeRate != null)
            {
                atkRateDown.Remove(removeRate);
            }

            //計算
            float allRate = 100;
            // Rates are percentages multiplied from a base of 100. Example: a buff of 120 with
            // debuffs of 80 and 50 gives 100 × 1.2 × 0.8 × 0.5 = 48, so ActiveSkillAtkUp becomes
            // 48.
            if (atkRateUp != null)
            {
                allRate *= (atkRateUp.rate / 100f);
            }
            foreach (DamageResult.AtkRate ar in atkRateDown)
            {
                if (ar != null)
                {
                    allRate *= (ar.rate / 100f);
                }
            }
            characterData.ActiveSkillAtkUp = allRate;
        }
        else
        {
            // With no attack effects, the value returns to the neutral 100.
            characterData.ActiveSkillAtkUp = 100;
        }

        //テーブルのレート参照
        if (damageUp.Count != 0 || damageDown != null)
        {
            // damageDown is the single-slot reduction and damageUp holds the stacked increases.
            // Example: 80 with two entries of 150 gives 100 × 0.8 × 1.5 × 1.5 = 180.
            if (damageDown != null && damageDown.endTime < currentQuestTime)
            {
                damageDown = null;
            }
            DamageResult.PlusDamage removePd = null;
            foreach (DamageResult.PlusDamage pd in damageUp)
            {
                if (pd.endTime < currentQuestTime)
                {
                    removePd = pd;
                }
            }
            if (removePd != null)
            {
                damageUp.Remove(removePd);
            }

            //計算
            float allRate = 100;
            if (damageDown != null)
            {
                allRate *= (damageDown.rate / 100f);
            }
            foreach (DamageResult.PlusDamage pd in damageUp)
            {
                if (pd != null)
                {
                    allRate *= (pd.rate / 100f);
                }
            }
            characterData.ActiveSkillDamageUp = allRate;
        }
        else
        {
            characterData.ActiveSkillDamageUp = 100;
        }

        //テーブルのレート参照
        if (speedUp != null || speedDown.Count != 0)
        {
            if (speedUp != null && speedUp.endTime < currentQuestTime)
            {
                speedUp = null;
            }
            DamageResult.MoveSpeed removeMd = null;
            foreach (DamageResult.MoveSpeed sd in speedDown)
            {
                if (sd.endTime < currentQuestTime)
                {
                    removeMd = sd;
                }
            }
            if (removeMd != null)
            {
                speedDown.Remove(removeMd);
            }

            //計算
            float allRate = 100;
            if (speedUp != null)
            {
                // Multiplying by 0.01 is the same percentage scaling as dividing by 100 in the two
                // blocks above.
                allRate *= (speedUp.rate * 0.01f);
            }
            foreach (DamageResult.MoveSpeed sd in speedDown)
            {
                if (sd != null)
                {
                    allRate *= (sd.rate * 0.01f);
                }
            }
            characterData.ActiveSkillSpeedUp = allRate;
        }
        else
        {
            characterData.ActiveSkillSpeedUp = 100;
        }

        if (poison.Count != 0)
        {
            DamageResult.PoisonDamage removeDot = null;
            foreach (DamageResult.PoisonDamage dd in poison)
            {
                // Each tick takes a percentage of current HP, truncated to an integer: rate 10 at
                // 537 HP deals (int)53.7 = 53. Later ticks therefore shrink as HP falls.
                if (dd.endTime < currentQuestTime)
                {
                    //ダメージ演出
                    int dmgPoint = (int)(dd.rate * characterData.CurrentHP * 0.01f);
                    // The damage number is shown as a negative value, just below the character's
                    // position.
                    characterManager.characterOptions.SetDamageNumber(dmgPoint * -1, false, characterManager.transform.position + new Vector3(0, -1f, 0), characterManager.transform.position);
                    //ダメージ
                    characterManager.characterData.CurrentHP -= dmgPoint;
                    dd.times -= 1;
                    // The next tick is scheduled dd.time after now, and times counts the ticks
                    // still left.
                    dd.endTime = characterManager.questManager.QuestTime + dd.time;

                    // パッシブ発動
                    characterManager.questManager.CharacterActiveSkillDamaged(dd.offence, dd.cm);

                    //ダメージイベント実行
                    if (characterManager.characterDamage.OnCharacterDamage != null)
                    {
                        characterManager.characterDamage.OnCharacterDamage();
                    }
                    //HP0チェック
                    if (0 >= this.characterData.CurrentHP)
                    {
                        // Poison that takes HP to 0 or below defeats the character here directly.
                        // The attacker records the defeat once in its defeatCharacters list, and
                        // the entry is queued for removal.
                        this.characterData.Hp0Flag = true;
                        characterManager.Defeated();
                        if(!dd.offence.characterDamage.defeatCharacters.Contains(characterManager))
                        {
                            dd.offence.characterDamage.defeatCharacters.Add(characterManager);
                        }
                        removeDot = dd;
                    }
                }
                // After the last tick, when times reaches 0, the entry is queued for removal.
                if (dd.times == 0)
                {
                    removeDot = dd;
                }
            }
            if (removeDot != null)
            {
                poison.Remove(removeDot);
            }
        }

        //挑発
        if (angry != null)
        {
            //終了時間
            if (angry.endTime < currentQuestTime)
            {
                // When the taunt expires, control is handed back. While it lasts, ControlFlag is
                // forced false every frame, overriding anything else that sets it.
                characterData.ControlFlag = true;
                angry = null;
            }
            else
            {
                characterData.ControlFlag = false;
            }
        }

        //演出表示
        if (atkRateDown.Count == 0)
        {
            // Icons follow only the harmful side of each effect: attack debuffs, damage-taken
            // increases, slows, poison and taunt. Buffs show no icon. Assigning these every frame
            // is cheap, because the setters act only on a change.
            atkBadStatus = false;
        }else
        {
            atkBadStatus = true;
        }

        if (damageUp.Count == 0)
        {
            damageBadStatus = false;
        }
        else
        {
            damageBadStatus = true;
        }

        if (speedDown.Count == 0)
        {
            speedBadStatus = false;
        }
        else
        {
            speedBadStatus = true;
        }

        //毒になってない
        if (poison.Count == 0)
        {
            poisonBadStatus = false;
        }
        else
        {
            poisonBadStatus = true;
        }

        //挑発されてない
        if (angry == null)
        {
            angryBadStatus = false;
        }
        else
        {
            angryBadStatus = true;
        }
    }

    /// <summary>
    /// The setter acts only on a true-to-false change, destroying atkEffect if one exists.
    /// </summary>
    public bool atkBadStatus
    {
        set
        {
            if (_atkBadStatus == true && value == false)
            {
                if (atkEffect != null)
                {
                    Destroy(atkEffect);
                }
            }
            _atkBadStatus = value;
        }

        get
        {
            return _atkBadStatus;
        }
    }

    public bool damageBadStatus
    {
        set
        {
            if (_damageBadStatus == true && value == false)
            {
                if (damageEffect != null)
                {
                    Destroy(damageEffect);
                }
            }
            _damageBadStatus = value;
        }

        get
        {
            return _damageBadStatus;
        }
    }

    public bool speedBadStatus
    {
        set
        {
            if (_speedBadStatus == true && value == false)
            {
                if (speedEffect != null)
                {
                    Destroy(speedEffect);
                }
            }
            else if (_speedBadStatus == false && value == true)
            {
                // On a false-to-true change, the icon is instantiated from the downloaded common
                // in-quest icon bundle, using the asset name given, and parented under this
                // character.
                speedEffect = UIUtils.MoveChildCell(
                    AssetBundleManager.GetDownloadedAssetBundle((int)NetworkDefine.AssetFileVersion.VERSION_Common_InQuestIcon, "5003")
                    , this.transform);
            }
            _speedBadStatus = value;
        }

        get
        {
            return _speedBadStatus;
        }
    }

    public bool poisonBadStatus
    {
        set
        {
            if (_poisonBadStatus == true && value == false)
            {
                if (poisonEffect != null)
                {
                    Destroy(poisonEffect);
                }
            }
            else if (_poisonBadStatus == false && value == true)
            {
                // Same pattern as speedBadStatus, with its own asset name; leaving poison destroys
                // the icon.
                poisonEffect = UIUtils.MoveChildCell(
                    AssetBundleManager.GetDownloadedAssetBundle((int)NetworkDefine.AssetFileVersion.VERSION_Common_InQuestIcon, "5001")
                    , this.transform);
            }
            _poisonBadStatus = value;
        }

        get
        {
            return _poisonBadStatus;
        }
    }

    public bool angryBadStatus
    {
        set
        {
            if (_angryBadStatus == true && value == false)
            {
                if (angryffect != null)
                {
                    Destroy(angryffect);
                }
            }
            else if (_angryBadStatus == false && value == true)
            {
                // Same pattern for taunt; the icon lives in angryffect.
                angryffect = UIUtils.MoveChildCell(
                    AssetBundleManager.GetDownloadedAssetBundle((int)NetworkDefine.AssetFileVersion.VERSION_Common_InQuestIcon, "5002")
                    , this.transform);
            }
            _angryBadStatus = value;
        }

        get
        {
            return _angryBadStatus;
        }
    }
}
