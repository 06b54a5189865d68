/*
 * Drives one gacha result icon through ICON_STATE values. NONE hides the icon and clears the
 * thumbnail, READY shows an egg sprite picked by egg_rarity, ANIMATION shows the appear effect and
 * switches to DONE after 0.3 s, NEW_ANIMATION shows the new effect and ends the current
 * GachaResultMain scene, and DONE shows the thumbnail built from item. Setting item converts it to
 * UIData at once, so item must be assigned before READY or DONE.
 */
using UnityEngine;
using System.Collections;

public class GachaResultAnimation : MonoBehaviour {
	public enum ICON_STATE {
		NONE = 0,
		READY,
		ANIMATION,
		NEW_ANIMATION,
		DONE,
	}

	public UISprite gachaIcon;
	public UIThumMonster thum;
	/// <summary>
	/// SetState does not write this field; it is left to whoever sets the state.
	/// </summary>
	public ICON_STATE state;
	private UIData data;
	private ApiExcuteGachaResult.GachaItemData _item;
	public ApiExcuteGachaResult.GachaItemData item {
		get {
			return _item;
		}
		set {
			_item = value;
			// data is rebuilt on every assignment, so DONE always shows the most recently assigned
			// item.
			data = ConvertData(value);
		}
	}
	public GameObject appeareffect;
	public GameObject neweffect;

	public void SetState( ICON_STATE icon_state ) {
		switch( icon_state ) {
		case ICON_STATE.NONE:
			gachaIcon.alpha = 0;
			thum.LoadData(new UIData());
			break;
		case ICON_STATE.READY:
			gachaIcon.alpha = 1;
			// egg_rarity 5 or more gives icon_monster1, 4 gives icon_monster2, 3 gives
			// icon_monster3, and anything lower gives icon_monster4.
			if( int.Parse( item.egg_rarity ) > 4 ) {
				gachaIcon.spriteName = "icon_monster1";
			} else if( int.Parse( item.egg_rarity ) > 3 ) {
				gachaIcon.spriteName = "icon_monster2";
			} else if( int.Parse( item.egg_rarity ) > 2 ) {
				gachaIcon.spriteName = "icon_monster3";
			} else {
				gachaIcon.spriteName = "icon_monster4";
			}
			break;
		case ICON_STATE.ANIMATION:
			StartCoroutine(RotateAnimation());
			break;
		case ICON_STATE.NEW_ANIMATION:
			StartCoroutine(NewAnimation());
			break;
		case ICON_STATE.DONE:
			transform.localRotation = Quaternion.Euler( Vector3.zero);
			gachaIcon.alpha = 0;
			thum.LoadData( data );
			break;
		}
	}

	private IEnumerator RotateAnimation() {
		this.appeareffect.SetActive(true);
		yield return new WaitForSeconds(0.3f);
		SetState( ICON_STATE.DONE );
	}

	private IEnumerator NewAnimation() {
		this.neweffect.SetActive(true);
		(GameManager.CurrentUiStateScene as GachaResultMain).EndScene();
		yield return new WaitForSeconds(0.1f);
	}

	private UIData ConvertData( ApiExcuteGachaResult.GachaItemData item ) {
		// Only object_category "5" produces character data; every other category yields an empty
		// UIData, so the thumbnail shows nothing.
		if(item.object_category == "5") {
			return new UICharacterData() {
				Character = {
					CharacterID = item.object_id,
					CharacterRarity = item.rank,
				}
			};
		}
		return new UIData();
	}

}
