/*
 * Frames a tutorial target with a focus texture, slides a guide character (navi) toward it, then
 * plays a balloon animation and notifies a quest action. SetFocus snaps the focus onto the target
 * at once and starts the navi from a screen corner. SetNewFocus instead records start and end
 * positions and sizes, so that Update can glide from the current focus. Update advances time for
 * half a second, and a mouse click skips to the end. It then faces the navi, starts the balloon
 * and calls SendUserHandling, once per focus. GetLocation maps each TUTORIAL_FOCUS value to its
 * target object.
 */
using UnityEngine;

public class TutorialFocus : MonoBehaviour {
	public UITexture focusTexture;

	public GameObject navi;
	public Animation balloon_animation;

	private Vector3 navi_from_position;
	private Vector3 navi_to_position;

	private Vector3 from_position;
	private Vector3 to_position;

	private Vector3 widget_from_size;
	private Vector3 widget_to_size;

	private TUTORIAL_FOCUS type;
	private float time;
	private bool sendEvent;

	public void SetFocus(TUTORIAL_FOCUS _type) {
		// Rewinding to time 0 with speed 0 freezes the balloon on its first frame until Update
		// restarts it after the move.
		balloon_animation["TypeSurpriseAnimation"].time = 0;
		balloon_animation["TypeSurpriseAnimation"].speed = 0.0f;

		type = _type;
		GameObject location = GetLocation(type);

		// 起動位置
		Vector3 a = (location.transform.position - transform.position);
        // a is the offset from the current focus to the target in world space, and the navi starts
        // in the opposite corner in local units; for example, a target up and to the right (a.x >
        // 0, a.y > 0) starts the navi at (-1400, -640), bottom-left.
        if (a.x > 0) {
            if (a.y > 0) {
                navi.transform.localPosition = new Vector3(-1400, -640, 0);
            } else {
                navi.transform.localPosition = new Vector3(-1400, 640, 0);
            }
        } else {
            if (a.y > 0) {
                navi.transform.localPosition = new Vector3(1400, -640, 0);
            } else {
                navi.transform.localPosition = new Vector3(1400, 640, 0);
            }
        }
        // The start is stored in world space because Update slerps navi.transform.position; the
        // navi aims at the world origin unless a UIWidget below replaces the target.
        navi_from_position = navi.transform.position;
        navi_to_position = Vector3.zero;

		// 中心
		transform.position = location.transform.position;

		// サイズ
		UIWidget w = location.GetComponent<UIWidget>();
		// Without a UIWidget the texture size is left unchanged and the navi heads for
		// Vector3.zero.
		if (w != null) {
			// NGUI drawingDimensions holds (left, bottom, right, top), so z − x is the width and w
			// − y is the height.
			int width = (int)(w.drawingDimensions.z - w.drawingDimensions.x);
			int height = (int)(w.drawingDimensions.w - w.drawingDimensions.y);
			// Each side is padded by 30 and then scaled by 25 across and 13 down; a 100×50 widget
			// gives 130×25 by 80×13, which is 3250×1040.
			focusTexture.SetDimensions((width + 30) * 25, (height + 30) * 13);

			// ナビ位置
			navi_to_position = w.transform.position;

			// The navi's end point is offset from the widget centre by the widget's extent divided
			// by 640, and each case picks the signs; a 320-wide widget shifts it 0.5 units
			// sideways.
			float ww = width / 640.0f;
			float h = height / 640.0f;

			switch(type){
			case TUTORIAL_FOCUS.NONE:  // なし
				// For NONE the focus is parked off-centre under a 4000×2000 texture, and from and
				// to are the same vector, so the navi does not travel.
				transform.localPosition = new Vector3(1000, 500, 0);		// 画面中外で表示
				focusTexture.SetDimensions(4000, 2000);
				navi_from_position = new Vector3(-1400, 640, 0);
				navi_to_position = navi_from_position;
				break;
			case TUTORIAL_FOCUS.BTN_GACHA:  // ガチャ
				navi_to_position += new Vector3(-ww, -h, 0);
				break;
			case TUTORIAL_FOCUS.BTN_CREATE:  // ゴーレム
				navi_to_position += new Vector3(-ww, h, 0);
				break;
			case TUTORIAL_FOCUS.BTN_GACHA_TEN:  // 10回
				navi_to_position += new Vector3(ww, h, 0);
				break;
			case TUTORIAL_FOCUS.BTN_QUEST_START:  // 出撃
				navi_to_position += new Vector3(ww, h, 0);
				break;
			case TUTORIAL_FOCUS.TIMER:  // タイマー
				navi_to_position += new Vector3(ww, -h, 0);
				break;
			case TUTORIAL_FOCUS.MONSTERS:  // モンスター
				navi_to_position += new Vector3(ww, h, 0);
				break;
			case TUTORIAL_FOCUS.BTN_CHARS:  // 城員ボタン
				navi_to_position += new Vector3(ww, h, 0);
				break;
			case TUTORIAL_FOCUS.MINIMAP:  // ミニマップ
				navi_to_position += new Vector3(ww, -h, 0);
				break;
			case TUTORIAL_FOCUS.TENSION:  // ゲージ
				// The gauge gets a doubled transform scale, and the navi offset is doubled to stay
				// clear of the enlarged frame.
				focusTexture.transform.localScale = 2 * Vector3.one;
				navi_to_position += new Vector3(-ww * 2, h * 2, 0);
				break;
			case TUTORIAL_FOCUS.BTN_CONFIRM_SKILL:  // スキル確定
				// For the confirm buttons the focus texture is made fully transparent, and only
				// the navi points at the button.
				focusTexture.alpha = 0;
				navi_to_position += new Vector3(ww, h, 0);
				break;
			case TUTORIAL_FOCUS.BTN_CONFIRM_EVOLUTION:  // 合成確定
				focusTexture.alpha = 0;
				navi_to_position += new Vector3(ww, h, 0);
				break;
			case TUTORIAL_FOCUS.BTN_ACHIEVEMENT:  // 栄光の喪章
				navi_to_position += new Vector3(-ww, h, 0);
				break;
			}
		}
		// Resetting these restarts Update's half-second move and lets the balloon and event fire
		// again.
		time = 0;
		sendEvent = false;
	}

    public void SetNewFocus(TUTORIAL_FOCUS _type) {
        balloon_animation["TypeSurpriseAnimation"].time = 0;
        balloon_animation["TypeSurpriseAnimation"].speed = 0.0f;

        type = _type;
		GameObject location = GetLocation(type);

        // Both the navi and the focus start from where they are now, so the move continues from
        // the previous focus with no jump.
        navi_from_position = navi.transform.position;
        navi_to_position = Vector3.zero;

        from_position = transform.position;
        to_position = location.transform.position;

        // The texture's current drawn size becomes the start of Update's size slerp.
        widget_from_size = new Vector3(focusTexture.drawingDimensions.z - focusTexture.drawingDimensions.x, focusTexture.drawingDimensions.w - focusTexture.drawingDimensions.y, 0);

        time = 0;
        sendEvent = false;

        // サイズ
        UIWidget w = location.GetComponent<UIWidget>();
        if (w != null) {
            int width = (int) (w.drawingDimensions.z - w.drawingDimensions.x);
            int height = (int) (w.drawingDimensions.w - w.drawingDimensions.y);
            // This uses the same padded, scaled size as SetFocus, but Update applies it gradually
            // instead of setting it at once.
            widget_to_size = new Vector3((width + 30) * 25, (height + 30) * 13, 0);

            // ナビ位置
            navi_to_position = w.transform.position;

            float ww = width / 640.0f;
            float h = height / 640.0f;

            switch (type) {
            case TUTORIAL_FOCUS.NONE:  // なし
                transform.localPosition = new Vector3(1000, 500, 0);     // 画面中外で表示
                focusTexture.SetDimensions(4000, 2000);
                navi_from_position = new Vector3(-1400, 640, 0);
                navi_to_position = navi_from_position;

                // Setting time to 1 skips the half-second move, so the next Update goes straight
                // to the balloon and event branch.
                time = 1;
                break;
            case TUTORIAL_FOCUS.BTN_GACHA:  // ガチャ
                navi_to_position += new Vector3(-ww, -h, 0);
                break;
            case TUTORIAL_FOCUS.BTN_CREATE:  // ゴーレム
                navi_to_position += new Vector3(-ww, h, 0);
                break;
            case TUTORIAL_FOCUS.BTN_GACHA_TEN:  // 10回
                navi_to_position += new Vector3(ww, h, 0);
                break;
            case TUTORIAL_FOCUS.BTN_QUEST_START:  // 出撃
                navi_to_position += new Vector3(ww, h, 0);
                break;
            case TUTORIAL_FOCUS.TIMER:  // タイマー
                navi_to_position += new Vector3(ww, -h, 0);
                break;
            case TUTORIAL_FOCUS.MONSTERS:  // モンスター
                navi_to_position += new Vector3(ww, h, 0);
                break;
            case TUTORIAL_FOCUS.BTN_CHARS:  // 城員ボタン
                navi_to_position += new Vector3(ww, h, 0);
                break;
            case TUTORIAL_FOCUS.MINIMAP:  // ミニマップ
                navi_to_position += new Vector3(ww, -h, 0);
                break;
            case TUTORIAL_FOCUS.TENSION:  // ゲージ
                // Here the gauge's enlargement is folded into the target size instead of the
                // transform scale.
                widget_to_size = widget_to_size * 2;
                navi_to_position += new Vector3(-ww * 2, h * 2, 0);
                break;
            case TUTORIAL_FOCUS.BTN_CONFIRM_SKILL:  // スキル確定
                focusTexture.alpha = 0;
                navi_to_position += new Vector3(ww, h, 0);
                break;
			case TUTORIAL_FOCUS.BTN_CONFIRM_EVOLUTION:  // 合成確定
				focusTexture.alpha = 0;
				navi_to_position += new Vector3(ww, h, 0);
				break;
			case TUTORIAL_FOCUS.BTN_ACHIEVEMENT:  // 栄光の喪章
                navi_to_position += new Vector3(-ww, h, 0);
                break;
            }
        }
    }

	/// <summary>
	/// GameObject.Find only finds active objects and returns null when no name matches, so the
	/// named object must be active before SetFocus or SetNewFocus use its transform; unknown values
	/// fall back to this object.
	/// </summary>
	public GameObject GetLocation(TUTORIAL_FOCUS type) {
		switch(type){
		case TUTORIAL_FOCUS.NONE:  // なし
			return GameObject.Find("GrayOut");
		case TUTORIAL_FOCUS.BTN_GACHA:  // ガチャ
			return GameManager.staticManager.menuManager.btnGacha;
		case TUTORIAL_FOCUS.BTN_CREATE:  // ゴーレム
			return GameObject.Find("Btn_CreateMax");
		case TUTORIAL_FOCUS.BTN_GACHA_TEN:  // 10回
			return GameObject.Find("Btn_Ten");
		case TUTORIAL_FOCUS.BTN_QUEST_START:  // 出撃
			return GameObject.Find("Btn_Start");
		case TUTORIAL_FOCUS.TIMER:  // タイマー
			return GameObject.Find("Tutorial_Timer");
		case TUTORIAL_FOCUS.MONSTERS:  // モンスター
			return GameObject.Find("Tutorial_Monster");
		case TUTORIAL_FOCUS.BTN_CHARS:  // 城員ボタン
			return GameObject.Find("Tutorial_Buttons");
		case TUTORIAL_FOCUS.MINIMAP:  // ミニマップ
			return GameObject.Find("Base_Minimap");
		case TUTORIAL_FOCUS.TENSION:  // ゲージ
			return GameObject.Find("Bg_Tension");
		case TUTORIAL_FOCUS.BTN_CONFIRM_SKILL:  // スキル確定
			return GameObject.Find("Btn_SkillYes");
		case TUTORIAL_FOCUS.BTN_CONFIRM_EVOLUTION:  // 合成確定
			return GameObject.Find("Btn_ConfirmYes");
		case TUTORIAL_FOCUS.BTN_ACHIEVEMENT:  // 栄光の喪章
			return GameManager.staticManager.menuManager.btnAchievement;
		default:
			return this.gameObject;
		}
	}

	void Update () {
		// The slerp factor is time × 2, so the move lasts 0.5 seconds. A click jumps time to 0.5,
		// and because Vector3.Slerp clamps its factor to 1, that frame lands exactly on the end
		// points.
		if (time < 0.5f) {
            if (Input.GetMouseButtonDown(0)) {
                time = 0.5f;
            }

            time += Time.deltaTime;

            Vector3 n_p = Vector3.Slerp(navi_from_position, navi_to_position, time * 2);
            // The navi faces its direction of travel: when the next point lies to the right, the
            // difference is negative and the navi is mirrored 180° about Y.
            if ((navi.transform.position - n_p).x > 0) {
                navi.transform.localRotation = Quaternion.Euler(0, 0, 0);
            } else {
                navi.transform.localRotation = Quaternion.Euler(0, 180, 0);
            }

            // These vectors stay zero until SetNewFocus sets them, and a zero value turns off
            // interpolation of the focus position or size.
            if (from_position != Vector3.zero && to_position != Vector3.zero) {
                transform.position = Vector3.Slerp(from_position, to_position, time * 2);
            }

            if (widget_from_size != Vector3.zero && widget_to_size != Vector3.zero) {
                Vector3 p = Vector3.Slerp(widget_from_size, widget_to_size, time * 2);
                focusTexture.SetDimensions((int)p.x, (int)p.y);
            }

            // The navi is moved only after the facing test, which needs its old position.
            navi.transform.position = n_p;
		} else if (sendEvent == false) {
			// Setting sendEvent first makes this branch run once per SetFocus or SetNewFocus.
			sendEvent = true;

			// This sets the final facing for each target; values not listed keep the last rotation
			// from the move.
			switch(type){
			case TUTORIAL_FOCUS.NONE:  // なし
			case TUTORIAL_FOCUS.BTN_GACHA_TEN:  // 10回
			case TUTORIAL_FOCUS.BTN_QUEST_START:  // 出撃
			case TUTORIAL_FOCUS.TIMER:  // タイマー
			case TUTORIAL_FOCUS.MONSTERS:  // モンスター
			case TUTORIAL_FOCUS.BTN_CHARS:  // 城員ボタン
			case TUTORIAL_FOCUS.MINIMAP:  // ミニマップ
			case TUTORIAL_FOCUS.BTN_CONFIRM_SKILL:  // スキル確定
			case TUTORIAL_FOCUS.BTN_CONFIRM_EVOLUTION:  // 合成確定
				{
					navi.transform.localRotation = Quaternion.Euler(0, 0, 0);
				}
				break;
			case TUTORIAL_FOCUS.BTN_GACHA:  // ガチャ
			case TUTORIAL_FOCUS.BTN_CREATE:  // ゴーレム
			case TUTORIAL_FOCUS.TENSION:  // ゲージ
			case TUTORIAL_FOCUS.BTN_ACHIEVEMENT:  // 栄光の喪章
				{
					navi.transform.localRotation = Quaternion.Euler(0, 180, 0);
				}
				break;
			}
			// 吹き出し出現
			balloon_animation["TypeSurpriseAnimation"].time = 0;
			balloon_animation["TypeSurpriseAnimation"].speed = 1.0f;
			balloon_animation.Play();

			SendUserHandling();
		}
	}

	void SendUserHandling() {
		// FindObjectOfType returns an active ComponentQuestAction or null; when none is found, no
		// event is sent.
		ComponentQuestAction qa = GameObject.FindObjectOfType<ComponentQuestAction>();
		if(qa != null){ qa.Event(); }
	}

	/// <summary>
	/// focusTexture must carry a BoxCollider; enabling it lets the texture receive pointer hits.
	/// </summary>
	public void SetBlock(bool block) {
		focusTexture.GetComponent<BoxCollider>().enabled = block;
	}
}
