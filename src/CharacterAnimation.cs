/*
 * Component that plays a character's legacy Animation clips in response to status changes. Update
 * watches CharacterStatus to pause or resume every clip, and when nothing plays it falls back to
 * the idle clip, or the danger clip when CheckDamage is true. ChangeAnimation records the wanted
 * status and starts a coroutine that waits for one-shot clips to end before playing.
 * ChangeAnimationSimple plays at once. Attack, skill and cut-in are treated as one-shot, and both
 * stored statuses return to idle after them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// キャラクターのアニメーションを管理する
/// </summary>
public class CharacterAnimation : MonoBehaviour
{
	/// <summary>
	/// Aliases for the stand-by and skill statuses from CharacterConst.
	/// </summary>
	public static class ANIMATION_STATUS { public const int STAND_BY = CharacterConst.CHARACTER_ANIMATION_STATUS_IDLE_NONE_DAMAGE_LOOP, SKILL = CharacterConst.CHARACTER_ANIMATION_STATUS_SKILL_NONE_LOOP; }
	/// <summary>
	/// Further aliases: wait is the idle loop, move is the move loop, and damage is the danger
	/// loop.
	/// </summary>
	public const int Animation_WAIT = CharacterConst.CHARACTER_ANIMATION_STATUS_IDLE_NONE_DAMAGE_LOOP, Animation_MOVE = CharacterConst.CHARACTER_ANIMATION_STATUS_MOVE_LOOP, Animation_DAMAGE = CharacterConst.CHARACTER_ANIMATION_STATUS_IDLE_DANGER_LOOP;
	public CharacterManager characterManager;
	public CharacterData characterData;

	private float current_animation_speed;
	/// <summary>
	/// The last status Update acted on; any differing CharacterStatus is treated as a change.
	/// </summary>
	private int current_character_status;
	private int new_character_status;
	/// <summary>
	/// Set by ChangeAnimationSimpleInPause so that the next Update while paused resumes playback
	/// once.
	/// </summary>
	private bool ignore_pause_flag = false;
	//▼update---------------------------------------------------
	void Update()
	{
		// Until Initialize supplies the manager, Update does nothing.
		if( null == characterManager ) return;
		// This checks the status from the previous frame. If the flag is set while not paused, it
		// stays set and resumes playback on the frame after a later pause.
		if(ignore_pause_flag && (current_character_status == CharacterConst.STATUS_PAUSE))
		{
			ignore_pause_flag	= false;
			this.AnimationPlay();
		}

		/* status */
		if(characterData.CharacterStatus != current_character_status)
		{
			this.new_character_status = characterData.CharacterStatus;

			var animationState	= GetPlayingAnimationState();

			// Only pause and reappear act here: pause sets every clip speed to 0, and reappearing
			// straight after a pause sets them back to 1. Other statuses are only recorded.
			switch(this.new_character_status)
			{
				case CharacterConst.STATUS_BEFORE_BATTLE:
					break;
				case CharacterConst.STATUS_BATTLE:
					break;
				case CharacterConst.STATUS_END_BATTLE:
					break;
				case CharacterConst.STATUS_REAPPEARED:
					if(current_character_status == CharacterConst.STATUS_PAUSE){
						this.AnimationPlay();
					}
					break;
				case CharacterConst.STATUS_PAUSE:
					this.AnimationPause();
					break;
				case CharacterConst.STATUS_VICTORY:
					break;
				case CharacterConst.STATUS_DEFEATED:
					break;
			}
			// Recording the status here means each change is handled once, not on every frame.
			current_character_status = new_character_status;
		}

		// Runs every frame, after the status handling.
		DefaultAnimation();
	}

  /// <summary>
  /// 初期化
  /// </summary>
	public void Initialize(CharacterManager _character_manager)
	{
		this.characterManager = _character_manager;
		this.characterData    = this.characterManager.characterData;
		// Starting from the current status keeps the first Update from treating that status as a
		// change.
		this.current_character_status = this.characterData.CharacterStatus;
	}

    // 今アクションしているアニメーションステートがどれか取得する
    private AnimationState GetPlayingAnimationState()
    {
        // Returns the first enabled state in the component's order, or null when none is enabled.
        foreach (AnimationState state in gameObject.animation)
        {
            if (state.enabled)
            {
                return state;
            }
        }

        return null;
    }

    // アニメーション再開
    public void AnimationPlay()
    {
        // Sets speed 1 on every state, including states that are not playing.
        foreach (AnimationState state in gameObject.animation)
        {
            state.speed = 1;
        }
    }

    // アニメーション停止
    public void AnimationPause()
    {
        foreach (AnimationState state in gameObject.animation)
        {
            state.speed = 0;
        }
    }

    // アニメーションの帰着先
    private void DefaultAnimation()
    {
        // バトル中にアニメーションが止まっている場合、再生が止まったアニメーションに影響する不具合を回避する為修正
        if (! gameObject.animation.isPlaying)
        {
            // Runs only when no clip is playing, and chooses the danger clip over idle when
            // CheckDamage is true.
            if (! characterManager.CheckDamage())
            {
                // 通常状態に
                gameObject.animation.Play(CharacterConst.ANIMATION_CLIP_NAME_IDLE);
            }
            else
            {
                // 危険状態に
                gameObject.animation.Play(CharacterConst.ANIMATION_CLIP_NAME_DANGER);
            }

            // 先行してStopしていた場合に、アニメーション動作速度を最大に戻します
            AnimationState state = GetPlayingAnimationState();
            // The state that was just started is found again and its speed set to 1, so a speed of
            // 0 set earlier by AnimationPause is undone.
            state.speed = 1;
        }
    }

	public void ChangeAnimationSimpleInPause(int _character_animation_status)
	{
		// Lets the clip play even while paused, because the next Update with a paused status sets
		// all speeds back to 1.
		this.ignore_pause_flag	= true;
		ChangeAnimationSimple(_character_animation_status);
	}

	public void ChangeAnimationSimple(int _character_animation_status)
	{
		// Both stored statuses are cleared to 0. A later ChangeAnimation with any nonzero status,
		// even the one just played, then passes the inequality check in ChangeAnimationCoroutine.
		characterData.CharacterNewAnimationStatus = 0;
		characterData.CharacterAnimationStatus    = 0;

		// キャラクターの位置と向きを固定(キャラクター生成時に有効とする。重量上げバグ対応)
		characterManager.characterOptions.FreezePositionAndRotation( characterManager );

		// Plays at once, without waiting for one-shot clips. The idle non-damage status plays
		// nothing, and unknown values match no case, so nothing is played.
		switch(_character_animation_status)
		{
			case CharacterConst.CHARACTER_ANIMATION_STATUS_IDLE_NONE_DAMAGE :
				break;
			case CharacterConst.CHARACTER_ANIMATION_STATUS_IDLE_NONE_DAMAGE_LOOP :
				if( ! characterManager.CheckDamage()  )
				{
					gameObject.animation.Play(CharacterConst.ANIMATION_CLIP_NAME_IDLE);
				}
				else
				{
					gameObject.animation.Play(CharacterConst.ANIMATION_CLIP_NAME_DANGER);
				}
				break;
			case CharacterConst.CHARACTER_ANIMATION_STATUS_MOVE_LOOP :
				// Only the move status releases the freeze applied above; every other case leaves
				// the character frozen.
				gameObject.animation.Play(CharacterConst.ANIMATION_CLIP_NAME_MOVE);
				// キャラクターの位置と向きを固定解除(キャラクター移動実行時に解除する)
				characterManager.characterOptions.UnFreezePositionAndRotation( characterManager );
				break;
			case CharacterConst.CHARACTER_ANIMATION_STATUS_ATTACK_NONE_LOOP :
				gameObject.animation.Play(CharacterConst.ANIMATION_CLIP_NAME_ATTACK);
				break;
			case CharacterConst.CHARACTER_ANIMATION_STATUS_IDLE_DANGER_LOOP :
				gameObject.animation.Play(CharacterConst.ANIMATION_CLIP_NAME_DANGER);
				break;
			case CharacterConst.CHARACTER_ANIMATION_STATUS_WIN_LOOP :
				gameObject.animation.Play(CharacterConst.ANIMATION_CLIP_NAME_WIN);
				break;
			case CharacterConst.CHARACTER_ANIMATION_STATUS_LOSE_LOOP :
				gameObject.animation.Play(CharacterConst.ANIMATION_CLIP_NAME_LOSE);
				break;
			case CharacterConst.CHARACTER_ANIMATION_STATUS_SKILL_NONE_LOOP :
				gameObject.animation.Play(CharacterConst.ANIMATION_CLIP_NAME_SKILL);
				break;
			case CharacterConst.CHARACTER_ANIMATION_STATUS_ATTACK_SKILL_NONE_LOOP :
				gameObject.animation.Play(CharacterConst.ANIMATION_CLIP_NAME_CUTIN);
				break;
		}
	}

	public void ChangeAnimationSimple(CHARACTER_ANIMATION_STATE _character_animation_state)
	{
		// Forwards the enum's integer value, so it is matched against the same CharacterConst
		// cases.
		ChangeAnimationSimple((int)_character_animation_state);
	}

	public void ChangeAnimation(CHARACTER_ANIMATION_STATE _character_animation_state)
	{
		ChangeAnimation((int)_character_animation_state);
	}

	/// <summary>
	/// アニメーション変更
	/// </summary>
	/// <param name="_character_animation_status">Character animation status.</param>
	public void ChangeAnimation(int _character_animation_status)
	{
		// In play mode 2, requests made here are dropped for a non-player character on team "1".
		// PhotonChangeAnimation has no such check, so it still changes that character's animation.
		if( QuestData.QuestPlayMode == 2 )
		{
			if( ! characterManager.playerManager.isPlayer )
			{
				if( characterManager.playerManager.TeamId == "1" )
				{
					return;
				}
			}
		}

		// The wanted status is stored even when the object is inactive. No coroutine starts then,
		// so nothing plays until a later call.
		characterData.CharacterNewAnimationStatus = _character_animation_status;

		if( characterData.gameObject.activeSelf )
		{
			StartCoroutine(ChangeAnimationCoroutine());
		}
	}

  /// <summary>
  /// 【Photon】アニメーション変更
  /// </summary>
  /// <param name="_character_animation_status">Character animation status.</param>
  public void PhotonChangeAnimation(int _character_animation_status)
  {
		// The local player's character ignores these calls. Any other character stores the status
		// and starts the same coroutine.
		if( characterManager.playerManager.isPlayer ) return;
		characterData.CharacterNewAnimationStatus = _character_animation_status;

		if( characterData.gameObject.activeSelf )	StartCoroutine(ChangeAnimationCoroutine());
	}

	/// <summary>
	/// アニメーションクリップ取得
	/// </summary>
	public static string GetAnimationClipNameByAnimationStatus(int _character_animation_status)
	{
		// Maps a status to its clip name without playing it. Unknown statuses and both idle
		// statuses give the idle name, and the danger loop also gives the idle name.
		string animation_clip_name = CharacterConst.ANIMATION_CLIP_NAME_IDLE;
		switch(_character_animation_status)
		{
			case CharacterConst.CHARACTER_ANIMATION_STATUS_IDLE_NONE_DAMAGE :
			case CharacterConst.CHARACTER_ANIMATION_STATUS_IDLE_NONE_DAMAGE_LOOP :
				animation_clip_name = CharacterConst.ANIMATION_CLIP_NAME_IDLE;
				break;
			case CharacterConst.CHARACTER_ANIMATION_STATUS_MOVE_LOOP :
				animation_clip_name = CharacterConst.ANIMATION_CLIP_NAME_MOVE;
				break;
			case CharacterConst.CHARACTER_ANIMATION_STATUS_ATTACK_NONE_LOOP :
				animation_clip_name = CharacterConst.ANIMATION_CLIP_NAME_ATTACK;
				break;
			case CharacterConst.CHARACTER_ANIMATION_STATUS_IDLE_DANGER_LOOP :
				animation_clip_name = CharacterConst.ANIMATION_CLIP_NAME_IDLE;
				break;
			case CharacterConst.CHARACTER_ANIMATION_STATUS_WIN_LOOP :
				animation_clip_name = CharacterConst.ANIMATION_CLIP_NAME_WIN;
				break;
			case CharacterConst.CHARACTER_ANIMATION_STATUS_LOSE_LOOP :
				animation_clip_name = CharacterConst.ANIMATION_CLIP_NAME_LOSE;
				break;
			case CharacterConst.CHARACTER_ANIMATION_STATUS_SKILL_NONE_LOOP :
				animation_clip_name = CharacterConst.ANIMATION_CLIP_NAME_SKILL;
				break;
			case CharacterConst.CHARACTER_ANIMATION_STATUS_ATTACK_SKILL_NONE_LOOP :
				animation_clip_name = CharacterConst.ANIMATION_CLIP_NAME_CUTIN;
				break;
		}

		return animation_clip_name;
	}

	private IEnumerator ChangeAnimationCoroutine()
	{
		// Nothing happens when the wanted status already equals the stored one, for example when
		// the move loop is requested twice in a row.
		if( characterData.CharacterAnimationStatus != characterData.CharacterNewAnimationStatus )
		{
			while(true)
			{
				// Waits frame by frame while attack, skill, cut-in, win or lose is playing, so
				// this coroutine does not cut off any of those clips.
				if(!( gameObject.animation.IsPlaying( CharacterConst.ANIMATION_CLIP_NAME_ATTACK ) ||
						gameObject.animation.IsPlaying( CharacterConst.ANIMATION_CLIP_NAME_SKILL ) ||
						gameObject.animation.IsPlaying( CharacterConst.ANIMATION_CLIP_NAME_CUTIN ) ||
						gameObject.animation.IsPlaying( CharacterConst.ANIMATION_CLIP_NAME_WIN ) ||
						gameObject.animation.IsPlaying( CharacterConst.ANIMATION_CLIP_NAME_LOSE )))
				{
					break;
				}
				yield return new WaitForEndOfFrame();
			}

			// The status is read after the wait, so a request made during the wait replaces this
			// one.
			var _character_status = characterData.CharacterNewAnimationStatus;

			// キャラクターの位置と向きを固定(キャラクター生成時に有効とする。重量上げバグ対応)
			characterManager.characterOptions.FreezePositionAndRotation( characterManager );

			// Unlike ChangeAnimationSimple, this switch plays the idle clip for unknown values.
			switch(_character_status)
			{
					case CharacterConst.CHARACTER_ANIMATION_STATUS_IDLE_NONE_DAMAGE :
						break;
					case CharacterConst.CHARACTER_ANIMATION_STATUS_IDLE_NONE_DAMAGE_LOOP :
						if( ! characterManager.CheckDamage()  )
						{
							gameObject.animation.Play(CharacterConst.ANIMATION_CLIP_NAME_IDLE);
						}
						else
						{
							gameObject.animation.Play(CharacterConst.ANIMATION_CLIP_NAME_DANGER);
						}
						break;
					case CharacterConst.CHARACTER_ANIMATION_STATUS_MOVE_LOOP :
						gameObject.animation.Play(CharacterConst.ANIMATION_CLIP_NAME_MOVE);
						// キャラクターの位置と向きを固定解除(キャラクター移動実行時に解除する)
						characterManager.characterOptions.UnFreezePositionAndRotation( characterManager );
						break;
					case CharacterConst.CHARACTER_ANIMATION_STATUS_ATTACK_NONE_LOOP :
						gameObject.animation.Play(CharacterConst.ANIMATION_CLIP_NAME_ATTACK);
						break;
					case CharacterConst.CHARACTER_ANIMATION_STATUS_IDLE_DANGER_LOOP :
						gameObject.animation.Play(CharacterConst.ANIMATION_CLIP_NAME_DANGER);
						break;
					case CharacterConst.CHARACTER_ANIMATION_STATUS_WIN_LOOP :
						gameObject.animation.Play(CharacterConst.ANIMATION_CLIP_NAME_WIN);
						break;
					case CharacterConst.CHARACTER_ANIMATION_STATUS_LOSE_LOOP :
						gameObject.animation.Play(CharacterConst.ANIMATION_CLIP_NAME_LOSE);
						break;
					case CharacterConst.CHARACTER_ANIMATION_STATUS_SKILL_NONE_LOOP :
						gameObject.animation.Play(CharacterConst.ANIMATION_CLIP_NAME_SKILL);
						break;
					case CharacterConst.CHARACTER_ANIMATION_STATUS_ATTACK_SKILL_NONE_LOOP :
						gameObject.animation.Play(CharacterConst.ANIMATION_CLIP_NAME_CUTIN);
						break;
					default :
						gameObject.animation.Play(CharacterConst.ANIMATION_CLIP_NAME_IDLE);
						break;
			}

			// 一度だけ再生するアニメーションの後は通常状態に戻す
			if( characterData.CharacterNewAnimationStatus == CharacterConst.CHARACTER_ANIMATION_STATUS_ATTACK_NONE_LOOP ||
				characterData.CharacterNewAnimationStatus == CharacterConst.CHARACTER_ANIMATION_STATUS_SKILL_NONE_LOOP ||
				characterData.CharacterNewAnimationStatus == CharacterConst.CHARACTER_ANIMATION_STATUS_ATTACK_SKILL_NONE_LOOP )
			{
				// One-shot statuses reset both fields to idle. So two attacks in a row both play,
				// because the second request sees idle stored rather than attack.
				characterData.CharacterNewAnimationStatus = CharacterConst.CHARACTER_ANIMATION_STATUS_IDLE_NONE_DAMAGE;
				characterData.CharacterAnimationStatus = CharacterConst.CHARACTER_ANIMATION_STATUS_IDLE_NONE_DAMAGE;
			}
			else
			{
				// Looping statuses are stored, so the first check skips repeated requests for
				// them.
				characterData.CharacterAnimationStatus = _character_status;
			}
		}
	}
}
