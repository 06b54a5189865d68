/*
 * Extends ConfirmPopup to show one character's name, type, level, HP and attack, plus its 3D
 * model. Awake looks up the labels and the model holder by child path, so Init must come after
 * Awake. Init needs a Hashtable with the character_name, type, character_lv, character_hp,
 * character_atk and character_id keys. It builds the model from character_id, places it under the
 * holder and starts its idle animation.
 */
using UnityEngine;
using System.Collections;

public class EvolutionConfirmPopup:ConfirmPopup
{
    // Components
    GameObject character_model;
    UILabel character_name;
    UILabel character_type;
    UILabel character_lv;
    UILabel character_hp;
    UILabel character_atk;

    /// <summary>
    /// The base Awake runs first so ConfirmPopup's own setup still happens; a missing child path
    /// makes Find return null and the lookup throws.
    /// </summary>
    protected override void Awake() {
		base.Awake ();
		character_model = transform.Find ("CharacterModel").gameObject;
		character_name = transform.Find ("NameValue").GetComponent<UILabel> ();
		character_type = transform.Find ("TypeValue").GetComponent<UILabel> ();
		character_lv = transform.Find ("Status/LvValue/Label").GetComponent<UILabel> ();
		character_hp = transform.Find ("Status/HpValue/Label").GetComponent<UILabel> ();
		character_atk = transform.Find ("Status/AtkValue/Label").GetComponent<UILabel> ();
	}

    public void Init(Hashtable _character_information) {
        // アイコンなどのステータスを表示
        character_name.text = _character_information["character_name"].ToString ();
        character_type.text = _character_information["type"].ToString ();
        character_lv.text = _character_information["character_lv"].ToString ();
        character_hp.text = _character_information["character_hp"].ToString ();
        character_atk.text = _character_information["character_atk"].ToString ();

        // キャラクターモデル取得
		GameObject model = CharacterModel.GetSimpleCharacterModel((string)_character_information ["character_id"]);

		// Only skinned meshes move to layer 10; other renderers in the model keep their layer.
		foreach(SkinnedMeshRenderer child in model.transform.GetComponentsInChildren<SkinnedMeshRenderer>()) {
			child.gameObject.layer = 10;
		}
		
        // モデル設定
        model.transform.parent = this.character_model.transform;
        model.transform.name = ((string)_character_information["character_id"]);
        model.transform.localPosition = new Vector3(-20f, -180f, -1000f);
        model.transform.rotation = Quaternion.Euler(0, 160f, 0);
        model.transform.localScale = Vector3.one * 180f;
		model.animation.Play("idle");
	}
}
