/*
 * Runs the gacha top-menu showcase. ChangeGachaType either only swaps the promotion texture or,
 * for a different gacha, resets the carousel and calls GachaImageAnimation, which sets up the
 * price buttons and starts GachaMonsterAnimation. showId cycles through recommend.Count + 1 pages,
 * where page 0 is the promotion image and page n shows recommend[n-1]. For a monster page, two
 * AssetBundleManagers take turns: the current model slides out, nextMonster slides in, and then
 * they swap roles. onAnimation blocks the auto-advance in Update, which calls RightClick after 5 s
 * without mouse input.
 */
using UnityEngine;
using System.Collections;

public class GachaTopAnimation : MonoBehaviour {
	UIGachaData gacha_data;
	UICharacterData character_data;
	/// <summary>
	/// 0 is the promotion page; values 1 to recommend.Count select recommend[showId-1].
	/// </summary>
	int showId;
	
	public UITexture promotionImage;
	public Animation showMonsterAnimation;
	public UITexture showMonsterImage1;
	public UITexture showMonsterImage2;
	public UIMonsterStatus monsterStatus;
    public GameObject showMonsterDetail;
    public UITexture showMonsterDetailBackground;
    public GameObject manaGachaEffect;
    public GameObject arrows;
    public IndicatorSet indicator;
    public AssetBundleManager nextMonster;
	
	// button
	public GameObject crystalButton;
	public UILabel oneGachaPrice;
	public UILabel tenGachaPrice;
	public GameObject normalButton;
	public UILabel oneGachaPriceNormal;
	public UILabel maxGachaPrice;
	public UISprite maxGachaNum;
	public GameObject maxGacha;
	public GameObject oneGacha;
	
	// animationPosition
	public GameObject animationEndTop;
	public GameObject animationEndBottom;
	
	/// <summary>
	/// True while a page transition runs; Update does not auto-advance then.
	/// </summary>
	bool onAnimation = false;
	/// <summary>
	/// Seconds idle on the current page; reaching 5 triggers RightClick in Update.
	/// </summary>
	float autoTime = 0.0f;
	/// <summary>
	/// Kept so ChangeGachaType can stop the running coroutine before switching gachas.
	/// </summary>
	IEnumerator monsterAnimation;
	
	public void ChangeGachaType(UIGachaData _gacha_data, bool showingPromotionImage) {
		if(showingPromotionImage)
		{
			promotionImage.mainTexture = AssetBundleManager.GetDownloadedTexture2dAssetBundle(31, _gacha_data.image_id);
		}
		else if(gacha_data != _gacha_data) {
			if(monsterAnimation != null) {
				StopCoroutine(monsterAnimation);
			}
			gacha_data = _gacha_data;
			showId = 0;
			autoTime = 0;
			indicator.SetPageNum(-1, gacha_data.recommend.Count);
			GachaImageAnimation();
			showMonsterImage1.gameObject.SetActive(false);
			showMonsterImage2.gameObject.SetActive(false);
		}
	}
	
	public void LeftClick() {
		// Both arrows advance forward; there is no backward step.
		RightClick();
	}
	
	public void RightClick() {
		showId++;
		// With 3 recommends, showId runs 1, 2, 3, then 4 exceeds 3 and wraps to 0, the promotion
		// page.
		if(showId > gacha_data.recommend.Count) {
			showId = 0;
		}
		monsterAnimation = GachaMonsterAnimation();
		StartCoroutine(monsterAnimation);
	}
	
	void GachaImageAnimation() {
		onAnimation = true;
		arrows.SetActive(false);
		showMonsterAnimation.gameObject.SetActive(false);
        manaGachaEffect.SetActive(false);
		// Type "1" shows the crystal buttons with mana prices; other types show point prices. Both
		// branches read confirm[0] and confirm[1], so confirm needs at least two entries.
		if(gacha_data.gacha_type == "1") {
			normalButton.SetActive(false);
			crystalButton.SetActive(true);
			oneGachaPrice.text = Localize.Get("s301_s1_msg_pricemana", new string[]{gacha_data.confirm[0].gacha_price.ToString()});
			tenGachaPrice.text = Localize.Get("s301_s1_msg_pricemana", new string[]{gacha_data.confirm[1].gacha_price.ToString()});
		}
		else {
			normalButton.SetActive(true);
			crystalButton.SetActive(false);
			oneGachaPriceNormal.text = Localize.Get("s301_s1_msg_pricepoint", new string[]{gacha_data.confirm[0].gacha_price.ToString()});
			maxGachaPrice.text = Localize.Get("s301_s1_msg_pricepoint", new string[]{gacha_data.confirm[1].gacha_price.ToString()});
			// The multi-pull button shows only for a count of 2 or more; its sprite name adds the
			// count, so 10 gives "title_btn_gacha10".
			if(gacha_data.confirm[1].gacha_count < 2) {
				maxGacha.SetActive(false);
			}
			else {
				maxGacha.SetActive(true);
				maxGachaNum.spriteName = "title_btn_gacha"+gacha_data.confirm[1].gacha_count;
			}
			UIWidget[] OneGachaWidget = oneGacha.GetComponentsInChildren<UIWidget>();
			foreach(UIWidget target in OneGachaWidget) {
				// The single-pull widgets turn gray when its price is above the player's
				// GachaPoint, parsed from a string.
				if(gacha_data.confirm[0].gacha_price > int.Parse(GameManager.playerStatus.GachaPoint)) {
					target.color = Color.gray;
				}
				else {
					target.color = Color.white;
				}
			}
		}
		
		monsterAnimation = GachaMonsterAnimation();
		StartCoroutine(monsterAnimation);		
	}
	
	private IEnumerator GachaMonsterAnimation() {
		// showId is copied at start so a click during the waits below does not change which page
		// this run builds.
		int presentMonsterId = showId;
		onAnimation = true;
		arrows.SetActive(false);
        // The indicator uses 1-based pages out of recommend.Count + 1, counting the promotion
        // page.
        indicator.SetPageNum(presentMonsterId+1, gacha_data.recommend.Count+1);
		if(presentMonsterId > 0) {
			// Leaving the promotion page plays group 61 tweens on promotionImage and waits 0.2 s;
			// moving between monster pages plays group 61 tweens on the detail panel with no wait.
			if(presentMonsterId == 1) {
				UITweener[] tweens = promotionImage.GetComponents<UITweener>();
				foreach(UITweener tween in tweens) {
					if(tween.tweenGroup == 61) {
						tween.ResetToBeginning();
						tween.PlayForward();
					}
				}
				yield return new WaitForSeconds(0.2f);
			}
			else {
				UITweener[] detailAnimation = showMonsterDetail.GetComponents<UITweener>();
                foreach(UITweener detail in detailAnimation) {
					if(detail.tweenGroup == 61) {
						detail.ResetToBeginning();
						detail.PlayForward();	
					}
                }
	        }
	        showMonsterAnimation.gameObject.SetActive(false);
	        showMonsterImage1.mainTexture = AssetBundleManager.GetDownloadedTexture2dAssetBundle(31, gacha_data.recommend[presentMonsterId-1].gacha_asset_id1);
	        showMonsterImage2.mainTexture = AssetBundleManager.GetDownloadedTexture2dAssetBundle(31, gacha_data.recommend[presentMonsterId-1].gacha_asset_id2);
	        showMonsterImage1.transform.localScale = Vector3.one;
	        showMonsterImage2.transform.localScale = Vector3.one;
            
            // The current model's holder slides from x 0 to -10 while nextMonster slides from 10
            // to 0.
            TweenPosition monsterHideAnimation = monsterStatus.model_character.assetBundleManager.GetComponent<TweenPosition>();
            monsterHideAnimation.from = Vector3.zero;
            monsterHideAnimation.to = new Vector3(-10, 0, 0);
            monsterHideAnimation.ResetToBeginning();
            monsterHideAnimation.PlayForward();
			
			TweenPosition monsterShowAnimation = nextMonster.GetComponent<TweenPosition>();
            monsterShowAnimation.from = new Vector3(10, 0, 0);
            monsterShowAnimation.to = Vector3.zero;
            monsterShowAnimation.ResetToBeginning();
            monsterShowAnimation.PlayForward();		
			
			// The holders swap after both slides start: nextMonster becomes the model's holder,
			// and the old holder is kept as nextMonster for the next page.
			AssetBundleManager temp = monsterStatus.model_character.assetBundleManager;
			monsterStatus.model_character.assetBundleManager = nextMonster;
			nextMonster = temp;
            monsterStatus.model_character.id = "0";			
	        monsterStatus.SetByCharData(gacha_data.recommend[presentMonsterId-1].characterData);
	        character_data = gacha_data.recommend[presentMonsterId-1].characterData;
	        // After the swap, nextMonster is the outgoing holder; both rotation tweens are
	        // rewound.
	        TweenRotation monsterRotation1 = nextMonster.GetComponent<TweenRotation>();
	        monsterRotation1.ResetToBeginning();
	        TweenRotation monsterRotation2 = monsterStatus.model_character.assetBundleManager.GetComponent<TweenRotation>();
	        monsterRotation2.ResetToBeginning();
			yield return new WaitForSeconds(0.3f);
			
			// Waits frame by frame until the new model has loaded, so the skill animation below
			// has a model to play on.
			while(monsterStatus.model_character.model == null) {
				yield return new WaitForEndOfFrame();
			}
            
            showMonsterDetailBackground.color = gacha_data.image_color;
			UITweener[] detailAnimation2 = showMonsterDetail.GetComponents<UITweener>();
			foreach(UITweener detail in detailAnimation2) {
				if(detail.tweenGroup == 60) {
					detail.ResetToBeginning();
					detail.PlayForward();
				} 
			}

			if(gacha_data.gacha_type == "1") {
				manaGachaEffect.SetActive(true);
				ParticleSystem[] particle_systems = manaGachaEffect.GetComponentsInChildren<ParticleSystem>();
				foreach(ParticleSystem _particle_system in particle_systems) {
					_particle_system.Play();
				}
			}

	        monsterStatus.model_character.model.animation.Play("skill");
  	        // Returns to idle once the skill clip's length has passed.
  	        Invoke("IdleAnimation", monsterStatus.model_character.model.animation["skill"].length);

  	        // Any earlier shrink animation is removed first so its Update does not move or scale
  	        // the name images while they are reset and shown.
  	        if(showMonsterImage1.gameObject.GetComponent<GachaTextAnimation>() != null) {
  	        	Destroy(showMonsterImage1.gameObject.GetComponent<GachaTextAnimation>());
  	        }
  	        if(showMonsterImage2.gameObject.GetComponent<GachaTextAnimation>() != null) {
  	        	Destroy(showMonsterImage2.gameObject.GetComponent<GachaTextAnimation>());
  	        }
  	        showMonsterImage1.gameObject.SetActive(true);
	        showMonsterImage2.gameObject.SetActive(true);
	        showMonsterImage1.transform.localScale = Vector3.one;
	        showMonsterImage2.transform.localScale = Vector3.one;
	        showMonsterAnimation.gameObject.SetActive(true);
	        // disp_type "1" plays the top name clip and "3" the bottom one; any other value uses
	        // the center clip. Each waits for its clip's full length.
	        if(gacha_data.recommend[presentMonsterId-1].disp_type == "1") {
	        	showMonsterAnimation["GachaMenuMonsterNameTop"].time = 0;
	        	showMonsterAnimation.Play("GachaMenuMonsterNameTop");
	        	yield return new WaitForSeconds(showMonsterAnimation["GachaMenuMonsterNameTop"].length);
	        }
	        else if(gacha_data.recommend[presentMonsterId-1].disp_type == "3") {
	        	showMonsterAnimation["GachaMenuMonsterNameBottom"].time = 0;
	        	showMonsterAnimation.Play("GachaMenuMonsterNameBottom");
	        	yield return new WaitForSeconds(showMonsterAnimation["GachaMenuMonsterNameBottom"].length);
	        }
	        else {
	        	showMonsterAnimation["GachaMenuMonsterNameCenter"].time = 0;
	        	showMonsterAnimation.Play("GachaMenuMonsterNameCenter");
	        	yield return new WaitForSeconds(showMonsterAnimation["GachaMenuMonsterNameCenter"].length);
	        }
	        // The outgoing holder is parked at x 10, ready to slide in on the next page.
	        nextMonster.transform.localPosition = new Vector3(10,0,0);
	        // After the name clip, both name images shrink to half scale over 0.5 s toward the top
	        // and bottom anchor positions.
	        showMonsterImage1.gameObject.AddComponent<GachaTextAnimation>().SetAnimation(animationEndTop.transform.position, 0.5f * Vector3.one, 0.5f);
	        showMonsterImage2.gameObject.AddComponent<GachaTextAnimation>().SetAnimation(animationEndBottom.transform.position, 0.5f * Vector3.one, 0.5f);
			onAnimation = false;
	    }
		else {
			// Page 0 hides the monster name animation and plays group 60 tweens on the promotion
			// image and group 61 tweens on the detail panel.
			showMonsterAnimation.gameObject.SetActive(false);
			showMonsterImage1.transform.localScale = Vector3.one;
	        showMonsterImage2.transform.localScale = Vector3.one;

	        UITweener[] tweens = promotionImage.GetComponents<UITweener>();
			foreach(UITweener tween in tweens) {
				if(tween.tweenGroup == 60) {
					tween.ResetToBeginning();
					tween.PlayForward();
				}
			}

			UITweener[] detailAnimation = showMonsterDetail.GetComponents<UITweener>();
			foreach(UITweener detail in detailAnimation) {
				if(detail.tweenGroup == 61) {
					detail.ResetToBeginning();
					detail.PlayForward();
				} 
			}

  	    }
  	    // The arrows come back and auto-advance is allowed again at the end of either branch.
  	    arrows.SetActive(true);
		onAnimation = false;
   	}
	void IdleAnimation() {
		monsterStatus.model_character.model.animation.Play("idle");
	}
	
	void Update() {
	    // The idle timer counts only when no transition is running, a gacha is set and the mouse
	    // button is up; otherwise it resets to 0. A single recommend never auto-advances.
	    if(onAnimation == false && gacha_data != null && Input.GetMouseButton(0) == false) {
	        if(gacha_data.recommend.Count > 1) {
	            autoTime += Time.deltaTime;
	            if(autoTime > 5.0f) {
	                autoTime = 0.0f;
	                RightClick();
	            }
	        }
	    }
	    else {
	        autoTime = 0.0f;
	    }
    }
}
