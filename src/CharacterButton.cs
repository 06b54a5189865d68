/*
 * Battle UI button for one party character. ReloadData binds the button to a CharacterManager,
 * moves its HP listener to that character, fills the icon and labels, and decides whether the
 * skill-ready effect shows. Press handlers play a sound, move the camera, and start a skill drag
 * when the pointer moves right by more than 10 pixels while that effect is visible. CheckSkill
 * reports skill availability to the PlayMaker FSM on the character texture.
 */
using UnityEngine;

public class CharacterButton : MonoBehaviour
{
	private PlayMakerFSM fsm;
	public CharacterManager characterManager = null;
	public MonsterCircleImage character = null;
	public GameObject evolutionEnableIcon;
	public UIProgressBar hitPointProgressBar;
	public UILabel hitPointLabel;
	public UILabel tensionNeedIconLabel;
	public GameObject tensionEffect;
	public Camera uiCamera;
	private GameObject mainCamera;

	private Transform myTrasnsform;

	[HideInInspector]
	public bool updateFlag = true;
	public TweenPosition tweenposition;
	public UISprite countDown;
	public GameObject evolutionFlag;
	public GameObject ribbon;

	public bool isHidden;
	/// <summary>
	/// Once true, ReloadData returns at once, and ReloadData never resets it.
	/// </summary>
	public bool reloaded = false;

	public Animation applyEvolution;

	public SwitchObjects isFriendsObjects = null;

	public PlayerManager eventTarget;

	/// <summary>
	/// Mouse position at PressDown, compared against the release position in PressUp.
	/// </summary>
	private Vector3 pressPosition;

	void Awake()
	{
		myTrasnsform = transform;
		// The character reference must already be set when Awake runs, since the FSM used by
		// CheckSkill is read from its texture.
		fsm = character.texture.GetComponent<PlayMakerFSM>();

		// In quest play mode 2, the tension effect is moved under the same parent as the tension
		// label.
		if (QuestData.QuestPlayMode == 2
			&& tensionEffect != null)
		{
			tensionEffect.transform.parent = tensionNeedIconLabel.transform.parent;
		}
	}

	private void Start()
	{
		// The collider starts disabled; OnChangeHP enables it only while HP is above zero.
		if (character.texture.GetComponent<BoxCollider>() != null)
		{
			character.texture.GetComponent<BoxCollider>().enabled = false;
		}
	}

	public void SetMainCamera(GameObject _go_camera)
	{
		mainCamera = _go_camera;
	}

	public void ReloadData(CharacterManager ca, bool canEvolution)
	{
		if (reloaded)
		{
			return;
		}

		// reloaded is set before the updateFlag check, so a call made while updating is off still
		// uses up the one reload.
		reloaded = true;

		if (!updateFlag)
		{
			return;
		}

		// The listener is detached from the previous character, so its HP changes stop driving
		// this button.
		if (characterManager != null)
		{
			characterManager.OnChangHP -= OnChangeHP;
		}

		characterManager = ca;
		if (characterManager != null)
		{
			// In mode 2, player characters above deck order 3 stop here, after being assigned but
			// before subscribing or showing.
			if (characterManager.playerManager.isPlayer &&
				GameManager.GamePlayMode == 2 &&
				characterManager.characterData.DeckOrder > 3)
			{
				return;
			}

			character.id = ca.characterData.CharacterID.ToString();
			if (evolutionEnableIcon != null && evolutionEnableIcon.activeSelf != canEvolution)
			{
				evolutionEnableIcon.SetActive(canEvolution);
			}
			if (tensionNeedIconLabel != null && characterManager.characterActiveSkill != null && characterManager.characterActiveSkill.Data != null)
			{
				tensionNeedIconLabel.text = characterManager.characterActiveSkill.Data.NeedTension.ToString();
			}
			else if (tensionNeedIconLabel != null)
			{
				tensionNeedIconLabel.text = "0";
			}

			// The ready effect shows only if every check passes: the character is active, not
			// evolving, has skill data, its player has enough tension, and it is not slot 6 unless
			// the player is a friend. NeedTension 3 with Tension 2 gives false.
			bool tensionEffectFlag = true;

			if (characterManager == null)
			{
				tensionEffectFlag = false;
			}
			else if (characterManager.characterData.ActiveFlag == false)
			{
				tensionEffectFlag = false;
			}
			else if (characterManager.characterData.OnEvolutionFlag)
			{
				tensionEffectFlag = false;
			}
			else if (characterManager.characterActiveSkill == null)
			{
				tensionEffectFlag = false;
			}
			else if (characterManager.characterActiveSkill.Data == null)
			{
				tensionEffectFlag = false;
			}
			else if (characterManager.characterActiveSkill.Data.NeedTension > characterManager.playerManager.playerData.Tension)
			{
				tensionEffectFlag = false;
			}
			else if (characterManager.characterData.DeckOrder == 6 && !characterManager.playerManager.isFriend)
			{
				tensionEffectFlag = false;
			}

			if (tensionEffect != null)
			{
				tensionEffect.SetActive(tensionEffectFlag);
			}

			characterManager.characterOptions.character_unite_label.CanSkill(tensionEffectFlag);
			characterManager.characterOptions.go_character_ready_skill_effect.SetActive(tensionEffectFlag);

			// After subscribing, one direct call fills the bar and label right away.
			characterManager.OnChangHP += OnChangeHP;
			OnChangeHP(ca.characterData);
			if (GameManager.GamePlayMode == 1)
			{
				OnChangeEvolutionRestTime();
			}

			if (characterManager.characterData.OnEvolutionFlag)
			{
				if (evolutionFlag != null) { evolutionFlag.SetActive(true); }
				character.texture.color = Color.gray;
			}
			else
			{
				if (evolutionFlag != null) { evolutionFlag.SetActive(false); }
			}

			// This decides the final color, so the gray set for evolution becomes white whenever
			// SubsistenceFlag is true.
			if (!characterManager.characterData.SubsistenceFlag)
			{
				character.texture.color = Color.gray;
			}
			else
			{
				character.texture.color = Color.white;
			}

			Show();
		}
		else
		{
			Hidden();
		}
	}

	public void AppearEffect()
	{
		character.texture.GetComponent<MakeEffects>().MakeChildPrefab();
	}

	void OnChangeHP(CharacterData data)
	{
		if (0 < data.CurrentHP)
		{
			if (hitPointProgressBar != null)
			{
				// The bar is a ratio of current to max HP: 30 of 120 gives 0.25.
				hitPointProgressBar.value = data.CurrentHP / (float)data.CharacterHP;
			}

			if (hitPointLabel != null)
			{
				hitPointLabel.text = data.CurrentHP.ToString();
			}

			if (character.texture.GetComponent<BoxCollider>() != null)
			{
				character.texture.GetComponent<BoxCollider>().enabled = true;
			}
		}
		else
		{
			if (hitPointProgressBar != null)
			{
				hitPointProgressBar.value = 0f;
			}

			if (hitPointLabel != null)
			{
				hitPointLabel.text = "0";
			}
			if (character.texture.GetComponent<BoxCollider>() != null)
			{
				character.texture.GetComponent<BoxCollider>().enabled = false;
			}
		}
	}

	public void OnChangeEvolutionRestTime()
	{
		if (countDown == null) { return; }

		if (0 < characterManager.characterData.EvolutionElapsedTime)
		{
			// The countdown empties over 20 units of elapsed time: 5 elapsed gives a fill of 0.75.
			countDown.fillAmount = 1f - (characterManager.characterData.EvolutionElapsedTime / 20f);
		}
		else
		{
			countDown.fillAmount = 0;
		}

	}

	public void ResetChangeEvolutionRestTime()
	{
		countDown.fillAmount = 0;
	}

	public void SetCharacterComment()
	{
		GameObject obj = CharacterComment.GetCharacterCommentObject(characterManager);
		CharacterComment com = obj.gameObject.GetComponent<CharacterComment>();
		com.ReloadData(characterManager);
	}

	public void OnButtonL(GameObject btn)
	{
		if (GameManager.GamePlayMode == 2)
		{
			return;
		}

		// Selection needs PLAY in both status checks and InvokeFlag set; mode 2 ignores taps
		// entirely.
		if (characterManager.questManager.questData.QuestStatus != QUEST_STATUS.PLAY) return;

		if (characterManager.characterData.InvokeFlag == false || characterManager.questManager.GetQuestStatus() != QUEST_STATUS.PLAY)
		{
			return;
		}

		characterManager.SingleSelect();
	}

	// ダブルクリック
	public void DoubleClick(GameObject btn)
	{
	}

	public void Hidden()
	{
	}

	public void Show()
	{
		tweenposition.PlayForward();
	}

	public void PressDown()
	{
		// The sound plays even when the quest is not in PLAY; the camera moves in every mode
		// except 2.
		GameManager.staticManager.audioController.SePlay(SE_TYPE.QUEST_CHARACTER_SELECT);
		if (characterManager.questManager.questData.QuestStatus != QUEST_STATUS.PLAY) return;

		if (GameManager.GamePlayMode != 2)
		{
			CameraUtils.CameraMoveToPoint(characterManager.transform.position, 4f);
		}

		pressPosition = Input.mousePosition;
	}

	public void PressUp()
	{
		if (!characterManager.playerManager.skillManager.CanSkill(characterManager)) { return; }
		GameManager.staticManager.audioController.SePlay(SE_TYPE.COMMON_LOAD_LEVEL_2);
		// Press minus release below -10 in x means the pointer moved more than 10 pixels to the
		// right.
		Vector3 currentPosition = pressPosition - Input.mousePosition;

		if (tensionEffect.activeSelf && currentPosition.x < -10)
		{
			// The drag goes to eventTarget's skill manager, while the CanSkill check above uses
			// the character's own player.
			eventTarget.skillManager.SkillDrag(this);
		}
	}

	// キャラがスキル使えるかチェック
	public void CheckSkill()
	{
		// The FSM receives "TRUE" or "FALSE" on every call, with no check for a change.
		if (characterManager.playerManager.skillManager.CanSkill(characterManager))
		{
			fsm.SendEvent("TRUE");
		}
		else
		{
			fsm.SendEvent("FALSE");
		}
	}


}
