/*
 * Shows a character card with name, description, rarity and attribute, and spawns a 3D model with
 * a shadow under this object. SetData loads one of the player's characters by player character id,
 * and SetByCharacterID loads master data for a character id. Both copy the hashtable values into
 * the public string fields, then call SetLabel to draw them and Set3DModel to spawn the model,
 * which in turn places the shadow. A null lookup result stops either loader before any field
 * changes.
 */
using UnityEngine;
using System;
using System.Collections;

public class UIMypageMonsterStatus : MonoBehaviour {
	public BoxCollider profile_button;
	public string player_character_id;
	public string character_id;
	public string character_name = "-";
	public string character_lv = "-";
	public string character_description = "-";
	public string character_hp = "-";
	public string character_active_skill_name = "-";
	public string character_rarity = "-";
	public string character_attribute = "-";

	public UILabel			label_character_name;
	public UILabel			label_character_description;
	public GameObject				character_3d_model;
	public GameObject 				character_3d_model_shadow;
	public CharacterModel character_model;
	public BaseRarity sprite_character_rarity;
	public UISprite sprite_character_attribute;

	public void SetData (string player_character_id )
	{
		
		character_model = new CharacterModel ();
		Hashtable data = new Hashtable ();
		// Every key read below must be present: a missing key yields null from the Hashtable, and
		// ToString then throws.
		data = character_model .GetMypageCharacterInformationByPlayerCharacterId(player_character_id);

		if (data == null)
			return;

		this.player_character_id = data ["player_character_id"].ToString ();
		character_id = data ["character_id"].ToString ();
		character_name = data ["character_name"].ToString ();
		
		character_description = data ["character_description"].ToString ();
		character_lv = data ["character_lv"].ToString ();
		character_hp = data ["character_hp"].ToString ();
		
		character_rarity = data ["character_rarity"].ToString ();
		character_attribute = data ["character_attribute"].ToString ();

		SetLabel ();
		Set3DModel (character_id);
	}

	public void SetByCharacterID(string _character_id)
	{
		
		character_model = new CharacterModel ();
		Hashtable data = new Hashtable ();
		data = character_model .GetMasterCharacterData(_character_id);
		
		if (data == null)
			return;
		
		// Master data has no player instance, so the player id is blanked and the level and hit
		// points come from the minimum-level columns.
		this.player_character_id = string.Empty;
		this.character_id        = data ["character_id"].ToString ();
		this.character_name      = data ["character_name"].ToString ();
		
		character_description    = data ["character_description"].ToString ();
		character_lv             = data ["character_min_lv"].ToString ();
		character_hp             = data ["character_min_hp"].ToString ();
		
		character_rarity         = data ["character_rarity"].ToString ();
		character_attribute      = data ["character_attribute"].ToString ();
		
		SetLabel ();
		Set3DModel (character_id);
	}

	public void SetLabel ()
	{
		
		label_character_name.text        = character_name;
		label_character_description.text = character_description.Replace("/n","\n");
		
		sprite_character_rarity.SetRarity(character_rarity);
		sprite_character_attribute.spriteName = MonsterUtils.GetAttributeSprite (character_attribute);

		// An empty name disables the profile button's collider so it cannot be hit. Any other name
		// enables it again.
		if(character_name == string.Empty)
		{
			this.profile_button.enabled           = false;				
		}
		else
		{
			this.profile_button.enabled           = true;
		}
	}
	
	public void Set3DModel (string character_id)
	{
		character_3d_model           = CharacterModel.GetSimpleCharacterModel (character_id);

		// The model is parented under this object, takes its world position and rotation, and is
		// renamed to the character id.
		character_3d_model.transform.parent   = this.gameObject.transform;
		character_3d_model.transform.position = this.gameObject.transform.position;
		character_3d_model.transform.rotation = this.gameObject.transform.rotation;
		character_3d_model.name               = character_id;

        // The model's descendants move onto the UI_3D layer before the idle clip plays. The clip
        // name is the lower-cased enum name.
        ChangeLayer(character_3d_model.transform);

		character_3d_model.GetComponent<Animation> ().Play (CHARACTER_ANIMATION_STATE.IDLE.ToString ().ToLower ());
		Set3DModelShadow (character_id);
	}

    private void ChangeLayer(Transform _transform)
    {
        // Recurses depth first over every descendant. The transform passed in keeps its own layer,
        // so only children and deeper nodes change.
        foreach (Transform _c in _transform)
        {
            _c.gameObject.layer = LayerMask.NameToLayer("UI_3D");
            if (0 < _c.childCount)
            {
                ChangeLayer(_c);
            }
        }
    }

	public void Set3DModelShadow (string character_id)
	{
		//モンスター影サイズ
		float size = 1.0f;
		// Maps the size class to a shadow scale, e.g. class 3 gives 2.6. Any value outside 1 to 5
		// keeps the default 1.0.
		switch (MonsterUtils.GetMonsterSize (character_id)) {
		case 1:
			size = 1.0f;
			break;
			
		case 2:
			size = 2.0f;
			break;
			
		case 3:
			size = 2.6f;
			break;
			
		case 4:
			size = 3.4f;
			break;
			
		case 5:
			size = 4.2f;
			break;
		}
		
		//影を合わせる
		character_3d_model_shadow                   = (GameObject)Instantiate (character_3d_model_shadow);
		character_3d_model_shadow.transform.parent   = this.transform;
		character_3d_model_shadow.transform.position = this.transform.position;
		character_3d_model_shadow.transform.localScale = new Vector3 (size, size, size);
		character_3d_model_shadow.transform.localPosition += new Vector3(0.0f,0.001f,0.0f);
		character_3d_model_shadow.name = character_id + "_shadow";
	}
}
