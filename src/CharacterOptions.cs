/*
 * Builds and drives the helper objects attached to a character. Initialize must run before
 * anything else: it stores the manager and its data, creates an empty effect anchor, instantiates
 * each option prefab as a child with a starting active state and keeps references to them. The
 * other methods switch these children on and off, play sounds and spawn short-lived effects under
 * the anchor, and Off hides the selection and targeting indicators together.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// キャラクターに付くオプション（マーク、HP、移動線、接触判定、各種エフェクト）
/// 各オプションは Constants.CHARACTER_OPTIONS_PATH のプレハブから作り、キャラクターの子にする
/// </summary>
public class CharacterOptions : MonoBehaviour
{
	public CharacterManager characterManager;
	public CharacterData characterData;

	public GameObject go_character_mark;
	public GameObject go_character_invoke;
	public GameObject go_character_damage_label;
	public GameObject go_contact_trigger;
	public GameObject go_skill_target_pointer;
	public GameObject go_evolution_line_ball;
	public GameObject go_evolution_enable_effect;
	public GameObject go_character_select_mark;
	public GameObject go_character_hp;
	public GameObject go_character_navigator;
	public GameObject go_character_lock_on_mark;
	public GameObject go_character_defeated;
	public GameObject go_evolution_fusion;
	public GameObject go_character_gather_balloon;
	public GameObject go_character_ready_skill_effect;
	public GameObject go_effect_base;
	public CharacterUniteLabel character_unite_label;
	public CharacterConditionLabel character_condition_label;

	/// <summary>
	/// Added to the sound-effect option in Initialize and used only by the ID-based SePlay.
	/// </summary>
	private AudioSource audio_source;

	/// <summary>一時的に表示するエフェクトの表示時間</summary>
	private const float EFFECT_TIME = 1.5f;

	private const string SE_PATH = "Contents/Sounds/SE/";

	public void Initialize(CharacterManager _character_manager)
	{
		characterManager = _character_manager;
		characterData = characterManager.characterData;

		SetEffectBase();
		// The options created active are the mark, contact trigger, HP gauge, navigator, unite
		// label and sound object; the rest start hidden until a method switches them on.
		go_character_mark				= InitializeEachOption(Constants.CHARACTER_OPTION_CHARACTER_MARK, true);
		go_character_invoke				= InitializeEachOption(Constants.CHARACTER_OPTION_CHARACTER_INVOKE, false);
		go_character_damage_label		= InitializeEachOption(Constants.CHARACTER_OPTION_CHARACTER_DAMAGE_LABEL, false);
		go_contact_trigger				= InitializeEachOption(Constants.CHARACTER_OPTION_CONTACT_TRIGGER, true);
		go_skill_target_pointer			= InitializeEachOption(Constants.CHARACTER_OPTION_SKILL_TARGET_POINTER, false);
		go_evolution_line_ball			= InitializeEachOption(Constants.CHARACTER_OPTION_EVOLUTION_LINE_BALL, false);
		go_evolution_enable_effect		= InitializeEachOption(Constants.CHARACTER_OPTION_EVOLUTION_ENABLE_EFFECT, false);
		go_character_select_mark		= InitializeEachOption(Constants.CHARACTER_OPTION_CHARACTER_SELECT_MARK, false);
		go_character_hp					= InitializeEachOption(Constants.CHARACTER_OPTION_CHARACTER_HP, true);
		go_character_navigator			= InitializeEachOption(Constants.CHARACTER_OPTION_CHARACTER_NAVIGATOR, true);
		go_character_lock_on_mark		= InitializeEachOption(Constants.CHARACTER_OPTION_CHARACTER_LOCK_ON_MARK, false);
		go_character_defeated			= InitializeEachOption(Constants.CHARACTER_OPTION_CHARACTER_DEFEATED, false);
		go_evolution_fusion				= InitializeEachOption(Constants.CHARACTER_OPTION_EVOLUTION_FUSION, false);
		go_character_gather_balloon		= InitializeEachOption(Constants.CHARACTER_OPTION_CHARACTER_GATHER_BALLOON, false);
		go_character_ready_skill_effect	= InitializeEachOption(Constants.CHARACTER_OPTION_CHARACTER_READY_SKILL_EFFECT, false);
		// GetComponent returns null if the prefab lacks the component.
		character_unite_label			= InitializeEachOption(Constants.CHARACTER_OPTION_CHARACTER_UNITE_LABEL, true).GetComponent<CharacterUniteLabel>();
		character_condition_label		= InitializeEachOption(Constants.CHARACTER_OPTION_CHARACTER_CONDITION, false).GetComponent<CharacterConditionLabel>();

		// Each call to Initialize adds a new AudioSource to a newly made sound object.
		audio_source = InitializeEachOption(Constants.CHARACTER_OPTION_CHARACTER_SOUND_EFFECT, true).AddComponent<AudioSource>();
	}

	/// <summary>
	/// 各Optionの初期化
	/// </summary>
	private GameObject InitializeEachOption(string _option_name, bool _active)
	{
		GameObject option = (GameObject)Instantiate(Resources.Load(Constants.CHARACTER_OPTIONS_PATH + _option_name + "/Prefabs/" + _option_name));
		// Assigning parent keeps the world transform, so the prefab's own local position and
		// rotation are saved first and then restored, making them relative to the character.
		Vector3 position = option.transform.localPosition;
		Quaternion rotation = option.transform.localRotation;
		option.transform.parent = transform;
		option.transform.localPosition = position;
		option.transform.localRotation = rotation;
		option.transform.localScale = Vector3.one;
		// Renaming drops the Clone suffix that Instantiate adds, so lookups by the option name,
		// such as the Find in CharacterComment, match.
		option.name = _option_name;
		option.SetActive(_active);
		return option;
	}

	// エフェクト基点の作成
	private void SetEffectBase()
	{
		// The anchor starts at the character's origin, and effects spawned under it move with the
		// character.
		go_effect_base = new GameObject();
		go_effect_base.transform.parent = transform;
		go_effect_base.transform.localPosition = Vector3.zero;
		go_effect_base.name = "EffectBase";
	}

	/// <summary>
	/// エフェクト基点を戻す（残ったエフェクトを消す）
	/// </summary>
	public void ResetEffectBase()
	{
		// Destroy is deferred to the end of the frame, so removing children while iterating the
		// transform does not skip any.
		foreach (Transform child in go_effect_base.transform) {
			Destroy(child.gameObject);
		}
		// Any offset given to the anchor is cleared here.
		go_effect_base.transform.localPosition = Vector3.zero;
	}

	public void SePlay(SE_TYPE _se_type)
	{
		// Goes through the shared AudioController rather than this character's own AudioSource.
		GameManager.staticManager.audioController.SePlay(_se_type);
	}

	/// <summary>
	/// スキルのSE（ID指定）をキャラクターの位置で鳴らす
	/// </summary>
	public void SePlay(string _se_id)
	{
		// This clip comes from Resources, not from the asset bundles that AudioController uses; a
		// missing clip leaves clip null and nothing is heard.
		audio_source.clip = Resources.Load(SE_PATH + _se_id) as AudioClip;
		audio_source.Play();
	}

	public void CharacterMarkOn(int _mark)
	{
		go_character_mark.GetComponent<CharacterMark>().Set(_mark);
	}

	public void SelectMarkOn()
	{
		// SelectFlag on the character data is kept in step with the mark's visibility.
		characterData.SelectFlag = true;
		go_character_select_mark.SetActive(true);
	}

	public void SelectMarkOff()
	{
		characterData.SelectFlag = false;
		go_character_select_mark.SetActive(false);
	}

	public void SkillTargetPointerOn()
	{
		go_skill_target_pointer.SetActive(true);
	}

	public void SkillTargetPointerOff()
	{
		go_skill_target_pointer.SetActive(false);
	}

	public void EvolutionEnableEffectOff()
	{
		go_evolution_enable_effect.SetActive(false);
	}

	/// <summary>
	/// 進化の融合エフェクト
	/// </summary>
	public void EvolutionFire()
	{
		go_evolution_fusion.SetActive(true);
		// Invoke looks the method up by name, so renaming EvolutionFireOff breaks the timer
		// without any error; each call schedules its own hide after 1.5 seconds.
		Invoke("EvolutionFireOff", EFFECT_TIME);
	}

	private void EvolutionFireOff()
	{
		go_evolution_fusion.SetActive(false);
	}

	/// <summary>
	/// 集合の吹き出し
	/// </summary>
	public void OpenGatherBalloon()
	{
		go_character_gather_balloon.SetActive(true);
		Invoke("CloseGatherBalloon", EFFECT_TIME);
	}

	private void CloseGatherBalloon()
	{
		go_character_gather_balloon.SetActive(false);
	}

	/// <summary>
	/// 背後攻撃の表示
	/// </summary>
	public void SetBackStab()
	{
		// The marker is parented to the effect anchor and removed after 1.5 seconds by
		// AutoDestroy, or earlier by ResetEffectBase.
		GameObject back_stab = (GameObject)Instantiate(Resources.Load(Constants.CHARACTER_OPTIONS_PATH + "BackStab/Prefabs/BackStab"));
		back_stab.transform.parent = go_effect_base.transform;
		back_stab.transform.localPosition = Vector3.zero;
		back_stab.AddComponent<AutoDestroy>().SetAutoDestory(EFFECT_TIME);
	}

	/// <summary>
	/// ダメージ数値を出す
	/// </summary>
	public void SetDamageNumber(int _damage, bool _critical, Vector3 _start, Vector3 _end)
	{
		// The damage label option, created inactive, is passed to UIUtils.MakeChildCell with this
		// transform; the DamageLabel on the result is then activated and given its number and
		// path.
		DamageLabel damage_label = UIUtils.MakeChildCell(go_character_damage_label, transform).GetComponent<DamageLabel>();
		damage_label.gameObject.SetActive(true);
		damage_label.SetDamageNumber(_damage, _critical);
		damage_label.MoveDamageLabel(_start, _end);
		// The scale is set to half size after the move has started.
		damage_label.gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
	}

	/// <summary>
	/// 味方同士の壁コライダーの切り替え
	/// </summary>
	public void SwitchCapsuleColliderOnOffSameTeam(bool _on)
	{
		// Covers every CapsuleCollider under the character, including those in option children.
		foreach (CapsuleCollider capsule in GetComponentsInChildren<CapsuleCollider>()) {
			capsule.enabled = _on;
		}
	}

	/// <summary>
	/// 位置と向きを固定（物理で押されないようにする）
	/// </summary>
	public void FreezePositionAndRotation(CharacterManager _character_manager)
	{
		foreach (Rigidbody body in _character_manager.GetComponentsInChildren<Rigidbody>()) {
			// Kinematic bodies are not moved by forces or collisions, so the character stays put
			// until UnFreezePositionAndRotation clears the flag.
			body.isKinematic = true;
		}
	}

	/// <summary>
	/// 位置と向きの固定を解除（移動時）
	/// </summary>
	public void UnFreezePositionAndRotation(CharacterManager _character_manager)
	{
		foreach (Rigidbody body in _character_manager.GetComponentsInChildren<Rigidbody>()) {
			body.isKinematic = false;
		}
	}

	/// <summary>
	/// 全ての表示を消す
	/// </summary>
	public void Off()
	{
		// Clearing through SelectMarkOff also resets SelectFlag; the mark, HP gauge and navigator
		// stay as they are.
		SelectMarkOff();
		go_character_lock_on_mark.SetActive(false);
		go_skill_target_pointer.SetActive(false);
		go_evolution_line_ball.SetActive(false);
		go_evolution_enable_effect.SetActive(false);
		go_character_ready_skill_effect.SetActive(false);
		go_character_gather_balloon.SetActive(false);
		character_unite_label.Set();
		character_condition_label.Set(CharacterConditionLabel.CONDITION_NONE);
	}
}
