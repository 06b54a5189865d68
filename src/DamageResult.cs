/*
 * Gathers the effects of one skill use and applies them to characters in a single pass. Callers
 * fill the public lists and the optional area fields, then call SubmitResult once. SubmitResult
 * changes HP first, with defeat handling, animation and damage numbers. It then passes each timed
 * status to the target's characterBadstatus, applies wind displacement, and asks the attacker's
 * questManager to create any poison pool, slow pool or bomb. The nested classes carry the data for
 * each kind of effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DamageResult
{
    /// <summary>
    /// The acting character. SubmitResult reads its defeat list, defeat counter, questManager and
    /// position, so it must be non-null before submitting.
    /// </summary>
    public CharacterManager offence = null;

    public List<HpAdd> hpAdd = new List<HpAdd>();
    public List<AtkRate> atkRate = new List<AtkRate>();
    public List<PlusDamage> plusDamage = new List<PlusDamage>();
    public List<MoveSpeed> moveSpeed = new List<MoveSpeed>();
    public List<PoisonDamage> poison = new List<PoisonDamage>();
    public List<AngryDamage> angry = new List<AngryDamage>();
    public List<WindSkill> wind = new List<WindSkill>();
    public PoisonArea poisonArea = null;
    public SlowArea slowArea = null;
    public BombArea bombArea = null;

    /// <summary>
    /// Sets the acting character and starts the effect lists empty. The three area fields stay null
    /// unless a caller assigns them, and SubmitResult skips any that are null.
    /// </summary>
    public DamageResult(CharacterManager self)
    {
        offence = self;

        hpAdd = new List<HpAdd>();
        atkRate = new List<AtkRate>();
        plusDamage = new List<PlusDamage>();
        moveSpeed = new List<MoveSpeed>();
        poison = new List<PoisonDamage>();
        wind = new List<WindSkill>();
    }

    /// <summary>
    /// Reads the lists in a fixed order: HP changes, then attack rate, extra damage, move speed,
    /// poison and anger statuses, then wind, then areas. Duplicate entries for one character are
    /// applied once per entry.
    /// </summary>
    public void SubmitResult()
    {
        foreach (var hp in hpAdd)
        {
            // Taken before the HP change so that a character whose SubsistenceFlag turns false
            // through this entry is credited to the attacker further down.
            bool old_flag = hp.cm.characterData.SubsistenceFlag;
            // Only the upper bound is clamped. With 80 HP of 100, adding +50 gives 100, while
            // adding -90 gives -10, which takes the defeat branch below.
            hp.cm.characterData.CurrentHP = Mathf.Min(hp.cm.characterData.CurrentHP + hp.add, hp.cm.characterData.CurrentMaxHP);
            if (hp.cm.characterDamage.OnCharacterDamage != null)
                hp.cm.characterDamage.OnCharacterDamage();
            if (hp.cm.characterData.CurrentHP <= 0)
            {
                hp.cm.characterData.Hp0Flag = true;
                // A character hit by several entries in one submit is added to the attacker's
                // defeat list only once, but Defeated and CharacterDefeated still run for every
                // entry that leaves HP at or below zero.
                if (!offence.characterDamage.defeatCharacters.Contains(hp.cm))
                    offence.characterDamage.defeatCharacters.Add(hp.cm);
                hp.cm.Defeated();
                hp.cm.questManager.CharacterDefeated(hp.cm);
            }
            // Picks the hit reaction. If CheckDamage is false the character goes to idle,
            // otherwise a living character is knocked back and a character at zero HP or less
            // plays the death motion.
            if (!hp.cm.CheckDamage())
            {
                hp.cm.characterAnimation.ChangeAnimationSimple((int)CHARACTER_MOTION_TYPE.IDLE);
            }
            else if (hp.cm.characterData.CurrentHP > 0)
            {
                hp.cm.characterAnimation.ChangeAnimationSimple((int)CHARACTER_MOTION_TYPE.KNOCKBACK);
            }
            else
            {
                hp.cm.characterAnimation.ChangeAnimationSimple((int)CHARACTER_MOTION_TYPE.DAMAGE_DETH);
            }
            bool now_flag = hp.cm.characterData.SubsistenceFlag;
            if (old_flag == true && now_flag == false) offence.characterData.ActiveSkillDefeatedCount++;
            // Only negative amounts count as damage for quest tracking and the minimap. Healing
            // skips both but still shows a number below.
            if (hp.add < 0)
            {
                hp.cm.questManager.CharacterActiveSkillDamaged(offence, hp.cm);
                hp.cm.minimapCharacter.Attacked();
            }
            hp.cm.characterOptions.SetDamageNumber(hp.add, false, offence.transform.position, hp.cm.transform.position);
        }
        foreach (var at in atkRate)
        {
            // The status lists are handed over as entry objects, so the bad-status component
            // receives the same instance the caller built.
            at.cm.characterDamage.characterBadstatus.SetAtkRate(at);
        }
        foreach (var pd in plusDamage)
        {
            pd.cm.characterDamage.characterBadstatus.SetPlusDamage(pd);
        }
        foreach (var ms in moveSpeed)
        {
            ms.cm.characterDamage.characterBadstatus.SetMoveSpeed(ms, false);
        }
        foreach (var pd in poison)
        {
            pd.cm.characterDamage.characterBadstatus.SetPoisonDamage(pd, false);
        }
        foreach (var ag in angry)
        {
            ag.cm.characterDamage.characterBadstatus.SetAngryDamage(ag);
        }
        foreach (var w in wind)
        {
            w.cm.characterDamage.SetPositionByWind(w.distance);
        }
        // Areas are created through the attacker's questManager, not the targets', so they are
        // made even when every HP list is empty.
        if (poisonArea != null)
        {
            offence.questManager.MakePoisonPool(poisonArea);
        }
        if (slowArea != null)
        {
            offence.questManager.MakeSlowPool(slowArea);
        }
        if (bombArea != null)
        {
            offence.questManager.MakeBomb(bombArea);
        }
    }

    /// <summary>
    /// One HP change for one character. A negative add is damage and a positive add is healing.
    /// </summary>
    public class HpAdd : SkillEffect
    {
        public CharacterManager cm;
        public int add;

        public HpAdd(CharacterManager cm, int add)
        {
            this.cm = cm;
            this.add = add;
        }
    }

    public class AtkRate : SkillEffect
    {
        public float startTime, endTime;  // 効果の開始・終了（クエスト時間）
        /// <summary>
        /// The expression reduces to shifting by quest_time capped at 120, whatever limit is. With
        /// quest_time 300 both times move back by 120; with quest_time 50 they move back by 50.
        /// </summary>
        public void RunContinue(int limit, float quest_time) { float shift = quest_time - Mathf.Max(limit - (limit - quest_time + 120), 0); startTime -= shift; endTime -= shift; }  // コンティニューで戻るクエスト時間（QuestContinue.QuestTime）に合わせる
        public CharacterActiveSkillEffectData skillData;

        public CharacterManager offence;
        public CharacterManager cm;
        public float rate;
        public float time;

        public AtkRate(CharacterActiveSkillEffectData data, CharacterManager offence, CharacterManager cm, float rate, float time)
        {
            skillData = data;
            this.offence = offence;
            this.cm = cm;
            this.rate = rate;
            this.time = time;
        }
    }

    public class PlusDamage : SkillEffect
    {
        public float startTime, endTime;  // 効果の開始・終了（クエスト時間）
        public void RunContinue(int limit, float quest_time) { float shift = quest_time - Mathf.Max(limit - (limit - quest_time + 120), 0); startTime -= shift; endTime -= shift; }  // コンティニューで戻るクエスト時間（QuestContinue.QuestTime）に合わせる
        public CharacterActiveSkillEffectData skillData;

        public CharacterManager offence;
        public CharacterManager cm;
        public float rate;
        public float time;

        public PlusDamage(CharacterActiveSkillEffectData data, CharacterManager offence, CharacterManager cm,
            float rate, float time)
        {
            skillData = data;
            this.offence = offence;
            this.cm = cm;
            this.rate = rate;
            this.time = time;
        }
    }

    public class MoveSpeed : SkillEffect
    {
        public float startTime, endTime;  // 効果の開始・終了（クエスト時間）
        public void RunContinue(int limit, float quest_time) { float shift = quest_time - Mathf.Max(limit - (limit - quest_time + 120), 0); startTime -= shift; endTime -= shift; }  // コンティニューで戻るクエスト時間（QuestContinue.QuestTime）に合わせる
        public CharacterActiveSkillEffectData skillData;

        public CharacterManager offence;
        public CharacterManager cm;
        public float rate;
        public float time;
        /// <summary>
        /// Not set by the constructor, so it stays false unless a caller sets it.
        /// </summary>
        public bool pool;

        public MoveSpeed(CharacterActiveSkillEffectData data, CharacterManager offence, CharacterManager cm, float rate, float time)
        {
            skillData = data;
            this.offence = offence;
            this.cm = cm;
            this.rate = rate;
            this.time = time;
        }
    }

    public class PoisonDamage : SkillEffect
    {
        public float startTime, endTime;  // 効果の開始・終了（クエスト時間）
        public void RunContinue(int limit, float quest_time) { float shift = quest_time - Mathf.Max(limit - (limit - quest_time + 120), 0); startTime -= shift; endTime -= shift; }  // コンティニューで戻るクエスト時間（QuestContinue.QuestTime）に合わせる
        public CharacterActiveSkillEffectData skillData;

        public CharacterManager offence;
        public CharacterManager cm;
        public float rate;
        public int time;
        public int times;
        public bool pool;

        public PoisonDamage(CharacterActiveSkillEffectData data, CharacterManager offence, CharacterManager cm,
            float rate, int times)
        {
            skillData = data;
            this.offence = offence;
            this.cm = cm;
            this.rate = rate;
            // The constructor fixes time at 3 regardless of the skill, and the caller supplies
            // times.
            time = 3;
            this.times = times;
        }
    }

    public class AngryDamage : SkillEffect
    {
        public float startTime, endTime;  // 効果の開始・終了（クエスト時間）
        public CharacterActiveSkillEffectData skillData;

        public CharacterManager offence;
        public CharacterManager cm;
        public float time;

        public AngryDamage(CharacterActiveSkillEffectData data, CharacterManager offence, CharacterManager cm, float time)
        {
            skillData = data;
            this.offence = offence;
            this.cm = cm;
            this.time = time;
        }
    }

    /// <summary>
    /// Describes a poison pool to spawn: the target value, the range, a lifetime, and the
    /// PoisonDamage that the pool applies.
    /// </summary>
    public class PoisonArea : SkillArea
    {
        public int target;
        public SkillRange area;
        public PoisonDamage damage;
        public float time;

        public PoisonArea(int target, SkillRange area, float time, PoisonDamage damage)
        {
            this.target = target;
            this.area = area;
            this.time = time;
            this.damage = damage;
        }
    }

    public class SlowArea : SkillArea
    {
        public int target;
        public SkillRange area;
        public float time;
        public MoveSpeed speed;

        public SlowArea(int target, SkillRange area, float time, MoveSpeed speed)
        {
            this.target = target;
            this.area = area;
            this.time = time;
            this.speed = speed;
        }
    }

    /// <summary>
    /// Unlike the other areas, a bomb keeps its own attacker reference and a plain damage value
    /// instead of a status entry.
    /// </summary>
    public class BombArea : SkillArea
    {
        public CharacterManager offence;
        public int target;
        public SkillRange area;
        public float damage;
        public float time;

        public BombArea(CharacterManager offence, int target, SkillRange area, float damage, float time)
        {
            this.offence = offence;
            this.target = target;
            this.area = area;
            this.damage = damage;
            this.time = time;
        }
    }

    /// <summary>
    /// A displacement vector for one character, passed unchanged to SetPositionByWind.
    /// </summary>
    public class WindSkill
    {
        public CharacterManager cm;
        public Vector3 distance;

        public WindSkill(CharacterManager cm, Vector3 distance)
        {
            this.cm = cm;
            this.distance = distance;
        }
    }
}
