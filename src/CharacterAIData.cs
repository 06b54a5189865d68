/*
 * Holds AI behaviour routines for one character and attaches them, by method name, to delegate
 * handlers that the caller passes in. Each registration overload stores the shared parameter table
 * and uses reflection to turn a named public method of this class into a delegate bound to this
 * instance. It then appends that delegate to the caller's handler. The targeting and movement
 * behaviours first pass CheckCharacterAIStatus and pick a character or base by filtering and
 * ordering the quest's lists. They then write the move point and target into characterData, call
 * SetMove(1) and set CharacterAISelectStatus to 2. Because that status makes
 * CheckCharacterAIStatus fail, once one guarded behaviour acts, later guarded behaviours do
 * nothing until the status is changed outside this class.
 */
using System.Linq;
using UnityEngine;

public class CharacterAIData
{ 
	
	//キャラ
	public CharacterManager characterManager;
	public CharacterData characterData;

	//AIパラメータ
	public System.Collections.Hashtable characterAIParameters = new System.Collections.Hashtable();

	/// <summary>
	/// The handler is taken by ref because += on a delegate builds a new combined delegate, and
	/// without ref the caller's field would never gain the behaviour. Registering the same name
	/// twice adds it twice, so it then runs twice per event.
	/// </summary>
	public void SetChangeCharacterAI( ref CharacterDamage.DelegateOnCharacterDamage _handler, string _method_name, System.Collections.Hashtable _ai_parameters ){

		characterAIParameters = _ai_parameters;
		_handler += ConvertDelegate<CharacterDamage.DelegateOnCharacterDamage>( _method_name );

	}

	/// <summary>
	/// Same pattern as the damage overload, for the advance-ratio handler type.
	/// </summary>
	public void SetChangeCharacterAI( ref QuestManager.DelegateOnUpdateAdvanceRatio _handler, string _method_name, System.Collections.Hashtable _ai_parameters ){

		characterAIParameters = _ai_parameters;
		_handler += ConvertDelegate<QuestManager.DelegateOnUpdateAdvanceRatio>( _method_name );

	}

	/// <summary>
	/// Named differently from the two overloads above but works the same way, for the character-AI
	/// selection handler.
	/// </summary>
	public void SetCharacterAI( ref CharacterManager.OnSelectCharacterAI _handler, string _method_name, System.Collections.Hashtable _ai_parameters ){

		characterAIParameters = _ai_parameters;
		_handler += ConvertDelegate<CharacterManager.OnSelectCharacterAI>( _method_name );

	}

	/// <summary>
	/// Always resolves the name against CharacterAIData, so _method_name must be a public method of
	/// this class whose signature fits T.
	/// </summary>
	public T ConvertDelegate<T>( string _method_name ) where T : class {
	
		var type = typeof( CharacterAIData );
		var method =  GetDelegate<T>( type, _method_name );

		return method;
	
	}

	public T GetDelegate<T>( System.Type _type,  string _method_name ) where T : class {
	
		// GetMethod(string) finds only public members. An unknown name returns null, which makes
		// CreateDelegate throw. A name shared by several overloads, such as SetChangeCharacterAI,
		// throws AmbiguousMatchException.
		var methodInfo = _type.GetMethod( _method_name );
		// Binding to this makes the delegate act on this instance's characterManager and
		// characterData. If the method's signature does not match T, this CreateDelegate overload
		// throws ArgumentException instead of returning null.
		return System.Delegate.CreateDelegate(typeof(T), this, methodInfo ) as T;
	
	}

	public bool CheckCharacterAIStatus(){

		// All four flags must be true. Any single false flag stops every guarded behaviour.
		if( !characterData.ActiveFlag || !characterData.InvokeFlag || !characterData.SubsistenceFlag || !characterData.ControlFlag ){
			return false;
		}

		// Every acting behaviour writes 2, so after one behaviour has acted, the guarded ones that
		// follow return early.
		if( 2 == characterData.CharacterAISelectStatus ){
			return false;
		}

		return true;

	}

	public void MoveToFirstPostionDamaged(){

		//AI取得可能か？
		if( !CheckCharacterAIStatus() ){
			return;
		}

		// For example, with CharacterHP 100, CurrentHP 40 passes (40 < 50), while exactly 50 does
		// not.
		var hp_enabled = characterData.CurrentHP < characterData.CharacterHP / 2;
		// Also requires being more than 2 units from the start point, so a low-HP character
		// already standing there is not sent back again. With 40/100 HP and 3 units away, it
		// moves.
		hp_enabled = ( hp_enabled && 2f < Vector3.Distance( characterData.CharacterFirstPosition, characterManager.transform.position ) );
		if( hp_enabled ){
			characterData.CharacterNewMovePointer = characterData.CharacterFirstPosition;
			characterManager.SetMove( 1 );
			characterData.CharacterAISelectStatus = 2;
		}

	}

	public void SetAttackFromContactList(){

		//AI取得可能か？
		if( !CheckCharacterAIStatus() ){
			return;
		}

		// Any entry in the contact list triggers the attack. Unlike SetAttackAiTargetCharacter, it
		// does not check whose ids are in the list.
		if( 0 < characterData.CharacterContactList.Count ){
			characterManager.characterOptions.go_contact_trigger.GetComponent<ContactTrigger>().SetContactTargetAttack();
			characterData.CharacterAISelectStatus = 2;
		}

	}

	public void SetActiveSkill(){

		//AI取得可能か？
		if( !CheckCharacterAIStatus() ){
			return;
		}

		// CharacterAISelectStatus is not set here, so later behaviours in the same handler chain
		// can still act after a skill is used.
		if( characterManager.playerManager.skillManager.CanSkill( characterManager ) ){
			characterManager.playerManager.skillManager.SkillUseByNPC( characterManager, 0f );
		}
	}

	public void MoveToNearestCharacter(){

		//AI取得可能か？
		if( !CheckCharacterAIStatus() ){
			return;
		}
			
		//キャラをロックオン
		var select = 
			characterManager.questManager.characterManagerList
			.Where( (CharacterManager _character_manager) => {
				// Keeps only active, invoked, subsisting characters of another team. The team test
				// also excludes this character itself.
				return _character_manager.characterData.ActiveFlag && _character_manager.characterData.InvokeFlag && _character_manager.characterData.SubsistenceFlag && ( characterData.TeamID != _character_manager.characterData.TeamID );
			})
			.OrderBy( (CharacterManager _character_manager) => {
				// OrderBy sorts ascending and is stable, so FirstOrDefault gives the nearest one,
				// and equal distances keep their list order. An empty result gives null, and
				// nothing is changed.
				return ( _character_manager.transform.position - characterManager.transform.position ).magnitude;
			})
			.Select( cm => cm ).FirstOrDefault();

		if( null != select ){
			characterData.CharacterNewMovePointer =  select.transform.position;
			characterData.CharacterMoveTarget = select.gameObject;
			characterData.CharacterMoveTargetID = select.characterData.Id;
			characterManager.SetMove( 1 );
			characterData.CharacterAISelectStatus = 2;
		}
	
	}

	public void MoveToFarestCharacter(){

		//AI取得可能か？
		if( !CheckCharacterAIStatus() ){
			return;
		}
			
		//キャラをロックオン
		var select = 
			characterManager.questManager.characterManagerList
			.Where( (CharacterManager _character_manager) => {
				return _character_manager.characterData.ActiveFlag && _character_manager.characterData.InvokeFlag && _character_manager.characterData.SubsistenceFlag && ( characterData.TeamID != _character_manager.characterData.TeamID );
			})
			.OrderBy( (CharacterManager _character_manager) => {
				return ( _character_manager.transform.position - characterManager.transform.position ).magnitude;
			})
			.Select( cm => cm ).LastOrDefault();

		if( null != select ){
			characterData.CharacterNewMovePointer =  select.transform.position;
			characterData.CharacterMoveTarget = select.gameObject;
			characterData.CharacterMoveTargetID = select.characterData.Id;
			characterManager.SetMove( 1 );
			characterData.CharacterAISelectStatus = 2;
		}
	
	}

	public void EvolutionWithNearestCharacter(){

		//AI取得可能か？
		if( !CheckCharacterAIStatus() ){
			return;
		}

		// Worked out before the query but tested only afterwards, so the partner search runs even
		// when HP is not low.
		var hp_enabled 			= characterData.CurrentHP < characterData.CharacterHP / 2;
		var character_manager 	= 
			characterManager.playerManager.characterManagerList
			.Where( (CharacterManager _other_character_manager) => {
				
			// Both directions of CanEvolveWith must hold. Candidates come from playerManager's
			// list, not from the quest's list used by the targeting behaviours.
			var result = 
				CharacterUtils.CanEvolveWith( _other_character_manager, characterManager ) &&
				CharacterUtils.CanEvolveWith( characterManager, _other_character_manager );

				return result;

				})
			.OrderBy( (CharacterManager _other_character_manager) => {
					return ( _other_character_manager.transform.position - characterManager.transform.position ).magnitude;
				})
			.Select( cm => cm ).FirstOrDefault();

		// Needs both HP below half and a partner. For example, 30/100 HP with no valid partner
		// does nothing.
		if( hp_enabled && null != character_manager ){
			characterManager.playerManager.SetEvolutionActionStart( characterManager, character_manager );
			characterData.CharacterAISelectStatus = 2;
		}
	}

	public void TargetNearestCharacter(){

		//AI取得可能か？
		if( !CheckCharacterAIStatus() ){
			return;
		}

		//キャラをロックオン
		var select = 
			characterManager.questManager.characterManagerList
				.Where( (CharacterManager _character_manager) => {
					return _character_manager.characterData.ActiveFlag && _character_manager.characterData.InvokeFlag && _character_manager.characterData.SubsistenceFlag && ( characterData.TeamID != _character_manager.characterData.TeamID );
				})
				.OrderBy( (CharacterManager _character_manager) => {
					return ( _character_manager.transform.position - characterManager.transform.position).magnitude;
				})
				.Select( cm => cm ).FirstOrDefault();

		if( null != select ){
			// Unlike the Move... behaviours, this also stores AiAttackTarget, which
			// SetAttackAiTargetCharacter and TargetSameWithLeaderCharacter read.
			characterData.AiAttackTarget = select;
			characterData.CharacterNewMovePointer = select.transform.position;
			characterData.CharacterMoveTarget = select.gameObject;
			characterData.CharacterMoveTargetID = select.characterData.Id;
			characterManager.SetMove( 1 );
			characterData.CharacterAISelectStatus = 2;
		}
	
	}

	public void TargetNearestCharacterInSearchRange(){

		//AI取得可能か？
		if( !CheckCharacterAIStatus() ){
			return;
		}

		//キャラをロックオン
		var select = 
			characterManager.questManager.characterManagerList
				.Where( (CharacterManager _character_manager) => {
					// Only ActiveFlag is checked here, not InvokeFlag or SubsistenceFlag. Range is
					// inclusive. The cone uses half of CharacterSearchAngle, so an angle of 120
					// accepts targets up to 60 degrees from the direction this character faces.
					return _character_manager.characterData.ActiveFlag 
						&& ( characterData.TeamID != _character_manager.characterData.TeamID )
						&& ( characterData.CharacterSearchRange >= Vector3.Distance( _character_manager.transform.position, characterManager.transform.position ) )
						&& ( characterData.CharacterSearchAngle / 2 >= Quaternion.Angle( Quaternion.LookRotation( ( _character_manager.transform.position - characterManager.transform.position ).normalized ), characterManager.transform.rotation ) );
				})
				.OrderBy( (CharacterManager _character_manager) => {
					return ( _character_manager.transform.position - characterManager.transform.position).magnitude;
				})
				.Select( cm => cm ).FirstOrDefault();

		if( null != select ){
			characterData.AiAttackTarget = select;
			characterData.CharacterNewMovePointer = select.transform.position;
			characterData.CharacterMoveTarget = select.gameObject;
			characterData.CharacterMoveTargetID = select.characterData.Id;
			characterManager.SetMove( 1 );
			characterData.CharacterAISelectStatus = 2;
		}
	
	}

	public void TargetNearestWeakAttributeCharacterInSearchRange(){

		//AI取得可能か？
		if( !CheckCharacterAIStatus() ){
			return;
		}

		//キャラをロックオン
		var select = 
			characterManager.questManager.characterManagerList
				.Where( (CharacterManager _character_manager) => {
					// A target qualifies when its attribute is one above this character's, or four
					// below it. For example, attribute 2 accepts 3, and attribute 5 accepts 1
					// through the -4 branch.
					return _character_manager.characterData.ActiveFlag 
						&& ( characterData.TeamID != _character_manager.characterData.TeamID )
						&& ( ( ( characterData.CharacterAttribute + 1 ) == _character_manager.characterData.CharacterAttribute ) || ( ( characterData.CharacterAttribute - 4 ) == _character_manager.characterData.CharacterAttribute ) )
						&& ( characterData.CharacterSearchRange >= Vector3.Distance( _character_manager.transform.position, characterManager.transform.position ) )
						&& ( characterData.CharacterSearchAngle / 2 >= Quaternion.Angle( Quaternion.LookRotation( ( _character_manager.transform.position - characterManager.transform.position ).normalized ), characterManager.transform.rotation ) );
				})
				.OrderBy( (CharacterManager _character_manager) => {
					return ( _character_manager.transform.position - characterManager.transform.position).magnitude;
				})
				.Select( cm => cm ).FirstOrDefault();

		if( null != select ){
			
			characterData.AiAttackTarget = select;
			characterData.CharacterNewMovePointer = select.transform.position;
			characterData.CharacterMoveTarget = select.gameObject;
			characterData.CharacterMoveTargetID = select.characterData.Id;
			characterManager.SetMove( 1 );
			characterData.CharacterAISelectStatus = 2;

		}
	
	}

	public void TargetFarestCharacterInSearchRange(){

		//AI取得可能か？
		if( !CheckCharacterAIStatus() ){
			return;
		}

		//キャラをロックオン
		var select = 
			characterManager.questManager.characterManagerList
				.Where( (CharacterManager _character_manager) => {
					// Same range and cone filter as the nearest version. LastOrDefault below then
					// picks the farthest target inside it.
					return _character_manager.characterData.ActiveFlag 
						&& ( characterData.TeamID != _character_manager.characterData.TeamID )
						&& ( characterData.CharacterSearchRange >= Vector3.Distance( _character_manager.transform.position, characterManager.transform.position ) )
						&& ( characterData.CharacterSearchAngle / 2 >= Quaternion.Angle( Quaternion.LookRotation( ( _character_manager.transform.position - characterManager.transform.position ).normalized ), characterManager.transform.rotation ) );
				})
				.OrderBy( (CharacterManager _character_manager) => {
					return ( _character_manager.transform.position - characterManager.transform.position).magnitude;
				})
				.Select( cm => cm ).LastOrDefault();

		if( null != select ){
			
			characterData.AiAttackTarget = select;
			characterData.CharacterNewMovePointer = select.transform.position;
			characterData.CharacterMoveTarget = select.gameObject;
			characterData.CharacterMoveTargetID = select.characterData.Id;
			characterManager.SetMove( 1 );
			characterData.CharacterAISelectStatus = 2;

		}
	
	}

	public void TargetFarestWeakAttributeCharacterInSearchRange(){

		//AI取得可能か？
		if( !CheckCharacterAIStatus() ){
			return;
		}

		//キャラをロックオン
		var select = 
			characterManager.questManager.characterManagerList
				.Where( (CharacterManager _character_manager) => {
					// Combines the attribute rule with range and cone, then takes the farthest
					// match.
					return _character_manager.characterData.ActiveFlag 
						&& ( characterData.TeamID != _character_manager.characterData.TeamID )
						&& ( ( ( characterData.CharacterAttribute + 1 ) == _character_manager.characterData.CharacterAttribute ) || ( ( characterData.CharacterAttribute - 4 ) == _character_manager.characterData.CharacterAttribute ) )
						&& ( characterData.CharacterSearchRange >= Vector3.Distance( _character_manager.transform.position, characterManager.transform.position ) )
						&& ( characterData.CharacterSearchAngle / 2 >= Quaternion.Angle( Quaternion.LookRotation( ( _character_manager.transform.position - characterManager.transform.position ).normalized ), characterManager.transform.rotation ) );
				})
				.OrderBy( (CharacterManager _character_manager) => {
					return ( _character_manager.transform.position - characterManager.transform.position).magnitude;
				})
				.Select( cm => cm ).LastOrDefault();

		if( null != select ){
			
			characterData.AiAttackTarget = select;
			characterData.CharacterNewMovePointer = select.transform.position;
			characterData.CharacterMoveTarget = select.gameObject;
			characterData.CharacterMoveTargetID = select.characterData.Id;
			characterManager.SetMove( 1 );
			characterData.CharacterAISelectStatus = 2;

		}
	
	}

	public void TargetLowestLvCharacter(){

		//AI取得可能か？
		if( !CheckCharacterAIStatus() ){
			return;
		}
			
		//キャラをロックオン
		var select = 
			characterManager.questManager.characterManagerList
				.Where( (CharacterManager _character_manager) => {
					// No range, cone, Invoke or Subsistence check. Any active enemy can be picked,
					// sorted by CharacterLV ascending, so the first is the lowest level.
					return _character_manager.characterData.ActiveFlag && ( characterData.TeamID != _character_manager.characterData.TeamID );
				})
				.OrderBy( (CharacterManager _character_manager) => {
					return _character_manager.characterData.CharacterLV;
				})
				.Select( cm => cm ).FirstOrDefault();

		if( null != select ){
			
			characterData.AiAttackTarget = select;
			characterData.CharacterNewMovePointer = select.transform.position;
			characterData.CharacterMoveTarget = select.gameObject;
			characterData.CharacterMoveTargetID = select.characterData.Id;
			characterManager.SetMove( 1 );
			characterData.CharacterAISelectStatus = 2;

		}
	
	}

	public void TargetHighestLvCharacter(){

		//AI取得可能か？
		if( !CheckCharacterAIStatus() ){
			return;
		}
			
		//キャラをロックオン
		var select = 
			characterManager.questManager.characterManagerList
				.Where( (CharacterManager _character_manager) => {
					// Same filter as the lowest-level version, with LastOrDefault taking the
					// highest CharacterLV instead.
					return _character_manager.characterData.ActiveFlag && ( characterData.TeamID != _character_manager.characterData.TeamID );
				})
				.OrderBy( (CharacterManager _character_manager) => {
					return _character_manager.characterData.CharacterLV;
				})
				.Select( cm => cm ).LastOrDefault();

		if( null != select ){
			
			characterData.AiAttackTarget = select;
			characterData.CharacterNewMovePointer = select.transform.position;
			characterData.CharacterMoveTarget = select.gameObject;
			characterData.CharacterMoveTargetID = select.characterData.Id;
			characterManager.SetMove( 1 );
			characterData.CharacterAISelectStatus = 2;

		}
	
	}

	public void TargetNearestBase(){

		//AI取得可能か？
		if( !CheckCharacterAIStatus() ){
			return;
		}

		//拠点をロックオン
		var select = 
			characterManager.questManager.baseManagerList
				.Where( (BaseManager bm) => {
					// Targets bases rather than characters, so the result goes into
					// AiAttackBaseTarget and CharacterLockOnBaseTargetID instead of the character
					// target fields.
					return bm.baseData.ActiveFlag && ( characterData.TeamID != bm.baseData.TeamID );
				})
				.OrderBy( (BaseManager bm) => {
					return ( bm.transform.position - characterManager.transform.position ).magnitude;
				})
				.Select( cm => cm ).FirstOrDefault();

		if( null != select ){
			characterData.AiAttackBaseTarget = select;
			characterData.CharacterNewMovePointer = select.transform.position;
			characterData.CharacterMoveTarget = select.gameObject;
			characterData.CharacterLockOnBaseTargetID = select.baseData.Id;
			characterManager.SetMove( 1 );
			characterData.CharacterAISelectStatus = 2;
		}
	
	}

	public void TargetNearestCharacterAttackingNearestBase(){

		//AI取得可能か？
		if( !CheckCharacterAIStatus() ){
			return;
		}

		//防衛対象の拠点を決定する
		var defence_target = 
			characterManager.questManager.baseManagerList
				.Where( (BaseManager bm) => {
					// The nearest active base of this character's own team. It is null when the
					// team has none.
					return bm.baseData.ActiveFlag && ( characterData.TeamID == bm.baseData.TeamID );
				})
				.OrderBy( (BaseManager bm) => {
					return ( bm.transform.position - characterManager.transform.position ).magnitude;
				})
				.Select( cm => cm ).FirstOrDefault();

		//キャラをロックオン
		var select = 
			characterManager.questManager.characterManagerList
				.Where( (CharacterManager _character_manager) => {
					// The explicit null test means that when defence_target is null, characters
					// with no BaseContactTarget do not match it. Without an own base, nothing is
					// selected.
					return _character_manager.characterData.ActiveFlag 
						&& ( characterData.TeamID != _character_manager.characterData.TeamID )
						&& ( null != _character_manager.characterData.BaseContactTarget )
						&& ( defence_target == _character_manager.characterData.BaseContactTarget );
				})
				.OrderBy( (CharacterManager _character_manager) => {
					return ( _character_manager.transform.position - characterManager.transform.position ).magnitude;
				})
				.Select( cm => cm ).FirstOrDefault();

		if( null != select ){
			
			characterData.AiAttackTarget = select;
			characterData.CharacterNewMovePointer = select.transform.position;
			characterData.CharacterMoveTarget = select.gameObject;
			characterData.CharacterMoveTargetID = select.characterData.Id;
			characterManager.SetMove( 1 );
			characterData.CharacterAISelectStatus = 2;

		}
	
	}

	public void MoveToFirstPosition(){

		//AI取得可能か？
		if( !CheckCharacterAIStatus() ){
			return;
		}

		// Moves back only when more than 5 units from the start point. At 5 or closer, no status
		// is set, so later behaviours may still act.
		if( 5f < Vector3.Distance( characterManager.transform.position, characterData.CharacterFirstPosition ) ){
			characterData.CharacterNewMovePointer = characterData.CharacterFirstPosition;
			characterManager.SetMove( 1 );
			characterData.CharacterAISelectStatus = 2;
		}

	}

	public void TargetSameWithLeaderCharacter(){

		//AI取得可能か？
		if( !CheckCharacterAIStatus() ){
			return;
		}

		// Held in a variable and compared below, so only characters whose LeaderFlag is true
		// match.
		bool leader_flag = true;
		var select = 
			characterManager.questManager.characterManagerList
				.Where( (CharacterManager _character_manager) => {
					// A leader counts only if it shares this character's team and PlayerID. This
					// character matches too if it is such a leader itself.
					return _character_manager.characterData.ActiveFlag && ( characterData.TeamID == _character_manager.characterData.TeamID ) && ( characterData.PlayerID == _character_manager.characterData.PlayerID ) && ( leader_flag == _character_manager.characterData.LeaderFlag );
				})
				.Select( (CharacterManager _character_manager) => {
					// Takes the AiAttackTarget of the first matching leader, even when that is
					// null. Later leaders are not tried, and a null result leaves everything
					// unchanged.
					return _character_manager.characterData.AiAttackTarget;
				})
				.FirstOrDefault();

		if( null != select ){
			
			characterData.AiAttackTarget = select;
			characterData.CharacterNewMovePointer = select.transform.position;
			characterData.CharacterMoveTarget = select.gameObject;
			characterData.CharacterMoveTargetID = select.characterData.Id;
			characterManager.SetMove( 1 );
			characterData.CharacterAISelectStatus = 2;

		}

	}

	public void SetAttackAiTargetCharacter(){

		//AI取得可能か？
		if( !CheckCharacterAIStatus() ){
			return;
		}

		// Acts only when there is a stored attack target and at least one contact.
		if( null != characterData.AiAttackTarget && 0 < characterData.CharacterContactList.Count ){

			var taret_character = 
				characterData.CharacterContactList
				.Where( (string _character_data_id) => {
					// The contact list holds character id strings, so the target is matched by its
					// characterData.Id.
					return characterData.AiAttackTarget.characterData.Id == _character_data_id;
				}).FirstOrDefault();

			if( null != taret_character ){
				characterManager.characterOptions.go_contact_trigger.GetComponent<ContactTrigger>().SetContactTarget();
				characterData.CharacterAISelectStatus = 2;
			}

		}

	}

	public void SearchListNearestCharacterHuge(){

		//AI取得可能か？
		if( !CheckCharacterAIStatus() ){
			return;
		}

		// Moves to a fixed world point regardless of any character list or this character's
		// position.
		characterData.CharacterNewMovePointer =  new Vector3( 0f, 0f, 14f );
		characterManager.SetMove( 1 );
		characterData.CharacterAISelectStatus = 2;

	}

	public void ChangeAiWhenAdvanceRatioOver50Percent(){

		// Not guarded by CheckCharacterAIStatus, so it runs even when the character is inactive or
		// has already acted.
		var ai_parameters = characterAIParameters;
		// The check is strictly greater than 50, so 50 does not switch and 51 does. If
		// "next_ai_type" is missing, the Hashtable returns null and ToString throws
		// NullReferenceException.
		if( 50 < QuestData.AdvanceRatioPercent ){
			characterManager.characterAIManager.ChangeAI( ai_parameters[ "next_ai_type" ].ToString() );
		}

	}

}
