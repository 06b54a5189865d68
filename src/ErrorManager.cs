/// <summary>
/// Turns a failed API call's error code into the popup or dialog the player sees and the action its
/// buttons will trigger. GetErrorCode is the entry point: it clears the debug error codes and
/// raises the error flag, then picks a handling by code, scene name and API name, mostly through
/// SwitchAction, which maps a POPUP_ACTION_TYPE to one Goto method. Each Goto method stores an
/// action name in the shared action_positive (and action_negative for two-button popups) and shows
/// an ERROR popup on the current UI state scene. It then passes the actions to the ErrorPopup that
/// has just become the showing popup, so those two calls must stay in that order.
/// </summary>
public static class ErrorManager
{
    /// <summary>
    /// Set true on every GetErrorCode call and not cleared anywhere in this class.
    /// </summary>
    public static bool on_error_popup;
    
    // --------------------------------------------------------------------------------------------------------------
    private static string GOTO_TITLE = "GoToTitle";
    /// <summary>
    /// Together with GOTO_TITLE above, these strings are the action names handed to
    /// ErrorPopup.SetAction for the popup buttons; each Goto method picks one, and code 1101 uses
    /// GOTO_UPDATE_ANDROID directly.
    /// </summary>
    private static string CLOSE_POPUP = "ClosePopup";
    private static string GOTO_UPDATE_IOS = "GoToUpdateIOS";
    private static string GOTO_UPDATE_ANDROID = "GoToUpdateAndroid";
    private static string GOTO_SUPPORT = "GoToSupport";
    private static string GOTO_SHOP = "GoToShop";
    private static string GOTO_LOGIN = "GoToLogin";
    private static string GOTO_LOGOUT = "GoToLogout";
    private static string GOTO_LOGIN_NEW_ID = "GoToLoginNewId";
    private static string GOTO_DECK_MAKING = "GoToDeckMaking";
    private static string CONFIRM_LOGIN_DEVICE_CHANGE = "ConfirmLoginDeviceChage";
    private static string GOTO_MYPAGE = "GoToMyPage";
    private static string GOTO_QUEST_MENU = "GoToQuestMenu";
    private static string GOTO_STAGE_SELECT = "GoToStageSelect";

    /// <summary>
    /// Shared by all popups and overwritten on each one. action_negative is written only by the
    /// two-button popups (login, new-ID login, shop); one-button popups pass string.Empty instead,
    /// so an older negative action never reaches them.
    /// </summary>
    private static string action_positive = string.Empty;
    private static string action_negative = string.Empty;
    
    // ------------------------------------------------------------
    public enum POPUP_ACTION_TYPE
    {
        /// <summary>
        /// NONE has no case in SwitchAction, so it falls to the default and shows a close popup.
        /// </summary>
        NONE,
        GOTO_TITLE,
        GOTO_LOGIN,
        GOTO_LOGIN_NEW_ID,
        CONFIRM_LOGIN_DEVICE_CHANGE,
        GOTO_MYPAGE,
        GOTO_DECK_MAKING,
        GOTO_QUEST_MENU,
        GOTO_STAGE_SELECT,
        GOTO_SHOP,
        GOTO_SUPPORT,
        CLOSE_POPUP
    }

    /// <summary>
    /// Maps each action type to the Goto method of the same name, so every path shows exactly one
    /// popup built from error_code's text keys.
    /// </summary>
    public static void SwitchAction(int error_code, POPUP_ACTION_TYPE error_action_type)
    {
        switch (error_action_type)
        {
            case POPUP_ACTION_TYPE.GOTO_TITLE:
                GotoTitle(error_code);
                break;

            case POPUP_ACTION_TYPE.GOTO_LOGIN:
                GotoLogin(error_code);
                break;

            case POPUP_ACTION_TYPE.GOTO_LOGIN_NEW_ID:
                GotoLoginNewId(error_code);
                break;

            case POPUP_ACTION_TYPE.CONFIRM_LOGIN_DEVICE_CHANGE:
                ConfirmLoginDeviceChange(error_code);
                break;

            case POPUP_ACTION_TYPE.GOTO_MYPAGE:
                GotoMypage(error_code);
                break;

            case POPUP_ACTION_TYPE.GOTO_DECK_MAKING:
                GotoDeckMaking(error_code);
                break;

            case POPUP_ACTION_TYPE.GOTO_QUEST_MENU:
                GotoQuestMenu(error_code);
                break;

            case POPUP_ACTION_TYPE.GOTO_STAGE_SELECT:
                GotoStageSelect(error_code);
                break;

            case POPUP_ACTION_TYPE.GOTO_SHOP:
                GotoShop(error_code);
                break;

            case POPUP_ACTION_TYPE.GOTO_SUPPORT:
                GotoSupport(error_code);
                break;

            case POPUP_ACTION_TYPE.CLOSE_POPUP:
                ClosePopup(error_code);
                break;
            // Reached by NONE or by any value outside the enum, such as (POPUP_ACTION_TYPE)99, and
            // behaves like CLOSE_POPUP.
            default:
                ClosePopup(error_code);
                break;
        }
    }

    // ------------------------------------------------------------
    public static void GetErrorCode(string api_name, int error_code, ApiController api_controller = null)
    {
        // Both debug codes are set back to 0 at the start of every error, whatever code follows.
        GameManager.debug_error_code = 0;
        GameManager.CurrentUiStateScene.debug_error_code = 0;

        UnityEngine.Debug.Log("scene name : " + UnityEngine.Application.loadedLevelName + ", api name : " + api_name + ", error : " + error_code);

        // Play mode 2 raises the tutorial stop flag before any branch, so it is raised even for
        // codes that end in a quest dialog or show nothing.
        if (GameManager.GamePlayMode == 2)
        {
            GameManager.tutorialStopFlag = true;
        }
        
        // The back button is hidden and the flag is set before any branch runs. This includes
        // ShopMenu codes 1300–1309 and setUserSetting codes 12000–12001, which show nothing here.
        UIPopupManager.showBackbutton = false;
        on_error_popup = true;
        
        // The outer switch handles version, registration, session and account-transfer codes the
        // same way in every scene; only codes not listed here reach the scene-dependent handling
        // in default.
        switch (error_code)
        {
            //バージョンチェック：バージョン更新エラー
            case 0:
                SwitchAction(error_code, POPUP_ACTION_TYPE.GOTO_TITLE);
                break;

            //バージョンチェック：不正なデータ受信エラー
            case 1:
                SwitchAction(error_code, POPUP_ACTION_TYPE.GOTO_TITLE);
                break;

            //新規登録：GUID払い出し時にエラー発生
            case 1000:
                SwitchAction(error_code, POPUP_ACTION_TYPE.GOTO_TITLE);
                break;

            //新規登録：GUID払い出し時に不正なデータ発生
            case 1001:
                SwitchAction(error_code, POPUP_ACTION_TYPE.GOTO_TITLE);
                break;

            //新規登録：GUID払い出し時にURLチェックエラー
            case 1002:
                SwitchAction(error_code, POPUP_ACTION_TYPE.GOTO_TITLE);
                break;

            //データ初期化失敗
            case 1100:
                SwitchAction(error_code, POPUP_ACTION_TYPE.GOTO_TITLE);
                break;

            //アプリバージョンの更新が必要
            case 1101:
                // Update-required builds its own popup instead of using a Goto method: one button
                // labelled p998_btn_gotostore with the action GOTO_UPDATE_ANDROID. As in the Goto
                // methods, SetAction must follow ShowPopup.
                action_positive = GOTO_UPDATE_ANDROID;
                GameManager.CurrentUiStateScene.ShowPopup((int)UICommonPopupType.ERROR, "ERROR_" + error_code + "_TITLE", new string[] { "ERROR_" + error_code, "p998_btn_gotostore" });
                ((ErrorPopup)GameManager.staticManager.popupManager.showingPopup).SetAction(action_positive, string.Empty);
                break;

            //有効期限切れ
            case 1200:
                SwitchAction(error_code, POPUP_ACTION_TYPE.GOTO_TITLE);
                break;

            //無効なクライアント
            case 1201:
                SwitchAction(error_code, POPUP_ACTION_TYPE.GOTO_TITLE);
                break;

            //引継ぎIDを利用した引継ERROR
            case 1202:
                SwitchAction(error_code, POPUP_ACTION_TYPE.GOTO_TITLE);
                break;

            //G- ストア未購入の特典データ引継時にサポートに問い合わせへ誘導
            case 1203:
                // 1203 leads to the support popup.
                SwitchAction(error_code, POPUP_ACTION_TYPE.GOTO_SUPPORT);
                break;

            //G-売上確認中のストア特典データ引継時にログイン画面へ誘導
            case 1204: 
                // Two-button popup: the positive button goes to login and the negative one to
                // logout (see GotoLogin).
                SwitchAction(error_code, POPUP_ACTION_TYPE.GOTO_LOGIN);
                break;

            //G-過去に引継いだことのあるGoogleアカウントを使い、新規登録を試行した場合に発生可能性のあるエラー
            case 1205:
                SwitchAction(error_code, POPUP_ACTION_TYPE.GOTO_TITLE);
                break;

            //他の端末データを引き継ぐ時、または初期データを引き継ぐ時に発生
            case 1206:
                // One-button popup whose action is the device-change confirmation.
                SwitchAction(error_code, POPUP_ACTION_TYPE.CONFIRM_LOGIN_DEVICE_CHANGE);
                break;

            //持ち主が 必要な振る舞いをしていない場合、既存のIDに復帰する代わりに引継を強制的に進行する
            case 1207:
                // Yes/cancel popup: yes continues with login under a new ID, cancel only closes.
                SwitchAction(error_code, POPUP_ACTION_TYPE.GOTO_LOGIN_NEW_ID);
                break;

            default:
                // In QuestMain and QuestScenario every remaining code becomes an OK dialog and the
                // method returns, so the inner switch, including its title fallback, never runs
                // there.
                if (UnityEngine.Application.loadedLevelName == "QuestMain" || UnityEngine.Application.loadedLevelName == "QuestScenario")
                {
                    // changeUsername uses the fixed ERROR_1400 keys whatever the code, with the
                    // dialog id changeUsername_retry.
                    if (api_name == "changeUsername")
                    {
                        GameManager.CurrentUiStateScene.OkDialog(api_name + "_retry", "ERROR_1400_TITLE", "ERROR_1400");
                    }
                    else if (api_name == "sendRequest")
                    {
                        // Friend requests get the dialog id FriendApplyFail but the code's own
                        // keys; for example, 12005 gives ERROR_12005_TITLE and ERROR_12005.
                        GameManager.CurrentUiStateScene.OkDialog("FriendApplyFail", "ERROR_" + error_code + "_TITLE", "ERROR_" + error_code);
                        
                    }else
                    {
                        // Any other API gets the id api_name + "_retry" together with the code's
                        // keys.
                        GameManager.CurrentUiStateScene.OkDialog(api_name + "_retry", "ERROR_" + error_code + "_TITLE", "ERROR_" + error_code);
                    }
                        
                    return;
                }else if (UnityEngine.Application.loadedLevelName == "Loading"){
                    // In Loading the pending API work is stopped first. There is no return, so the
                    // code still goes through the inner switch below.
                    GameManager.staticManager.StopApi();
                }
                    
                // Inner switch for all other scenes. Any code not listed falls to default and gets
                // the title popup, so removing a case turns its handling into GOTO_TITLE rather
                // than into nothing.
                switch (error_code)
                {
                    default:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.GOTO_TITLE);
                        break;

                    //recoveryFull
                    case 1300:
                        // Codes 1300–1309 show nothing in ShopMenu. In other scenes 1300–1307 show
                        // a close popup and 1308–1309 a title popup.
                        if (UnityEngine.Application.loadedLevelName == "ShopMenu")
                            break;

                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    //recoveryFull
                    case 1301:
                        if (UnityEngine.Application.loadedLevelName == "ShopMenu")
                            break;

                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    //recoveryFull
                    case 1302:
                        if (UnityEngine.Application.loadedLevelName == "ShopMenu")
                            break;

                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    //recoveryFull
                    case 1303:
                        if (UnityEngine.Application.loadedLevelName == "ShopMenu")
                            break;

                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 1304:
                        if (UnityEngine.Application.loadedLevelName == "ShopMenu")
                            break;

                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 1305:
                        if (UnityEngine.Application.loadedLevelName == "ShopMenu")
                            break;

                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 1306:
                        if (UnityEngine.Application.loadedLevelName == "ShopMenu")
                            break;

                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 1307:
                        if (UnityEngine.Application.loadedLevelName == "ShopMenu")
                            break;

                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 1308:
                        if (UnityEngine.Application.loadedLevelName == "ShopMenu")
                            break;
                        
                        SwitchAction(error_code, POPUP_ACTION_TYPE.GOTO_TITLE);
                        break;

                    case 1309:
                        if (UnityEngine.Application.loadedLevelName == "ShopMenu")
                            break;
                        
                        SwitchAction(error_code, POPUP_ACTION_TYPE.GOTO_TITLE);
                        break;

                    //性格かぶり
                    case 1400:
                        // Dialog id NGWord with the code's keys, ERROR_1400_TITLE and ERROR_1400.
                        GameManager.CurrentUiStateScene.OkDialog("NGWord", "ERROR_" + error_code + "_TITLE", "ERROR_" + error_code);
                        break;

                    case 12000:
                        // This break leaves the case, so setUserSetting shows nothing for 12000.
                        // changeUsername and setUserComment get an NGWord dialog with their own
                        // edit title and the ERROR_1400 message, and every other API gets the
                        // title popup.
                        if (api_name == "setUserSetting")
                        {
                            break;
                        }
                        else if (api_name == "changeUsername")
                        {
                            GameManager.CurrentUiStateScene.OkDialog("NGWord", "s902_p95_title_editname", "ERROR_1400");
                        }                            
                        else if (api_name == "setUserComment")
                        {
                            GameManager.CurrentUiStateScene.OkDialog("NGWord", "s902_p95_title_editcomment", "ERROR_1400");
                        }                            
                        else
                        {
                            SwitchAction(error_code, POPUP_ACTION_TYPE.GOTO_TITLE);
                        }

                        break;

                    // Same as 12000 for setUserSetting; every other API goes to the title popup.
                    case 12001:
                        if (api_name == "setUserSetting")
                        {
                            break;
                        }

                        SwitchAction(error_code, POPUP_ACTION_TYPE.GOTO_TITLE);
                        break;

                    case 12002:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 12003:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 12004:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 12005:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 12006:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 12007:
                        // 12007 and 12011 send the player to My Page, and 12012–12014 to the quest
                        // menu.
                        SwitchAction(error_code, POPUP_ACTION_TYPE.GOTO_MYPAGE);
                        break;

                    case 12008:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 12009:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 12010:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 12011:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.GOTO_MYPAGE);
                        break;

                    case 12012:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.GOTO_QUEST_MENU);
                        break;

                    case 12013:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.GOTO_QUEST_MENU);
                        break;

                    case 12014:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.GOTO_QUEST_MENU);
                        break;

                    case 12015:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 12016:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 13000:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 13001:
                        // 13001 calls the scene's stamina popup instead of an error popup, so no
                        // ERROR_13001 text is shown here.
                        GameManager.CurrentUiStateScene.CureStaminaPopup();
                        break;

                    case 13002:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 13003:
                        // The only code routed to the shop: a two-button popup whose cancel button
                        // just closes it.
                        SwitchAction(error_code, POPUP_ACTION_TYPE.GOTO_SHOP);
                        break;

                    case 13004:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 13005:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 13006:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 13007:
                        // 13007 and 14003 both lead to deck making.
                        SwitchAction(error_code, POPUP_ACTION_TYPE.GOTO_DECK_MAKING);
                        break;

                    case 13008:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 13009:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 14000:
                        // The scene name is checked before the cast to ShopMenuMain, so the cast
                        // runs only in ShopMenu; in any other scene, 14000 shows nothing.
                        if (UnityEngine.Application.loadedLevelName != "ShopMenu")
                            break;

                        ((ShopMenuMain)GameManager.CurrentUiStateScene).CannotExpandPopup();
                        break;

                    case 14001:
                        // 14001 and 14002 hand off to the scene's own box-expansion prompts.
                        GameManager.CurrentUiStateScene.NeedMonsterBoxExpand();
                        break;

                    case 14002:
                        GameManager.CurrentUiStateScene.NeedItemBoxExpand();
                        break;


                    case 14003:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.GOTO_DECK_MAKING);
                        break;

                    case 14004:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 14005:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 14006:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 14007:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 14008:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 15000:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 15001:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 15002:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 15003:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 15004:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 15005:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 15006:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 15007:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 15008:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 15009:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 15010:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 15011:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 15012:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.CLOSE_POPUP);
                        break;

                    case 15013:
                        // 15013 and 20001 name the title popup explicitly, which is the same
                        // result the inner default would give.
                        SwitchAction(error_code, POPUP_ACTION_TYPE.GOTO_TITLE);
                        break;

                    //課金API
                    case 20001:
                        SwitchAction(error_code, POPUP_ACTION_TYPE.GOTO_TITLE);
                        break;
                }
                // Ends the outer default after the inner switch; the quest-scene branch has
                // already returned above.
                break;
        }
    }

    // ------------------------------------------------------------
    // タイトル画面へ戻る
    public static void GotoTitle(int error_code)
    {
        action_positive = GOTO_TITLE;

        // For code 1200 this shows the title ERROR_1200_TITLE, the message ERROR_1200 and the
        // button p998_btn_gototitle. The cast that follows requires ShowPopup to have just made an
        // ErrorPopup the showing popup; anything else throws InvalidCastException.
        GameManager.CurrentUiStateScene.ShowPopup((int)UICommonPopupType.ERROR, "ERROR_" + error_code + "_TITLE", new string[] { "ERROR_" + error_code, "p998_btn_gototitle" });
        ((ErrorPopup)GameManager.staticManager.popupManager.showingPopup).SetAction(action_positive, string.Empty);
    }

    public static void GotoLogin(int error_code)
    {
        // Sets both actions: the positive button logs in and the negative one logs out.
        action_positive = GOTO_LOGIN;
        action_negative = GOTO_LOGOUT;

        // Every two-button popup here uses this four-entry form: message, an empty entry, the
        // positive label and then the negative label.
        GameManager.CurrentUiStateScene.ShowPopup((int)UICommonPopupType.ERROR, "ERROR_" + error_code + "_TITLE", new string[] { "ERROR_" + error_code, string.Empty, "p998_btn_gotologin", "p998_btn_gotologout" });
        ((ErrorPopup)GameManager.staticManager.popupManager.showingPopup).SetAction(action_positive, action_negative);
    }

    public static void GotoLoginNewId(int error_code)
    {
        // Positive continues with login under a new ID; negative only closes.
        action_positive = GOTO_LOGIN_NEW_ID;
        action_negative = CLOSE_POPUP;

        GameManager.CurrentUiStateScene.ShowPopup((int)UICommonPopupType.ERROR, "ERROR_" + error_code + "_TITLE", new string[] { "ERROR_" + error_code, string.Empty, "p998_btn_yes", "p998_btn_cancel" });
        ((ErrorPopup)GameManager.staticManager.popupManager.showingPopup).SetAction(action_positive, action_negative);
    }

    public static void ConfirmLoginDeviceChange(int error_code)
    {
        // One button, labelled p998_btn_changeid, that triggers the device-change confirmation
        // action.
        action_positive = CONFIRM_LOGIN_DEVICE_CHANGE;

        GameManager.CurrentUiStateScene.ShowPopup((int)UICommonPopupType.ERROR, "ERROR_" + error_code + "_TITLE", new string[] { "ERROR_" + error_code, "p998_btn_changeid" });
        ((ErrorPopup)GameManager.staticManager.popupManager.showingPopup).SetAction(action_positive, string.Empty);
    }

    public static void GotoMypage(int error_code)
    {
        // One button, labelled p998_btn_gotomypage.
        action_positive = GOTO_MYPAGE;

        GameManager.CurrentUiStateScene.ShowPopup((int)UICommonPopupType.ERROR, "ERROR_" + error_code + "_TITLE", new string[] { "ERROR_" + error_code, "p998_btn_gotomypage" });
        ((ErrorPopup)GameManager.staticManager.popupManager.showingPopup).SetAction(action_positive, string.Empty);
    }

    public static void GotoDeckMaking(int error_code)
    {
        // The button label p998_btn_gotoparty leads to the deck-making action.
        action_positive = GOTO_DECK_MAKING;

        GameManager.CurrentUiStateScene.ShowPopup((int)UICommonPopupType.ERROR, "ERROR_" + error_code + "_TITLE", new string[] { "ERROR_" + error_code, "p998_btn_gotoparty" });
        ((ErrorPopup)GameManager.staticManager.popupManager.showingPopup).SetAction(action_positive, string.Empty);
    }

    public static void GotoQuestMenu(int error_code)
    {
        // The quest-menu and stage-select popups both use the p998_btn_yes label; only the stored
        // action differs.
        action_positive = GOTO_QUEST_MENU;

        GameManager.CurrentUiStateScene.ShowPopup((int)UICommonPopupType.ERROR, "ERROR_" + error_code + "_TITLE", new string[] { "ERROR_" + error_code, "p998_btn_yes" });
        ((ErrorPopup)GameManager.staticManager.popupManager.showingPopup).SetAction(action_positive, string.Empty);
    }

    public static void GotoStageSelect(int error_code)
    {
        action_positive = GOTO_STAGE_SELECT;

        GameManager.CurrentUiStateScene.ShowPopup((int)UICommonPopupType.ERROR, "ERROR_" + error_code + "_TITLE", new string[] { "ERROR_" + error_code, "p998_btn_yes" });
        ((ErrorPopup)GameManager.staticManager.popupManager.showingPopup).SetAction(action_positive, string.Empty);
    }

    public static void GotoShop(int error_code)
    {
        // Yes/cancel pair: yes goes to the shop, and cancel closes the popup.
        action_positive = GOTO_SHOP;
        action_negative = CLOSE_POPUP;

        GameManager.CurrentUiStateScene.ShowPopup((int)UICommonPopupType.ERROR, "ERROR_" + error_code + "_TITLE", new string[] { "ERROR_" + error_code, string.Empty, "p998_btn_yes", "p998_btn_cancel" });
        ((ErrorPopup)GameManager.staticManager.popupManager.showingPopup).SetAction(action_positive, action_negative);
    }

    public static void GotoSupport(int error_code)
    {
        // One button, labelled p998_btn_gotosupport.
        action_positive = GOTO_SUPPORT;

        GameManager.CurrentUiStateScene.ShowPopup((int)UICommonPopupType.ERROR, "ERROR_" + error_code + "_TITLE", new string[] { "ERROR_" + error_code, "p998_btn_gotosupport" });
        ((ErrorPopup)GameManager.staticManager.popupManager.showingPopup).SetAction(action_positive, string.Empty);
    }

    public static void ClosePopup(int error_code)
    {
        // Also SwitchAction's fallback: shows the code's text with a single p998_btn_yes button
        // whose action only closes the popup.
        action_positive = CLOSE_POPUP;

        GameManager.CurrentUiStateScene.ShowPopup((int)UICommonPopupType.ERROR, "ERROR_" + error_code + "_TITLE", new string[] { "ERROR_" + error_code, "p998_btn_yes" });
        ((ErrorPopup)GameManager.staticManager.popupManager.showingPopup).SetAction(action_positive, string.Empty);
    }
}
