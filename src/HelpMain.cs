/*
 * Runs a help browser built from popups on the shared popup manager. category_stete records which
 * level the current popup shows (large category, middle category, detail, or support page), and
 * ButtonAction uses it to decide what Btn_1 and the help back button do. Each move closes the
 * current popup and starts a coroutine that waits, shows the next popup and holds onClicked true
 * until shortly after it appears. ButtonSetting takes over the manager's close and back buttons by
 * clearing their controllers and renaming the back button to Btn_Back_help. PopupClose and
 * CloseSessionDataScene give those buttons back to the popup manager before the scene is left.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class HelpMain : UIStateScene
{
    //enum
    private HELP_MAIN_CATEGORY_STETE category_stete;
    /// <summary>
    /// Assigned from staticObject.popupManager in InitalizeHelpMain; PopupClose and ButtonSetting
    /// need it to be set.
    /// </summary>
    public UIPopupManager uiPopupManager;

    //group
    public HelpMenuPopup helpMenuPopup;

    /// <summary>
    /// Set when a large category is picked; later middle and detail queries use it.
    /// </summary>
    public int largeId;
    /// <summary>
    /// Set when a middle category is picked, or fixed to 1 for large category 1000.
    /// </summary>
    public int middleId;

    #region overrides
    protected override void SetSessionDataScene()
    {
    }
    protected override void SetSessionDataDebugScene()
    {
    }
    protected override void AwakeScene()
    {
    }
    protected override void StartScene()
    {
        //set
        UIPopupManager.showBackbutton = false;

        // Target Atlasを確認して
        // あればロードしておく
        Load(1);

        //initalize
        InitalizeHelpMain();
    }
    protected override void UpdateScene()
    {
    }
    protected override void StateChange(int changedState)
    {
    }

    #endregion

    #region properties
    #endregion

    #region events

    protected override void ButtonAction(GameObject btn)
    {
        switch (btn.name)
        {
            //ボタンが押された（中・小部門カテゴリへ）
            case "Btn_1":
            ClosePopup();
            // The pressed button sits inside a menu item whose id is a string; int.Parse throws if
            // it is not numeric.
            HelpMenuPrefab helpMenuPrefab = btn.GetComponentInParent<HelpMenuPrefab>();
            switch (category_stete)
            {
                case HELP_MAIN_CATEGORY_STETE.LARGE:
                    largeId = int.Parse(helpMenuPrefab.id);

                    // Large category 1000 skips the middle level: middleId 1 is paired with it and
                    // the detail query for (1000, 1) fills the support page.
                    if(largeId == 1000)
                    {
                        middleId = 1;
                        StartCoroutine(NextShowPopupBySupportPage());
                    }
                    else
                    {
                        StartCoroutine(NextShowPopupByMiddleCategory());
                    }
                    break;
                case HELP_MAIN_CATEGORY_STETE.MIDDLE:
                    middleId = int.Parse(helpMenuPrefab.id);
                    StartCoroutine(NextShowPopupByDetailCategory());
                    break;
                case HELP_MAIN_CATEGORY_STETE.DETAIL:
                    break;

            }
            break;

            //ボタンが押された（1部戻るボタン）
            case "Btn_Back_help":
            // Back goes up one level: from LARGE it leaves the help scene, and from SUPPORT_PAGE
            // it returns to the large list because the middle level was skipped.
            ClosePopup();
            switch (category_stete)
            {
                case HELP_MAIN_CATEGORY_STETE.LARGE:
                    PopupClose();
                    break;
                case HELP_MAIN_CATEGORY_STETE.MIDDLE:
                    StartCoroutine(NextShowPopupByLargeCategory());
                    break;
                case HELP_MAIN_CATEGORY_STETE.DETAIL:
                    // The middle list is rebuilt from the stored largeId.
                    StartCoroutine(NextShowPopupByMiddleCategory());
                    break;
                case HELP_MAIN_CATEGORY_STETE.SUPPORT_PAGE:
                    StartCoroutine(NextShowPopupByLargeCategory());
                    break;

            }
            break;

            //ボタンが押された（お問い合わせ）
            case "Btn_Inquiry":
            // Inquiry and forum buttons start their helpers without changing category_stete or the
            // shown popup.
            ContactEmail contactEmail = new ContactEmail();
            contactEmail.Initalize();
            contactEmail.StartUp();
            break;

            //ボタンが押された（モンスト掲示板）
            case "Btn_SupportForum":
            SupportForum supportForum = new SupportForum();
            supportForum.Initalize();
            supportForum.StartUp();
            break;

            //ボタンが押された（閉じる）
            case "Btn_Close":
            PopupClose();
            break;

        }

    }

    protected override void PopupAction(string flag, string action) { }
    protected override void CloseSessionDataScene(string nextSceneName)
    {
        // The rename is undone only while the back button still has the help name; after
        // PopupClose it already reads Btn_Back.
        staticObject.popupManager.btn_close.GetComponent<ButtonInfomation>().controller = staticObject.popupManager.gameObject;
        staticObject.popupManager.close.gameObject.SetActive(false);
        if (staticObject.popupManager.btn_back.name == "Btn_Back_help")
        {
            staticObject.popupManager.btn_back.name = "Btn_Back";
            staticObject.popupManager.btn_back.GetComponent<ButtonInfomation>().controller = staticObject.popupManager.gameObject;
        }
    }
    #endregion

    #region methods
    private void InitalizeHelpMain()
    {
        //初期化
        {
            //ポップアップに大カテゴリを表示
            ShowPopupByLargeCategory();
            //ボタンの設定
            uiPopupManager = staticObject.popupManager.GetComponent<UIPopupManager>();
            // ButtonSetting uses uiPopupManager, so it must run after the assignment just above.
            ButtonSetting();

        }
    }


    private void PopupClose()
    {
        // Reverses ButtonSetting: the close button's controller goes back to the popup manager and
        // the close group is hidden.
        GameObject close = uiPopupManager.close.gameObject;
        ButtonInfomation closeButtonInfomation = close.GetComponentInChildren<ButtonInfomation>();
        closeButtonInfomation.controller = uiPopupManager.gameObject;
        close.SetActive(false);

        GameObject topBackButtonObj = uiPopupManager.back.gameObject;
        // The back button is looked up by its help name, so this runs only while ButtonSetting's
        // rename is still in place.
        GameObject backButton = topBackButtonObj.transform.FindChild("Btn_Back_help").gameObject;
        backButton.name = "Btn_Back";
        ButtonInfomation backButtonInfomation = backButton.GetComponent<ButtonInfomation>();
        backButtonInfomation.controller = uiPopupManager.gameObject;

        ClosePopup();
        // Leaving the help scene always returns to OptionMenu.
        GotoScene("OptionMenu", true);
    }

    /// <summary>
    /// Each transition coroutine waits before showing the new popup, then 0.4 seconds more before
    /// onClicked is cleared.
    /// </summary>
    private IEnumerator NextShowPopupByLargeCategory()
    {
        onClicked = true;
        yield return new WaitForSeconds(0.5f);
        ShowPopupByLargeCategory();
        yield return new WaitForSeconds(0.4f);
        onClicked = false;
    }
    private IEnumerator NextShowPopupByMiddleCategory()
    {
        onClicked = true;
        yield return new WaitForSeconds(0.5f);
        ShowPopupByMiddleCategory();
        yield return new WaitForSeconds(0.4f);
        onClicked = false;
    }
    private IEnumerator NextShowPopupByDetailCategory()
    {
        onClicked = true;
        // Detail and support page popups wait 1.0 seconds instead of 0.5 before they appear.
        yield return new WaitForSeconds(1.0f);
        ShowPopupByDetailCategory();
        yield return new WaitForSeconds(0.4f);
        onClicked = false;
    }
    private IEnumerator NextShowPopupBySupportPage()
    {
        onClicked = true;
        yield return new WaitForSeconds(1.0f);
        ShowPopupBySupportPage();
        yield return new WaitForSeconds(0.4f);
        onClicked = false;
    }

    private void ShowPopupByLargeCategory()
    {
        category_stete = HELP_MAIN_CATEGORY_STETE.LARGE;
        HelpInformationModel helpInformationModel = new HelpInformationModel();
        List<Hashtable> help_information_category_master_array = new List<Hashtable>();
        help_information_category_master_array = helpInformationModel.GetUIHelpLargeCategoryMasterDataAll();

        // ShowPopup must run first, because showingPopup is read right after it to find the menu
        // component of popup 151.
        ShowPopup(151, "s906_p151_title_help", string.Empty);
        helpMenuPopup = staticObject.popupManager.showingPopup.gameObject.GetComponent<HelpMenuPopup>();
        helpMenuPopup.SetData(help_information_category_master_array);

    }
    private void ShowPopupByMiddleCategory()
    {
        category_stete = HELP_MAIN_CATEGORY_STETE.MIDDLE;
        HelpInformationModel helpInformationModel = new HelpInformationModel();
        List<Hashtable> help_information_data = new List<Hashtable>();
        help_information_data = helpInformationModel.GetUIHelpMiddleCategoryMasterDataAll(largeId);
        // The popup title is taken from the first row, so an empty result list throws here.
        string large_category_name = help_information_data[0]["help_information_category_name"].ToString();

        ShowPopup(151, large_category_name, string.Empty);
        helpMenuPopup = staticObject.popupManager.showingPopup.gameObject.GetComponent<HelpMenuPopup>();

        // The category name is removed from every row before SetData, so the menu gets the rows
        // without that key.
        foreach (Hashtable data in help_information_data)
        {
            data.Remove("help_information_category_name".ToString());
        }
        helpMenuPopup.SetData(help_information_data);

    }
    private void ShowPopupByDetailCategory()
    {
        category_stete = HELP_MAIN_CATEGORY_STETE.DETAIL;
        HelpInformationModel helpInformationModel = new HelpInformationModel();
        List<Hashtable> help_information_masterdata = new List<Hashtable>();
        help_information_masterdata = helpInformationModel.GetUIHelpDetailCategoryMasterDataAll(largeId, middleId);
        // Only the first row is used: its name becomes the title of popup 154 and its content
        // becomes the scroll text.
        string detail_category_name = help_information_masterdata[0]["name"].ToString();

        ShowPopup(154, detail_category_name, string.Empty);
        //ポップアップのデータをセット
        ScrollViewPopup scrollViewPopup = staticObject.popupManager.showingPopup.gameObject.GetComponent<ScrollViewPopup>();
        scrollViewPopup.SetDataByMessage(help_information_masterdata[0]["content"].ToString());
    }

    private void ShowPopupBySupportPage()
    {
        category_stete = HELP_MAIN_CATEGORY_STETE.SUPPORT_PAGE;
        HelpInformationModel helpInformationModel = new HelpInformationModel();
        List<Hashtable> help_information_masterdata = new List<Hashtable>();
        help_information_masterdata = helpInformationModel.GetUIHelpDetailCategoryMasterDataAll(largeId, middleId);
        string detail_category_name = help_information_masterdata[0]["name"].ToString();

        // The support page uses popup 157; the two characters "/n" in its content are turned into
        // line breaks, which the detail page does not do.
        ShowPopup(157, detail_category_name, string.Empty);
        //ポップアップのデータをセット
        (staticObject.popupManager.showingPopup as ScrollViewPopup).SetDataByMessage(help_information_masterdata[0]["content"].ToString().Replace("/n", "\n"));
    }

    private void ButtonSetting()
    {

        // The close group is shown and Btn_Close loses its controller while help is open.
        GameObject close = uiPopupManager.close.gameObject;
        close.SetActive(true);
        GameObject closeButton = close.transform.FindChild("Btn_Close").gameObject;
        ButtonInfomation closeButtonInfomation = closeButton.GetComponent<ButtonInfomation>();
        closeButtonInfomation.controller = null;

        // The close button position is updated after the close group becomes active.
        uiPopupManager.UpdateCloseBtnPosition();

        GameObject topBackButtonObj = uiPopupManager.back.gameObject;
        GameObject backButton = topBackButtonObj.transform.FindChild("Btn_Back").gameObject;
        // The new name is the one ButtonAction's back case matches, and the one PopupClose and
        // CloseSessionDataScene look for.
        backButton.name = "Btn_Back_help";
        ButtonInfomation backButtonInfomation = backButton.GetComponent<ButtonInfomation>();
        backButtonInfomation.controller = null;
    }
    #endregion
}
