/*
 * Runs one scripted step of a tutorial quest and hands control on when that step is done. Start
 * waits while TutorialQuestManager's shared tutorialStopFlag is set, then calls the method on this
 * GameObject whose name is stored in event_phase_name. Some step methods finish at once and add an
 * OnUserHandling component, either through Event or with their own timer. Others are coroutines
 * that wait for a player action or an image to close, then call TwoEndFlagTrueAndNextRead on the
 * ComponentQuestSpeak of the same object. Character references are read live from the manager, and
 * camera moves are tween components added to the cached camera object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ComponentQuestAction : MonoBehaviour {
	/// <summary>
	/// The step method is chosen by this exact string through SendMessage. With
	/// DontRequireReceiver, a name that matches no method does nothing and logs no error.
	/// </summary>
	public string event_phase_name;

	/// <summary>
	/// Filled in Awake by a scene search, so any value assigned in the inspector is replaced.
	/// </summary>
	public TutorialQuestManager tutorialQuestManager;

	/// <summary>
	/// Cached once in Awake. Every camera tween and every camera_lock toggle in this class targets
	/// this object.
	/// </summary>
	private GameObject hc_camera;

	public void Awake(){
		// A TutorialQuestManager must already exist when this component wakes, because the next
		// line reads its hi_camera.
		tutorialQuestManager = FindObjectOfType<TutorialQuestManager>();
		hc_camera = tutorialQuestManager.hi_camera;
	}

	/// <summary>
	/// These properties read the manager on each access, not a copy. Once a step sets
	/// tutorialQuestManager.e_leader to null, e_leader here also returns null.
	/// </summary>
	private CharacterManager p_leader{ get { return tutorialQuestManager.p_leader; } }
	private CharacterManager p_sub{ get { return tutorialQuestManager.p_sub; } }
	private CharacterManager p_gacha{ get { return tutorialQuestManager.p_gacha; } }
	private CharacterManager e_leader{ get { return tutorialQuestManager.e_leader; } }
	private CharacterManager e_sub1{ get { return tutorialQuestManager.e_sub1; } }
	private CharacterManager e_sub2{ get { return tutorialQuestManager.e_sub2; } }

	// Use this for initialization
	IEnumerator Start () {
		// Polls every 0.1 seconds. A step cannot begin while another step, such as SkillUse or
		// ShowEvolutionImage, holds tutorialStopFlag.
		while(tutorialQuestManager.tutorialStopFlag){ yield return new WaitForSeconds(0.1f); }
		gameObject.SendMessage(event_phase_name, SendMessageOptions.DontRequireReceiver);				
	}

	// Event
	public void Event(){
		// Observer
		OnUserHandling oh = gameObject.AddComponent<OnUserHandling>();
		// A zero timer is the immediate hand-off. EndQuestUITutorial uses 0.5 and several combat
		// steps use 1.0.
		oh._timer = 0.0f;
	}

	// Quest Start
	IEnumerator ActiveStartButton(){
		// Shows the start button and sets tutorialStopFlag, which holds back the Start of any
		// other step component.
		tutorialQuestManager.questManager.uiQuestMain.startUI.start_button.SetActive(true);
		tutorialQuestManager.tutorialStopFlag = true;

		// The same reuse pattern appears in every Focus method: an existing TutorialFocus is
		// retargeted with SetNewFocus, otherwise a new one is made under the Anchor_C object and
		// given SetFocus.
		var focus = FindObjectOfType<TutorialFocus>();
		if ( focus == null ) {
			focus = UIUtils.MakeChildCell( tutorialQuestManager.tutorial_focus, GameObject.Find("Anchor_C").transform ).GetComponent<TutorialFocus>();
			focus.SetFocus( TUTORIAL_FOCUS.BTN_QUEST_START );
		} else {
			focus.SetNewFocus( TUTORIAL_FOCUS.BTN_QUEST_START );
		}

		// Checks once per frame and finishes when uiQuestMain.state becomes 1.
		while(tutorialQuestManager.questManager.uiQuestMain.state != 1){ yield return new WaitForEndOfFrame(); }
	}

	// Focus on Timer
	void FocusOnTimer(){
		// Only moves the focus. This method adds no OnUserHandling and calls no dialogue advance.
		var focus = FindObjectOfType<TutorialFocus>();
		if ( focus == null ) {
			focus = UIUtils.MakeChildCell( tutorialQuestManager.tutorial_focus, GameObject.Find("Anchor_C").transform ).GetComponent<TutorialFocus>();
			focus.SetFocus( TUTORIAL_FOCUS.TIMER );
		} else {
			focus.SetNewFocus( TUTORIAL_FOCUS.TIMER );
		}
	}

	// DestroyFocus()
	void DestroyFocus(){
		var focus = FindObjectOfType<TutorialFocus>();
		// Works whether or not a focus exists. The step always ends through Event.
		if ( focus != null ) {
			Destroy( focus.gameObject );
		}
		Event();
	}

	// Focus on Monsters
	void FocusOnMonsters(){
		var focus = FindObjectOfType<TutorialFocus>();
		if ( focus == null ) {
			focus = UIUtils.MakeChildCell( tutorialQuestManager.tutorial_focus, GameObject.Find("Anchor_C").transform ).GetComponent<TutorialFocus>();
			focus.SetFocus( TUTORIAL_FOCUS.MONSTERS );
		} else {
			focus.SetNewFocus( TUTORIAL_FOCUS.MONSTERS );
		}
	}

	// Focus charactergui buttons
	void FocusOnCharacterButton(){
		var focus = FindObjectOfType<TutorialFocus>();
		if ( focus == null ) {
			focus = UIUtils.MakeChildCell( tutorialQuestManager.tutorial_focus, GameObject.Find("Anchor_C").transform ).GetComponent<TutorialFocus>();
			focus.SetFocus( TUTORIAL_FOCUS.BTN_CHARS );
		} else {
			focus.SetNewFocus( TUTORIAL_FOCUS.BTN_CHARS );
		}
	}

	// Focus minimap
	void FocusOnMinimap(){
		var focus = FindObjectOfType<TutorialFocus>();
		if ( focus == null ) {
			focus = UIUtils.MakeChildCell( tutorialQuestManager.tutorial_focus, GameObject.Find("Anchor_C").transform ).GetComponent<TutorialFocus>();
			focus.SetFocus( TUTORIAL_FOCUS.MINIMAP );
		} else {
			focus.SetNewFocus( TUTORIAL_FOCUS.MINIMAP );
		}
	}

	// End tutorial
	void EndQuestUITutorial(){
		OnUserHandling oh = gameObject.AddComponent<OnUserHandling>();
		// Same hand-off as Event, but with a 0.5 timer.
		oh._timer = 0.5f;
	}

		/// <summary> カメラスワイプ </summary>
		IEnumerator CameraSwipe(){
			GameManager.staticManager.SetTutorialTitle( Localize.Get("tutorial_s6_cameraswipe") );

			// Refreshes the manager's character references before e_leader is read in the loop
			// below.
			tutorialQuestManager.SetCharacters();

			// Unlocks the camera so the player can swipe it. It is locked again once the enemy
			// leader is in view.
			hc_camera.GetComponent<CameraController>().camera_lock = false;

			// Two empty objects at the origin and at (0,0,-7) give the swipe guide its two
			// endpoints. Both are destroyed once the loop ends.
			GameObject guide1 = new GameObject();
			guide1.transform.position = Vector3.zero;
			GameObject guide2 = new GameObject();
			guide2.transform.position = new Vector3(0.0f, 0.0f, -7.0f);
			GameObject guide = (GameObject)Instantiate( tutorialQuestManager.tutorial_guide[1] );
			guide.GetComponent<TutorialGuide>().SetGameObjects( guide1, guide2, false, true);

			Camera hc_Cam = hc_camera.GetComponent<Camera>();
			bool isINScreenCharacters = false;

			while( !isINScreenCharacters ){
				Vector3 screenPosi = hc_Cam.WorldToScreenPoint( e_leader.transform.position );
				// The loop ends once the enemy leader lies strictly inside the middle 60% of the
				// screen width and the middle 80% of its height. On a 1920x1080 screen that means
				// x between 384 and 1536 and y between 108 and 972.
				if( screenPosi.x > Screen.width *0.2f 
					&& screenPosi.x <  Screen.width *0.8f
					&& screenPosi.y > Screen.height *0.1f
					&& screenPosi.y <  Screen.height *0.9f ) {
					isINScreenCharacters = true;
				}

				yield return new WaitForEndOfFrame();
			}

			// The camera is locked again before the dialogue advances, so the view stays on the
			// enemy.
			hc_camera.GetComponent<CameraController>().camera_lock = true;
			ComponentQuestSpeak _cqs = gameObject.GetComponent<ComponentQuestSpeak>();
			_cqs.TwoEndFlagTrueAndNextRead();

			Destroy(guide1);
			Destroy(guide2);
			GameManager.staticManager.SetTutorialTitle( string.Empty );
		}
		void CameraMoveToTeam(){
			CustomTweenPosition _ctp = hc_camera.AddComponent<CustomTweenPosition>();
			// The offset (11,15,-11) is used for every camera tween in this class and places the
			// camera above and behind its target point.
			_ctp._toPos = p_leader.transform.position + new Vector3(11.0f, 15.0f, -11.0f );
			_ctp._duration = 1.0f;
			_ctp._delay = 0.1f;
	
			// Both enemies are made inactive before the enemy leader is slid 3 units toward -z
			// over 2 seconds.
			e_leader.characterData.ActiveFlag = false;
			e_sub1.characterData.ActiveFlag = false;
			CustomTweenPositionCharacter _ctpc = e_leader.gameObject.AddComponent<CustomTweenPositionCharacter>();
			_ctpc._toPos = e_leader.transform.position + new Vector3( 0.0f, 0.0f, -3.0f );
			_ctpc._duration = 2.0f;
			_ctpc._delay = 0.0f;
			_ctpc.sendEvent = true;
		}
		void MonsterMoveDemo1(){
			// A temporary point 3 units in +z from the player leader marks where the demo walk
			// ends.
			GameObject range = Point( p_leader.transform.position + new Vector3( 0, 0, 3 ) );
			
			GameObject guide = (GameObject)Instantiate( tutorialQuestManager.tutorial_guide[1] );
			guide.GetComponent<TutorialGuide>().SetGameObjects( p_leader.gameObject, range, true, true);

			CustomTweenPositionCharacter _ctpc = p_leader.gameObject.AddComponent<CustomTweenPositionCharacter>();
			_ctpc._toPos = range.transform.position;
			_ctpc._duration = 1.5f;
			// The walk starts after 2.0 seconds and takes 1.5, so it ends at 3.5 seconds. The turn
			// to a 180-degree yaw starts at 3.8 seconds, after the walk ends.
			_ctpc._delay = 2.0f;
			_ctpc.sendEvent = true;
			_ctpc.cm = p_leader;
			_ctpc.navi_target = guide;
			_ctpc.canSkip = false;
			
			CustomTweenRotation _ctr = p_leader.gameObject.AddComponent<CustomTweenRotation>();
			_ctr._toRo = new Vector3( 0, 180, 0 );
			_ctr._duration = 0.3f;
			_ctr._delay = 3.8f;
			
			// The tween already holds a copy of the target position, because Vector3 is a value
			// type, so the marker object is removed at once.
			Destroy(range);
		}
		void MonsterMoveDemo2(){
			// Mirror of MonsterMoveDemo1. It walks 3 units toward -z and turns back to a 0 yaw at
			// 3.6 seconds, just after the 3.5-second walk ends.
			GameObject range = Point( p_leader.transform.position + new Vector3( 0, 0, -3 ) );
			
			GameObject guide = (GameObject)Instantiate( tutorialQuestManager.tutorial_guide[1] );
			guide.GetComponent<TutorialGuide>().SetGameObjects( p_leader.gameObject, range, true, true);

			CustomTweenPositionCharacter _ctpc = p_leader.gameObject.AddComponent<CustomTweenPositionCharacter>();
			_ctpc._toPos = range.transform.position;
			_ctpc._duration = 1.5f;
			_ctpc._delay = 2.0f;
			_ctpc.sendEvent = true;
			_ctpc.cm = p_leader;
			_ctpc.navi_target = guide;
			
			CustomTweenRotation _ctr = p_leader.gameObject.AddComponent<CustomTweenRotation>();
			_ctr._toRo = new Vector3( 0, 0, 0 );
			_ctr._duration = 0.3f;
			_ctr._delay = 3.6f;
			
			Destroy(range);
		}
		/// <summary> キャラクター移動 </summary>
		IEnumerator MonsterMove(){
			GameManager.staticManager.SetTutorialTitle( Localize.Get("tutorial_s6_monstermove") );
			// Deselects the player leader and sets its ControlFlag. CollisionNextRead clears this
			// flag again when the move is sent.
			p_leader.Deselect();
			p_leader.characterData.ControlFlag = true;

			GameObject range = InitializeRange();
			range.transform.position = new Vector3(-1.0f,0.0f,0.0f);
			// The range marker gets a CollisionNextRead component whose _target is this
			// GameObject. The public CollisionNextRead method below reads that component's
			// position.
			CollisionNextRead _cnr_range = range.AddComponent<CollisionNextRead>();
			_cnr_range._target = this.gameObject;

			GameObject guide = (GameObject)Instantiate( tutorialQuestManager.tutorial_guide[1] );
			guide.GetComponent<TutorialGuide>().SetGameObjects( p_leader.gameObject, range, false, true);

			CustomTweenPosition _ctp_hc_camera = hc_camera.AddComponent<CustomTweenPosition>();
			// Aims at the midpoint between leader and marker plus the usual offset. A leader at
			// (1,0,0) with the marker at (-1,0,0) gives a camera target of (11,15,-11).
			_ctp_hc_camera._toPos = (p_leader.transform.position + range.transform.position) / 2.0f + new Vector3(11.0f, 15.0f, -11.0f );
			_ctp_hc_camera._duration = 1.0f;
			_ctp_hc_camera._delay = 0.1f;

			// Waits one second before checking the selection state, so the check starts after the
			// camera tween (0.1 s delay plus 1.0 s duration) is nearly done.
			yield return new WaitForSeconds(1.0f);


			while(p_leader.characterData.CharacterSelectStatus != (int)PLAYER_SELECT_TYPE.NONE){	yield return new WaitForEndOfFrame(); }

			GameManager.staticManager.SetTutorialTitle( string.Empty );
		}
		public void CollisionNextRead(){
			p_leader.characterOptions.go_character_navigator.GetComponent<CharacterNavigator>().ReSet();
			// Takes the position of the first CollisionNextRead found in the scene. It depends on
			// the range marker from MonsterMove still being present.
			p_leader.characterData.CharacterNewMovePointer = FindObjectOfType<CollisionNextRead>().transform.position;
			p_leader.SetMove((int)MOVE_TYPE.POS); 
			p_leader.characterData.ControlFlag = false;
		}

		IEnumerator StartAttack(){
			e_leader.characterData.ActiveFlag = true;
			// Resets the player, reactivates the enemy leader and re-sets the contact target
			// before the camera frames both fighters.
			p_leader.ResetCharacterStatus();
			p_leader.characterOptions.go_contact_trigger.GetComponent<ContactTrigger>().SetPlayerContactTarget();
			GameManager.staticManager.SetTutorialTitle( string.Empty );

			CustomTweenPosition _ctp_hc_camera= hc_camera.AddComponent<CustomTweenPosition>();
			_ctp_hc_camera._toPos = (p_leader.transform.position + e_leader.transform.position) / 2.0f + new Vector3(11.0f, 15.0f, -11.0f );
			_ctp_hc_camera._duration = 1.0f;
			_ctp_hc_camera._delay = 0.0f;
			yield return new WaitForSeconds(1.0f);

			p_leader.characterData.ControlFlag = true;

			CustomTweenPositionCharacter _ctpc_enemy_leader = e_leader.gameObject.AddComponent<CustomTweenPositionCharacter>();
			// The enemy walks to a point 2.2 units from the player, on the line toward where the
			// enemy stands now. With the player at the origin and the enemy at (0,0,5), the target
			// is (0,0,2.2).
			_ctpc_enemy_leader._toPos = p_leader.transform.position + (e_leader.transform.position - p_leader.transform.position).normalized * 2.20f;
			_ctpc_enemy_leader._duration = 2.0f;
			_ctpc_enemy_leader._delay = 0.0f;
			float time = 0.0f;
			// Waits at most 2 seconds of scaled time. Once the enemy's action type is ATTACK, time
			// is set to 2 and the loop exits after that frame.
			while( time < 2.0f ){
				if( e_leader.characterData.CharacterActionType == (int)ACTION_TYPE.ATTACK ){
					time = 2.0f;
				}
				time += Time.deltaTime;
				yield return new WaitForEndOfFrame();
			}

			// Removing the tween stops an approach that has not finished, once the enemy has
			// started attacking.
			Destroy(_ctpc_enemy_leader);

			ComponentQuestSpeak _cqs = gameObject.GetComponent<ComponentQuestSpeak>();
			_cqs.TwoEndFlagTrueAndNextRead();

		}
		IEnumerator WaitEnemyDefeated(){
			// Waits until the enemy leader is inactive, then clears the manager's reference. The
			// e_leader property returns null from then on.
			while( e_leader.characterData.ActiveFlag ){ yield return new WaitForEndOfFrame(); }

			tutorialQuestManager.e_leader = null;


			if ( p_leader.transform.position.z > 4 ){
				CustomTweenPositionCharacter _ctpc_player_leader = p_leader.gameObject.AddComponent<CustomTweenPositionCharacter>();
				// Clamps x and z into the range -4 to 4. A leader at (6,0,7) is moved to (4,0,4).
				// The tween is only added when z is above 4, but the 1.5-second wait below runs in
				// every case.
				_ctpc_player_leader._toPos = new Vector3(Mathf.Max(-4, Mathf.Min(4, p_leader.transform.position.x)),p_leader.transform.position.y,Mathf.Max(-4, Mathf.Min(4, p_leader.transform.position.z)));
				_ctpc_player_leader._duration = 1.5f;
				_ctpc_player_leader._delay = 0.0f;	
			}
			yield return new WaitForSeconds(1.5f);

			foreach( CharacterManager cm in tutorialQuestManager.questManager.characterManagerList ){
				// Every character, player side included, is given a first position 5 units in +z
				// from the leader before its appear animation plays.
				cm.characterData.CharacterFirstPosition = p_leader.transform.position + new Vector3(0,0,5);
				cm.AppearAnimationTutorial();
			}
			
			// Refreshes the manager's character references after the new characters appear.
			tutorialQuestManager.SetCharacters();
			
			ComponentQuestSpeak _cqs = gameObject.GetComponent<ComponentQuestSpeak>();
			_cqs.TwoEndFlagTrueAndNextRead();
		}

		IEnumerator ShowLockOnImage(){

			e_leader.characterData.ActiveFlag = true;
			p_leader.characterOptions.go_contact_trigger.GetComponent<ContactTrigger>().SetPlayerContactTarget();
			
			GameObject obj = UIUtils.MakeChildCell( tutorialQuestManager.tutorial_images[2], GameObject.Find("UICamera").transform );
			// Unity's overloaded equality makes a destroyed object compare equal to null. The loop
			// therefore ends once the image removes itself, checked every 0.2 seconds.
			while( obj != null ){
				yield return new WaitForSeconds(0.2f);
			}

			ComponentQuestSpeak _cqs = gameObject.GetComponent<ComponentQuestSpeak>();
			_cqs.TwoEndFlagTrueAndNextRead();
		}


		IEnumerator WaitEnemy(){
			GameManager.staticManager.SetTutorialTitle( Localize.Get("tutorial_s6_lockon") );
			p_leader.characterOptions.go_contact_trigger.GetComponent<ContactTrigger>().SetPlayerContactTarget();

			GameObject range = InitializeRange();
			range.transform.position = e_leader.transform.position;
			// The marker's label changes from the move-point text to the button-up text once the
			// player has finished selecting.
			range.GetComponentInChildren<TextMesh>().text = Localize.Get("tutorial_s6_movepoint");

			GameObject guide = (GameObject)Instantiate( tutorialQuestManager.tutorial_guide[1] );
			guide.GetComponent<TutorialGuide>().SetGameObjects( p_leader.gameObject, range, false, true);

			CustomTweenPosition _ctp_hc_camera= hc_camera.AddComponent<CustomTweenPosition>();
			_ctp_hc_camera._toPos = (e_leader.transform.position + p_leader.transform.position) / 2.0f + new Vector3(11.0f, 15.0f, -11.0f );
			_ctp_hc_camera._duration = 1.0f;
			_ctp_hc_camera._delay = 0.1f;

			while(p_leader.characterData.CharacterSelectStatus != (int)PLAYER_SELECT_TYPE.NONE){	yield return new WaitForEndOfFrame(); }

			range.GetComponentInChildren<TextMesh>().text = Localize.Get("tutorial_s6_buttonup");

			bool destroyRange = false;

			while( !destroyRange ){
				// Finishes on the first frame in which the enemy leader is not attacking.
				if( e_leader.characterData.CharacterActionType != (int)ACTION_TYPE.ATTACK ){
					destroyRange = true;
				}

				yield return new WaitForEndOfFrame();
			}

			Destroy(range);

			// The null check is needed because e_leader reads the manager live and can already be
			// null here.
			while( e_leader != null && e_leader.characterData.ActiveFlag ){ yield return new WaitForEndOfFrame(); }

			tutorialQuestManager.e_leader = null;
			
			p_leader.characterData.ControlFlag = false;
			p_leader.ResetCharacterStatus();
			p_leader.characterOptions.go_character_navigator.GetComponent<CharacterNavigator>().ReSet();

			GameManager.staticManager.SetTutorialTitle( string.Empty );

			CustomTweenPositionCharacter _ctpc_player_leader = p_leader.gameObject.AddComponent<CustomTweenPositionCharacter>();
			// Same clamp into -4 to 4 on x and z as in WaitEnemyDefeated, but here the move is
			// always applied.
			_ctpc_player_leader._toPos = new Vector3(Mathf.Max(-4, Mathf.Min(4, p_leader.transform.position.x)),p_leader.transform.position.y,Mathf.Max(-4, Mathf.Min(4, p_leader.transform.position.z)));
			_ctpc_player_leader._duration = 1.5f;
			_ctpc_player_leader._delay = 0.0f;	
			yield return new WaitForSeconds(1.5f);
			CustomTweenPosition _ctp_hc_camera2= hc_camera.AddComponent<CustomTweenPosition>();
			_ctp_hc_camera2._toPos = p_leader.transform.position + new Vector3(11.0f, 15.0f, -11.0f );
			_ctp_hc_camera2._duration = 1.0f;
			_ctp_hc_camera2._delay = 0.1f;

			foreach( CharacterManager cm in tutorialQuestManager.questManager.characterManagerList){
				// Only characters with TeamID "2" are placed, by DeckOrder, around the leader's
				// facing direction rotated about the up axis. With the leader at the origin facing
				// +z, DeckOrder 3 sits at 40 degrees and 3.5 units, about (2.25,0,2.68). Other
				// characters keep their first positions, but every character still plays its
				// appear animation.
				if( cm.characterData.TeamID == 2.ToString() ){
					if( cm.characterData.DeckOrder == 3){
						cm.characterData.CharacterFirstPosition = p_leader.transform.position + Quaternion.AngleAxis(40, Vector3.up) * p_leader.transform.forward * 3.5f;
					} else if( cm.characterData.DeckOrder == 2){
						cm.characterData.CharacterFirstPosition = p_leader.transform.position + Quaternion.AngleAxis(64, Vector3.up) * p_leader.transform.forward * 3.5f;
					} else if( cm.characterData.DeckOrder == 1){
						cm.characterData.CharacterFirstPosition = p_leader.transform.position + Quaternion.AngleAxis(52, Vector3.up) * p_leader.transform.forward * 5.5f;
					}

					// Turns each placed character to face the player leader.
					cm.transform.forward = p_leader.transform.position - cm.characterData.CharacterFirstPosition;
				}
				
				cm.AppearAnimationTutorial();
			}

			tutorialQuestManager.SetCharacters();

			tutorialQuestManager.questManager.uiQuestMain.quest_messsage_manager.GetMessagesTutorial( QuestMessage.DYNAMIC_MESSAGE_TYPE.ENEMY_APPEAR );

			OnUserHandling _oh = gameObject.AddComponent<OnUserHandling>();
			_oh._timer = 1.0f;
		}

		IEnumerator ShowAttributeImage(){
			CustomTweenPosition _ctp = hc_camera.AddComponent<CustomTweenPosition>();
			_ctp._toPos = (p_leader.transform.position + e_leader.transform.position) / 2.0f + new Vector3(11.0f, 15.0f, -11.0f );
			_ctp._duration = 1.0f;
			_ctp._delay = 0.1f;

			GameObject obj = UIUtils.MakeChildCell( tutorialQuestManager.tutorial_images[0], GameObject.Find("UICamera").transform );

			while( obj != null ){
				yield return new WaitForEndOfFrame();
			}

			ComponentQuestSpeak _cqs = gameObject.GetComponent<ComponentQuestSpeak>();
			_cqs.TwoEndFlagTrueAndNextRead();
		}
		
		void GetTension(){
			p_leader.playerManager.tensionManager.TutorialAddTension();

			// Removes the colliders from the second and third character button textures, leaving
			// only the first one tappable. QuestEvolutionSuccess adds new colliders back.
			Destroy( tutorialQuestManager.questManager.uiQuestMain.characterButtons[(int)CharacterButtonType.CHARACTER_2].character.texture.GetComponent<BoxCollider>() );
			Destroy( tutorialQuestManager.questManager.uiQuestMain.characterButtons[(int)CharacterButtonType.CHARACTER_3].character.texture.GetComponent<BoxCollider>() );

			OnUserHandling oh = gameObject.AddComponent<OnUserHandling>();
			oh._timer = 1.0f;
		}

		void SkillDrag(){
			// A static block on skill range selection. It stays set until SkillTargetEnemy clears
			// it.
			SkillRangeSelector.selectorBlock = true;
			GameManager.staticManager.SetTutorialTitle( Localize.Get("tutorial_s6_skillaim") );
			// Makes sure the release-skill effect under the first character button is visible
			// before the drag guide is shown.
			if( tutorialQuestManager.questManager.uiQuestMain.characterButtons[(int)CharacterButtonType.CHARACTER_1].tensionEffect.transform.FindChild("Base_ReleaseSkill").gameObject.activeSelf != true )tutorialQuestManager.questManager.uiQuestMain.characterButtons[(int)CharacterButtonType.CHARACTER_1].tensionEffect.transform.FindChild("Base_ReleaseSkill").gameObject.SetActive(true);
			
			TutorialGuide guide = UIUtils.MakeChildCell( tutorialQuestManager.tutorial_guide[0], tutorialQuestManager.questManager.uiQuestMain.characterButtons[(int)CharacterButtonType.CHARACTER_1].transform ).GetComponent<TutorialGuide>();
			// The guide is placed in the button's local space at (-250,80,0) and loops toward
			// (80,200,0).
			guide.transform.localPosition = new Vector3(-250, 80, 0);
			guide.transform.localRotation = Quaternion.Euler(0,0,0);
			guide.SetLoop( new Vector3(80,200,0) );

			OnUserHandling oh = gameObject.AddComponent<OnUserHandling>();
			oh._timer = 1.0f;
		}
		
		void FocusOnTension(){
			GameManager.staticManager.SetTutorialTitle( string.Empty );
			var focus = FindObjectOfType<TutorialFocus>();
			if ( focus == null ) {
				focus = UIUtils.MakeChildCell( tutorialQuestManager.tutorial_focus, GameObject.Find("Anchor_C").transform ).GetComponent<TutorialFocus>();
				focus.SetFocus( TUTORIAL_FOCUS.TENSION );
			} else {
				focus.SetNewFocus( TUTORIAL_FOCUS.TENSION );
			}
		}

		IEnumerator SkillConfirm(){
			GameObject drag = tutorialQuestManager.questManager.uiQuestMain.characterButtons[(int)CharacterButtonType.CHARACTER_1].tensionEffect.transform.FindChild("Base_ReleaseSkill").gameObject;

			// Keeps re-showing the drag effect each frame until uiQuestMain reports a skill
			// target.
			while( tutorialQuestManager.questManager.uiQuestMain.skillEventTarget == null ){
				if( drag.activeSelf != true ){
					drag.SetActive(true);
				}
				yield return new WaitForEndOfFrame();
			}

			// Removes the first TutorialGuide found, which is meant to be the drag guide made in
			// SkillDrag.
			GameObject guide = FindObjectOfType<TutorialGuide>().gameObject;
			
			if( guide != null ){
				Destroy(guide);
			}

			Event();
		}

		IEnumerator SkillTargetEnemy(){
			// Waits for image 4 to close, checked every 0.2 seconds, before removing the first
			// character button's collider and lifting the selector block.
			GameObject obj = UIUtils.MakeChildCell( tutorialQuestManager.tutorial_images[4], GameObject.Find("UICamera").transform );

			while( obj != null ){
				yield return new WaitForSeconds(0.2f);
			}

			Destroy( tutorialQuestManager.questManager.uiQuestMain.characterButtons[(int)CharacterButtonType.CHARACTER_1].character.texture.GetComponent<BoxCollider>() );

			GameManager.staticManager.SetTutorialTitle( Localize.Get("tutorial_s6_skillselect") );

			SkillRangeSelector skillSelector = FindObjectOfType<SkillRangeSelector>();


			SkillRangeSelector.selectorBlock = false;


			GameObject centerleft = new GameObject();
			// Two points 3 units ahead of the leader, 20 degrees to either side, are the ends of
			// the looping aim guide.
			centerleft.transform.position = p_leader.transform.position + Quaternion.AngleAxis(-20, Vector3.up) * p_leader.transform.forward * 3.0f;
			GameObject centerright = new GameObject();
			centerright.transform.position = p_leader.transform.position + Quaternion.AngleAxis(20, Vector3.up) * p_leader.transform.forward * 3.0f;
			GameObject guide = (GameObject)Instantiate( tutorialQuestManager.tutorial_guide[1] );
			TutorialGuide t_guide = guide.GetComponent<TutorialGuide>();
			t_guide.SetGameObjects( centerright, centerleft, false, true);
			t_guide.SetLoop();

			int character = 0;
			// Checks each frame until at least one active enemy lies inside the selector's range.
			while((character == 0)){
				List<CharacterManager> enemys = skillSelector.GetInRangeCharacters( tutorialQuestManager.p_leader.playerManager.GetActiveEnemyCharacters () );
				character = enemys.Count;
				yield return new WaitForEndOfFrame();
			}

			Destroy(centerleft);
			Destroy(centerright);
			Destroy(guide);

			GameManager.staticManager.SetTutorialTitle( string.Empty );

			Event();
		}
		void FocusOnSkillConfirm(){
			var focus = FindObjectOfType<TutorialFocus>();
			if ( focus == null ) {
				focus = UIUtils.MakeChildCell( tutorialQuestManager.tutorial_focus, GameObject.Find("Anchor_C").transform ).GetComponent<TutorialFocus>();
				focus.SetFocus( TUTORIAL_FOCUS.BTN_CONFIRM_SKILL );
			} else {
				focus.SetNewFocus( TUTORIAL_FOCUS.BTN_CONFIRM_SKILL );
			}
		}

		IEnumerator SkillUse(){
			SkillRangeSelector skillSelector = FindObjectOfType<SkillRangeSelector>();
			int enemy = 0;
			// Counts characters whose skill target pointer is showing. The skill button is enabled
			// only when that count is above zero.
			foreach( CharacterManager cm in p_leader.questManager.characterManagerList ){
				if( cm.characterOptions.go_skill_target_pointer.activeSelf ) enemy ++;
			}
			
			tutorialQuestManager.questManager.uiQuestMain.SkillBtnEnable( false );
			
			if ( 0 < enemy ){
				tutorialQuestManager.questManager.uiQuestMain.SkillBtnEnable( true );
			}
			
			// Re-checks on each drag and stops counting at the first active pointer, keeping the
			// button in step with the current aim.
			skillSelector.OnDrag += delegate ( CharacterManager attacker, SkillRangeSelector sel ) {
				int size =  0;
				foreach( CharacterManager cm in p_leader.questManager.characterManagerList ){
					if( cm.characterOptions.go_skill_target_pointer.activeSelf ) size ++;
					if (size > 0) break;
				}
				if ( 0 < size ){
					tutorialQuestManager.questManager.uiQuestMain.SkillBtnEnable( true );
				} else {
					tutorialQuestManager.questManager.uiQuestMain.SkillBtnEnable( false );
				}
				return;
			};

			tutorialQuestManager.tutorialStopFlag = true;

			// The fixed 2-second wait happens before the cut-in checks begin.
			yield return new WaitForSeconds(2.0f);

			QuestAnimationManager animationManager = FindObjectOfType<QuestAnimationManager>();
			
			// Waits for the cut-in to start before waiting for it to end, so the step cannot
			// finish before the cut-in begins. It then waits for the skill sequence to end.
			while( !animationManager.onSkillCutin ){ yield return new WaitForEndOfFrame(); }
			while( animationManager.onSkillCutin ){ yield return new WaitForEndOfFrame(); }

			while( p_leader.playerManager.skillManager.inSkillSequence ){ yield return new WaitForEndOfFrame(); }

			p_leader.characterData.ControlFlag = true;

			tutorialQuestManager.tutorialStopFlag = false;

			Event();
		}

		void ShowEvolutionLine(){
			// Sets a static flag on TutorialQuestManager and hands off at once.
			TutorialQuestManager.lineAppear = true;
			Event();
		}

		IEnumerator ShowEvolutionImage(){
			// Holds tutorialStopFlag until the player has closed the evolution image.
			tutorialQuestManager.tutorialStopFlag = true;

			p_leader.characterData.isEvolution = true;
			e_leader.characterData.ActiveFlag = false;
			p_leader.SingleSelect();
			foreach( PlayerManager cm in tutorialQuestManager.questManager.playerManagerList){
				if( cm.isPlayer ) cm.CheckEvolutionState();
			}

			CustomTweenPosition _ctp = hc_camera.AddComponent<CustomTweenPosition>();
			_ctp._toPos = (p_gacha.transform.position + p_leader.transform.position) / 2.0f + new Vector3(11.0f, 15.0f, -11.0f );
			_ctp._duration = 1.0f;
			_ctp._delay = 0.1f;

			// Waits 1.5 seconds, longer than the camera tween's 0.1-second delay plus 1.0-second
			// duration, before unlocking the camera.
			yield return new WaitForSeconds(1.5f);

			hc_camera.GetComponent<CameraController>().camera_lock = false;

			GameObject guide = (GameObject)Instantiate( tutorialQuestManager.tutorial_guide[1] );
			guide.GetComponent<TutorialGuide>().SetGameObjects( p_leader.gameObject, p_gacha.gameObject, false, true);

			GameObject obj = UIUtils.MakeChildCell( tutorialQuestManager.tutorial_images[3], GameObject.Find("UICamera").transform );

			while( obj != null ){
				yield return new WaitForSeconds(0.2f);
			}

			GameManager.staticManager.SetTutorialTitle( Localize.Get("tutorial_s6_evolution")  );
			p_leader.characterData.ControlFlag = true;
			tutorialQuestManager.tutorialStopFlag = false;

			ComponentQuestSpeak _cqs = gameObject.GetComponent<ComponentQuestSpeak>();

			_cqs.TwoEndFlagTrueAndNextRead();
		}

		IEnumerator QuestEvolutionDrag(){
			tutorialQuestManager.tutorialStopFlag = true;
			// A static flag that is set only while this step runs and cleared before the dialogue
			// advances.
			TutorialQuestManager.canEvolution = true;

			QuestAnimationManager animationManager = FindObjectOfType<QuestAnimationManager>();
			
			while( !animationManager.onEvolutionConfirm ){ yield return new WaitForEndOfFrame(); }

			// For each enemy within 10 degrees of the line between the two player characters, the
			// leader is moved to the origin and the enemy to a fixed side point, one second each.
			// At most three moves happen, one per enemy.
			if ( inRoute( e_leader.transform ) < 10 ){
				CustomTweenPositionCharacter _ctpc_player_leader = p_leader.gameObject.AddComponent<CustomTweenPositionCharacter>();
				_ctpc_player_leader._toPos = Vector3.zero;
				_ctpc_player_leader._duration = 1.0f;
				_ctpc_player_leader._delay = 0.0f;	
				
				CustomTweenPositionCharacter _ctpc_enemy_leader = e_leader.gameObject.AddComponent<CustomTweenPositionCharacter>();
				_ctpc_enemy_leader._toPos = new Vector3(3.0f,0.0f,0.0f);
				_ctpc_enemy_leader._duration = 1.0f;
				_ctpc_enemy_leader._delay = 0.0f;	

				yield return new WaitForSeconds(1.0f);
			}

			if ( inRoute( e_sub1.transform ) < 10 ){
				CustomTweenPositionCharacter _ctpc_player_leader = p_leader.gameObject.AddComponent<CustomTweenPositionCharacter>();
				_ctpc_player_leader._toPos = Vector3.zero;
				_ctpc_player_leader._duration = 1.0f;
				_ctpc_player_leader._delay = 0.0f;	
				
				CustomTweenPositionCharacter _ctpc_enemy_leader = e_sub1.gameObject.AddComponent<CustomTweenPositionCharacter>();
				_ctpc_enemy_leader._toPos = new Vector3(2.0f,0.0f,2.0f);
				_ctpc_enemy_leader._duration = 1.0f;
				_ctpc_enemy_leader._delay = 0.0f;	

				yield return new WaitForSeconds(1.0f);
			}

			if ( inRoute( e_sub2.transform ) < 10 ){
				CustomTweenPositionCharacter _ctpc_player_leader = p_leader.gameObject.AddComponent<CustomTweenPositionCharacter>();
				_ctpc_player_leader._toPos = Vector3.zero;
				_ctpc_player_leader._duration = 1.0f;
				_ctpc_player_leader._delay = 0.0f;	
				
				CustomTweenPositionCharacter _ctpc_enemy_leader = e_sub2.gameObject.AddComponent<CustomTweenPositionCharacter>();
				_ctpc_enemy_leader._toPos = new Vector3(2.0f,0.0f,-2.0f);
				_ctpc_enemy_leader._duration = 1.0f;
				_ctpc_enemy_leader._delay = 0.0f;	

				yield return new WaitForSeconds(1.0f);
			}

			// Pauses both characters and clears canEvolution before their control flags are
			// cleared.
			p_leader.CharacterPause();
			p_gacha.CharacterPause();
			TutorialQuestManager.canEvolution = false;

			GameManager.staticManager.SetTutorialTitle(string.Empty);
			tutorialQuestManager.tutorialStopFlag = false;
			p_leader.characterData.ControlFlag = false;
			p_gacha.characterData.ControlFlag = false;

			ComponentQuestSpeak cQs = gameObject.GetComponent<ComponentQuestSpeak>();
			cQs.TwoEndFlagTrueAndNextRead();
		}
		
		public float inRoute( Transform character){
			// Returns the angle in degrees at p_gacha between the directions to p_leader and to
			// the character, but only when the character is closer to p_gacha than the leader is.
			// Otherwise it returns 180, which never passes the below-10 test. With p_gacha at the
			// origin, the leader at (0,0,6) and an enemy at (0.5,0,3), the result is about 9.5.
			float power = (p_leader.transform.position - p_gacha.transform.position).magnitude;
			float target = (character.position - p_gacha.transform.position).magnitude;

			if( power > target )	return Vector3.Angle( p_leader.transform.position - p_gacha.transform.position, character.position - p_gacha.transform.position);
			return 180;
		}
		
		IEnumerator QuestEvolutionConfirm(){
			tutorialQuestManager.tutorialStopFlag = true;

			QuestAnimationManager animationManager = FindObjectOfType<QuestAnimationManager>();

			// Greys out the evolution OK button, then waits for the confirm flag on the animation
			// manager.
			UIUtils.GrayOutButton( animationManager.ok_button, ButtonSize.MIDDLE, ButtonColor.BLUE ); 
			
			while( !animationManager.onEvolutionConfirm ){ yield return new WaitForEndOfFrame(); }

			tutorialQuestManager.tutorialStopFlag = false;

			ComponentQuestSpeak cQs = gameObject.GetComponent<ComponentQuestSpeak>();
			cQs.TwoEndFlagTrueAndNextRead();
		}

		void FocusOnConfirm(){
			var focus = FindObjectOfType<TutorialFocus>();
			if ( focus == null ) {
				focus = UIUtils.MakeChildCell( tutorialQuestManager.tutorial_focus, GameObject.Find("Anchor_C").transform ).GetComponent<TutorialFocus>();
				focus.SetFocus( TUTORIAL_FOCUS.BTN_CONFIRM_EVOLUTION );
			} else {
				focus.SetNewFocus( TUTORIAL_FOCUS.BTN_CONFIRM_EVOLUTION );
			}
		}

		IEnumerator QuestEvolutionSuccess(){
			tutorialQuestManager.tutorialStopFlag = true;
			QuestAnimationManager animationManager = FindObjectOfType<QuestAnimationManager>();

			// GameObject.Find matches only active objects by name, so this waits until an active
			// object named Evoluted exists.
			while( GameObject.Find("Evoluted") == null ){ yield return new WaitForEndOfFrame(); }
			
			yield return new WaitForSeconds(1.0f);


			// Adds new 100x100 colliders to all three character button textures, replacing those
			// removed in GetTension and SkillTargetEnemy.
			tutorialQuestManager.questManager.uiQuestMain.characterButtons[(int)CharacterButtonType.CHARACTER_1].character.texture.gameObject.AddComponent<BoxCollider>().size = new Vector3(100,100,0);
			tutorialQuestManager.questManager.uiQuestMain.characterButtons[(int)CharacterButtonType.CHARACTER_2].character.texture.gameObject.AddComponent<BoxCollider>().size = new Vector3(100,100,0);
			tutorialQuestManager.questManager.uiQuestMain.characterButtons[(int)CharacterButtonType.CHARACTER_3].character.texture.gameObject.AddComponent<BoxCollider>().size = new Vector3(100,100,0);

			CustomTweenPosition _ctp = hc_camera.AddComponent<CustomTweenPosition>();
			_ctp._toPos = GameObject.Find("Evoluted").transform.position + new Vector3(11.0f, 15.0f, -11.0f );
			_ctp._duration = 1.0f;
			_ctp._delay = 0.1f;

			e_leader.characterData.ActiveFlag = true;

			// Every character gets its control flag set and its contact target reset once the
			// enemy leader is active again.
			foreach( CharacterManager cm in tutorialQuestManager.questManager.characterManagerList){
				cm.characterData.ControlFlag = true;
				cm.characterOptions.go_contact_trigger.GetComponent<ContactTrigger>().SetPlayerContactTarget();
			}
			yield return new WaitForSeconds(1.0f);

			hc_camera.GetComponent<CameraController>().camera_lock = false;

			tutorialQuestManager.tutorialStopFlag = false;

			ComponentQuestSpeak cQs = gameObject.GetComponent<ComponentQuestSpeak>();
			cQs.TwoEndFlagTrueAndNextRead();
		}

		IEnumerator QuestEnd(){
			// Moves the tutorial title to x = -1400 whenever it sits further right than that.
			if( GameManager.staticManager.tutorialTitle.transform.localPosition.x > -1400 ) GameManager.staticManager.tutorialTitle.transform.localPosition = new Vector3(-1400, 180, 0);

			p_leader.characterData.ActiveFlag = false;
			p_gacha.characterData.ActiveFlag = false;

			// Sets every character's control flag again each frame until the quest reaches the
			// result state.
			while( tutorialQuestManager.questManager.GetQuestStatus() != (int)QUEST_STATUS.QUEST_RESULT ){
				foreach( CharacterManager cm in tutorialQuestManager.questManager.characterManagerList){
					cm.characterData.ControlFlag = true;
				}
				yield return new WaitForEndOfFrame();
			}
		}

		private GameObject Point( int x, int y, int z ) { return Point( new Vector3( x, y, z ) ); }
		/// <summary>
		/// Creates an empty GameObject whose only purpose is to mark a position. The caller is
		/// responsible for destroying it.
		/// </summary>
		private GameObject Point( Vector3 position ) { return new GameObject() { transform = { position = position } }; }
		/// <summary>
		/// Makes a fresh copy of the range prefab. The caller sets its position.
		/// </summary>
		private GameObject InitializeRange() { return (GameObject)Instantiate( tutorialQuestManager.tutorial_ranges ); }
}
