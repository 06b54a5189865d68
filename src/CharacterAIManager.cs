/*
 * Attaches AI behaviour to a character, but only when its control type is 2. SetAI and ChangeAI
 * pick rows from QuestManager.characterAiList, either by the character's change AI id or by a
 * given set id. Each row's method name is bound into CharacterManager's default handler when its
 * sort order is "0", and into the select handler otherwise. The two select methods run the select
 * handler and fall back to the default one. SetChangeCharacterAI binds AI-change rules to damage
 * or advance-ratio events.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class CharacterAIManager : MonoBehaviour
{
	/// <summary>
	/// SelectCharacterAI compares CharacterActionType with the literal 1, which is the STAY value
	/// in this table.
	/// </summary>
	public static class CHARACTER_ACTION_TYPE { public const int NONE = 0, STAY = 1, MOVE = 2, ATTACK = 3, BASEATTACK = 4; }	// 終了したアクション（ACTION_TYPE、4:拠点攻撃）
	CharacterManager characterManager;
	CharacterData characterData;

	//▼初期化------------------------------------------
	// Use this for initialization
	private void Awake()
	{
		// Awake needs a CharacterManager on the same object, and its characterData must already be
		// assigned at this point.
		this.characterManager = gameObject.GetComponent<CharacterManager>();
		this.characterData    = characterManager.characterData;
	}

	void Start()
	{
	}
	//▲初期化------------------------------------------

	// Update is called once per frame
	void Update()
	{
	}

	/// <summary>
	/// AIの設定
	/// </summary>
	public void SetAI()
	{
		if ( ! CheckCharacterControllType() )
		{
			return;
		}

		// Both handlers are reset to null so that bindings from an earlier AI set are dropped
		// before the rows below are applied.
		characterManager.onCharacterDefaultAI = null;
		characterManager.onCharacterSelectAI = null;

		// 現在使用しているcharacter_ai_set_id選出
		var characterAiList = (from ca in QuestManager.characterAiList
													where ca.character_ai_change_set_id == characterData.CharacterChangeAiID
													select ca).ToList();

		foreach( var characterAi in characterAiList)
		{
			// Every row gets a fixed distance of 10. Detail values 2 to 5 become ai_argument_1 to
			// ai_argument_4, while value 1 is the method name to bind.
			var addList = new Hashtable(){
    				{"distance", 10f},
    				{"ai_argument_1", characterAi.character_ai_detail_value_2},
    				{"ai_argument_2", characterAi.character_ai_detail_value_3},
    				{"ai_argument_3", characterAi.character_ai_detail_value_4},
    				{"ai_argument_4", characterAi.character_ai_detail_value_5},
    		};

			// sort_orderが0は通常AIとして扱う
			if ( "0" == characterAi.character_ai_detail_sort_order )
			{
				SetCharacterAIData(ref characterManager.onCharacterDefaultAI, characterAi.character_ai_detail_value_1, addList);
			}
			else
			{
				SetCharacterAIData(ref characterManager.onCharacterSelectAI, characterAi.character_ai_detail_value_1, addList);
			}
		}
	}

	/// <summary>
	/// AI選択
	/// </summary>
	public void SelectCharacterAI()
	{
		if ( ! CheckCharacterControllType() )
		{
			return;
		}

		// Selection runs only while the action type is 1. For other action types the method
		// returns without calling either handler.
		if ( this.characterData.CharacterActionType == 1 )
		{
			// The status is set to 1 before the select handler runs. A handler that picks an
			// action must change it, otherwise the default handler runs as well.
			characterData.CharacterAISelectStatus = 1;
			if ( null != characterManager.onCharacterSelectAI )
			{
				characterManager.onCharacterSelectAI();
			}

			if ( characterData.CharacterAISelectStatus == 1 )
			{
				if ( null != characterManager.onCharacterDefaultAI )
				{
					// L-811選択AIがアクション設定していない場合は通常へ
					characterManager.onCharacterDefaultAI();
				}
			}
		}
	}

	/// <summary>
	/// AI選択
	/// </summary>
	public void SelectCharacterAIOnActionEnd()
	{
		if ( ! CheckCharacterControllType() )
		{
			return;
		}

		// アクション終了時認識の場合は、移動状態チェックを行わない
		characterData.CharacterAISelectStatus = 1;
		if ( null != characterManager.onCharacterSelectAI )
		{
			characterManager.onCharacterSelectAI();
		}

		if ( characterData.CharacterAISelectStatus == 1 )
		{
			if ( null != characterManager.onCharacterDefaultAI )
			{
				// L-811選択AIがアクション設定していない場合は通常へ
				characterManager.onCharacterDefaultAI();
			}
		}
	}

	/// <summary>
	/// 特別AIを付加できるキャラクターかの判定
	/// </summary>
	public bool CheckCharacterControllType()
	{
		// SetAI, ChangeAI, both select methods and SetChangeCharacterAI return early unless this
		// is true.
		if ( characterData.CharacterControlType == 2 )
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// キャラクターAIデータの取得
	/// </summary>
	public void SetCharacterAIData( ref CharacterManager.OnSelectCharacterAI _handler, string _method_name, Hashtable _ai_parameters)
	{
		// A new CharacterAIData is bound to this character's manager and data. The caller's
		// delegate field is passed on by ref, so CharacterAIData can set that field directly.
		CharacterAIData _characterAIData = new CharacterAIData();
		_characterAIData.characterManager = characterManager;
		_characterAIData.characterData = characterData;
		_characterAIData.SetCharacterAI(ref _handler, _method_name, _ai_parameters);
	}

	//AIチェンジデータ読み込み
	public void SetChangeCharacterAI()
	{
		if ( ! CheckCharacterControllType() )
		{
			return;
		}

		var questModel	= new QuestModel();
		// Change rules are looked up by the player character id, one Hashtable per rule.
		var all_ai = questModel.GetChangeCharacterAiByPlayerCharacterID(characterData.PlayerCharacterID);

		foreach(Hashtable ai in all_ai)
		{
			// Each rule's tactics_type is passed on under the key next_ai_type.
			var _ai_parameters = new Hashtable() { {"next_ai_type", ai[ "tactics_type"]}};

			// tb_name chooses the event: damage binds to the character's OnCharacterDamage, and
			// advance binds to the quest's OnUpdateAdvanceRatio. Any other name is ignored.
			switch ( ai[ "tb_name"].ToString() )
			{
				case "damage" :
					SetChangeCharacterAIData( ref characterManager.characterDamage.OnCharacterDamage, ai["search_text"].ToString(), _ai_parameters);
					break;
				case "advance" :
					SetChangeCharacterAIData( ref characterManager.questManager.OnUpdateAdvanceRatio, ai["search_text"].ToString(), _ai_parameters);
					break;
			}
		}
	}

	/// <summary>
	/// Works like SetAI, but rows are chosen by character_ai_set_id equal to _type, and the
	/// character status is reset before binding.
	/// </summary>
	public void ChangeAI(string _type)
	{
		if ( ! CheckCharacterControllType() )
		{
			return;
		}

		characterManager.onCharacterDefaultAI = null;
		characterManager.onCharacterSelectAI = null;

		characterManager.ResetCharacterStatus( );

		// 現在使用しているcharacter_ai_set_id選出
		var characterAiList = from ca in QuestManager.characterAiList
													where ca.character_ai_set_id == _type
													select ca;

		foreach( var characterAi in characterAiList)
		{
			var _ai_parameters = new Hashtable() {
				{"distance", 10f},
				{"ai_argument_1", characterAi.character_ai_detail_value_2},
				{"ai_argument_2", characterAi.character_ai_detail_value_3},
				{"ai_argument_3", characterAi.character_ai_detail_value_4},
				{"ai_argument_4", characterAi.character_ai_detail_value_5},
			};

			// sort_orderが0は通常AIとして扱う
			if ( "0" == characterAi.character_ai_detail_sort_order )
			{
				SetCharacterAIData(ref characterManager.onCharacterDefaultAI, characterAi.character_ai_detail_value_1.ToString(), _ai_parameters);
			}
			else
			{
				SetCharacterAIData(ref characterManager.onCharacterSelectAI, characterAi.character_ai_detail_value_1.ToString(), _ai_parameters);
			}
		}
	}

	// LJ861 任意のタイミングで再抽選するようにするために、切り出し
	public void SetChangeCharacterAIData( ref CharacterDamage.DelegateOnCharacterDamage _handler, string _method_name, Hashtable _ai_parameters)
	{
		// チェンジAIは再抽選あり
		var _characterAIData = new CharacterAIData();
		_characterAIData.characterManager = characterManager;
		_characterAIData.characterData = characterData;
		_characterAIData.SetChangeCharacterAI( ref _handler, _method_name, _ai_parameters);
	}

	/// <summary>
	/// This overload repeats the damage overload's steps for QuestManager's advance-ratio delegate
	/// type.
	/// </summary>
	public void SetChangeCharacterAIData( ref QuestManager.DelegateOnUpdateAdvanceRatio _handler, string _method_name, Hashtable _ai_parameters)
	{
		// チェンジAIは再抽選あり
		var _characterAIData = new CharacterAIData();
		_characterAIData.characterManager = characterManager;
		_characterAIData.characterData = characterData;
		_characterAIData.SetChangeCharacterAI( ref _handler, _method_name, _ai_parameters);
	}

}
