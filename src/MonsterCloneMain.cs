/*
 * Drives a Unity scene where the player registers their own monsters as clone sources, applies to
 * clone another user's monster, and answers incoming applications. SetSessionDataScene fills the
 * thumbnail grid and then starts GetCloneInfomation, which loads the book and clone-top data from
 * the server and restores the saved state. StateChange switches between three states: slot
 * overview (1), monster picking list (2) and friend or applicant list (3). ButtonAction records
 * which slot button was pressed, and later coroutines use that index to pick the entry they act
 * on. After each successful request, apiResult is patched locally and the status slots are
 * redrawn, with no full reload.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MonsterCloneMain : UIStateScene
{
    /// <summary>
    /// Server state for the clone screen. The coroutines below edit it in place after each
    /// successful request so the UI can be redrawn without another ApiCrohnTop call.
    /// </summary>
    private ApiCrohnTopResult apiResult;
    /// <summary>
    /// Index 0 shows the player's outgoing application (user_crohn_apply). Indices 1 to 3 show up
    /// to three registered clone sets.
    /// </summary>
    public UICloneStatus[] status;
    private ApiGetUserBookResult apiBookResult;
    public BoxCollider[] state1Colliders;
    public UIThumList list;
    public GameObject monsterPrefab;
    public UIMonsterStatus base_information;
    public GameObject friendPrefab;
    public GameObject applyPrefab;
    public Transform friendGrid;
    public GameObject nofriendMessage;
    private UIFriendStatus[] friendstatus;
    /// <summary>
    /// Own monster chosen in SelectMonster. GetApply later sends its id as the applying character.
    /// </summary>
    private UICharacterData applyCharacter;
    /// <summary>
    /// Numeric suffix of the last pressed Btn_Empty. Suffix 1 is the application slot, and any
    /// other value means a clone-set slot. SelectMonster, ConfirmMonster and state 2 all branch on
    /// this.
    /// </summary>
    private int btnEmpty;
    /// <summary>
    /// Numeric suffix of the last pressed Btn_Cancel. Suffix 1 cancels the outgoing application,
    /// and a suffix n of 2 or more targets user_crohn_set[n - 2].
    /// </summary>
    private int btnCancel;
    /// <summary>
    /// Numeric suffix of the last pressed Btn_Apply. Suffix n maps to user_crohn_set[n - 2], so
    /// Btn_Apply3 works on the second registered set.
    /// </summary>
    private int btnApply;

    [HideInInspector]
    public List<UICharacterData> character_datas = new List<UICharacterData>();

    private string selected_name = string.Empty;

    protected override void SetSessionDataScene()
    {
        // Each grid cell gets a copy of a character with listId set to its position in
        // character_datas. Reset rebuilds the grid the same way.
        character_datas = new UICharacterManager().SetCharacterDataAll(2);
        list.SetListNumber(0, character_datas.Count, int.Parse(GameManager.playerStatus.MaxCharacter), string.Empty);
        list.SetArrow(UIAnchor.Side.Left, UIAnchor.Side.Right, new Vector3(50.0f, 30.0f, 0.0f), new Vector3(-50.0f, 30.0f, 0.0f));
        var datas = new UIData[character_datas.Count];
        for (var i = 0; i < datas.Length; i++)
        {
            datas[i] = character_datas[i].CopyThisData();
            datas[i].listId = i;
        }

        // Wider screens get one more grid column. A 1920x1080 screen gives 1.78, which is above
        // 1.51, so it gets 8 columns; a 4:3 screen gives 1.33, so it gets 7.
        var aspect = (float) Screen.width / Screen.height;
        list.SetGridData(monsterPrefab, datas, this.gameObject, (aspect > 1.51 ? 8 : 7), 3, 116, -125);
        StartCoroutine(GetCloneInfomation());
    }

    protected override void SetSessionDataDebugScene()
    {
    }

    /// <summary>
    /// Runs the two server reads in sequence: book data first (used by SelectFriend), then
    /// clone-top data. After both, it restores the saved state and history. If either response
    /// check fails, it stops before Load, so the scene stays in its prior state.
    /// </summary>
    private IEnumerator GetCloneInfomation()
    {
        var _api_user_book = this.gameObject.AddComponent<ApiGetUserBook>();
        _api_user_book.SetPostData(5);
        yield return StartCoroutine(_api_user_book.Request());
        if (!_api_user_book.CheckResponseStatus())
        {
            yield break;
        }

        this.apiBookResult = _api_user_book.apiResult;

        var api_clone = this.gameObject.AddComponent<ApiCrohnTop>();
        yield return StartCoroutine(api_clone.Request());
        if (!api_clone.CheckResponseStatus())
        {
            yield break;
        }

        this.apiResult = api_clone.apiResult;

        // These values are filled by CloseSessionDataScene when the player left for MonsterDetail.
        // Otherwise they are the defaults of a new MonsterCloneSceneParam.
        SessionData.MonsterCloneSceneParam scene_param = SessionManager.GetMonsterCloneSceneParam();
        stateHistory = scene_param.scene_state_history;
        btnEmpty = scene_param.btnEmpty;
        btnCancel = scene_param.btnCancel;

        Load(scene_param.scene_state);

        // In state 1, Reset sorts the grid 0.4 s after the state change. Other states do not run
        // Reset, so the grid is sorted here.
        if (scene_param.scene_state != 1)
        {
            list.thumSort.SortByValue("CharacterAttribute");
        }

        Destroy(_api_user_book);
        Destroy(api_clone);
    }

    protected override void AwakeScene()
    {
    }

    protected override void StartScene()
    {
    }

    protected override void UpdateScene()
    {
    }

    /// <summary>
    /// Case 1 redraws the slots and hides the list. Case 2 marks which monsters may not be picked
    /// and shows the list. Case 3 hides the list for the friend or applicant view. Cases 2 and 3
    /// turn off the slot colliders so the slot buttons cannot be tapped while another view is
    /// shown.
    /// </summary>
    protected override void StateChange(int changedState)
    {
        switch (changedState)
        {
            case 1:
                nofriendMessage.SetActive(false);
                // 데이터 초기화
                foreach (var character_data in character_datas)
                {
                    // Clears the blocking flags that state 2 added, so re-entering state 2 starts
                    // from a clean list.
                    character_data.blockData = new List<int>();
                }


                // 스테이터스 셋
                for (var i = 1; i < 4; i++)
                {
                    // Slot 0 always shows the outgoing application. Slots 1 to 3 take sets in
                    // order, and any slot past the set count is cleared. With two sets, status[1]
                    // and status[2] are filled and status[3] is empty.
                    status[0].SetCloneData(apiResult.user_crohn_apply);
                    if (i <= apiResult.user_crohn_set.Count)
                    {
                        status[i].SetCloneData(apiResult.user_crohn_set[i - 1], this);
                    }
                    else
                    {
                        status[i].SetCloneData();
                    }
                }


                // 데이터 리프레시
                applyCharacter = null;
                // Reset runs after a short delay and rebuilds the grid from character_datas.
                Invoke("Reset", 0.4f);
                // 화면 DOWN
                list.HideList();

                // 버튼 비활성화 해제
                foreach (var bc in state1Colliders)
                {
                    bc.enabled = true;
                }

                break;
            // Both branches block clones and party members, and mark as unpickable any monster
            // that is below max level, a clone, the leader, evolution-locked or in the party. Only
            // a clone-set slot (btnEmpty not 1) also blocks monsters already registered as a clone
            // set.
            case 2:
                nofriendMessage.SetActive(false);
                // 히스토리 기록
                stateHistory = 1;

                // 데이터 리프레시
                if (btnEmpty == 1)
                {
                    foreach (UICharacterData data in list.thumGrid.datas)
                    {
                        if (MonsterUtils.isClone(data))
                        {
                            data.blockData.Add((int)BlockType.Clone);
                        }

                        if (MonsterUtils.isInParty(data))
                        {
                            data.blockData.Add((int)BlockType.Party);
                        }

                        if (!MonsterUtils.isMaxLv(data) ||
                            MonsterUtils.isClone(data) ||
                            MonsterUtils.isLeader(data) ||
                            MonsterUtils.isEvolutionLock(data) ||
                            MonsterUtils.isInParty(data))
                        {
                            data.blockData.Add((int)BlockType.LevelUpLock);
                            data.blockData.Add((int)BlockType.Invalid);
                        }

                    }
                }
                else
                {
                    foreach (UICharacterData data in list.thumGrid.datas)
                    {
                        if (MonsterUtils.isClone(data))
                        {
                            data.blockData.Add((int)BlockType.Clone);
                        }

                        if (MonsterUtils.isInParty(data))
                        {
                            data.blockData.Add((int)BlockType.Party);
                        }

                        if (!MonsterUtils.isMaxLv(data) ||
                            MonsterUtils.isClone(data) ||
                            MonsterUtils.isLeader(data) ||
                            MonsterUtils.isEvolutionLock(data) ||
                            MonsterUtils.isInParty(data))
                        {
                            data.blockData.Add((int)BlockType.LevelUpLock);
                            data.blockData.Add((int)BlockType.Invalid);
                        }

                        foreach (var crohn_set in apiResult.user_crohn_set)
                        {
                            if (data.Character.PlayerCharacterID == crohn_set.user_char_id)
                            {
                                // Checking first stops the LevelUpLock and Invalid pair from being
                                // added twice to a monster that the rules above already blocked.
                                if (!data.blockData.Contains((int)BlockType.LevelUpLock))
                                {
                                    data.blockData.Add((int)BlockType.LevelUpLock);
                                    data.blockData.Add((int)BlockType.Invalid);
                                }
                            }
                        }
                    }
                }

                // 화면 UP
                list.ShowList(1);
                foreach (var bc in state1Colliders)
                {
                    bc.enabled = false;
                }

                break;
            case 3:
                // 화면 DOWN
                list.HideList();
                foreach (var bc in state1Colliders)
                {
                    bc.enabled = false;
                }

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Refreshes the grid from character_datas and re-sorts it by attribute. StateChange case 1
    /// calls it through Invoke.
    /// </summary>
    private void Reset()
    {
        var datas = new UIData[character_datas.Count];
        for (var i = 0; i < datas.Length; i++)
        {
            datas[i] = character_datas[i].CopyThisData();
            datas[i].listId = i;
        }
        list.thumGrid.SetNewData(datas);
        list.thumSort.SortByValue("CharacterAttribute");
    }

    /// <summary>
    /// Opens popup 107 for the application slot and popup 111 for a clone-set slot. Both use the
    /// same confirm button. The chosen monster is kept in applyCharacter for GetApply.
    /// </summary>
    private void SelectMonster(UICharacterData data)
    {
        if (btnEmpty != 1)
        {
            applyCharacter = data;
            this.ShowPopup(111, " ", string.Empty);
            (staticObject.popupManager.showingPopup as DetailBaseSelectPopup).SetBaseData(data);
            (staticObject.popupManager.showingPopup as DetailBaseSelectPopup).SetButton("Btn_Regist_Clone");
        }
        else
        {
            applyCharacter = data;
            this.ShowPopup(107, " ", string.Empty);
            (staticObject.popupManager.showingPopup as DetailBaseSelectPopup).SetBaseData(data);
            (staticObject.popupManager.showingPopup as DetailBaseSelectPopup).SetButton("Btn_Regist_Clone");
        }
    }

    private void SelectMonsterLongPress(UICharacterData data)
    {
    }

    /// <summary>
    /// For a clone-set slot, the confirmed monster is registered at once. For the application slot,
    /// the monster is shown as the base and the coroutine searches for other users who can clone
    /// it.
    /// </summary>
    public void ConfirmMonster(UICharacterData data, bool autoFlag)
    {
        if (btnEmpty != 1)
        {
            StartCoroutine(SetChar(autoFlag, data));
        }
        else
        {
            base_information.SetByCharData(data);
            StartCoroutine(FindFriend(data.Character.PlayerCharacterID));
        }
    }

    /// <summary>
    /// Registers the character as a clone source, with autoFlag sent as "1" or "0". On success it
    /// sets stateHistory to -1 and moves to state 1. The new set is appended after that move, so
    /// the slot loop below draws it.
    /// </summary>
    private IEnumerator SetChar(bool autoFlag, UICharacterData data)
    {
        onClicked = true;
        var api_set_char = this.gameObject.AddComponent<ApiSetChar>();
        api_set_char.SetPostData(data.Character.PlayerCharacterID, autoFlag ? "1" : "0");
        yield return StartCoroutine(api_set_char.Request());
        if (!api_set_char.CheckResponseStatus())
        {
            yield break;
        }

        ClosePopup();
        // 히스토리 기록
        stateHistory = -1;

        MoveToState(1);

        // Builds the set locally with zero applications, so it matches what the server would
        // return for a fresh registration.
        var crohn_set = new ApiCrohnTopResult.CrohnSet();
        crohn_set.apply_count = "0";
        crohn_set.apply_list = new List<ApiCrohnTopResult.ApplyData>();
        crohn_set.auto_flg = autoFlag ? "1" : "0";
        crohn_set.user_char_id = data.Character.PlayerCharacterID;
        apiResult.user_crohn_set.Add(crohn_set);

        for (var i = 1; i < 4; i++)
        {
            if (i <= apiResult.user_crohn_set.Count)
            {
                status[i].SetCloneData(apiResult.user_crohn_set[i - 1], this);
            }
            else
            {
                status[i].SetCloneData();
            }
        }

        Destroy(api_set_char);
        onClicked = false;
    }

    /// <summary>
    /// Asks the server for users matching the chosen monster and shows at most 8 of them. It then
    /// sets stateHistory to 2, so going back returns to the picking list, and moves to state 3.
    /// </summary>
    private IEnumerator FindFriend(string char_id)
    {
        onClicked = true;
        ApiGetTargetUserList api_target = gameObject.AddComponent<ApiGetTargetUserList>();
        api_target.SetPostData(char_id);
        yield return StartCoroutine(api_target.Request());
        if (!api_target.CheckResponseStatus())
        {
            yield break;
        }

        // Cells from an earlier search or applicant list are destroyed first so they do not stack
        // in friendGrid.
        if (friendstatus != null)
        {
            foreach (var item in friendstatus)
            {
                Destroy(item.gameObject);
            }
        }
        if (api_target.apiResult.characters.Count != 0)
        {
            friendstatus = new UIFriendStatus[Mathf.Min(8, api_target.apiResult.characters.Count)];
            for (var i = 0; i < friendstatus.Length; i++)
            {
                friendstatus[i] = UIUtils.MakeChildCell(friendPrefab, friendGrid).GetComponent<UIFriendStatus>();
                friendstatus[i].SetFriendData(api_target.apiResult.characters[i]);

                // Lays cells out in columns of four, 324 wide and 108 tall. For i = 5, i / 4 = 1
                // and i % 4 = 1, so the cell goes to (324, -108).
                friendstatus[i].transform.localPosition = new Vector3(i / 4 * 324, i % 4 * -108, 0);
            }
        }
        else
        {
            nofriendMessage.SetActive(true);
        }

        ClosePopup();
        // 히스토리 기록
        stateHistory = 2;
        onClicked = false;
        MoveToState(3);
    }

    /// <summary>
    /// Shows the evolution result popup for the chosen user. resultId is the get_flg of the book
    /// entry whose object_id matches the result character. If several entries match, the last one
    /// wins, and -1 means no entry matched. The user name is kept so GetApply can store it on the
    /// new application.
    /// </summary>
    public void SelectFriend(ApiGetTargetUserListResult.ApiGetTargetUserListResultItem friend)
    {
        this.ShowPopup(116, " ", string.Empty);

        var friendPopup = staticObject.popupManager.showingPopup as EvolutionResultPopup;
        var resultId = -1;
        foreach (var book in apiBookResult.book)
        {
            if (book.object_id == friend.result_info.Character.CharacterID)
            {
                resultId = int.Parse(book.get_flg);
            }
        }
        friendPopup.SetData(friend.material_info, friend.result_info, resultId, EvolutionTip.GetEvolutionGold(friend.result_info.Character.CharacterRarity));
        friendPopup.userName.text = friend.user_name;
        selected_name = friend.user_name;
    }

    public void ClickApply(UICharacterData material, UICharacterData result)
    {
        StartCoroutine(GetApply(material, result));
    }

    /// <summary>
    /// Sends the application from applyCharacter to the target. On success it rebuilds
    /// user_crohn_apply locally from the returned crohn id and the three characters, and the
    /// state-1 redraw then shows it in status[0]. comment is always empty here because ClickApply
    /// does not pass it.
    /// </summary>
    private IEnumerator GetApply(UICharacterData target, UICharacterData result, string comment = "")
    {
        onClicked = true;
        var api_apply = this.gameObject.AddComponent<ApiApply>();
        api_apply.SetPostData(applyCharacter.Character.PlayerCharacterID, target.Character.PlayerCharacterID, comment);
        yield return StartCoroutine(api_apply.Request());
        if (!api_apply.CheckResponseStatus())
        {
            yield break;
        }

        ClosePopup();

        apiResult.user_crohn_apply = new ApiCrohnTopResult.CrohnApply();
        apiResult.user_crohn_apply.crohn_id = api_apply.resultCrohnId;
        apiResult.user_crohn_apply.crohn_end_time = string.Empty;
        apiResult.user_crohn_apply.from.character_infomation = applyCharacter;
        apiResult.user_crohn_apply.to.character_infomation = target;
        apiResult.user_crohn_apply.to.user_name = selected_name;
        apiResult.user_crohn_apply.result.character_infomation = result;

        MoveToState(1);

        Destroy(api_apply);
        onClicked = false;
    }

    private void GoToMyPage()
    {
        GotoScene("MyPage", true);
    }

    /// <summary>
    /// Has three cases. With an empty id and btnCancel 1, it cancels the player's own application.
    /// With a non-empty id (from ClickRefuse), it refuses one incoming application on set btnApply
    /// - 2. With an empty id and btnCancel of 2 or more, it unregisters set btnCancel - 2.
    /// </summary>
    private IEnumerator CancleClone(string id)
    {
        onClicked = true;

        if (id != string.Empty || btnCancel == 1)
        {
            var api_cancel = this.gameObject.AddComponent<ApiCancelCrohn>();
            // An empty id can only reach this line when btnCancel is 1, so the id of the outgoing
            // application is used.
            api_cancel.SetPostData(id == string.Empty ? apiResult.user_crohn_apply.crohn_id : id);
            yield return StartCoroutine(api_cancel.Request());
            if (!api_cancel.CheckResponseStatus())
            {
                yield break;
            }
            if (id == string.Empty)
            {
                apiResult.user_crohn_apply = new ApiCrohnTopResult.CrohnApply();
                status[0].SetCloneData(apiResult.user_crohn_apply);
            }
            else
            {
                var refused_set = apiResult.user_crohn_set[btnApply - 2];
                var removed = refused_set.apply_list.RemoveAll(a => a.crohn_id == id);
                // apply_count is kept as a string. If it is "3" and one matching entry is removed,
                // it becomes "2".
                refused_set.apply_count = (int.Parse(refused_set.apply_count) - removed).ToString();
                MoveToState(1);
            }

            ClosePopup();

            Destroy(api_cancel);
        }
        else
        {
            var api_cancel_char = this.gameObject.AddComponent<ApiCancelChar>();
            api_cancel_char.SetPostData(apiResult.user_crohn_set[btnCancel - 2].user_char_id);
            yield return StartCoroutine(api_cancel_char.Request());
            if (!api_cancel_char.CheckResponseStatus())
            {
                yield break;
            }

            Destroy(api_cancel_char);
            ClosePopup();

            // Removing the set shifts later sets down. With three sets, Btn_Cancel3 removes
            // set[1], set[2] moves into status[2], and status[3] is cleared.
            apiResult.user_crohn_set.Remove(apiResult.user_crohn_set[btnCancel - 2]);
            // 스테이터스 셋
            for (var i = 1; i < 4; i++)
            {
                if (i <= apiResult.user_crohn_set.Count)
                {
                    status[i].SetCloneData(apiResult.user_crohn_set[i - 1], this);
                }
                else
                {
                    status[i].SetCloneData();
                }
            }
        }

        onClicked = false;
    }

    /// <summary>
    /// Collects the finished clone for the outgoing application. It then clears user_crohn_apply so
    /// slot 0 shows as empty.
    /// </summary>
    private IEnumerator GetClone()
    {
        onClicked = true;
        var api_get_clone = this.gameObject.AddComponent<ApiGetCrohn>();
        api_get_clone.SetPostData(apiResult.user_crohn_apply.crohn_id);
        yield return StartCoroutine(api_get_clone.Request());
        if (!api_get_clone.CheckResponseStatus())
        {
            yield break;
        }

        apiResult.user_crohn_apply = new ApiCrohnTopResult.CrohnApply();
        status[0].SetCloneData(apiResult.user_crohn_apply);

        Destroy(api_get_clone);
        onClicked = false;
    }

    public void ClickSubmit(ApiCrohnTopResult.ApplyData applyData)
    {
        StartCoroutine(Submit(applyData));
    }

    /// <summary>
    /// Accepts one incoming application on set btnApply - 2. It removes that entry locally, lowers
    /// apply_count by one and redraws through state 1.
    /// </summary>
    private IEnumerator Submit(ApiCrohnTopResult.ApplyData applyData)
    {
        onClicked = true;
        var api_submit = this.gameObject.AddComponent<ApiSubmit>();
        api_submit.SetPostData(applyData.crohn_id);
        yield return StartCoroutine(api_submit.Request());
        if (!api_submit.CheckResponseStatus())
        {
            yield break;
        }

        apiResult.user_crohn_set[btnApply - 2].apply_list.Remove(applyData);
        apiResult.user_crohn_set[btnApply - 2].apply_count = (int.Parse(apiResult.user_crohn_set[btnApply - 2].apply_count) - 1).ToString();
        MoveToState(1);

        Destroy(api_submit);
        onClicked = false;
    }

    public void ClickRefuse(ApiCrohnTopResult.ApplyData applyData)
    {
        StartCoroutine(CancleClone(applyData.crohn_id));
    }

    /// <summary>
    /// Buttons are told apart by name. For the Empty, Cancel and Apply buttons, the text after the
    /// prefix must parse as an int, and that int is the slot index used by later steps. Each branch
    /// resets the other indices, so only the last pressed slot type stays set.
    /// </summary>
    protected override void ButtonAction(GameObject btn)
    {
        var buttonName = btn.name;

        if (buttonName.Contains("Btn_Empty"))
        {
            btnEmpty = int.Parse(btn.name.Replace("Btn_Empty", string.Empty));
            btnCancel = 0;
            // 히스토리 기록
            stateHistory = 1;
            MoveToState(2);
        }
        else if (buttonName.Contains("Btn_Cancel"))
        {
            btnEmpty = 0;
            btnCancel = int.Parse(btn.name.Replace("Btn_Cancel", string.Empty));
            // Both messages open the same dialog flag. PopupAction's "yes" then calls CancleClone
            // with an empty id, and btnCancel decides what gets cancelled.
            if (btnCancel == 1)
            {
                YesNoDialog("CancleCharacter", Localize.Get("Warning"), Localize.Get("CancleCloneApplyChar"));
            }
            else
            {
                YesNoDialog("CancleCharacter", Localize.Get("Warning"), Localize.Get("CancleCloneChar"));
            }
        }
        else if (buttonName.Contains("Btn_Apply"))
        {
            btnEmpty = 0;
            btnCancel = 0;
            btnApply = int.Parse(btn.name.Replace("Btn_Apply", string.Empty));

            if (friendstatus != null)
            {
                foreach (var item in friendstatus)
                {
                    Destroy(item.gameObject);
                }
            }
            // Unlike FindFriend, this list is not capped at 8. It uses applyPrefab and a 648-wide
            // column step, so the fifth applicant (i = 4) goes to (648, 0).
            friendstatus = new UIFriendStatus[apiResult.user_crohn_set[btnApply - 2].apply_list.Count];
            for (var i = 0; i < friendstatus.Length; i++)
            {
                friendstatus[i] = UIUtils.MakeChildCell(applyPrefab, friendGrid).GetComponent<UIFriendStatus>();
                friendstatus[i].SetFriendData(apiResult.user_crohn_set[btnApply - 2].apply_list[i]);
                friendstatus[i].transform.localPosition = new Vector3(i / 4*648, i%4* -108, 0);
            }
            // 히스토리 기록
            stateHistory = 1;
            // Shows the set's registered character as the base, found by matching
            // PlayerCharacterID in character_datas.
            foreach (var character_data in character_datas)
            {
                if (apiResult.user_crohn_set[btnApply - 2].user_char_id == character_data.Character.PlayerCharacterID)
                {
                    base_information.SetByCharData(character_data);
                }
            }
            MoveToState(3);
        }
        else if (buttonName == "Btn_ShowFriend")
        {
            this.ShowPopup(112, " ", string.Empty);
            (staticObject.popupManager.showingPopup as CloneProgressPopup).SetData(apiResult.user_crohn_apply);
        }
        else if (buttonName == "Btn_Receive")
        {
            StartCoroutine(GetClone());
        }
        else if (buttonName == "Btn_Ok")
        {
            ClosePopup();
        }
    }

    /// <summary>
    /// "Retry" reloads the whole screen from the server. A "yes" on the cancel dialog leaves the
    /// popup open, because CancleClone closes it after a successful request. Every other flag or
    /// answer, including "no", just closes the popup.
    /// </summary>
    protected override void PopupAction(string flag, string action)
    {
        if (flag == "Retry")
        {
            StartCoroutine(GetCloneInfomation());
        }
        else if (flag == "CancleCharacter" && action == "yes")
        {
            StartCoroutine(CancleClone(string.Empty));
            return;
        }
        else
        {
            ClosePopup();
        }
    }

    /// <summary>
    /// The current state, history and slot indices are saved only when going to MonsterDetail, so
    /// GetCloneInfomation can restore them on return. Going to any other scene stores a fresh
    /// default parameter.
    /// </summary>
    protected override void CloseSessionDataScene(string nextSceneName)
    {
        if (nextSceneName == "MonsterDetail")
        {
            var cloneParam = SessionManager.GetMonsterCloneSceneParam();
            cloneParam.scene_state = state;
            cloneParam.scene_state_history = stateHistory;
            cloneParam.btnEmpty = btnEmpty;
            cloneParam.btnCancel = btnCancel;
            SessionManager.SetMonsterCloneSceneParam(cloneParam);
        }
        else
        {
            SessionManager.SetMonsterCloneSceneParam(new SessionData.MonsterCloneSceneParam());
        }

    }

    /// <summary>
    /// Closes the showing popup whatever popupNum is.
    /// </summary>
    private void PopupBack(int popupNum)
    {
        ClosePopup();
    }
}
