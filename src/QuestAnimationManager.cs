/*
 * Plays full-screen cut-in sequences for active skills, evolutions and boss arrivals, and drives
 * the two evolution popups (confirm and apply). Each cut-in is a coroutine that fills a
 * CutInAnimation label set and slides the shared skillCutIn tweens in and out. The evolution
 * cut-in also raises cutinCamera to depth 3 and drops it back to -3 at the end, and the boss
 * cut-in does the same. The skill and evolution cut-ins each wait on their own busy flag, so
 * overlapping requests run one after another. StartEvolutionConfirm or StartEvolutionApply must
 * run before the popup buttons are pressed, because OnButtonL reads the characters, master data
 * and tension cost those methods store. Every Start method except StartBossAppear does nothing
 * once the quest's time-over flag is set.
 */
using UnityEngine;
using System.Collections;

public class QuestAnimationManager : MonoBehaviour 
{
	public GameObject animationBackground;
	public Texture[] backgroundTextures;
	public Camera cutinCamera;
	public Monster3dModel model_character;
	public MakeEffects centerEffect;
	public MakeEffects[] centerEffect2;
	public Animation cutinAnimation;

	public GameObject ok_button;
	public GameObject no_button;
	public GameObject apply_ok_button;

	public UILabel consumption_evolution_tension_Confirm;
	public UILabel consumption_evolution_tension_Apply;
	
	/// <summary>
	/// Set while the evolution confirm popup is open. StartEvolutionApply clears it.
	/// </summary>
	public bool onEvolutionConfirm;
	/// <summary>
	/// Busy flag for SkillCutIn: a new skill cut-in waits until this turns false again.
	/// </summary>
	public bool onSkillCutin;
	public UIMonsterStatus ConfirmMonster;
	public UIMonsterStatus ApplyMonster;
	public GameObject[] ConfirmPopups;
	/// <summary>
	/// Busy flag for StartEvolutionCutin, used the same way as onSkillCutin.
	/// </summary>
	public bool onEvolutionCutin;
	public bool onApplyConfirm;

	/// <summary>
	/// The fields below are shared between the Start methods and the OnButtonL handlers. They hold
	/// the player, the two characters, the evolved character's data and its tension cost from the
	/// latest confirm or apply request.
	/// </summary>
	PlayerManager evolutionPlayer;
	private CharacterManager a_character;
	private CharacterManager b_character;
	private System.Collections.Hashtable c_character_data;
    private int needtension;

	private QuestManager _questManager;
	/// <summary>
	/// Finds the QuestManager in the scene on first use and caches it. Later reads skip the search.
	/// </summary>
	private QuestManager questManager{
		get{
			if(_questManager==null){
				_questManager = FindObjectOfType<QuestManager>();
			}
			return _questManager;
		}
	}
    public TweenPosition[] skillCutIn;
    public TweenAlpha skillCutIn_alpha;
    public UITexture skillCutIn_bg;
    public GameObject reverseObject;
    public Animator skillCutinAnimator;
    public Monster3dModel model_character_2;
    public MakeEffects maskEffect;
    public CutInAnimation playerCutinAnimationSet;
    public CutInAnimation enemyCutinAnimationSet;

    public void StartActiveSkill(CharacterManager cm, PlayerManager player)
    {
        if (questManager.timeOverFlag)
        {
            return;
        }

        StartCoroutine(SkillCutIn(cm, player));
    }
    /// <summary>
    /// Any skill cut-in already running finishes first, because this loop yields once per frame
    /// until onSkillCutin clears. The sequence then slides in, plays the model's "cutin" clip,
    /// slides out and resets the labels.
    /// </summary>
    IEnumerator SkillCutIn(CharacterManager cm, PlayerManager player)
    {
        while (onSkillCutin) yield return new WaitForEndOfFrame();

        onSkillCutin = true;

        CutInAnimation cutin = playerCutinAnimationSet;
        // When the character's side is the player, the enemy label set is used and reverseObject
        // is mirrored on x (scale -1). Otherwise the player set is used at normal scale.
        if (!cm.playerManager.isPlayer)
        {
            cutin = playerCutinAnimationSet;
            reverseObject.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else
        {
            cutin = enemyCutinAnimationSet;
            reverseObject.transform.localScale = new Vector3(-1f, 1f, 1f);
        }
        cutin.skillLabel.text = cm.characterActiveSkill.Data.Name;
        cutin.skillLevel.text = "Lv." + cm.characterActiveSkill.characterData.CharacterSkillLv;
        cutin.character_attribute.id = MonsterUtils.GetAttributeSprite(cm.characterData.CharacterAttribute.ToString());
        skillCutIn_bg.color = MonsterUtils.GetAttributeColor(cm.characterData.CharacterAttribute.ToString());
        cutin.raritys.SetRarity(cm.characterData.CharacterRarity);
        model_character_2.id = cm.characterData.CharacterID;
        model_character_2.model.transform.localScale = Vector3.one;
        skillCutinAnimator.SetInteger("Attribute", cm.characterData.CharacterAttribute);

        foreach (TweenPosition tp in skillCutIn)
        {
            tp.PlayForward();
        }
        skillCutIn_alpha.PlayForward();
        UITweener[] rarityAnimation = cutin.raritys.GetComponentsInChildren<UITweener>();
        foreach (UITweener rarity in rarityAnimation)
        {
            rarity.PlayForward();
        }

        GameObject effect = maskEffect.MakeChildPrefab();

        // Waits for the first tween's slide-in. All skillCutIn tweens are assumed to share that
        // duration.
        yield return new WaitForSeconds(skillCutIn[0].duration);

        GameManager.staticManager.audioController.SePlay(SE_TYPE.QUEST_SKILL_CUT_IN);

        Animation ani = model_character_2.model.GetComponent<Animation>();
        ani.Play("cutin");

        // Starts the slide-out at 90% of the model clip, so the reverse tween overlaps the last
        // tenth of it.
        yield return new WaitForSeconds(ani["cutin"].length * 0.9f);

        foreach (TweenPosition tp in skillCutIn)
        {
            tp.PlayReverse();
        }
        yield return new WaitForSeconds(skillCutIn[0].duration);


        // Resets the animator's attribute and clears the labels and rarity, so the next cut-in
        // starts from an empty panel.
        skillCutinAnimator.SetInteger("Attribute", 0);

        skillCutIn_alpha.PlayReverse();

        cutin.skillLabel.text = string.Empty;
        cutin.skillLevel.text = string.Empty;
        cutin.character_attribute.id = string.Empty;
        cutin.raritys.SetRarity(0);

        Destroy(effect);
        model_character_2.Clear();

        // The skill sequence continues from here only in quest play mode 1. In any other mode, the
        // cut-in ends without calling it.
        if(QuestData.QuestPlayMode == 1)
        {
            EndActiveSkill(player);
        }
        onSkillCutin = false;
    }

    public void EndActiveSkill(PlayerManager player)
    {
        // Runs the coroutine on the player's own MonoBehaviour, so it keeps running independently
        // of this manager's coroutines.
        player.StartCoroutine(player.skillManager.SkillSequence());
    }
	
	/// <summary>
	/// a_character always ends up as the evolving side's base when that side is the player, and as
	/// the material otherwise. OnButtonL relies on this order when it checks b_character's side.
	/// </summary>
	public void StartEvolutionConfirm(PlayerManager player, System.Collections.Hashtable evoluted_character_data, CharacterManager base_character_manager, CharacterManager material_character_manager){
		if(questManager.timeOverFlag){
			return;
		}

		reverseObject.transform.localScale = new Vector3(1f, 1f, 1f);
		onEvolutionConfirm = true;
		
		evolutionPlayer = player;
		if(!base_character_manager.playerManager.isPlayer){
			a_character = material_character_manager;
			b_character = base_character_manager;
		}else{
			a_character = base_character_manager;
			b_character = material_character_manager;
		}
		
		c_character_data = evoluted_character_data;
		// The evolution cost is read from the evolved character's data and kept for the button
		// handlers. int.Parse throws if the value is missing or not numeric.
		needtension = int.Parse(c_character_data["character_evolute_tension"].ToString());
		
		// The OK button is shown blue only when the player's tension covers the cost. For example,
		// a cost of 30 with 25 tension turns it gray.
		if(needtension <= player.playerData.Tension){
			UIUtils.GrayOutButton(ok_button, ButtonSize.MIDDLE, ButtonColor.BLUE);
		}else{
			UIUtils.GrayOutButton(ok_button, ButtonSize.MIDDLE, ButtonColor.GRAY);
		}
        // In game play mode 2, both buttons are grayed whatever the tension.
        if (GameManager.GamePlayMode == 2)
        {
            UIUtils.GrayOutButton(no_button, ButtonSize.MIDDLE, ButtonColor.GRAY);
            UIUtils.GrayOutButton(ok_button, ButtonSize.MIDDLE, ButtonColor.GRAY);
        }

		UICharacterData evoluted_character = new UICharacterManager().SetPlayerCharacterData(1, evoluted_character_data["character_id"].ToString());
		CharacterModel cm = new CharacterModel();
		// The popup previews the evolved character at its maximum level, attack and HP.
		evoluted_character.Character.CharacterLV = evoluted_character.Character.CharacterMaxLV;
		evoluted_character.Character.CharacterATK = evoluted_character.Character.CharacterMaxATK;
		evoluted_character.Character.CharacterHP = evoluted_character.Character.CharacterMaxHP;
		ConfirmMonster.SetByCharData(evoluted_character);
		consumption_evolution_tension_Confirm.text = evoluted_character.Character.CharacterEvoluteTension;
		// Tween group 51 slides the confirm popup into view, as found by GetTween.
		GetTween(51).PlayForward();
	}
	public void EndEvolutionConfirm(){
		// Hides the confirm popup by moving it far off to the side rather than by playing a
		// reverse tween.
		ConfirmPopups[0].transform.position = new Vector3(1000f,0f,0f);
		
		// The pause button comes back only when the quest is in the evolution status and in play
		// mode 1.
		if(questManager.questData.QuestStatus == (int)QUEST_STATUS.EVOLUTION && GameManager.GamePlayMode == 1)
		{
			questManager.uiQuestMain.pauseUI.pause_button.SetActive(true);
		}

        // In mode 2, both characters were paused for the popup and resume here.
        if (GameManager.GamePlayMode == 2)
        {
            a_character.CharacterPlay();
            b_character.CharacterPlay();
        }

		questManager.QuestPlay();
	}
	/// <summary>
	/// Unlike StartEvolutionConfirm, this keeps base and material in the order given, and it loads
	/// the cost from master data by character id.
	/// </summary>
	public void StartEvolutionApply(PlayerManager player, string character_id, CharacterManager base_character_manager, CharacterManager material_character_manager){
		if(questManager.timeOverFlag){
			return;
		}

		reverseObject.transform.localScale = new Vector3(1f, 1f, 1f);
		onApplyConfirm = true;
		
		evolutionPlayer = player;
		a_character  = base_character_manager;
		b_character = material_character_manager;

		c_character_data = new CharacterModel().GetMasterCharacterData(character_id);
		needtension = int.Parse(c_character_data["character_evolute_tension"].ToString());
		
		if(needtension <= player.playerData.Tension){
			UIUtils.GrayOutButton(apply_ok_button, ButtonSize.MIDDLE, ButtonColor.BLUE);
		}else{
			UIUtils.GrayOutButton(apply_ok_button, ButtonSize.MIDDLE, ButtonColor.GRAY);
		}
		
		UICharacterData evoluted_character = new UICharacterManager().SetPlayerCharacterData(1, character_id);
		CharacterModel cm = new CharacterModel();
		evoluted_character.Character.CharacterLV = evoluted_character.Character.CharacterMaxLV;
		// Attack and HP are computed for the maximum level through the model rather than copied
		// from max fields. int.Parse needs CharacterLV to be a numeric string.
		evoluted_character.Character.CharacterATK = cm.GetCharacterAtkByLevel(character_id, int.Parse(evoluted_character.Character.CharacterLV));
		evoluted_character.Character.CharacterHP = cm.GetCharacterHpByLevel(character_id, int.Parse(evoluted_character.Character.CharacterLV));
		ApplyMonster.SetByCharData(evoluted_character);
		consumption_evolution_tension_Apply.text = evoluted_character.Character.CharacterEvoluteTension;
		// Tween 53 shows the apply popup, and tween 54 in EndEvolutionApply moves it away. This
		// popup replaces the confirm state, so onEvolutionConfirm is cleared.
		GetTween(53).PlayForward();
		onEvolutionConfirm = false;
	}
	public void EndEvolutionApply(){
		onApplyConfirm = false;
		GetTween(54).PlayForward();
	}
	
	/// <summary>
	/// Plays the sound effect set on the clicked button's ButtonInfomation component. That
	/// component must be present.
	/// </summary>
	void ButtonClick(GameObject btn)
	{
		ButtonInfomation info = btn.GetComponent<ButtonInfomation>();
		GameManager.staticManager.audioController.SePlay(info.audio_clip);
	}
	
	/// <summary>
	/// Handles the popup buttons by GameObject name. Each case uses the characters and cost stored
	/// by the latest Start call.
	/// </summary>
	void OnButtonL(GameObject btn)
	{
		switch(btn.name){
		case "Btn_ConfirmYes":
			// The OK button is grayed first so it shows as disabled while the choice is processed.
			UIUtils.GrayOutButton(ok_button, ButtonSize.MIDDLE, ButtonColor.GRAY);
			// If the player owns the material side, the evolution starts locally with the parsed
			// cost. Otherwise an apply request with both player IDs and deck orders is sent, and
			// the cost is added to the requester's lockedTension.
			if(b_character.playerManager.isPlayer){
				evolutionPlayer.ConsumptionEvolutionTension = float.Parse(c_character_data["character_evolute_tension"].ToString());
				evolutionPlayer.SetEvolutionActionStart(a_character, b_character);
			}else{
				b_character.SendEvolutionApply(a_character.playerManager.playerData.PlayerID, b_character.playerManager.playerData.PlayerID, a_character.characterData.DeckOrder, b_character.characterData.DeckOrder, c_character_data["character_id"].ToString());
				a_character.playerManager.playerData.lockedTension += int.Parse(c_character_data["character_evolute_tension"].ToString());
			}
			
			EndEvolutionConfirm();
			break;
		case "Btn_ConfirmNo":
			EndEvolutionConfirm();
			break;
		case "Btn_ApplyYes":
			UIUtils.GrayOutButton(apply_ok_button, ButtonSize.MIDDLE, ButtonColor.GRAY);
			EndEvolutionApply();
			// Both apply choices close the popup first, then hand the stored cost to the base
			// character, which confirms or withdraws.
			a_character.ConfirmEvolutionApply(a_character, b_character, needtension);
			break;
		case "Btn_ApplyNo":
			EndEvolutionApply();
			a_character.WithdrawEvolutionApply(a_character, b_character, needtension);
			break;
		}
	}
	
	public void StartEvolution(PlayerManager player, CharacterManager resultCharacter)
	{
		if(questManager.timeOverFlag)
		{
			return;
		}

		StartCoroutine(StartEvolutionCutin(player, resultCharacter));
	}
	/// <summary>
	/// Waits until any running evolution cut-in ends, then shows the evolved character with its
	/// skill clip against an attribute-based background, under the raised cut-in camera.
	/// </summary>
	IEnumerator StartEvolutionCutin(PlayerManager player, CharacterManager resultCharacter)
	{
		while(onEvolutionCutin) yield return new WaitForEndOfFrame();
		onEvolutionCutin = true;
		
		GameManager.staticManager.audioController.SeSetLoopStop();
		GameManager.staticManager.audioController.SePlay(SE_TYPE.QUEST_EVOLUTION_START);
		questManager.uiQuestMain.CutInAnimation();

        CutInAnimation cutin = playerCutinAnimationSet;
        reverseObject.transform.localScale = new Vector3(1f, 1f, 1f);
        cutin.skillLabel.text = resultCharacter.characterData.CharacterName;
        cutin.skillLevel.text = "Lv." + resultCharacter.characterData.CharacterLV;
        cutin.character_attribute.id = MonsterUtils.GetAttributeSprite(resultCharacter.characterData.CharacterAttribute.ToString());
        skillCutIn_bg.color = MonsterUtils.GetAttributeColor(resultCharacter.characterData.CharacterAttribute.ToString());
        cutin.raritys.SetRarity(resultCharacter.characterData.CharacterRarity);
        model_character.id = resultCharacter.characterData.CharacterID;
        model_character.model.transform.localScale = resultCharacter.characterData.CharacterScale;
		// Attribute values start at 1, so attribute 1 selects backgroundTextures[0]. The attribute
		// must lie between 1 and the array length.
		animationBackground.renderer.material.mainTexture = backgroundTextures[resultCharacter.characterData.CharacterAttribute - 1];

        string character_skill_animation_name = CharacterAnimation.GetAnimationClipNameByAnimationStatus(CharacterAnimation.ANIMATION_STATUS.SKILL);
        Animation character_animation = model_character.model.GetComponent<Animation>();
        AnimationState character_skill_animation_state = character_animation[character_skill_animation_name];
        // Both clips are rewound to 0, so a cut-in that ran earlier does not resume from the
        // middle.
        cutinAnimation["CutIn_Camera"].time = 0f;
        character_skill_animation_state.time = 0f;

        // Waits one short delay before the camera is raised and the effects are spawned.
        yield return new WaitForSeconds(0.1f);
        cutinCamera.depth = 3f;
        GameObject effect1 = centerEffect2[0].MakeChildPrefab(resultCharacter.characterData.CharacterAttribute - 1);
        GameObject effect2 = centerEffect2[1].MakeChildPrefab(resultCharacter.characterData.CharacterAttribute - 1);
        effect1.transform.localPosition = new Vector3(0f, -0.9f, 0f);

        character_animation.Play(character_skill_animation_name);
        skillCutIn[1].PlayForward();
        skillCutIn_alpha.PlayForward();
        UITweener[] rarityAnimation = cutin.raritys.GetComponentsInChildren<UITweener>();
        foreach (UITweener rarity in rarityAnimation)
        {
            rarity.PlayForward();
        }
        cutinAnimation.Play("CutIn_Camera");

        float skill_length = character_skill_animation_state.length;
        float cutin_length = cutinAnimation["CutIn_Camera"].length;
        // When the skill clip is shorter, the model switches to stand-by for the rest of the
        // camera clip. For example, a 1.5 s skill clip and a 2.0 s camera clip wait 1.5 s, switch,
        // and then wait 0.5 s.
        if (skill_length <= cutin_length)
        {
            yield return new WaitForSeconds(skill_length);
            character_animation.Play(CharacterAnimation.GetAnimationClipNameByAnimationStatus(CharacterAnimation.ANIMATION_STATUS.STAND_BY));

            yield return new WaitForSeconds(cutin_length - skill_length);
        }
        else
        {
            yield return new WaitForSeconds(cutin_length);
        }

        skillCutIn[1].PlayReverse();
        skillCutIn_alpha.PlayReverse();
        yield return new WaitForSeconds(skillCutIn[1].duration);
		cutinCamera.depth = -3f;
		// The player is flagged only after the camera has dropped back behind the scene.
		player.evolutionCutin = true;

		model_character.Clear();
		cutin.skillLabel.text = string.Empty;
		cutin.skillLevel.text = string.Empty;
		cutin.character_attribute.id = string.Empty;
		cutin.raritys.SetRarity(0);
		Destroy(effect1);
		Destroy(effect2);

		if(GameManager.GamePlayMode == 1)
		{
			questManager.uiQuestMain.pauseUI.pause_button.SetActive(true);
		}

        onEvolutionCutin = false;
	}

    /// <summary>
    /// This path checks neither the time-over flag nor a busy flag, so two boss cut-ins can
    /// overlap.
    /// </summary>
    public void StartBossAppear(CharacterManager cm)
    {
        StartCoroutine(BossAppearCutIn(cm));
    }
    IEnumerator BossAppearCutIn(CharacterManager cm)
    {
        GameManager.staticManager.audioController.BgmPlay(questManager.questData.QuestBossBgmName);

        CutInAnimation cutin = playerCutinAnimationSet;
        reverseObject.transform.localScale = new Vector3(1f, 1f, 1f);
        cutin.skillLabel.text = cm.characterData.CharacterName;
        cutin.skillLevel.text = "Lv." + cm.characterData.CharacterLV;
        cutin.character_attribute.id = MonsterUtils.GetAttributeSprite(cm.characterData.CharacterAttribute.ToString());
        skillCutIn_bg.color = MonsterUtils.GetAttributeColor(cm.characterData.CharacterAttribute.ToString());
        cutin.raritys.SetRarity(cm.characterData.CharacterRarity);
        model_character.id = cm.characterData.CharacterID;
        model_character.model.transform.localScale = Vector3.one;
        animationBackground.renderer.material.mainTexture = backgroundTextures[cm.characterData.CharacterAttribute - 1];
        questManager.uiQuestMain.CutInAnimation();

        cutinAnimation["Boss_Camera"].time = 0f;
        model_character.model.GetComponent<Animation>()["skill"].time = 0f;
        yield return new WaitForSeconds(0.1f);

        cutinCamera.depth = 3f;
        skillCutIn[1].PlayForward();
        skillCutIn_alpha.PlayForward();
        UITweener[] rarityAnimation = cutin.raritys.GetComponentsInChildren<UITweener>();
        foreach (UITweener rarity in rarityAnimation)
        {
            rarity.PlayForward();
        }
        cutinAnimation.Play("Boss_Camera");
        GameObject effect = centerEffect.MakeChildPrefab();
        model_character.model.GetComponent<Animation>().Play("skill");
        float skill_length = model_character.model.GetComponent<Animation>()["skill"].length;
        float cutin_length = cutinAnimation["Boss_Camera"].length;
        // Speeds up the camera clip so it ends at 80% of the skill clip. For example, a 4 s camera
        // clip with a 2 s skill clip gets speed 2.5 and ends after 1.6 s.
        cutinAnimation["Boss_Camera"].speed = 1 * cutin_length / (skill_length * 0.8f);
        yield return new WaitForSeconds(skill_length);

        skillCutIn[1].PlayReverse();
        skillCutIn_alpha.PlayReverse();
        yield return new WaitForSeconds(skillCutIn[1].duration);
        cutinCamera.depth = -3f;

        model_character.Clear();
        cutin.skillLabel.text = string.Empty;
        cutin.skillLevel.text = string.Empty;
        cutin.character_attribute.id = string.Empty;
        cutin.raritys.SetRarity(0);
        Destroy(effect);

        // The quest resumes through the character's own player manager before the pause button
        // returns in mode 1.
        cm.playerManager.questManager.QuestPlay();
		if(GameManager.GamePlayMode == 1)
		{
			questManager.uiQuestMain.pauseUI.pause_button.SetActive(true);
		}
    }
	/// <summary>
	/// Returns the first TweenPosition on any confirm popup whose tweenGroup matches. If none
	/// matches, it falls back to the first TweenPosition on ConfirmPopups[0].
	/// </summary>
	TweenPosition GetTween(int group)
	{
		for(int i=0; i<ConfirmPopups.Length; i++)
		{
			TweenPosition[] tweens;
			tweens = ConfirmPopups[i].GetComponents<TweenPosition>();
			for(int ii=0; ii<tweens.Length; ii++)
			{
				if(tweens[ii].tweenGroup == group)
				{
					return tweens[ii];
				}
			}
		}
		
		return ConfirmPopups[0].GetComponent<TweenPosition>();
	}
}
/// <summary>
/// Labels, attribute icon and rarity display for one side's cut-in. Two serialized copies cover
/// player and enemy.
/// </summary>
[System.Serializable]
public class CutInAnimation 
{
    public UILabel skillLabel;
    public UILabel skillLevel;
    public Image character_attribute;
    public BaseRarity raritys;
}
