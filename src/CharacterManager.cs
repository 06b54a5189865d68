/*
 * Drives one quest character on a networked battle field. It attaches and initializes the
 * character's helper components and steps the character through a status lifecycle. It turns the
 * local player's touches into selection, swipe-to-move and lock-on commands, and it runs attacks,
 * damage, defeat, drops and evolution requests. Initialize must run once first: it wires the
 * quest, team and player managers and builds the components in a fixed order that ends in
 * INITIALIZE status. Gameplay changes travel as Photon RPCs, most of them AllBuffered, and only
 * the master client decides damage and defeat. Per-character state lives in CharacterData, while
 * the static QuestData.CharacterTouchStatus carries the select status of the last touched ally
 * between the touch handlers.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

public class CharacterManager : Photon.MonoBehaviour {
	public static class CharacterSetState { public const int CHARACTER_MANAGE_SET_ROADER = UIMonsterType.PLAYER_CHARACTER; }	// リーダー（プレイヤーキャラID）で作る
	public delegate void OnChangeHPHandler(CharacterData data);
	public delegate void OnDefeatedHandler();
	public delegate void OnSelectCharacterAI();
	/// <summary>
	/// Raised from DamageCoroutine after each damage step, with this character's data, on every
	/// client that runs the damage RPC.
	/// </summary>
	public event OnChangeHPHandler OnChangHP;
	/// <summary>
	/// Raised last in the defeat coroutine, after the drops have played and the object has been
	/// deactivated.
	/// </summary>
	public event OnDefeatedHandler OnDefeated;
	public delegate void OnSelectDelegate();
	public delegate void OnDeselectDelegate();
	/// <summary>
	/// Invoked by Select, SelectOnMove and SingleSelect; OnDeselect is invoked by Deselect.
	/// </summary>
	public OnSelectDelegate OnSelect;
	public OnDeselectDelegate OnDeselect;
	public OnSelectCharacterAI onCharacterSelectAI;
	public OnSelectCharacterAI onCharacterDefaultAI;

	public CharacterTimer characterTimer;
	public QuestManager questManager;
	public TeamManager teamManager;
	public PlayerManager playerManager;
	public CharacterAIManager characterAIManager;
	public CharacterActiveSkill characterActiveSkill;
	public CharacterPassiveSkill characterPassiveSkill;
	public CharacterAnimation characterAnimation;
	public CharacterOptions characterOptions;
	public CharacterDamage characterDamage;
	public CharacterMovePoint characterMovePoint;
	public CharacterMovePositions characterMovePositions;
	public CharacterMoveHoming characterMoveHoming;
	public CharacterData characterData;
	public QuestMinimapCharacter minimapCharacter;
	public QuestArrowCharacter arrowCharacter;
	public GameObject go_character_swipe_line;
	public GameObject go_lock_on_target_effect;
	
	/// <summary>
	/// The main camera ray-casts touches into the field; ui_camera detects touches that land on UI
	/// colliders.
	/// </summary>
	Camera go_camera;
	Camera ui_camera;
	
	/// <summary>
	/// Holds fingers that began a touch and have not moved yet. A finger still listed here when it
	/// ends counts as a tap; otherwise it counts as the end of a swipe.
	/// </summary>
	List<int> checking_touched_finger_ids = new List<int>();
	/// <summary>
	/// Per-finger gesture code read by Transition: 0 at touch start, 3 after the first real
	/// movement, 1 when a touch ends without moving.
	/// </summary>
	Dictionary<int, int> touched_statuses = new Dictionary<int, int>();
	/// <summary>
	/// Per-finger result of TellTouchTarget, taken at touch start: 0 for nothing, 1 for a character
	/// of the player's team, 2 for a character of another team.
	/// </summary>
	Dictionary<int, int> touched_target_statuses = new Dictionary<int, int>();
	/// <summary>
	/// Per-finger flag that tells whether the touch began on this character's own collider.
	/// </summary>
	Dictionary<int, bool> touched_self_flags = new Dictionary<int, bool>();
	/// <summary>
	/// Fingers whose touch began over a UI collider; they are tracked but never produce a tap or a
	/// swipe.
	/// </summary>
	List<int> touched_ignore_list = new List<int>();
	/// <summary>
	/// Fingers currently down that began on a UI collider; while any is listed, CheckCourtSelect
	/// blocks all character input.
	/// </summary>
	List<int> touched_ui_list = new List<int>();
	/// <summary>
	/// Only one finger at a time drives this character; -1 means no finger is claimed.
	/// </summary>
	int current_touch_finger_id = -1;
	public bool initialized_flag = false;
	public bool pause_flag = false;
	public bool current_select_flag = false;
	public int touch_switch_status;
	int touch_target_status;
	/// <summary>
	/// Set once the boss warning has played, so re-entering PLAY after a pause does not show the
	/// warning again.
	/// </summary>
	bool bossAnimation;
	/// <summary>
	/// Set when an attack is sent and cleared when the attack cycle finishes, so this client sends
	/// at most one attack per cycle.
	/// </summary>
	bool attack_cool_time_flag = false;
	/// <summary>
	/// True while a touch that began on this character is held; it is cleared when a finger that
	/// began on this character ends.
	/// </summary>
	bool on_touch_flag = false;
	/// <summary>
	/// Set by Swipe and consumed by OnSwipe once a move path exists.
	/// </summary>
	bool on_swipe = false;

	/// <summary>
	/// CharacterTimer and CharacterData exist from Awake onward, so Update and Initialize can read
	/// characterData before the other components are added.
	/// </summary>
	void Awake(){
		characterTimer = gameObject.AddComponent<CharacterTimer> ();
		characterData = gameObject.AddComponent<CharacterData> ();
	}

	// Update is called once per frame
	void Update () {
		// A paused character does no per-frame work, whatever its status.
		if (pause_flag) {
			return;
		}
		switch (characterData.CharacterStatus) {
		case CharacterData.CHARACTER_STATUS_CLASS.NONE:
			break;
		case CharacterData.CHARACTER_STATUS_CLASS.INITIALIZE:
			break;
		case CharacterData.CHARACTER_STATUS_CLASS.STANDBY:
			break;
		case CharacterData.CHARACTER_STATUS_CLASS.READY:
			break;
		case CharacterData.CHARACTER_STATUS_CLASS.START:
			break;
		// Only PLAY does per-frame work: input first, then the pending swipe move, then AI action
		// selection in the default mode 1.
		case CharacterData.CHARACTER_STATUS_CLASS.PLAY:
			Touch();
			OnSwipe ();
			SelectCharacterAI ();
			break;
		case CharacterData.CHARACTER_STATUS_CLASS.PAUSE:
			break;
		case CharacterData.CHARACTER_STATUS_CLASS.STOP:
			break;
		case CharacterData.CHARACTER_STATUS_CLASS.RESULT:
			break;
		case CharacterData.CHARACTER_STATUS_CLASS.END:
			break;
		}
	}

	/// <summary>
	/// Checks the quest-wide status, not this character's own CharacterStatus.
	/// </summary>
	public bool IsPlay(){
		if(questManager.questData.QuestStatus == QuestData.QUEST_STATUS_CLASS.PLAY){
			return true;
		}
		return false;
	}

	/// <summary>
	/// Only the client whose player owns this character sends its position, rotation and animation
	/// state, and only while the quest is playing; the other clients overwrite their copies in
	/// PhotonCorrectTransform.
	/// </summary>
	public void CorrectTransform(){
		startCorrect = true;
		if(playerManager.isPlayer && IsPlay()){
			photonView.RPC ("PhotonCorrectTransform", PhotonTargets.Others, transform.position, transform.rotation,characterData.CharacterAnimationStatus);
		}
	}

	/// <summary>
	/// Runs on the other clients: it snaps the transform without interpolation and replays the
	/// sender's animation state.
	/// </summary>
	[RPC]
	public void PhotonCorrectTransform(Vector3 _position,Quaternion _rotation,int animation_status){
		transform.position = _position;
		transform.rotation = _rotation;
		characterAnimation.PhotonChangeAnimation (animation_status);
	}
	
	/**
    * キャラクターマネージャー初期化
    */
	public void Initialize(QuestManager _quest_manager, TeamManager _team_manager, PlayerManager _player_manager) {
		// Repeat calls are ignored, so the managers are wired and the components built only once
		// per object.
		if (initialized_flag) {
			return;
		}
		SetCharacterManager(_quest_manager, _team_manager, _player_manager);
		initialized_flag = true;
	}

	/**
     * クエストリーダーをセットする
     */
	void SetCharacterManager(QuestManager _quest_manager, TeamManager _team_manager, PlayerManager _player_manager) {
		// Each manager receives this character back, so the quest, team and player sides can reach
		// it before InitializeCharacter builds its components.
		questManager = _quest_manager;
		questManager.ApplyCharacterManager(this);
		teamManager = _team_manager;
		teamManager.ApplyCharacterManager(this);
		playerManager = _player_manager;
		playerManager.ApplyCharacterManager(this);
		InitializeCharacter();
	}

	/**
     * キャラクター初期化
     */
	public void InitializeCharacter () {
		// Requires an object tagged UICamera that carries a Camera component.
		ui_camera = GameObject.FindGameObjectWithTag ("UICamera").gameObject.GetComponent<Camera> ();
		go_camera = Camera.main.camera;
		// Order matters here. SetComponents adds characterOptions and, for AI-controlled
		// characters, the AI manager; SetOptions and SetAI then use them. The status is set to
		// INITIALIZE last.
		SetComponents ();
		SetGameObjects ();
		SetStatuses ();
		SetOptions();
		SetAttributes ();
		SetAnimations ();
		SetAI();
		SetDrop();
		SetCharacterStatus (CharacterData.CHARACTER_STATUS_CLASS.INITIALIZE);
	}

	/**
     * キャラクター入力処理
     */
	private void Touch () {
		// The guards run in this order: some touch exists, the character belongs to the local
		// player, no finger is held on a UI collider, and the character currently accepts control.
		if (Input.touchCount == 0) {
			return;
		}
		if (GameManager.playerStatus.ID != characterData.PlayerID) {
			return;
		}
		if(!CheckCourtSelect()){
			return;
		}
		if (!characterData.ControlFlag) {
			return;
		}
		// A return inside the switch leaves the whole method, so any touches listed after a
		// foreign finger are not handled this frame.
		foreach (Touch _touch in Input.touches) {
			switch (_touch.phase) {
			case TouchPhase.Began:
				// The first finger to begin claims the character. A second finger that begins
				// while one is claimed ends processing.
				if (current_touch_finger_id == -1) {
					current_touch_finger_id = _touch.fingerId;
				}
				
				if (current_touch_finger_id != _touch.fingerId) {
					return;
				}
				CheckIgnoreTouch (_touch);
				// Each per-finger entry is removed before being added again, because
				// Dictionary.Add throws on a duplicate key left by an earlier touch with the same
				// finger ID.
				if (checking_touched_finger_ids.Contains (_touch.fingerId)) {
					checking_touched_finger_ids.Remove (_touch.fingerId);
				}
				checking_touched_finger_ids.Add (_touch.fingerId);
				if (touched_target_statuses.ContainsKey (_touch.fingerId)) {
					touched_target_statuses.Remove (_touch.fingerId);
				}
				touched_target_statuses.Add (_touch.fingerId, TellTouchTarget (_touch));
				if (touched_self_flags.ContainsKey (_touch.fingerId)) {
					touched_self_flags.Remove (_touch.fingerId);
				}
				touched_self_flags.Add (_touch.fingerId, TellTouchSelf (_touch));
				if (touched_statuses.ContainsKey (_touch.fingerId)) {
					touched_statuses.Remove (_touch.fingerId);
				}
				touched_statuses.Add (_touch.fingerId, 0);
				if (touched_self_flags [_touch.fingerId]) {
					on_touch_flag = true;
				}
				break;
			case TouchPhase.Stationary:
				if (current_touch_finger_id != _touch.fingerId) {
					return;
				}
				break;
			case TouchPhase.Moved:
				if (current_touch_finger_id != _touch.fingerId) {
					return;
				}
				
				// The distance between position and position plus deltaPosition is the length of
				// deltaPosition, so a move longer than half a pixel in one frame counts. For
				// example, a delta of (0.3, 0.4) has length 0.5 and does not count.
				if (0.5f < Vector2.Distance (_touch.position, _touch.position + _touch.deltaPosition) &&
				    checking_touched_finger_ids.Contains (_touch.fingerId)) {
					// Removing the finger from the checking list makes this branch run only on the
					// first real movement, so Transition sees status 3 once per touch.
					checking_touched_finger_ids.Remove (_touch.fingerId);
					touched_statuses [_touch.fingerId] = 3;
					// Passes when no touch that began on this character is held, or when this
					// touch is that one.
					if (!on_touch_flag || touched_self_flags [_touch.fingerId]) {
						if (!touched_ignore_list.Contains (_touch.fingerId)) {
							Transition (_touch);
						}
					}
				}
				break;
			case TouchPhase.Ended:
				if (current_touch_finger_id != _touch.fingerId) {
					return;
				}
				// A finger still in the checking list never moved, so it is handled as a tap with
				// status 1. Otherwise the drag has ended and EndSwipe resolves its release point.
				if (checking_touched_finger_ids.Contains (_touch.fingerId)) {

					checking_touched_finger_ids.Remove (_touch.fingerId);
					if (!on_touch_flag || touched_self_flags [_touch.fingerId]) {
						if (!touched_ignore_list.Contains (_touch.fingerId)) {
							touched_statuses [_touch.fingerId] = 1;
							Transition (_touch);
						}
					}
				} else {
					if (!on_touch_flag || touched_self_flags [_touch.fingerId]) {
						if (!touched_ignore_list.Contains (_touch.fingerId)) {
							EndSwipe (_touch);
						}
					}
				}
				// Clears the per-finger state and releases the finger, so the next touch starts
				// fresh.
				if (touched_target_statuses.ContainsKey (_touch.fingerId)) {
					touched_target_statuses.Remove (_touch.fingerId);
				}
				if (touched_self_flags.ContainsKey (_touch.fingerId) && touched_self_flags [_touch.fingerId]) {
					on_touch_flag = false;
				}
				if (touched_self_flags.ContainsKey (_touch.fingerId)) {
					touched_self_flags.Remove (_touch.fingerId);
				}
				if (touched_statuses.ContainsKey (_touch.fingerId)) {
					touched_statuses.Remove (_touch.fingerId);
				}
				if (touched_ignore_list.Contains (_touch.fingerId)) {
					touched_ignore_list.Remove (_touch.fingerId);
				}
				current_touch_finger_id = -1;
				break;
			case TouchPhase.Canceled:
				if (current_touch_finger_id != _touch.fingerId) {
					return;
				}
				// A cancelled touch only releases the claimed finger. Its entries and
				// on_touch_flag stay as they are; the Began branch overwrites the entries the next
				// time that finger ID begins.
				current_touch_finger_id = -1;
				break;
			}
		}
	}
	/// <summary>
	/// Scans every current touch, not just the claimed finger. A Began touch whose ray from the UI
	/// camera hits any collider is remembered until it ends or is cancelled.
	/// </summary>
	bool CheckCourtSelect(){
		foreach (Touch _touch in Input.touches) {
			switch (_touch.phase) {
			case TouchPhase.Began:
				Ray _ui_ray = ui_camera.ScreenPointToRay (_touch.position);
				RaycastHit _ui_hit;
				if (Physics.Raycast (_ui_ray, out _ui_hit, Mathf.Infinity)) {
					touched_ui_list.Add(_touch.fingerId);
				}
				break;
			case TouchPhase.Stationary:
				break;
			case TouchPhase.Moved:
				break;
			case TouchPhase.Ended:
				if (touched_ui_list.Contains (_touch.fingerId)) {
					touched_ui_list.Remove(_touch.fingerId);
				}
				break;
			case TouchPhase.Canceled:
				if (touched_ui_list.Contains (_touch.fingerId)) {
					touched_ui_list.Remove(_touch.fingerId);
				}
				break;
			}
		}
		// Example: a finger held on a UI button keeps one entry in the list, so the character
		// ignores every other finger until that one lifts.
		if (0 < touched_ui_list.Count) {
			return false;
		}
		return true;
	}
	/// <summary>
	/// Looks the UI camera up by name on each call. A touch whose ray hits any collider is added to
	/// the ignore list until it ends.
	/// </summary>
	void CheckIgnoreTouch (Touch _touch) {
		Camera _ui_camera = GameObject.Find ("UICamera").gameObject.GetComponent<Camera> ();
		Ray _ui_ray = _ui_camera.ScreenPointToRay (_touch.position);
		RaycastHit _ui_hit;
		if (Physics.Raycast (_ui_ray, out _ui_hit, Mathf.Infinity)) {
			touched_ignore_list.Add (_touch.fingerId);
		}
	}
	/**
     * 自身タッチ判別
     */
	bool TellTouchSelf (Touch _touch) {
		// Only layer 14 colliders are considered. The nearest hit counts as this character when
		// the collider's parent object is this object.
		Ray _ray = go_camera.ScreenPointToRay (_touch.position);
		int layerMask = 1 << 14;
		RaycastHit _hit;
		if (Physics.Raycast (_ray, out _hit, Mathf.Infinity, layerMask)) {
			if (this.gameObject == _hit.collider.transform.parent.gameObject) {
				return true;
			}
		}
		return false;
	}

	/**
     * ターゲットタッチ判別
     */
	int TellTouchTarget (Touch _touch) {
		// Returns 1 when the nearest layer 14 hit belongs to the player's team, 2 for any other
		// team and 0 when nothing is hit. For an ally, it also stores that ally's select status in
		// the static QuestData.CharacterTouchStatus, which Transition reads.
		int _touch_target = 0;
		Ray _ray = go_camera.ScreenPointToRay (_touch.position);
		int layerMask = 1 << 14;
		RaycastHit _hit;
		if (Physics.Raycast (_ray, out _hit, Mathf.Infinity, layerMask)) {
			// TeamID is a string parsed with int.Parse, which throws FormatException on a
			// non-numeric value; the hit collider's parent must carry a CharacterManager.
			if (questManager.PlayerTeamID == int.Parse (_hit.collider.transform.parent.gameObject.GetComponent<CharacterManager> ().characterData.TeamID)) {
				_touch_target = 1;
				QuestData.CharacterTouchStatus = _hit.collider.transform.parent.gameObject.GetComponent<CharacterManager> ().characterData.CharacterSelectStatus;
			} else {
				_touch_target = 2;
			}
			return _touch_target;
		}
		return _touch_target;
	}
	
	/**
     * タッチ移行処理
     */
	void Transition (Touch _touch) {
		// Dispatches first on the gesture code, then on what the touch began on, then on the
		// select statuses of the touched ally and of this character.
		current_select_flag = touched_self_flags [_touch.fingerId];
		touch_target_status = touched_target_statuses [_touch.fingerId];
		switch (touched_statuses [_touch.fingerId]) {
		// Tap on an ally: tapping another ally deselects this character. Tapping this character
		// selects it when the stored status is 0 and deselects it when that status is 1 or 2,
		// which makes a toggle. Taps that began on nothing or on another team's character change
		// nothing.
		case 1:
			switch (touch_target_status) {
			case 1:
				if(!current_select_flag){
					Deselect();
				}else{
					switch (QuestData.CharacterTouchStatus) {
					case 0: if(current_select_flag){Select ();}
						break;
					case 1: Deselect ();
						break;
					case 2: Deselect ();
					break;
					}
				}
				break;
			case 3:
				switch (characterData.CharacterSelectStatus) {
				case 0: Deselect ();
					break;
				case 1: Deselect ();
					break;
				case 2: Deselect ();
					break;
				}
				break;
			}
			break;
		// Drag that began on an ally: a drag from this character marks it SELECT_ON_MOVE and
		// starts a swipe path. A drag from another ally deselects this character, except when both
		// select statuses are 0, where nothing happens.
		case 3:
			switch (touch_target_status) {
			case 1:
				switch (QuestData.CharacterTouchStatus) {
				case 0:
					switch (characterData.CharacterSelectStatus) {
					case 0:
						if (current_select_flag) {
							SelectOnMove ();
							Swipe (_touch);
						}
						break;
					case 1:
						if (current_select_flag) {
							SelectOnMove ();
							Swipe (_touch);
						} else {
							Deselect ();
						}
						break;
					case 2:
						if (current_select_flag) {
							SelectOnMove ();
							Swipe (_touch);
						} else {
							Deselect ();
						}
						break;
					}
					break;
				case 1:
					switch (characterData.CharacterSelectStatus) {
					case 0:
					case 1:
					case 2:
						if (current_select_flag) {
							SelectOnMove ();
							Swipe (_touch);
						} else {
							Deselect ();
						}
						break;
					}
					break;
				case 2:
					switch (characterData.CharacterSelectStatus) {
					case 0:
					case 1:
					case 2:
						if (current_select_flag) {
							SelectOnMove ();
							Swipe (_touch);
						} else {
							Deselect ();
						}
						break;
					}
					break;
				}
				break;
			case 3:
				switch (characterData.CharacterSelectStatus) {
				case 0:
				case 1:
				case 2:
					Deselect ();
					break;
				}
				break;
			}
			break;
		}
	}

	/**
     * タッチ移動開始処理
     */
	void Swipe (Touch _touch) {
		// Starts a drag path. After the guards, it clears every earlier move, contact and lock-on
		// target so the new path replaces them, then passes the camera and finger ID to the
		// navigator.
		if (!touched_self_flags [_touch.fingerId]) {
			return;
		}
		if (GameManager.playerStatus.ID != characterData.PlayerID) {
			return;
		}
		if (characterData.CharacterSelectStatus == CharacterData.CHARACTER_SELECT_STATUS.NONE) {
			return;
		}
		characterOptions.go_character_navigator.GetComponent<CharacterNavigator>().ReSet ();
		if (null != go_lock_on_target_effect) {
			go_lock_on_target_effect.GetComponent<EvolutionLine>().Cancel();
		}
		characterData.CharacterActionType = 3;
		characterData.CharacterEvolutionTarget = null;
		characterData.CharacterMovePositions = new List<Vector3>();
		characterData.CharacterMoveTarget = null;
		characterData.CharacterMoveType = CharacterData.MOVE_TYPE.NONE;
		characterData.CharacterMoveStatus = 0;
		characterData.ContactTargetType = 0;
		characterData.ContactTarget = null;
		characterData.CharacterLockOnBaseTargetID = "";
		characterData.CharacterLockOnTargetID = "";
		characterData.CharacterMoveHistoryList = new List<Vector3> ();
		characterOptions.go_character_navigator.GetComponent<CharacterNavigator>().SetPlayerNavigator(go_camera, _touch.fingerId,this);
		questManager.UpdatePlayerLockOnTargetEffect();
		this.playerManager.OnSwipeStart (this);
		on_swipe = true;
	}
	
	/// <summary>
	/// Runs every PLAY frame. It waits until CharacterMovePositions holds at least two points, then
	/// replaces them with the navigator's line_center_list and starts one move of type 2.
	/// </summary>
	void OnSwipe () {
		if (!on_swipe) {
			return;
		}
		if (2 > characterData.CharacterMovePositions.Count) {
			return;
		}
		characterData.CharacterMovePositions = characterOptions.go_character_navigator.GetComponent<CharacterNavigator>().line_center_list;
		SetMove (2);
		on_swipe = false;
	}

	/**
     * タッチ移動終了処理
     */
	void EndSwipe (Touch _touch) {
		// Only a drag that began on this character, belongs to the local player and is still
		// selected gets its release point resolved.
		if (!touched_self_flags [_touch.fingerId]) {
			return;
		}
		if (GameManager.playerStatus.ID != characterData.PlayerID || characterData.CharacterSelectStatus == CharacterData.CHARACTER_SELECT_STATUS.NONE) {
			return;
		}
		SendTouchTarget(_touch.position);
	}

	/// <summary>
	/// Ray-casts the release point twice from the main camera. Layer 14 finds characters, giving 1
	/// for an ally and 2 for another team. Layer 24 then finds bases, and a base of another team
	/// overrides the result with 4 and its Id. When nothing is hit, the result is 0 with an empty
	/// ID. The result goes to all clients, buffered, only while this character is still selected.
	/// </summary>
	public void SendTouchTarget(Vector2 _touch_position){
		int _touch_target = 0;
		Ray _ray = go_camera.ScreenPointToRay (_touch_position);
		int layerMask = 1 << 14;
		RaycastHit _hit;
		string _target_id = string.Empty;
		if (Physics.Raycast (_ray, out _hit, Mathf.Infinity, layerMask)) {
			CharacterManager _character_manager = _hit.collider.transform.parent.gameObject.GetComponent<CharacterManager>() as CharacterManager;
			CharacterData _character_data = _character_manager.characterData;
			if (questManager.PlayerTeamID == int.Parse (_character_data.TeamID)) {
				_touch_target = 1;
			} else {
				_touch_target = 2;
			}
			_target_id = _character_data.PlayerCharacterID;
		}
		
		int _layerMask = 1 << 24;
		RaycastHit _hit_base;
		
		if (Physics.Raycast (_ray, out _hit_base, Mathf.Infinity, _layerMask)) {
			BaseManager _base_manager = _hit_base.collider.gameObject.GetComponent<BaseManager>() as BaseManager;
			BaseData _base_data = _base_manager.baseData;
			if (questManager.PlayerTeamID != int.Parse (_base_data.TeamID)) {
				_touch_target = 4;
				_target_id = _base_data.Id;
			} 
		}
		if (characterData.CharacterSelectStatus != CharacterData.CHARACTER_SELECT_STATUS.NONE) {
			photonView.RPC ("PhotonTouchTarget", PhotonTargets.AllBuffered, _touch_target, _target_id);
		}
	}
	[RPC]
	public void PhotonTouchTarget (int _touch_target, string _target_id) {
		// Every case stops the navigator, copies its line_center_list into CharacterMovePositions
		// and starts a type 2 move. Colour 1 marks a plain path or an ally target, and colour 2
		// marks a lock-on.
		switch (_touch_target) {
		case 1:
			// SingleOrDefault throws if more than one quest character carries this
			// PlayerCharacterID.
			CharacterManager _player_character = questManager.characterManagerList.Where (cm => cm.characterData.PlayerCharacterID.Equals (_target_id)).SingleOrDefault ();
			QuestData.CharacterTouchStatus = _player_character.characterData.CharacterSelectStatus;
			characterOptions.go_character_navigator.GetComponent<CharacterNavigator>().Stop ();
			characterOptions.go_character_navigator.GetComponent<CharacterNavigator>().SetColor (1);
			characterData.CharacterMovePositions = characterOptions.go_character_navigator.GetComponent<CharacterNavigator>().line_center_list;
			playerManager.OnSwipeEnd (this, _player_character);
			SetMove (2);
			break;
		case 2:
			CharacterManager _character_manager = questManager.characterManagerList.Where (cm => cm.characterData.PlayerCharacterID.Equals (_target_id)).SingleOrDefault ();
			// Lock-on to an enemy character: sets the move target and lock-on ID, plays the
			// lock-on sound and the target's mark animation, then refreshes the contact trigger
			// after the move starts.
			characterData.CharacterMoveTarget = _character_manager.gameObject;
			characterData.CharacterLockOnTargetID = _character_manager.characterData.Id;
			characterOptions.SePlay(SE_TYPE.QUEST_LOCK_ON);
			characterData.CharacterMoveTarget.GetComponent<CharacterManager> ().characterOptions.go_character_lock_on_mark.SetActive (true);
			characterData.CharacterMoveTarget.GetComponent<CharacterManager> ().characterOptions.go_character_lock_on_mark.animation.Play ("TargetLockOn");
			characterOptions.go_character_navigator.GetComponent<CharacterNavigator>().Stop ();
			characterOptions.go_character_navigator.GetComponent<CharacterNavigator>().SetColor (2);
			characterData.CharacterMovePositions = characterOptions.go_character_navigator.GetComponent<CharacterNavigator>().line_center_list;
			SetMove (2);
			characterOptions.go_contact_trigger.GetComponent<ContactTrigger> ().SetContactTarget ();
			break;
		case 4:
			// A base target stores the base's Id in CharacterLockOnBaseTargetID, which
			// BaseAttackCoroutine and ResetBaseTarget compare against.
			BaseManager _base_manager = questManager.GetBaseManagerById(_target_id);
			characterData.CharacterMoveTarget = _base_manager.gameObject;
			characterData.CharacterLockOnBaseTargetID = _base_manager.baseData.Id;
			characterOptions.SePlay(SE_TYPE.QUEST_LOCK_ON);
			_base_manager.baseOptions.go_base_lock_on_mark.SetActive (true);
			_base_manager.baseOptions.go_base_lock_on_mark.animation.Play ("TargetLockOn");
			characterOptions.go_character_navigator.GetComponent<CharacterNavigator>().Stop ();
			characterOptions.go_character_navigator.GetComponent<CharacterNavigator>().SetColor (2);
			characterData.CharacterMovePositions = characterOptions.go_character_navigator.GetComponent<CharacterNavigator>().line_center_list;
			SetMove (2);
			characterOptions.go_contact_trigger.GetComponent<ContactTrigger>().SetPlayerBaseContactTarget();
			break;
		// Code 0, or any code not listed: the character just walks the drawn path.
		default:
			characterOptions.go_character_navigator.GetComponent<CharacterNavigator>().Stop ();
			characterOptions.go_character_navigator.GetComponent<CharacterNavigator>().SetColor (1);
			characterData.CharacterMovePositions = characterOptions.go_character_navigator.GetComponent<CharacterNavigator>().line_center_list;
			SetMove (2);
			break;
		}
		// Runs after every case, including the plain path.
		playerManager.EvolutionEnableEffectOff();
	}
	/// <summary>
	/// PhotonEvolutionApply sets these and ShowApplyPopup reads them. They are not cleared
	/// afterwards, so a popup shown later uses the last request received.
	/// </summary>
	private CharacterManager a_character;
	string resultCharacterId=string.Empty;
	/// <summary>
	/// Sends an evolution request between two players' characters. Every client receives it,
	/// buffered, and only the client of the receiving player reacts.
	/// </summary>
	public void SendEvolutionApply(string aplayer_id,string bplayer_id,int acharacter_order,int bcharacter_order,string resultCharacter){
		photonView.RPC ("PhotonEvolutionApply", PhotonTargets.AllBuffered,aplayer_id,bplayer_id,acharacter_order,bcharacter_order,resultCharacter);
	}
	
	[RPC]
	public void PhotonEvolutionApply(string aplayer_id,string bplayer_id,int acharacter_order,int bcharacter_order,string resultCharacter){
		// The partner is found by player ID and deck order among the requesting player's
		// characters; if several match, the last one found wins.
		if (GameManager.playerStatus.ID == bplayer_id) {
			foreach (PlayerManager pm in questManager.playerManagerList) {
				if(pm.playerData.PlayerID == aplayer_id){
					foreach(CharacterManager cm in pm.characterManagerList){
						if(cm.characterData.DeckOrder == acharacter_order){
							a_character = cm;
						}
					}
				}
			}
			// Stores the result character ID for ShowApplyPopup, plays the apply animation on this
			// character's button and posts a request message with the requester's name.
			if(a_character != null){
				resultCharacterId = resultCharacter;
				foreach(CharacterButton _character_button in playerManager.questManager.uiQuestMain.characterButtons){
					if(_character_button.characterManager == this){
						_character_button.applyEvolution.Play();
					}
				}
				playerManager.questManager.uiQuestMain.quest_messsage_manager.GetMessages(QuestMessage.DYNAMIC_MESSAGE_TYPE.REQUEST_EVOLUTION,characterData.CharacterID,FriendUtils.GetPlayerName(aplayer_id));
			}
		}
	}
	
	/// <summary>
	/// Must follow PhotonEvolutionApply on this client, because it uses the character and the
	/// result ID stored there.
	/// </summary>
	public void ShowApplyPopup(){
		playerManager.animationManager.StartEvolutionApply(playerManager,resultCharacterId,a_character,this);
	}
	
	/// <summary>
	/// Charges the requesting side's tension locally at 1000 per point before broadcasting. For
	/// example, needtension 2 calls SetAmount(-2000).
	/// </summary>
	public void ConfirmEvolutionApply(CharacterManager achar,CharacterManager bchar,int needtension){
		achar.playerManager.tensionManager.SetAmount(-1000*needtension);
		photonView.RPC ("PhotonEvolutionApplyConfirm", PhotonTargets.AllBuffered,achar.characterData.Id,bchar.characterData.Id,needtension);
	}
	
	[RPC]
	public void PhotonEvolutionApplyConfirm(string achar_id,string bchar_id,int needtension){
		// Runs only on the client whose local player owns this character. Both characters are
		// looked up by Id among all quest characters, and nothing happens unless both are found.
		if(playerManager.isPlayer){
			CharacterManager _a_character_manager = null;
			CharacterManager _b_character_manager = null;
			foreach(CharacterManager _character_manager in questManager.characterManagerList){
				if(_character_manager.characterData.Id == achar_id){
					_a_character_manager = _character_manager;
				}
				if(_character_manager.characterData.Id == bchar_id){
					_b_character_manager = _character_manager;
				}
			}
			if(_a_character_manager != null && _b_character_manager != null){
				playerManager.SetEvolutionActionStart(_a_character_manager,_b_character_manager);
				// Releases the locked tension and deducts 1000 per point from this player's
				// tension.
				playerManager.playerData.lockedTension -= needtension;
				playerManager.tensionManager.SetAmount(-1000*needtension);
			}
		}
	}
	
	public void WithdrawEvolutionApply(CharacterManager achar,CharacterManager bchar,int needtension){
		photonView.RPC ("PhotonEvolutionApplyWithdraw", PhotonTargets.AllBuffered,achar.characterData.Id,bchar.characterData.Id,needtension);
	}
	
	[RPC]
	public void PhotonEvolutionApplyWithdraw(string achar_id,string bchar_id,int needtension){
		// A withdrawal only releases the locked tension of this character's player; it changes no
		// tension amount.
		if(playerManager.isPlayer){
			playerManager.playerData.lockedTension-= needtension;
		}
	}
	
	/**
     * キャラクターステータス関数
     * @param	character_status	キャラクターステータス
     */
	public void SetCharacterStatus (int _character_status) {
		// Maps a status code to its handler; NONE and unknown codes do nothing. The handlers store
		// the new CharacterStatus themselves, some only after their own checks pass.
		switch (_character_status) {
		case CharacterData.CHARACTER_STATUS_CLASS.NONE: 
			break;
		case CharacterData.CHARACTER_STATUS_CLASS.INITIALIZE: 
			CharacterInitialize ();
			break;
		case CharacterData.CHARACTER_STATUS_CLASS.STANDBY: 
			CharacterStandby ();
			break;
		case CharacterData.CHARACTER_STATUS_CLASS.READY:
			CharacterReady ();
			break;
		case CharacterData.CHARACTER_STATUS_CLASS.START:
			CharacterStart ();
			break;
		case CharacterData.CHARACTER_STATUS_CLASS.PLAY:
			CharacterPlay ();
			break;
		case CharacterData.CHARACTER_STATUS_CLASS.PAUSE:
			CharacterPause ();
			break;
		case CharacterData.CHARACTER_STATUS_CLASS.STOP:
			CharacterStop ();
			break;
		case CharacterData.CHARACTER_STATUS_CLASS.RESULT:
			CharacterResult ();
			break;
		case CharacterData.CHARACTER_STATUS_CLASS.END:
			CharacterEnd ();
			break;
		}
	}

	/**
     * キャラクター初期化処理
     */
	public void CharacterInitialize () {
		characterData.CharacterStatus = CharacterData.CHARACTER_STATUS_CLASS.INITIALIZE;
	}

	/**
     * キャラクター待機処理
     */
	public void CharacterStandby () {
		characterData.CharacterStatus = CharacterData.CHARACTER_STATUS_CLASS.STANDBY;
	}

	/**
     * キャラクター読み込み処理
     */
	public void CharacterReady () {
		// In GamePlayMode 2, a character of team "2" stays in READY without appearing. Otherwise
		// it appears at once, but only if the quest is already past READY.
		characterData.CharacterStatus = CharacterData.CHARACTER_STATUS_CLASS.READY;
		if(GameManager.GamePlayMode==2 && characterData.TeamID == "2"){
		}else if(questManager.questData.QuestStatus > QuestData.QUEST_STATUS_CLASS.READY){
			AppearAnimation ();
		}
	}
	
	/// <summary>
	/// Works like AppearAnimation but sets the world position instead of the local one. It starts
	/// the character only when the quest is already playing.
	/// </summary>
	public void AppearAnimationTutorial(){
		if(characterData.CharacterStatus == CharacterData.CHARACTER_STATUS_CLASS.READY){
			characterOptions.SePlay(SE_TYPE.QUEST_CHARACTER_INVOKE);
			characterOptions.go_character_invoke.SetActive (true);
			gameObject.transform.position = characterData.CharacterFirstPosition;
			characterData.InvokeFlag = true;
			characterData.CharacterStatus = CharacterData.CHARACTER_STATUS_CLASS.READY;
			if(questManager.GetQuestStatus() == QuestData.QUEST_STATUS_CLASS.PLAY){
				CharacterStart ();
			}
		}	
	}

	/// <summary>
	/// Only a READY character appears. It plays the invoke effect, moves to its first position and
	/// is marked invoked. It is then started, and it continues to PLAY if the quest is playing.
	/// </summary>
	public void AppearAnimation () {
		if (characterData.CharacterStatus == CharacterData.CHARACTER_STATUS_CLASS.READY) {
			characterOptions.SePlay(SE_TYPE.QUEST_CHARACTER_INVOKE);
			characterOptions.go_character_invoke.SetActive (true);
			gameObject.transform.localPosition = characterData.CharacterFirstPosition;
			characterData.InvokeFlag = true;
			characterData.CharacterStatus = CharacterData.CHARACTER_STATUS_CLASS.READY;
			CharacterStart();
		}
	}
	
	
	/**
     * キャラクター開始処理
     */
	public void CharacterStart () {
		// Does nothing until an appear call has invoked the character.
		if (characterData.InvokeFlag) {
			characterTimer.TimerStart ();
			characterData.CharacterStatus = CharacterData.CHARACTER_STATUS_CLASS.START;
			characterData.OnEvolutionFlag = false;
			characterData.ActiveFlag = true;
			// Decides whether this character may evolve. In single play: deck slot 1, or slot 6 of
			// a friend player, when the character has not evolved yet. Otherwise: deck slot 1 on
			// team "1" only. Example: slot 6 of a non-friend player in single play gets false.
			if (QuestData.QuestPlayMode == QuestData.QUEST_PLAY_MODE.SINGLE) {
				if (characterData.DeckOrder==1 || (characterData.DeckOrder == 6 && playerManager.isFriend)) {
					if (!characterData.EvolutedCharacterFlag) {
						characterData.isEvolution = true;
					} else {
						characterData.isEvolution = false;
					}
				} else {
					characterData.isEvolution = false;
				}
			} else {
				if (characterData.DeckOrder==1) {
					if (playerManager.playerData.TeamID=="1") {
						characterData.isEvolution = true;
					} else {
						characterData.isEvolution = false;
					}
				} else {
					characterData.isEvolution = false;
				}
			}
			if(questManager.GetQuestStatus() == QuestData.QUEST_STATUS_CLASS.PLAY){
				CharacterPlay ();
			}
		}
	}
	
	/**
     * キャラクタープレイ処理
     */
	public void CharacterPlay () {
		// Needs both flags: InvokeFlag from an appear call and ActiveFlag from CharacterStart.
		// SetStatuses starts ActiveFlag as false.
		if (characterData.InvokeFlag && characterData.ActiveFlag) {
			if (!characterTimer.isRunning ()) {
				characterTimer.TimerStart ();
			}
			// This character's invoke record decides the boss warning. An empty type or "0" means
			// no warning, and bossAnimation limits it to one showing.
			QuestModel _quest_model = new QuestModel ();
			Hashtable _invoke_data = _quest_model.GetInvokeDataByInvokeNO (characterData.InvokeNo);
			string _boss_warning_type = _invoke_data ["boss_warning_type"].ToString ();
			if ("0" != _boss_warning_type && string.Empty != _boss_warning_type && !bossAnimation) {
				// The whole quest pauses while the warning plays.
				questManager.QuestPause ();
				minimapCharacter.SetBoss();
				questManager.uiQuestMain.bgm_name = questManager.questData.QuestBossBgmName;
				BossWarningEffect (_boss_warning_type);
			}
			characterData.CharacterStatus = CharacterData.CHARACTER_STATUS_CLASS.PLAY;
			CharacterUtils.GetCharacterMoveSpeed (this);
			characterOptions.go_contact_trigger.GetComponent<ContactTrigger> ().SetContactTarget ();
			// In GamePlayMode 2 touch control is turned off, so Touch returns before reading any
			// finger.
			if(GameManager.GamePlayMode==2){
				characterData.ControlFlag = false;
			}
		}
	}

	/**
     * キャラクターポーズ処理
     */
	public void CharacterPause () {
		// The timer stops even for a character not yet invoked; only the status change depends on
		// InvokeFlag.
		characterTimer.TimerStop ();
		if (characterData.InvokeFlag) {
			characterData.CharacterStatus = CharacterData.CHARACTER_STATUS_CLASS.PAUSE;
		}
	}

	/**
     * キャラクター停止処理
     */
	public void CharacterStop () {
		characterTimer.TimerStop ();
		if (characterData.InvokeFlag) {
			characterData.CharacterStatus = CharacterData.CHARACTER_STATUS_CLASS.STOP;
		}
	}

	/**
     * クエストリザルト処理
     */
	public void CharacterResult () {
		// Only the master client runs the result step. It sets the win or lose animation, with
		// team "1" winning on VICTORY and the other team winning on DEFEAT. It then tells every
		// client to clear the navigator and the options.
		if(!PhotonNetwork.isMasterClient){
			return;
		}
		if (characterData.InvokeFlag) {
			characterData.CharacterStatus = CharacterData.CHARACTER_STATUS_CLASS.RESULT;
		}
		switch (QuestData.QuestResultStatus) {
		case QuestData.QUEST_RESULT_STATUS.VICTORY:
			if ("1" == characterData.TeamID) {
				characterAnimation.ChangeAnimation (CHARACTER_ANIMATION_STATE.WIN);
			}else{
				characterAnimation.ChangeAnimation (CHARACTER_ANIMATION_STATE.LOSE);
			}
			break;
		case QuestData.QUEST_RESULT_STATUS.DEFEAT:
			if ("1" == characterData.TeamID) {
				characterAnimation.ChangeAnimation (CHARACTER_ANIMATION_STATE.LOSE);
			}else{
				characterAnimation.ChangeAnimation (CHARACTER_ANIMATION_STATE.WIN);
			}
			break;
		}
		photonView.RPC ("PhotonCharacterResult", PhotonTargets.AllBuffered, QuestData.QuestResultStatus);
	}

	/**
     * キャラクター終了処理
     */
	public void CharacterEnd () {
		characterData.CharacterTimer.Stop ();
		// Resets the navigator and switches the options off only for an invoked character.
		if (characterData.InvokeFlag) {
			characterData.CharacterStatus = CharacterData.CHARACTER_STATUS_CLASS.END;
			characterOptions.go_character_navigator.GetComponent<CharacterNavigator>().ReSet();
			characterOptions.Off();
		}
	}
	
	/**
     * ボス演出処理
     * @param	_boss_warning_effect_id	ボス演出ID
     */
	public void BossWarningEffect (string _boss_warning_effect_id) {
		// The prefab path uses the warning type twice, as folder and as prefab name. The local
		// position is saved before reparenting because assigning transform.parent keeps the world
		// position; restoring it places the warning relative to the BattleUIMain object.
		GameManager.staticManager.audioController.SePlay (SE_TYPE.QUEST_BOSS);
		GameObject _boss_warning = (GameObject)Instantiate (Resources.Load("Contents/Models/Quest/Effects/BossWarning/" + _boss_warning_effect_id + "/Prefabs/" + _boss_warning_effect_id));
		Vector3 _local_position = _boss_warning.transform.localPosition;
		
		_boss_warning.transform.parent = FindObjectOfType<BattleUIMain>().transform;
		_boss_warning.transform.localScale = Vector3.one;
		_boss_warning.transform.localPosition = _local_position;
		
		// The cut-in starts three seconds later through Invoke, which calls BossWarningCutin by
		// name.
		Invoke ("BossWarningCutin", 3f);
		bossAnimation = true;
	}
	
	/**
     * ボス演出カットイン処理
     */
	void BossWarningCutin () {
		playerManager.animationManager.StartBossAppear(this);
	}
	
	/**
     * ボス演出カメラ処理
     */
	public void BossWarningCameraMove () {
		CameraUtils.CameraMoveToPoint (characterData.CharacterFirstPosition, 10f);
	}

	/**
     * キャラクターコンポーネント取得関数
     */
	void SetComponents () {
		// characterOptions is only added here and is initialized later in SetOptions. The AI
		// manager is added only for AI-controlled characters, so characterAIManager stays null
		// otherwise.
		characterOptions = gameObject.AddComponent<CharacterOptions>();
		characterAnimation = gameObject.AddComponent<CharacterAnimation>();
		characterAnimation.Initialize (this);
		characterActiveSkill = gameObject.AddComponent<CharacterActiveSkill>();
		characterActiveSkill.Initialize (this);
		characterPassiveSkill = gameObject.AddComponent<CharacterPassiveSkill>();
		characterPassiveSkill.Initialize (this);
		// Base status bonuses are applied after both skill components are attached and
		// initialized.
		characterData.SetCharacterBaseStatusUp (SkillManager.AbilityAboutFirstSet(this));
		characterMovePoint = gameObject.AddComponent<CharacterMovePoint>();
		characterMovePositions = gameObject.AddComponent<CharacterMovePositions>();
		characterMoveHoming = gameObject.AddComponent<CharacterMoveHoming>();
		characterDamage = gameObject.AddComponent<CharacterDamage>();
		characterDamage.Initialize (this);
		if (characterData.CharacterControlType == CharacterData.CONTROL_TYPE.AI) {
			characterAIManager = gameObject.AddComponent<CharacterAIManager>();
		}
	}
	
	/// <summary>
	/// Adds an AI manager outside SetComponents, whatever the control type.
	/// </summary>
	public void SetCharacterAiManager(){
		characterAIManager = gameObject.AddComponent<CharacterAIManager>();
	}

	/**
     * キャラクターAI選択
     * @param 	_character_ai_select_type:選択するAIの種類
     */
	void SelectCharacterAI (int _character_ai_select_type = 1) {
		// Mode 1 runs the regular per-frame selection from Update, mode 2 the selection after an
		// action ends, and mode 0 nothing. A character without an AI manager returns at once.
		if (null == characterAIManager) {
			return;
		}
		switch (_character_ai_select_type) {
		case 0:
			break;
		case 1:
			characterAIManager.SelectCharacterAI ();
			break;
		case 2:
			characterAIManager.SelectCharacterAIOnActionEnd();
			break;
		}
	}

	/**
     * キャラクターゲームオブジェクト取得関数
     */
	void SetGameObjects () {

	}
	/**
     * キャラクターステータス初期化関数
     */
	void SetStatuses () {
		// Starts with action type 1 and the character inactive; CharacterStart later sets
		// ActiveFlag.
		SetCharacterActionType (1);
		characterData.ActiveFlag = false;
	}

	/**
     * キャラクター属性初期化関数
     */
	void SetAttributes () {
		characterData.CharacterAttackTimeSpan = CharacterUtils.CharacterAttackTimeSpan (this);
	}

	/**
     * キャラクターアニメーション初期化関数
     */
	void SetAnimations () {
		gameObject.animation.Play ("idle");
	}
	
	/**
     * キャラクターパッシブスキル初期化関数
     */
	void SetPassiveSkill () {
		characterPassiveSkill = gameObject.AddComponent<CharacterPassiveSkill>();
		characterPassiveSkill.Initialize(this);
	}
	
	/**
     * キャラクターアクティブスキル初期化関数
     */
	void SetActiveSkill () {
		characterActiveSkill = gameObject.AddComponent<CharacterActiveSkill>();
		characterActiveSkill.Initialize(this);
	}

	/**
     * キャラクターオプション初期化関数
     */
	public void SetOptions () {
		characterOptions.Initialize (this);
	}
	
	/**
     * キャラクター行動種類設定関数
     * @param	character_action_type	行動種類
     */
	public void SetCharacterActionType (int _character_action_type) {
		characterData.CharacterActionType = _character_action_type;
	}

	/**
     * キャラクターAI使用切り替え関数
     */
	public void SetAI () {
		// Sets up AI only on the master client and only for AI-controlled characters, whose AI
		// manager SetComponents has already added.
		if (questManager.IsMasterClient () != 1) {
			return;
		}
		if (characterData.CharacterControlType != CharacterData.CONTROL_TYPE.AI) {
			return;
		}
		characterAIManager.SetAI ();
		characterAIManager.SetChangeCharacterAI();
	}
	
	/**
     * キャラクター移動関数
     * @param	moveType	移動種類
     */
	public void SetMove (int _move_type) {
		// Drops the request outside quest PLAY. Otherwise the character switches to MOVE with the
		// given move type, starts at AI_POSITION_SEARCH and plays the dash animation. Swipe paths
		// use type 2, and chases of a target use type 1.
		if (!IsPlay()) {
			return;
		}
		SetCharacterActionType (CharacterData.CHARACTER_ACTION_TYPE.MOVE);
		characterData.CharacterMoveType = _move_type;
		characterData.CharacterMoveStatus = CharacterData.MOVE_STATUS.AI_POSITION_SEARCH;
		characterAnimation.ChangeAnimation (CHARACTER_ANIMATION_STATE.DASH);
	}
	
	/**
     * ポーズ後再移動
     */
	public void SetMoveAfterPause () {
		// Resumes only a move that was in progress and had no on-move lock-on target, reusing its
		// move type.
		if (characterData.CharacterMoveStatus == CharacterData.MOVE_STATUS.MOVE ||
		    characterData.CharacterMoveStatus == CharacterData.MOVE_STATUS.REMOVE) {
			if (string.IsNullOrEmpty (characterData.CharacterOnMoveLockOnTargetID)) {
				SetMove (characterData.CharacterMoveType);
			}
		}
	}

	/**
     * ドロップ判定処理
     */
	public void SetDrop () {
		// Each drop record is parsed by drop type: monster drops with SetMonsterDropData, others
		// with SetDropData. A record is kept only when its get_flg is set.
		string player_character_id = characterData.PlayerCharacterID;
		List<Hashtable> _quest_character_drop_transaction_list_data = questManager.questModel.GetQuestCharacterDropTransactionListData (player_character_id);
		foreach (Hashtable _quest_character_drop_transaction_data in _quest_character_drop_transaction_list_data) {
			CharacterDropData _drop_data = new CharacterDropData ();
			if (_quest_character_drop_transaction_data ["quest_character_drop_type"].ToString () != CharacterDropData.DROP_TYPE.MONSTER_DROP.ToString ()) {
				_drop_data.SetDropData (_quest_character_drop_transaction_data);
			} else {
				_drop_data.SetMonsterDropData (_quest_character_drop_transaction_data);
			}
			if(_drop_data.get_flg){
				characterData.characterDropData.Add (_drop_data);
			}
		}
	}

	/**
	 * 拠点攻撃処理
	 * @param contact_target	攻撃対象 
	 */
	public void BaseAttack (string _base_data_id) {
		// Guards: the quest is playing, attacking is allowed and no attack is already in progress
		// on this client. The cooldown flag is set before the buffered RPC and cleared by
		// BaseAttackCoroutine.
		if (!IsPlay()) {
			return;
		}
		if(!CharacterUtils.CanAttack(this)){
			return;
		}
		if (attack_cool_time_flag) {
			return;
		}
		attack_cool_time_flag = true;
		characterOptions.go_character_navigator.GetComponent<CharacterNavigator>().ReSet ();
		photonView.RPC ("PhotonBaseAttack", PhotonTargets.AllBuffered, _base_data_id);
	}

	[RPC]
	public void PhotonBaseAttack (string _base_data_id) {
		// Paused characters ignore the attack, and so do bases already at zero HP.
		if(characterData.CharacterStatus == CharacterData.CHARACTER_STATUS_CLASS.PAUSE){
			return;
		}
		BaseManager _contact_target_base_manager = CharacterModel.GetBaseManagerById (questManager, _base_data_id);
		if(_contact_target_base_manager.baseData.hp0flag){
			return;
		}
		GameObject _contact_target = _contact_target_base_manager.gameObject;
		characterData.ContactTarget = _contact_target;
		SetCharacterActionType (CharacterData.CHARACTER_ACTION_TYPE.ATTACK);
		characterData.CharacterAttackStatus = CharacterData.ATTACK_STATUS.PLAY;
		// Faces the target with Y set to zero, so the turn stays on the ground plane.
		transform.LookAt (Utils.SetPositionYToZero (characterData.ContactTarget.transform.position));
		characterAnimation.ChangeAnimation (CHARACTER_ANIMATION_STATE.ATTACK);
		StartCoroutine( BaseAttackCoroutine(characterData.ContactTarget.GetComponent<BaseManager>()));
	}
	/// <summary>
	/// Damage lands after the 0.66 second wind-up, then the attack interval runs before the
	/// cooldown clears. The character returns to STAY with the idle or tired animation only if it
	/// is still attacking or the base is its locked target. AI players then choose the next action
	/// with code 4.
	/// </summary>
	IEnumerator BaseAttackCoroutine(BaseManager contactTarget){
		yield return StartCoroutine (AttackAnimationWait ());
		contactTarget.Damage (characterData.Id);
		yield return StartCoroutine (AttackTimeSpan ());
		attack_cool_time_flag = false;
		if (characterData.CharacterActionType == CharacterData.CHARACTER_ACTION_TYPE.ATTACK || contactTarget.baseData.Id == characterData.CharacterLockOnBaseTargetID) {
			if (!CheckDamage ()) {
				characterAnimation.ChangeAnimation (CHARACTER_ANIMATION_STATE.IDLE);
			} else {
				characterAnimation.ChangeAnimation (CHARACTER_ANIMATION_STATE.TIRED);
			}
			SetCharacterActionType (CharacterData.CHARACTER_ACTION_TYPE.STAY);
			characterOptions.go_contact_trigger.GetComponent<ContactTrigger> ().SetPlayerBaseContactTarget();
			if (characterData.PlayerType == PlayerData.PLAYER_TYPE.AI) {
				OnCharacterActionEnd (4);
			}
		}
	}
	/**
	 * キャラクター攻撃処理
	 * @param contact_target	攻撃対象 
	 */
	public void Attack (string _character_data_id) {
		// Same flow as BaseAttack, except the navigator is reset only when the character is not
		// moving, so an attack during a move keeps the drawn path.
		if (!IsPlay()) {
			return;
		}
		if (attack_cool_time_flag) {
			return;
		}
		if(!CharacterUtils.CanAttack(this)){
			return;
		}
		attack_cool_time_flag = true;
		if (characterData.CharacterMoveStatus != CharacterData.MOVE_STATUS.MOVE &&
		    characterData.CharacterMoveStatus != CharacterData.MOVE_STATUS.REMOVE) {
			characterOptions.go_character_navigator.GetComponent<CharacterNavigator>().ReSet ();
		}
		photonView.RPC ("PhotonAttack", PhotonTargets.AllBuffered, _character_data_id);
	}
	
	[RPC]
	public void PhotonAttack (string _character_data_id) {
		if(characterData.CharacterStatus == CharacterData.CHARACTER_STATUS_CLASS.PAUSE){
			return;
		}
		CharacterManager _contact_target_character_manager = CharacterModel.GetCharacterManagerById (questManager, _character_data_id);
		if(_contact_target_character_manager.characterData.Hp0Flag){
			return;
		}
		GameObject _contact_target = _contact_target_character_manager.gameObject;
		characterData.ContactTarget = _contact_target;
		SetCharacterActionType (CharacterData.CHARACTER_ACTION_TYPE.ATTACK);
		characterData.CharacterAttackStatus = CharacterData.ATTACK_STATUS.PLAY;
		transform.LookAt (Utils.SetPositionYToZero (characterData.ContactTarget.transform.position));
		characterAnimation.ChangeAnimation (CHARACTER_ANIMATION_STATE.ATTACK);
		StartCoroutine( AttackCoroutine(characterData.ContactTarget.GetComponent<CharacterManager>()));
	}
	IEnumerator AttackCoroutine(CharacterManager contactTarget){
		// Reads the continue count at the start. If the quest times out or a continue happens
		// during either wait, the coroutine stops without clearing attack_cool_time_flag, which
		// then stays set until ResetCharacterStatus or EvolutionWakeUp runs.
		int countinueCount = questManager.questContinueManager.questContinueCount;
		yield return StartCoroutine (AttackAnimationWait ());
		if (questManager.timeOverFlag) {
			yield break;
		}
		if(countinueCount!=questManager.questContinueManager.questContinueCount){
			yield break;
		}
		contactTarget.Damage (characterData.Id);
		yield return StartCoroutine (AttackTimeSpan ());
		if (questManager.timeOverFlag) {
			yield break;
		}
		if(countinueCount!=questManager.questContinueManager.questContinueCount){
			yield break;
		}
		attack_cool_time_flag = false;
		// Only an attack still in ATTACK at the end returns the character to STAY. It then
		// refreshes the contact target, lets an AI player choose again with code 4 and, through
		// CheckAttackHoming, chases a locked-on target that is still alive.
		if (characterData.CharacterActionType == CharacterData.CHARACTER_ACTION_TYPE.ATTACK) {
			SetCharacterActionType (CharacterData.CHARACTER_ACTION_TYPE.STAY);
			if (!CheckDamage ()) {
				characterAnimation.ChangeAnimation (CHARACTER_ANIMATION_STATE.IDLE);
			} else {
				characterAnimation.ChangeAnimation (CHARACTER_ANIMATION_STATE.TIRED);
			}
			characterOptions.go_contact_trigger.GetComponent<ContactTrigger> ().SetPlayerContactTarget ();
			if (characterData.PlayerType == PlayerData.PLAYER_TYPE.AI) {
				OnCharacterActionEnd (4);
			}
			CheckAttackHoming ();
		}
	}

	/// <summary>
	/// Polls once per frame until the clip named attack stops playing.
	/// </summary>
	IEnumerator AttackAnimationWaitToEnd(){
		while(true)	{
			if (!characterAnimation.animation.IsPlaying ("attack")) {
				break;
			}
			yield return new WaitForSeconds (0f);
		}
	}

	/**
     * キャラクター攻撃アニメーション待機
     */
	IEnumerator AttackAnimationWait() {
		// Waits 0.66 seconds measured against questManager.QuestTime rather than frame time, and a
		// continue ends the wait early. In GamePlayMode 2 it uses WaitForSeconds for 0.66 seconds
		// instead.
		float animation_delay = questManager.QuestTime + 0.66f ;
		int countinueCount = questManager.questContinueManager.questContinueCount;
		if(GameManager.GamePlayMode==2){
			yield return new WaitForSeconds (0.66f);
			yield break;
		}
		while (true) {
			if (animation_delay <= questManager.QuestTime ) {
				break;
			}
			if(countinueCount!=questManager.questContinueManager.questContinueCount){
				break;
			}
			yield return new WaitForEndOfFrame ();
		}
	}

	/**
     * キャラクター攻撃アニメーション待機
     */
	IEnumerator AttackTimeSpan() {
		// The wait is the character's attack interval plus any part of the attack clip beyond one
		// second. Example: an interval of 1.5 and a clip of 1.8 give 1.5 + 0.8 = 2.3 seconds; a
		// 0.9 second clip adds nothing.
		float attack_time_span = characterData.CharacterAttackTimeSpan;
		int countinueCount = questManager.questContinueManager.questContinueCount;
		// The clip name is the ATTACK state name in lower case.
		AnimationClip attack_animation_clip = characterAnimation.animation.GetClip (CHARACTER_ANIMATION_STATE.ATTACK.ToString ().ToLower ());
		float attack_animation_clip_length = attack_animation_clip.length;
		if (1.0f < attack_animation_clip_length) {
			attack_time_span += attack_animation_clip_length - 1.0f;
		}
		float animation_delay = questManager.QuestTime + attack_time_span;
		if(GameManager.GamePlayMode==2){
			yield return new WaitForSeconds (attack_time_span);
			yield break;
		}
		while (true) {
			if (animation_delay <= questManager.QuestTime) {
				break;
			}
			if(countinueCount!=questManager.questContinueManager.questContinueCount){
				break;
			}
			yield return new WaitForEndOfFrame ();
		}
	}
	void CheckAttackHoming(){
		// Chases again only when the move target is the locked-on one and still has HP. The lookup
		// may return null, and that case is checked.
		if(characterData.CharacterMoveTargetID == characterData.CharacterLockOnTargetID){
			CharacterManager _target_character_manager = CharacterModel.GetCharacterManagerById (questManager, characterData.CharacterMoveTargetID);
			if (null != _target_character_manager && _target_character_manager.characterData.CurrentHP > 0) {
				SetMove (1);
			}
		}
	}

	/**
     * キャラクターダメージ処理
     * @param 	_attack_character_data_id:ダメージ値
     */
	public void Damage (string _offence_character_data_id) {
		// Only the master client decides damage, and it broadcasts the damage, buffered, to all
		// clients.
		if (!PhotonNetwork.isMasterClient) {
			return;
		}
		photonView.RPC ("PhotonDamage", PhotonTargets.AllBuffered, _offence_character_data_id);
	}

	[RPC]
	public void PhotonDamage (string _offence_character_data_id) {
		// An inactive object, such as a defeated character, takes no damage.
		if (!gameObject.activeSelf) {
			return;
		}
		CharacterManager _offence_character_manager = CharacterModel.GetCharacterManagerById (questManager, _offence_character_data_id);
		StartCoroutine (DamageCoroutine (_offence_character_manager));
	}
	IEnumerator DamageCoroutine(CharacterManager _offence_character_manager){
		// HP listeners run after the damage step finishes. A survivor that is active and standing
		// in STAY answers with a counterattack RPC aimed at the attacker.
		yield return StartCoroutine (characterDamage.Damage (_offence_character_manager));
		if (OnChangHP != null) {
			OnChangHP.Invoke(characterData);
		}
		if (characterData.CurrentHP > 0 && characterData.ActiveFlag) {
			if (characterData.CharacterActionType == CharacterData.CHARACTER_ACTION_TYPE.STAY) {
				photonView.RPC ("PhotonDifenciveAttack", PhotonTargets.AllBuffered, _offence_character_manager.characterData.Id);
			}
		}
	}

	/**
     * ダメージ判定処理
     */
	public bool CheckDamage () {
		// True when HP is below half of the current maximum, which swaps the idle animation for
		// the tired one. Example: with max 100, HP 49 gives 50 > 49, so true; HP 50 gives false.
		if (characterData.CurrentMaxHP / 2 > characterData.CurrentHP) {
			return true;
		}
		return false;
	}
	
	[RPC]
	public void PhotonDifenciveAttack (string _offence_character_data_id) {
		// Ignored if the attacker is defeated. Team "1" only records the attacker as its lock-on
		// target. Team "2" makes the attacker its AI target and chases it with move type 1. The
		// contact trigger is refreshed in every case.
		CharacterManager _offence_character_manager = CharacterModel.GetCharacterManagerById (questManager, _offence_character_data_id);
		if (!_offence_character_manager.characterData.Hp0Flag) {
			if (1.ToString () == characterData.TeamID) {
				characterData.CharacterLockOnTargetID = _offence_character_data_id;
			} else if (2.ToString () == characterData.TeamID) {
				characterData.AiAttackTarget = _offence_character_manager;
				characterData.CharacterMoveTargetID = _offence_character_data_id;
				characterData.CharacterMoveTarget = characterData.AiAttackTarget.gameObject;
				characterData.CharacterNewMovePointer = characterData.CharacterMoveTarget.transform.position;
				SetMove (1);
			}
		}
		characterOptions.go_contact_trigger.GetComponent<ContactTrigger> ().SetContactTarget ();
	}

	/**
     * 生存判定処理
     */
	public void Defeated () {
		// Runs on the master client only, for an active character: HP at or below zero sends the
		// buffered defeat RPC.
		if (!PhotonNetwork.isMasterClient) {
			return;
		}
		if(!characterData.ActiveFlag){
			return;
		}
		if (0 >= characterData.CurrentHP) {
			photonView.RPC ("PhotonDefeated", PhotonTargets.AllBuffered);
		}
	}

	/**
     * 生存判定ネットワーク処理
     */
	[RPC]
	public void PhotonDefeated () {
		// Switches the character off on every client before the defeat sequence: options off,
		// inactive, not subsisting, STOP status and no action.
		characterOptions.Off ();
		characterData.ActiveFlag = false;
		characterData.SubsistenceFlag = false;
		characterData.CharacterStatus = CharacterData.CHARACTER_STATUS_CLASS.STOP;
		characterData.CharacterActionStatus = CharacterData.CHARACTER_ACTION_STATUS.STOP;
		characterData.CharacterActionType = CharacterData.CHARACTER_ACTION_TYPE.NONE;
		StartCoroutine (CoroutinePhotonDefeated ());
	}

	/// <summary>
	/// Plays the sound and effect, notifies the quest and starts the lose animation, then waits
	/// half a second. The body then leaves the field, the drops play at the recorded position and
	/// the object is deactivated. The player and the OnDefeated listeners are told last.
	/// </summary>
	IEnumerator CoroutinePhotonDefeated () {
		characterOptions.SePlay(SE_TYPE.QUEST_CHARACTER_DEFEAT);
		characterOptions.go_character_defeated.SetActive (true);
		questManager.CharacterDefeated (this);
		characterAnimation.ChangeAnimationSimple (CHARACTER_ANIMATION_STATE.LOSE);
		yield return new WaitForSeconds (0.5f);
		// The position is taken before RemoveCharacterFromField moves the object, so the drops
		// appear where the character fell.
		Vector3 defeated_position = gameObject.transform.position;
		RemoveCharacterFromField();
		yield return StartCoroutine (DropCheckCoroutine (defeated_position));
		gameObject.SetActive (false);
		playerManager.CharacterDefeated();
		if (OnDefeated != null) {
			OnDefeated.Invoke();
		}
	}
	
	void RemoveCharacterFromField(){
		Vector3 _defeat_position = transform.position;
		// Parks the object at (1000, 0, 1000) instead of disabling it, because deactivating a
		// GameObject stops its coroutines and the drop sequence still runs on it. The effect base
		// is placed at the defeat spot because the drop objects are parented to it.
		gameObject.transform.position = new Vector3 (1000f, 0f, 1000f);
		characterOptions.go_effect_base.transform.position = _defeat_position;
	}
	/**
     * 生存存在判定処理
     */
	public IEnumerator DropCheckCoroutine (Vector3 _position) {
		// Skipped once the quest end has been sent.
		if(questManager.sendEndQuest){
			yield break;
		}
		List<GameObject> drop_object_list = new List<GameObject>();
		// Drops play one at a time in effect_id order, each taking about a second: 0.2 s before
		// its sound and 0.8 s after. Three drops therefore delay deactivation by about three
		// seconds. Each drop is also added to the quest's drop list.
		foreach (CharacterDropData _drop_data in characterData.characterDropData.OrderBy(cd=>cd.effect_id).Select(cd => cd)) {
			questManager.characterDropData.Add(_drop_data);
			string object_id_string = CharacterDropData.OBJECT_TYPE.OBJECT + _drop_data.effect_id;
			GameObject dropObject =	AssetBundleManager.GetDownloadedAssetBundle(11,object_id_string);
			dropObject.transform.parent = characterOptions.go_effect_base.transform;
			dropObject.transform.position = _position;
			dropObject.transform.localScale = Vector3.one;
			yield return new WaitForSeconds (0.2f);
			if (object_id_string==CharacterDropData.OBJECT_TYPE.OBJECT+CharacterDropData.EFFECT_ID.TREASURE_1 || 
			    object_id_string==CharacterDropData.OBJECT_TYPE.OBJECT+CharacterDropData.EFFECT_ID.TREASURE_2) {
				GameManager.staticManager.audioController.SePlay(SE_TYPE.QUEST_GET_TREASUREBOX);
			} else if(object_id_string==CharacterDropData.OBJECT_TYPE.OBJECT+CharacterDropData.EFFECT_ID.COIN){
				GameManager.staticManager.audioController.SePlay(SE_TYPE.QUEST_GET_GOLD);
			}else{
				GameManager.staticManager.audioController.SePlay(SE_TYPE.QUEST_GET_MONSTER);
			}
			
			yield return new WaitForSeconds (0.8f);
			if (object_id_string==CharacterDropData.OBJECT_TYPE.OBJECT+CharacterDropData.EFFECT_ID.TREASURE_1 || 
			    object_id_string==CharacterDropData.OBJECT_TYPE.OBJECT+CharacterDropData.EFFECT_ID.TREASURE_2) {
				GameManager.staticManager.audioController.SePlay(SE_TYPE.QUEST_GET_ITEM);
			}
			drop_object_list.Add(dropObject);
		}
		// All spawned drop objects are destroyed together after the last one. The character ID is
		// recorded once if the character had any drop.
		foreach(GameObject drop_object in drop_object_list){
			Destroy(drop_object);
		}
		if(0<characterData.characterDropData.Count){
			questManager.characterDropIdList.Add(characterData.PlayerCharacterID);
			characterData.characterDropData.Clear();
		}
	}

	/**
     * セレクト切り替え処理
     */
	public void Select () {
		characterData.CharacterSelectStatus = CharacterData.CHARACTER_SELECT_STATUS.SELECT;
		GameManager.staticManager.audioController.SePlay(SE_TYPE.QUEST_CHARACTER_SELECT);
		characterOptions.SelectMarkOn ();
		if (OnSelect != null) {
			OnSelect.Invoke();
		}
	}
	
	/**
     * セレクト非制御場判定処理
     */
	public void SelectOnMove(){
		// Works like Select but plays no sound; Transition uses it when a drag starts from this
		// character.
		characterData.CharacterSelectStatus = CharacterData.CHARACTER_SELECT_STATUS.SELECT_ON_MOVE;
		characterOptions.SelectMarkOn ();
		if (OnSelect != null) {
			OnSelect.Invoke();
		}
	}

	/**
     * 単一セレクト処理
     */
	public void SingleSelect () {
		// Deselects every quest character, this one included, so only this one is left selected
		// when the loop ends.
		foreach (CharacterManager _character_manager in questManager.characterManagerList) {
			_character_manager.Deselect ();
		}
		characterData.CharacterSelectStatus = CharacterData.CHARACTER_SELECT_STATUS.SELECT;
		characterOptions.SelectMarkOn ();
		if (OnSelect != null) {
			OnSelect.Invoke();
		}
	}
	
	/**
	 * キャラクターセレクト解除処理
	 */
	public void Deselect () {
		characterData.CharacterSelectStatus = CharacterData.CHARACTER_SELECT_STATUS.NONE;
		characterOptions.SelectMarkOff ();
		if (OnDeselect != null) {
			OnDeselect.Invoke();
		}
	}
	
	/// <summary>
	/// While the coroutine runs, each frame's mouse-ray hit point moves a marker and is added to
	/// the list. On mouse release, the collected points are checked against the Characters object
	/// and the marker is destroyed.
	/// </summary>
	IEnumerator CoroutineCharacterSelectRange () {
		List<Vector3> _court_positions = new List<Vector3> ();
		
		GameObject go_select_character_range_arrow = (GameObject)Instantiate (Resources.Load ("Contents/Models/Common/Arrow/Sphere"));
		while (true) {
			Ray _ray = go_camera.ScreenPointToRay (Input.mousePosition);
			RaycastHit _hit;
			if (Physics.Raycast (_ray, out _hit, Mathf.Infinity)) {
				Vector3 _tmp_hit_point = _hit.point;
				go_select_character_range_arrow.transform.position = _tmp_hit_point;
				if (_court_positions.Count == 0) {
					_court_positions.Add (_tmp_hit_point);
				} else {
					_court_positions.Add (_tmp_hit_point);
				}
			}
			if (Input.GetMouseButtonUp(0)) {
				Utils.CourtSelectCheck(_court_positions, GameObject.Find ("Characters"));
				Destroy (go_select_character_range_arrow);
				StopCoroutine ("CoroutineCharacterSelectRange");
			}
			yield return new WaitForSeconds (0);
		}
	}
	
	[RPC]
	public void PhotonCharacterResult (int _quest_result_status) {
		characterOptions.go_character_navigator.GetComponent<CharacterNavigator> ().ReSet ();
		characterOptions.Off ();
		characterOptions.SelectMarkOff ();
	}
	
	public void ReserveEvolution () {
		characterData.EvolutionReservedFlag = true;
	}
	
	public void UnreserveEvolution () {
		characterData.EvolutionReservedFlag = false;
	}
	
	/**
     * AIのキャラクタ選択更新
     * @param   _character_action_type
     */
	public void OnCharacterActionEnd (int _character_action_type = 1) {
		// Resets the select status to NOT_SELECTED before asking the AI. If it is still
		// NOT_SELECTED afterwards, the AI chose no new action, so the character falls back to STAY
		// with INTERRUPT attack control and the idle or tired animation. Each listed action code
		// asks in mode 2, and other codes skip the AI.
		characterData.CharacterAISelectStatus = CharacterData.AI_SELECT_STATUS.NOT_SELECTED;
		characterData.CharacterAttackControlType = CharacterData.ATTACK_CONTROL_TYPE.ANY;
		switch (_character_action_type) {
		case CharacterAIManager.CHARACTER_ACTION_TYPE.NONE: 
			SelectCharacterAI (2);
			break;
		case CharacterAIManager.CHARACTER_ACTION_TYPE.STAY: 
			SelectCharacterAI (2);
			break;
		case CharacterAIManager.CHARACTER_ACTION_TYPE.MOVE:
			SelectCharacterAI (2);
			break;
		case CharacterAIManager.CHARACTER_ACTION_TYPE.ATTACK:
			SelectCharacterAI (2);
			break;
		case CharacterAIManager.CHARACTER_ACTION_TYPE.BASEATTACK:
			SelectCharacterAI (2);
			break;
		}
		if (characterData.CharacterAISelectStatus == CharacterData.AI_SELECT_STATUS.NOT_SELECTED) {
			characterData.CharacterAttackControlType = CharacterData.ATTACK_CONTROL_TYPE.INTERRUPT;
			SetCharacterActionType (CharacterData.CHARACTER_ACTION_TYPE.STAY);
			if (!CheckDamage ()) {
				characterAnimation.ChangeAnimation (CHARACTER_ANIMATION_STATE.IDLE);
			} else {
				characterAnimation.ChangeAnimation (CHARACTER_ANIMATION_STATE.TIRED);
			}
		}
	}
	/**
     * 存在しなくなったターゲットをnullにする
     * @param   _character_manager 削除されたキャラクター 
     */
	public void ResetCharacterTarget (CharacterManager _character_manager) {
		// Clears the move target only when it points at the removed character.
		characterData.CharacterMoveTarget = characterData.CharacterMoveTarget == _character_manager.gameObject ? null : characterData.CharacterMoveTarget;
	}
	/**
     * 存在しなくなったターゲットをnullにする
     * @param   _base_manager 削除されたキャラクター 
     */
	public void ResetBaseTarget (BaseManager _base_manager) {
		// Clears the AI base target and the base lock-on ID only when they refer to the removed
		// base.
		characterData.AiAttackBaseTarget = characterData.AiAttackBaseTarget == _base_manager ? null : characterData.AiAttackBaseTarget;
		characterData.CharacterLockOnBaseTargetID = characterData.CharacterLockOnBaseTargetID == _base_manager.baseData.Id ? string.Empty : characterData.CharacterLockOnBaseTargetID;
	}
	/**
     * 全ての行動リセット 
     */
	public void ResetCharacterStatus () {
		// Returns the character to standing still with no targets. The move target and contact IDs
		// reset to "0", and the attack cooldown is cleared.
		SetCharacterActionType (CharacterData.CHARACTER_ACTION_TYPE.STAY);
		characterData.CharacterNewAnimationStatus = CharacterData.CHARACTER_ANIMATION_STATUS.IDLE;
		characterData.CharacterAnimationStatus = CharacterData.CHARACTER_ANIMATION_STATUS.IDLE;
		characterData.CharacterAIStatus = CharacterData.CHARACTER_AI_STATUS.ORIGIN;
		characterData.AiAttackTarget = null;
		characterData.AiAttackBaseTarget = null;
		characterData.CharacterSearchList = new List<string> ();
		characterData.CharacterMoveType = CharacterData.MOVE_TYPE.NONE;
		characterData.CharacterMoveTarget = null;
		characterData.CharacterMoveTargetID = "0";
		characterData.CharacterNewMovePointer = Vector3.zero;
		characterData.CharacterMovePointer = Vector3.zero;
		characterData.CharacterMovePositions = new List<Vector3> ();
		characterData.CharacterMoveStatus = CharacterData.MOVE_STATUS.NONE;
		characterData.CharacterContactList = new List<string> ();
		characterData.ContactTargetType = CharacterData.CONTACT_TARGET_TYPE.NONE;
		characterData.ContactTarget = null;
		characterData.ContactTargetID = "0";
		characterData.CharacterAttackStatus = CharacterData.ATTACK_STATUS.NONE;
		attack_cool_time_flag = false;
	}

	/**
     * 進化後の処理
     */
	public void EvolutionWakeUp () {
		// Clears the attack cooldown, so an evolved character can attack again at once.
		attack_cool_time_flag = false;
	}

	private bool startCorrect = false;
}
