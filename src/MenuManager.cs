/*
 * Drives the main menu: whether it shows in the current scene, whether it is open, its badge
 * counts and the scene changes started by its buttons. Visible changes go out as events to the
 * PlayMaker FSM (Show, Hide, OpenMenu, CloseMenu, IsLock). Load runs for a new scene and
 * OnLevelEnd runs for the next one. Animation sets isLock, and any assignment to open clears it.
 * While the lock is set, CheckStatus answers IsLock instead of toggling the menu.
 */
using UnityEngine;
using System.Collections;

public class MenuManager : MonoBehaviour
{
	public TitleManager titleManager;
	
	public PlayMakerFSM fsm;

	public GameObject block;

	public StaticManager parent;

	public Animation animation_admin;

	private bool _open = false;

	public GameObject btnSocial;
	public GameObject btnCharacter;
	public GameObject btnQuest;
	public GameObject btnGacha;
	public GameObject btnOption;
	public GameObject btnAchievement;
	public GameObject btnInfo;
	public GameObject btnPresent;
	public GameObject btnShop;
	public GameObject btnHome;
	
	public Badge badgeCharacter;
	public Badge badgeAchievement;
	public Badge badgePresent;
	public Badge badgeFriend;

	public bool open {
		get {
			return _open;
		}
		
		set {
			_open = value;
			isLock = false;
			// The block's collider is enabled only while the menu is open.
			this.block.GetComponent<BoxCollider>().enabled = value;
		}
	}

	private string presentSceneName = string.Empty;

	public void Load () {
		// On MyPage the block is hidden and its collider disabled; in any other scene both are
		// enabled, whatever the open state.
		if (Application.loadedLevelName == "MyPage") {
			this.block.GetComponent<UITexture>().enabled = false;
			this.block.GetComponent<BoxCollider>().enabled = false;
		} else {
			this.block.GetComponent<UITexture>().enabled = true;
			this.block.GetComponent<BoxCollider>().enabled = true;
		}

		this.presentSceneName = Application.loadedLevelName;

		if (isMenuScene(this.presentSceneName)) {
			fsm.SendEvent("Show");
			// Only MyPage opens the menu on its own, and only when it is not already open.
			if (this.presentSceneName == "MyPage" && !open) {
				fsm.SendEvent("OpenMenu");
			}
		} else {
			fsm.SendEvent("Hide");
			// In a scene without the menu, an open menu is also closed after hiding.
			if (open) {
				fsm.SendEvent("CloseMenu");
			}
		}

		this.badgeCharacter.SetNumber(0);
		this.badgeAchievement.SetNumber(0);
		// The character and achievement badges reset to 0; GiftCount must be a numeric string,
		// because int.Parse throws otherwise.
		this.badgePresent.SetNumber(int.Parse(GameManager.playerStatus.GiftCount));
	}

	public void OpenMenu () {
		if (!open) {
			fsm.SendEvent("OpenMenu");
		}
	}

    /// <summary>
    /// After a two-second wait, jumps the OpenMainMenu animation state to its end and makes every
    /// child widget fully opaque; it exits at once when animation_admin is null.
    /// </summary>
    private IEnumerator WaitOpenMenu()
    {
        if (null == animation_admin)
        {
            yield break;
        }

        yield return new WaitForSeconds(2.0f);

        foreach (AnimationState animation_state in animation_admin.animation)
        {
            if ("OpenMainMenu" == animation_state.name)
            {
                animation_state.time = animation_state.length;
            }
        }

        UIWidget[] ui_widgets = this.gameObject.GetComponentsInChildren<UIWidget>();
        for (int i = 0; i < ui_widgets.Length; i++)
        {
            ui_widgets[i].alpha = 1.0f;
        }
    }
	
	public void OnLevelEnd (string nextlevel) {
		// Hides only when the next scene has no menu, but closes an open menu in every case.
		if (!isMenuScene(nextlevel)) {
			fsm.SendEvent("Hide");
		}
		if (open) {
			fsm.SendEvent("CloseMenu");
		}
	}

	private void MenuOpen (bool _open) {
		open = _open;
		// The status animation follows the open state only outside the scenes titleManager counts
		// as status scenes.
		if (!titleManager.isStatusScene(Application.loadedLevelName)) {
			titleManager.StatusAnimation(open);
		}
	}

	private bool isLock = false;
	private void Animation (bool open) {
		isLock = true;
	}

	private void CheckStatus () {
		if (isLock) {
			fsm.SendEvent("IsLock");
			return;
		} else if (open) {
			fsm.SendEvent("CloseMenu");
		} else {
			fsm.SendEvent("OpenMenu");
		}
	}

	private bool isMenuScene (string sceneName) {
		// A scene number of 999 from SceneController, or the hideMenuHome flag, hides the menu in
		// every scene before any name is checked.
		if (SceneController.GetSceneNumber(string.Empty) == 999) {
			return false;
		}
		if (PhotonUtils.hideMenuHome) {
			return false;
		}
		// Listed scenes have no menu; any other name, unknown ones included, shows it.
		if (sceneName == "Level1" || 
			sceneName == "FirstDownLoad" ||
			sceneName == "Download" || 
			sceneName == "Attension" || 
			sceneName == "UserPolicy" || 
			sceneName == "Title2" || 
			sceneName == "MultiDevice" || 
			sceneName == "MonsterEvolutionAni" || 
			sceneName == "MonsterElaborationAni" || 
			sceneName == "GachaAni1" || 
			sceneName == "GachaResult" || 
			sceneName == "GachaAni2" || 
			sceneName == "QuestScenario" || 
			sceneName == "QuestEnter" || 
			sceneName == "QuestMain" || 
			sceneName == "MultiQuestRoom" || 
			sceneName == "MultiQuestResult") {
			return false;
		} else {
			return true;
		}
	}

	private void OnButtonL (GameObject btn) {
		// Presses are ignored while a click is being handled or a state animation runs, so a
		// second tap cannot start another transition.
		if (GameManager.CurrentUiStateScene.onClicked || UIStateScene.inStateAnimation) {
			return;
		}

		if (btn == this.btnSocial) {
			parent.stateScene.GotoScene("FriendMenu", true);
			return;
		}

		if (btn == this.btnCharacter) {
			parent.stateScene.GotoScene("MonsterMenu", true);
			return;
		}
		
		if (btn == this.btnGacha) {
			// In play mode 2 the gacha button also sets tutorial state 4, saves it and removes any
			// TutorialFocus object before switching scenes.
			if (GameManager.GamePlayMode == 2) {
				GameManager.TutorialState = 4;
				GameManager.staticManager.UpdateTutorialState ();
				TutorialFocus focus = FindObjectOfType<TutorialFocus> ();
				if (focus != null) {
					Destroy(focus.gameObject);
				}
			}

			parent.UpdateCharacterInfo ();
			parent.stateScene.GotoScene("GachaMenu", true);
			return;
		}

		if (btn == this.btnQuest) {
			parent.stateScene.GotoScene("QuestMenu", true);
			return;
		}

		if (btn == this.btnOption) {
			parent.stateScene.GotoScene("OptionMenu", true);
			return;
		}
		
		if (btn == this.btnAchievement) {
			parent.stateScene.GotoScene("AchievementMenu", true);
			return;
		}
		
		if (btn == this.btnInfo) {
			// Opens the info web view only when no popup is showing, marking the click as handled
			// and hiding the back button first; the URL is built from the API setting over http.
			if (parent.popupManager.showingPopup == null) {
				string url = "http://" + SystemSettingManager.api_setting.url + "info/infoList";
				GameManager.CurrentUiStateScene.onClicked = true;
				UIPopupManager.showBackbutton = false;
				GameManager.CurrentUiStateScene.ShowPopup (UIPopupManager.PopupType.WEBVIEW_INFO, string.Empty, string.Empty);
				(GameManager.staticManager.popupManager.showingPopup as UIPopupWebView).SetWebView(url);
			}
			return;
		}

		if (btn == this.btnPresent) {
			parent.stateScene.GotoScene("PresentBox", true);
			return;
		}

		if (btn == this.btnHome) {
			// Home does nothing while the popup manager's close object is active.
			if (!parent.popupManager.close.activeSelf) {
				parent.stateScene.GotoScene("MyPage", true);
			}
			return;
		}

		if (btn == this.btnShop) {
			parent.stateScene.GotoScene("ShopMenu", true);
			return;
		}
	}
}
