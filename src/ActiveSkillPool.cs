/*
 * Runs one timed area effect on the field: a poison pool, a slow pool, a bomb, or a purely visual
 * effect, chosen by which Set method is called. Each Set method loads an effect object, places it
 * and parents it under this object, and sets the lifetime. FixedUpdate advances a shared timer,
 * except while the quest is in TENSION status. Poison and slow affect the offence player's enemies
 * inside the circle on every physics step until their own time runs out, while the bomb deals
 * damage once when its time is reached. After the lifetime passes, the child Animator gets "End"
 * and the object is destroyed one second later.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ActiveSkillPool : MonoBehaviour
{
	/// <summary>
	/// Circle used for hit tests; only the poison, slow and bomb setters assign it, not SetEffect.
	/// </summary>
	private SkillRange area;
	private DamageResult.PoisonArea poisonInfo;
	private DamageResult.SlowArea slowInfo;
	private DamageResult.BombArea bombInfo;
	private GameObject effect;
	private CharacterManager offence;
	private QuestManager questManager;
	/// <summary>
	/// Lifetime copied from the info's time; the end animation starts once time is strictly greater
	/// than it.
	/// </summary>
	private float effectTime;
	/// <summary>
	/// Accumulated fixed time; it does not advance while the quest is in TENSION status.
	/// </summary>
	private float time;
	/// <summary>
	/// Guards EndActivePool so the delayed destroy is scheduled only once.
	/// </summary>
	private bool end;

	public void SetPoisonPool(DamageResult.PoisonArea _poisonInfo, QuestManager _questManager)
	{
		questManager = _questManager;

		poisonInfo = _poisonInfo;
		offence = poisonInfo.damage.offence;
		area = poisonInfo.area;
		effect = AssetManager.AssetLoad(7, "6202", 1);
		gameObject.name = "PoisonPool";
		// SetArea needs effect and area already assigned; bombInfo is still null on this path, so
		// the effect is scaled to the radius.
		SetArea();
		effectTime = poisonInfo.time;
	}

	public void SetSlowPool(DamageResult.SlowArea _slowInfo, QuestManager _questManager)
	{
		questManager = _questManager;

		slowInfo = _slowInfo;
		offence = slowInfo.speed.offence;
		area = slowInfo.area;
		effect = AssetManager.AssetLoad(7, "6205", 1);
		gameObject.name = "SlowPool";
		SetArea();
		effectTime = slowInfo.time;
	}

	public void SetBomb(DamageResult.BombArea _bombInfo, QuestManager _questManager)
	{
		questManager = _questManager;

		bombInfo = _bombInfo;
		offence = bombInfo.offence;
		area = bombInfo.area;
		effect = AssetManager.AssetLoad(7, "6201", 1);
		gameObject.name = "Bomb";
		SetArea();
		effectTime = bombInfo.time;
	}

	public void SetEffect(Vector3 center, float scale, float time, string effectId, QuestManager _questManager)
	{
		questManager = _questManager;

		effect = AssetManager.AssetLoad(7, effectId, 1);
		effect.transform.position = center;
		// The same id that SetBomb loads keeps unit scale, as SetArea does for bombs; other
		// effects are flattened to 0.1 in y and stretched to scale in x and z.
		if (effectId != "6201")
		{
			effect.transform.localScale = new Vector3(scale, 0.1f, scale);
		}
		else
		{
			effect.transform.localScale = Vector3.one;
		}

		effect.transform.parent = transform;
		effectTime = time;
	}

	private void SetArea()
	{
		effect.transform.position = area.Center;

		// bombInfo is non-null here only after SetBomb, so pools are sized by RangeRadius and
		// bombs keep their own scale.
		if (bombInfo == null)
		{
			effect.transform.localScale = new Vector3(area.RangeRadius, 0.1f, area.RangeRadius);
		}
		else
		{
			effect.transform.localScale = Vector3.one;
		}

		effect.transform.parent = transform;
	}

	private void FixedUpdate()
	{
		if (questManager == null)
		{
			return;
		}

		// Returning before the timer update freezes every pool and bomb countdown during tension.
		if (questManager.questData.QuestStatus == QUEST_STATUS.TENSION)
		{
			return;
		}

		time += Time.fixedDeltaTime;

		if (poisonInfo != null)
		{
			// Poison is reapplied to every enemy in range on each fixed step until poisonInfo is
			// cleared.
			List<CharacterManager> getCharacters = GetInCirlceRangeCharacters(offence.playerManager.GetActiveEnemyCharacters());

			if (getCharacters == null)
			{
				getCharacters = new List<CharacterManager>();
			}

			foreach (var ca in getCharacters)
			{
				ca.characterDamage.characterBadstatus.SetPoisonDamage(poisonInfo.damage, true);
			}

			// Clearing poisonInfo stops the damage, but the visual stays until effectTime is
			// passed.
			if (time >= poisonInfo.time)
			{
				poisonInfo = null;
			}
		}

		if (slowInfo != null)
		{
			List<CharacterManager> getCharacters = GetInCirlceRangeCharacters(offence.playerManager.GetActiveEnemyCharacters());

			if (getCharacters == null)
			{
				getCharacters = new List<CharacterManager>();
			}

			foreach (var ca in getCharacters)
			{
				ca.characterDamage.characterBadstatus.SetMoveSpeed(slowInfo.speed, true);
			}

			if (time >= slowInfo.time)
			{
				slowInfo = null;
			}
		}

		// The bomb waits for its time, hits once, then clears bombInfo so it cannot fire again.
		if (bombInfo != null && time >= bombInfo.time)
		{
			List<CharacterManager> enemies = offence.playerManager.GetActiveEnemyCharacters();

			if (enemies == null)
			{
				enemies = new List<CharacterManager>();
			}

			// The bomb measures from area.Center with an inclusive radius, while the pools measure
			// from the effect position with a strict one. An enemy exactly 3 units away with
			// radius 3 is hit by the bomb but not by a pool.
			List<CharacterManager> getCharacters = (
				from c in enemies
				where bombInfo.area.RangeRadius >= Vector3.Distance(bombInfo.area.Center, c.transform.position)
				select c).ToList();

			foreach (var ch in getCharacters)
			{
				// Damage is truncated and clamped to remaining HP. For example, damage 120.7
				// against HP 50 subtracts 50 and leaves 0, while the number shown is still -120.
				int value = (int)bombInfo.damage;

				if (ch.characterData.CurrentHP < value)
				{
					value = ch.characterData.CurrentHP;
				}

				ch.characterData.CurrentHP -= value;

				ch.characterOptions.SetDamageNumber((int)(bombInfo.damage * -1), false, ch.transform.position, ch.transform.position);

				if (null != ch.characterDamage.OnCharacterDamage)
				{
					ch.characterDamage.OnCharacterDamage();
				}

				if (ch.characterData.CurrentHP <= 0)
				{
					// Each defeated character is recorded once in the attacker's defeat list
					// before Defeated runs.
					if (!offence.characterDamage.defeatCharacters.Contains(ch))
					{
						offence.characterDamage.defeatCharacters.Add(ch);
					}

					ch.Defeated();
				}

				ch.minimapCharacter.Attacked();
			}

			bombInfo = null;
		}

		// Once past effectTime, "End" is set on every step, but the end flag limits destruction to
		// a single Invoke one second later.
		if (time > effectTime)
		{
			gameObject.GetComponentInChildren<Animator>().SetBool("End", true);
			if (end == false)
			{
				EndActivePool();
			}
		}
	}

	void EndActivePool()
	{
		end = true;
		Invoke("DestroyActivePool", 1.0f);
	}

	void DestroyActivePool()
	{
		Destroy(gameObject);
	}

	private List<CharacterManager> GetInCirlceRangeCharacters(List<CharacterManager> chars)
	{
		return (from ca in chars
				where Vector3.Distance(effect.transform.position, ca.transform.position) < area.RangeRadius
				select ca).ToList();
	}
}
