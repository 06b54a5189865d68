/*
 * Holds one pairing of a base and a material character and draws a line prefab between them that
 * reflects their evolution state. SetState does nothing, not even recording the state, unless the
 * quest status is 4 and the base character's player manager marks it as the player; in game mode 2
 * the tutorial must also allow lines. A static helper filters lists of pairings by their list
 * status.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class EvolutionEnable {
	public CharacterManager base_character_manager;
	public CharacterManager material_character_manager;
	public Hashtable result;
	public int needTension;
	public EVOLUTION_ENABLE_LIST_STATE enable_list_status;
	public string teamId;

	public EvolutionState state;
	public enum EvolutionState {
		NONE,			// 初期化
		DID_EVOLUTE,	// 既に進化済み
		CAN_EVOLUTE,	// 進化可能
		NEED_TENSION,	// テンションが足りない
	};
	public EvolutionEnableLine line;

	/// <summary>
	/// Destroys the line's GameObject if one exists; the field itself is not cleared.
	/// </summary>
	public void LinOff() {
		if ( line != null ) {
			GameObject.Destroy( line.gameObject );
		}
	}
	
	public void SetState( EvolutionState _state ){
		if( GameManager.GamePlayMode == 2 && TutorialQuestManager.lineAppear == false )return;	

		if(base_character_manager.questManager.GetQuestStatus()!=4)	return;//クエストの回答中はライン表示しない

		if(base_character_manager.playerManager.isPlayer==false)	return;//自キャラが選択中はキャラリストのラインを表示しない

		if ( line != null ) {
			GameObject.Destroy( line.gameObject );
		}
		string prefab_path = "Contents/Models/Characters/Options/EvolutionEnableLine/Prefabs/EvolutionEnableLine";
		// DID_EVOLUTE creates no new line.
		if ( _state == EvolutionState.DID_EVOLUTE ) {
		} else if ( _state == EvolutionState.NEED_TENSION ) {
			// Variant "B" is drawn only while the base character is selected.
			if(base_character_manager.characterData.SelectFlag){
			line = ( ( GameObject )GameObject.Instantiate( Resources.Load( "" + prefab_path + "B" ) ) ).GetComponent<EvolutionEnableLine>();
			}
		} else if ( _state == EvolutionState.CAN_EVOLUTE ) {
			if(base_character_manager.characterData.SelectFlag){
			line = ( ( GameObject )GameObject.Instantiate( Resources.Load( "" + prefab_path + "C" ) ) ).GetComponent<EvolutionEnableLine>();
			}
			// Each character shows its unite label only if that character is selected.
			if(base_character_manager.characterData.SelectFlag)	base_character_manager.characterOptions.character_unite_label.CanUnite(true);
			if(material_character_manager.characterData.SelectFlag)	material_character_manager.characterOptions.character_unite_label.CanUnite(true);
		}
		if ( line != null ) {
			line.SetTrackingTarget( base_character_manager.transform, material_character_manager.transform );
			// For example, CAN_EVOLUTE with IDs 12 and 34 gives "line_can_evolute 12 - 34".
			line.name = "line_" + _state.ToString().ToLower() + " " + base_character_manager.characterData.CharacterID + " - " + material_character_manager.characterData.CharacterID;
		}
		state = _state;
	}

	
	/// <summary>
	/// Returns a new list holding only entries with POSSIBLE status; an empty input gives an empty
	/// list.
	/// </summary>
	public static List<EvolutionEnable> CheckEvolutionEnable( List<EvolutionEnable> _evolution_enable_list  ) {
		return _evolution_enable_list.Where( e_e => e_e.enable_list_status == EVOLUTION_ENABLE_LIST_STATE.POSSIBLE ).ToList();
	}
	
}
