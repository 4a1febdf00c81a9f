/*
 * Drives the in-building screen: on Start it gathers the NPCs standing in the building picked on
 * the city block frame and lists them on the right. If one of them has a current command, it also
 * plays a scripted scene between that NPC and its target, one line per click. Each click goes
 * through SpeedUpDialog, which, depending on shared flags, advances the scene, rebuilds the
 * command menu, shows chat answers or reports the chat result. Command and answer rows are
 * instantiated from one prefab, and their numeric IDs reach DoCmd, DoChatAnswer and DoCmdWithData,
 * which run the interaction on the player's character and show a configured reply line. The NPC
 * being talked to is read from DatingAtBuildingFrame's static fields throughout.
 */
using System.Collections.Generic;
using UnityEngine;
using Sandbox;

public class DatingAtBuildingWrapper : MonoBehaviour
{
    public UILabel buildingLabel;
    public UILabel dialogLabel;

    /// <summary>
    /// Portrait widgets: in the scripted scene the left one shows the first speaker and the right
    /// one its target, while player interaction shows the NPC being talked to on the side it is
    /// given.
    /// </summary>
    public roleImageNGUINew roleLeft;
    public roleImageNGUINew roleRight;


    //【左下角聊天区域】
    public GameObject dialogGroup;            //聊天区域 gameobject
    public GameObject nameGroup;
    public UILabel nameLabel;

    //【右侧角色信息框列表区域】
    public GameObject roleListGroup;              //人物列表
    public GameObject commandGroup;               //指令区域
    public GameObject chatAnswerGroup;            //聊天答案区域

    public GameObject roleBasicInfoItem;
    public UIGrid roleListGrid;
    public UILabel emptyRoleListLabel;
    public UIGrid cmdListGrid;
    public GameObject cmdItemPrefab;
    public UIPanel cmdScrollView;
    public UISprite cmdBg;
    public UIGrid chatAnswersGrid;

    public ParticleSystem psHearts;


    /////////////////////////////////////////////////////
    //剧本的左右角色是否显示
    private bool roleLeftVisible;
    private bool roleRightVisible;
    private int scenarioId;
    /// <summary>
    /// Index of the next scenario line to show; GetNPCInteractiveDialog resets it to 1 and
    /// ShowNextNPCDialog advances it by one per click.
    /// </summary>
    private int stepId;
    //读取完Excel配表后，搜集所有角色的相关指令，然后读取剧本，每一步骤可搜相关配置
    bool bNPCDialogAvailable = false;
    ScenarioConfig scCfg;
    bool bCompletedDialog = false;
    /// <summary>
    /// The scene's two speakers: C1 is the randomly picked NPC, C2 the objective of its current
    /// command.
    /// </summary>
    Sandbox.Character dialogRoleC1;
    Sandbox.Character dialogRoleC2;


    /// <summary>
    /// NPCs found in this building by FindNPCAtHere; cleared and refilled on each call.
    /// </summary>
    List<Sandbox.Character> npcList = new List<Sandbox.Character>();
    /// <summary>
    /// Commands offered to the player for the current NPC, filled by ShowCmdList and searched by ID
    /// in DoCmd.
    /// </summary>
    List<Sandbox.World.InteractCmd> cmdList = new List<Sandbox.World.InteractCmd>();

    /// <summary>
    /// Salary quoted in the hire prompt, kept so OnConfirmEmployee passes the same amount to
    /// EmploySomeone.
    /// </summary>
    int wantedSalay;

    /// <summary>
    /// Rows instantiated for the command and answer grids, kept so the next rebuild can destroy
    /// them.
    /// </summary>
    List<Transform> cmdTranstList = new List<Transform>();
    List<Transform> answerTranstList = new List<Transform>();
    /// <summary>
    /// Chat state: bChating is set when a quiz starts and cleared once the result tip is shown; the
    /// waiting flag stays set until DoChatAnswer gets a result, and the sign of chatResultCoef
    /// picks the tip text.
    /// </summary>
    bool bChating = false;
    ChatQuizConfig chatQuizCfg;
    bool bChatWithPlayerWaitingAnswer = false;
    float chatResultCoef = 0f;

    void Awake()
    {
        // A blank placeholder prefab puts every field right under the root; the prefab's groups hold
        // what they show (the dialog its text and name plate, the role list its grid, the command
        // area its clipped list, the answer area its grid), and the answers and hearts start hidden.
        if (roleListGrid.transform.parent == transform)
        {
            dialogLabel.transform.parent = dialogGroup.transform;
            nameGroup.transform.parent = dialogGroup.transform;
            nameLabel.transform.parent = nameGroup.transform;
            roleListGrid.transform.parent = roleListGroup.transform;
            emptyRoleListLabel.transform.parent = roleListGroup.transform;
            cmdScrollView.transform.parent = commandGroup.transform;
            cmdBg.transform.parent = commandGroup.transform;
            cmdListGrid.transform.parent = cmdScrollView.transform;
            chatAnswersGrid.transform.parent = chatAnswerGroup.transform;
            chatAnswerGroup.SetActive(false);
            psHearts.gameObject.SetActive(false);
        }
    }

    // Use this for initialization
    void Start()
    {
        // The left portrait is mirrored; names go on the shared name plate rather than on the
        // portraits.
        roleLeft.FlipHorizental(true);
        roleLeft.ShowName(false);
        roleRight.ShowName(false);
        roleLeft.gameObject.SetActive(roleLeftVisible);
        roleRight.gameObject.SetActive(roleRightVisible);
        commandGroup.SetActive(false);

        dialogLabel.text = "";

        //Init role list at right
        FindNPCAtHere();
        // Must run after FindNPCAtHere, since it picks the scene's speaker from npcList; scCfg is
        // only set when someone here has a current command.
        GetNPCInteractiveDialog();

        // With a scene configured, the role list waits and the first line is shown at once;
        // otherwise the list is shown and the dialog area stays hidden.
        if(scCfg != null)
        {
            roleListGroup.SetActive(false);
            dialogGroup.SetActive(true);
            SpeedUpDialog();
        }
        else
        {
            roleListGroup.SetActive(true);
            dialogGroup.SetActive(false);

        }
    }
   
    private void FindNPCAtHere()
    {
        // Cleared first so a repeated call does not duplicate entries.
        npcList.Clear();

        //map control
        CityBuilding building = CityBlockFrame.blockToShowDetail.GetBuilding(CityBlockFrame.currentBuildingIdToShowDetail);

        buildingLabel.text = building.name + "  "  + CityBlockFrame.blockToShowDetail.blockName;

        // Only the city with ID 0 is scanned; a resident of any of its blocks is kept when both
        // their current block and building match the ones the city block frame is showing, so
        // residents of other blocks visiting here are found too.
        City curCity = App.Game.World.GetCityByID(0); //hard encode
        for (int i = 0; i < curCity.blockList.Count; i++)
        {
            foreach (int npcId in curCity.blockList[i].residentList)
            {
                Sandbox.Character npc = App.Game.World.GetCharacterByID(npcId);
                if (npc.currentLocation.blockID == CityBlockFrame.blockToShowDetail.blockID && npc.currentLocation.buildingID == CityBlockFrame.currentBuildingIdToShowDetail)
                {
                    npcList.Add(npc);
                }
            }
        }
        foreach(Sandbox.Character npc in npcList)
        {
            Logger.Log(npc.GetFullName() + " 正在此处 " + building.x + ", " + building.y);
        }
        // The right-hand list is rebuilt from the fresh npcList.
        InitNPCList();
    }

    private void GetNPCInteractiveDialog()
    {
        List<Sandbox.Character> npcForInteract = new List<Sandbox.Character>();
        // Only NPCs busy with a command can take part in a scene.
        foreach (Sandbox.Character npc in npcList)
        {
            if(npc.currentCmd != null)
            {
                npcForInteract.Add(npc);
            }
        }
        if(npcForInteract.Count > 0)
        {
            // Range with int arguments excludes the upper bound, so with 3 candidates the index is
            // 0, 1 or 2.
            int randomIndex = UnityEngine.Random.Range(0, npcForInteract.Count);
            dialogRoleC1 = npcForInteract[randomIndex];
            dialogRoleC2 = dialogRoleC1.currentCmdObjective;
            roleLeft.SetBodyParts(dialogRoleC1.bodyParam, dialogRoleC1.gender);
            roleRight.SetBodyParts(dialogRoleC2.bodyParam, dialogRoleC2.gender);

            int roleRelationType = 10;
            // The scene is looked up by relation type offset by 3; a relation type of 2 queries
            // scene key 5.
            roleRelationType = 3 + dialogRoleC1.currentRelationType;
            
            scCfg = App.Game.GDHolder.ScenarioConfMgr.QueryDialog(roleRelationType);
            // Resets the scene state so SpeedUpDialog starts playing from the first line.
            bNPCDialogAvailable = true;
            bCompletedDialog = false;
            stepId = 1; //从1开始，0是初始化【不初始化会包越界】
        }
    }

    /// <summary>
    /// Single click handler and state machine. With the command area open it serves the chat
    /// (answers while one is awaited, then a friendliness tip, with hearts if the coefficient is
    /// positive), or, if the command menu is hidden, rebuilds it through ShowCmdList. Without the
    /// command area it advances the scripted scene and, once the scene is finished, hides both
    /// portraits and the dialog and returns to the role list.
    /// </summary>
    private void SpeedUpDialog()
    {
        if (commandGroup.activeSelf)
        {
            if (bChating)
            {
                if (bChatWithPlayerWaitingAnswer)
                {
                    ShowChatAnswers();
                }
                else
                {
                    Logger.Log("TODO:显示聊天的反馈");
                    // Cleared before the tip is shown so the next click falls through to the menu
                    // branch, which reopens the menu DoCmd hid.
                    bChating = false;
                    string tipStr = "";
                    if (chatResultCoef > 0)
                    {
                        tipStr = "友好度增加了";
                        psHearts.gameObject.SetActive(true);
                    }
                    else if (chatResultCoef < 0)
                    {
                        tipStr = "友好度降低了";
                    }
                    else
                    {
                        tipStr = "友好度没有变化";
                    }
                    ShowPlayerInteractiveDialog(tipStr, false, 1);
                }
                
            }
            else
            {
                // DoCmd hides the menu grid after each command, so the click after the reply
                // brings a rebuilt menu back.
                if (!cmdListGrid.gameObject.activeSelf)
                {//【指令菜单】不显示
                    cmdListGrid.gameObject.SetActive(true);

                    ShowCmdList();
                }
            }
        }
        else if(bNPCDialogAvailable)
        {
            //指令区 和 滚动的dialog 互斥
            //Update lable
            if(!bCompletedDialog)
                ShowNextNPCDialog();
            else
            {
                roleLeft.gameObject.SetActive(false);
                roleRight.gameObject.SetActive(false);
                dialogLabel.text = "";
                roleListGroup.SetActive(true);
                dialogGroup.SetActive(false);
                bNPCDialogAvailable = false;
            }
        }

    }

    /// <summary>
    /// An empty string hides the whole name plate instead of showing a blank one.
    /// </summary>
    void SetDialogNPCName(string str)
    {
        if(str.Length == 0)
        {
            nameGroup.SetActive(false);
            return;
        }
        nameGroup.SetActive(true);
        nameLabel.text = str;
    }

    /// <summary>
    /// Shows the line at stepId with both speakers filled in by UIUtil.GetFullDialogText, then
    /// advances. LeftSide 1 shows the first speaker on the left, 2 shows the target on the right,
    /// and any other value hides both portraits and leaves the name plate as it was.
    /// </summary>
    void ShowNextNPCDialog()
    {
        if (scCfg == null)
            return;
        ScenarioLineConfig line = scCfg.ScenarioLines[stepId];
        string sentence = UIUtil.GetFullDialogText(line,
                dialogRoleC1,
                dialogRoleC2);
        // The sentence is wrapped in the shared colour code and NGUI's [-] closing tag.
        dialogLabel.text = GameConfig.commonTextColorCode + sentence + "[-]";

        if(line.LeftSide == 1)//show name
        {
            roleLeft.gameObject.SetActive(true);
            roleRight.gameObject.SetActive(false);
            SetDialogNPCName(dialogRoleC1.GetFullName());
        }
        else if(line.LeftSide == 2)
        {
            roleLeft.gameObject.SetActive(false);
            roleRight.gameObject.SetActive(true);
            SetDialogNPCName(dialogRoleC2.GetFullName());
        }
        else
        {
            roleLeft.gameObject.SetActive(false);
            roleRight.gameObject.SetActive(false);
        }
        stepId++;    //to next sentence
        // Once stepId passes the line count the scene is marked done; the next SpeedUpDialog call
        // closes it rather than showing another line.
        if (stepId > scCfg.ScenarioLines.Count)
        {
            bCompletedDialog = true;
        }
    }

    /// <summary>
    /// Shows one line of the player interaction; unlike the scene, the portrait is always the NPC
    /// being talked to, placed left for 1, right for 2 and hidden otherwise. Passing false for
    /// bShowName clears the name plate, as the friendliness tips do.
    /// </summary>
    void ShowPlayerInteractiveDialog(string str, bool bShowName = true, int leftSide = 1)
    {
        // The role list path hides the dialog group, so it is reopened first.
        if(!dialogGroup.activeSelf)
        {
            dialogGroup.SetActive(true);
        }    

        dialogLabel.text = GameConfig.commonTextColorCode + str + "[-]";
        if(bShowName)
            SetDialogNPCName(DatingAtBuildingFrame.npcToInteractWith.GetFullName());
        else
            SetDialogNPCName("");

        if (leftSide == 1)
        {
            roleLeft.gameObject.SetActive(true);
            roleLeft.SetBodyParts(DatingAtBuildingFrame.npcToInteractWith.bodyParam, DatingAtBuildingFrame.npcToInteractWith.gender);
            roleRight.gameObject.SetActive(false);
        }
        else if (leftSide == 2)
        {
            roleLeft.gameObject.SetActive(false);
            roleRight.gameObject.SetActive(true);
            roleRight.SetBodyParts(DatingAtBuildingFrame.npcToInteractWith.bodyParam, DatingAtBuildingFrame.npcToInteractWith.gender);
        }
        else
        {
            roleLeft.gameObject.SetActive(false);
            roleRight.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Rebuilds the right-hand list from npcList, one row per NPC; with no NPCs the empty-list
    /// label is shown instead.
    /// </summary>
    public void InitNPCList()
    {
        ClearNPCList();
        for (int i = 0; i < npcList.Count; i++)
        {
            Sandbox.Character npc = npcList[i];
            AddNPCBaiscInfoItem(npc);
        }
        if (npcList.Count == 0)
        {
            emptyRoleListLabel.enabled = true;
            emptyRoleListLabel.text = "这里没有人，去其他地方看看吧";
        }
        else
        {
            emptyRoleListLabel.enabled = false;
        }
    }
    private void AddNPCBaiscInfoItem(Sandbox.Character npc)
    {
        GameObject roleInfo = GameObject.Instantiate(roleBasicInfoItem) as GameObject;
        CityBlockNPCBasicInfoItem item = roleInfo.GetComponent<CityBlockNPCBasicInfoItem>();
        item.Init(npc);
        // Setting parent keeps the world scale, so the local scale is reset to 1 to undo the
        // grid's scaling.
        roleInfo.transform.parent = roleListGrid.transform;
        roleInfo.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Refreshes the existing rows in place without rebuilding them; used when returning from the
    /// command menu.
    /// </summary>
    private void RefreshNPCList()
    {
        for (int i = 0; i < roleListGrid.transform.childCount; i++)
        {
            GameObject repeat = roleListGrid.transform.GetChild(i).gameObject;
            repeat.GetComponent<CityBlockNPCBasicInfoItem>().Refresh();
        }
    }
    /// <summary>
    /// Destroy only takes effect at the end of the frame, so the children are also detached at
    /// once; otherwise Reposition and any rows added next would still count the dying ones.
    /// </summary>
    private void ClearNPCList()
    {
        for (int i = 0; i < roleListGrid.transform.childCount; i++)
        {
            Destroy(roleListGrid.transform.GetChild(i).gameObject);
        }
        roleListGrid.transform.DetachChildren();
        roleListGrid.Reposition();

    }

    /// <summary>
    /// Builds the three answer rows of the current quiz, tagged 1 to 3 and marked as chat answers
    /// so a click reports an answer ID rather than a command.
    /// </summary>
    private void ShowChatAnswers()
    {
        chatAnswerGroup.SetActive(true);
        UIUtil.DoTweenScale(chatAnswerGroup, 1.5f, 1f, 0.2f, 0.1f, 1.0f);

        // Detach first, then destroy the tracked rows, for the same deferred-destroy reason as
        // ClearNPCList.
        chatAnswersGrid.transform.DetachChildren();
        foreach (Transform t in answerTranstList)
        {
            Destroy(t.gameObject);
        }
        answerTranstList.Clear();

        AddChatItem(chatQuizCfg.answer1, 1);
        AddChatItem(chatQuizCfg.answer2, 2);
        AddChatItem(chatQuizCfg.answer3, 3);

        Vector2 view = NGUITools.FindInParents<UIPanel>(chatAnswersGrid.gameObject).GetViewSize();
        // For a vertical top-pivoted grid the first cell is centred half a cell below the panel's
        // top edge: a 400-high view with 60-high cells puts the grid at y = 200 - 30 = 170.
        if (chatAnswersGrid.arrangement == UIGrid.Arrangement.Vertical && chatAnswersGrid.pivot == UIWidget.Pivot.Top)
        {
            Vector3 pos = chatAnswersGrid.transform.localPosition;
            float height = view.y * 0.5f - chatAnswersGrid.cellHeight * 0.5f;
            chatAnswersGrid.transform.localPosition = new Vector3(pos.x, height, pos.z);
        }
        chatAnswersGrid.Reposition();
    }
    private void HideChatAnswer()
    {
        chatAnswerGroup.SetActive(false);
    }

    /// <summary>
    /// Answer rows reuse the command prefab; bChatAnswer tells them apart from command rows.
    /// </summary>
    void AddChatItem(string text, int id)
    {
        GameObject cmd = GameObject.Instantiate(cmdItemPrefab) as GameObject;
        InteractCmdItem item = cmd.GetComponent<InteractCmdItem>();
        item.cmdName.text = text;
        item.cmdID = id;
        item.bChatAnswer = true;
        cmd.transform.parent = chatAnswersGrid.transform;
        cmd.transform.localScale = new Vector3(1, 1, 1);
        answerTranstList.Add(cmd.transform);
    }

    /// <summary>
    /// Hands the chosen answer to the NPC, which fills the reply text and chatResultCoef. On
    /// success the reply is shown and waiting is cleared, so the next click in SpeedUpDialog shows
    /// the friendliness tip; on failure only an error is logged and the chat stays in the waiting
    /// state.
    /// </summary>
    private void DoChatAnswer(int answerId)
    {
        Logger.Log("处理答案反馈: " + answerId);
        HideChatAnswer();
        string resultText = "";
        if(DatingAtBuildingFrame.npcToInteractWith.DoResultForChatWithPlayer(chatQuizCfg, answerId, out resultText, out chatResultCoef))
        {
            ShowPlayerInteractiveDialog(resultText, true, 1);
            bChatWithPlayerWaitingAnswer = false;
        }
        else
        {//出错
            Logger.LogError("出错！");
        }
    }

    /// <summary>
    /// Rebuilds the command menu for DatingAtBuildingFrame.npcToInteractWith: hides the role list,
    /// destroys the old rows, makes sure the player has a relation with the NPC, asks the player's
    /// character for the available commands and adds a row for each, then hire (unless already
    /// employed) and goodbye.
    /// </summary>
    private void ShowCmdList()
    {
        roleListGroup.SetActive(false);

        cmdListGrid.transform.DetachChildren();
        foreach (Transform t in cmdTranstList)
        {
            Destroy(t.gameObject);
        }
        cmdTranstList.Clear();

        DataSysUser dsUser = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        // A relation is created on first contact so the later GetRelationOf2Char calls in DoCmd
        // and DoCmdWithData find one.
        if (App.Game.World.GetRelationOf2Char(dsUser.viewUser.myCharacter, DatingAtBuildingFrame.npcToInteractWith) == null)
        {
            dsUser.viewUser.myCharacter.CreateRelationshipWith(DatingAtBuildingFrame.npcToInteractWith); //将Character增加到Relation的list中
        }
        cmdList = dsUser.viewUser.myCharacter.FindAvailableCmd(DatingAtBuildingFrame.npcToInteractWith);
        commandGroup.SetActive(true);
        foreach (Sandbox.World.InteractCmd cmd in cmdList)
        {
            AddCmdItem(cmd);
        }

        AddCmdItemEmploy();
        AddCmdItemBye();

        Vector2 view = NGUITools.FindInParents<UIPanel>(cmdListGrid.gameObject).GetViewSize();
        if (cmdListGrid.arrangement == UIGrid.Arrangement.Vertical && cmdListGrid.pivot == UIWidget.Pivot.Top)
        {
            Vector3 pos = cmdListGrid.transform.localPosition;
            float height = view.y * 0.5f - cmdListGrid.cellHeight * 0.5f;
            cmdListGrid.transform.localPosition = new Vector3(pos.x, height, pos.z);
        }
        cmdListGrid.Reposition();


        // If the player is due to meet this NPC for a date, the date result is handled now, before
        // any command, and the greeting changes accordingly.
        if (dsUser.viewUser.myCharacter.bWaitForDatingCompleted
            && dsUser.viewUser.myCharacter.datingCharacterId == DatingAtBuildingFrame.npcToInteractWith.characterID)
        { //优先处理赴约Cmd
            dsUser.viewUser.myCharacter.HandleDatingResult(true, DatingAtBuildingFrame.npcToInteractWith);
            //显示对话框，等用户点击dialog后显示指令菜单
            ShowPlayerInteractiveDialog("既然约好了，就肯定要来的", true, 1);
        }
        else
        {
            ShowPlayerInteractiveDialog("你好", true, 1);
        }
    }

    /// <summary>
    /// Adds one command row, or none: command 7 is skipped while a date is pending on a different
    /// day, and commands 4 and 5 are skipped once this NPC already got a gift. Chat commands 1 to 3
    /// stay listed but greyed after a chat, and command 7 is relabelled when the pending date is
    /// with this NPC.
    /// </summary>
    void AddCmdItem(Sandbox.World.InteractCmd cmd)
    {
        DataSysUser dsUser = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        if(cmd.cmdID == 7 && dsUser.viewUser.myCharacter.bWaitForDatingCompleted && dsUser.viewUser.myCharacter.datingDay != App.Game.World.Day)
        {
            return;
        }
        


        GameObject cmdGO = GameObject.Instantiate(cmdItemPrefab) as GameObject;
        InteractCmdItem item = cmdGO.GetComponent<InteractCmdItem>();
        item.cmdName.text = cmd.cmdName;
        if(cmd.bNeedData)
            item.cmdName.text += "...";

        //一次性处理
        if (cmd.cmdID == 1 || cmd.cmdID == 2 || cmd.cmdID == 3)//聊天
        {//聊天
            if (DatingAtBuildingFrame.npcToInteractWith.bAlreadyChatWithPlayer)
            {
                item.bAvailable = false;
            }
        }
        if (cmd.cmdID == 4 || cmd.cmdID == 5) //送礼
        {
            if (DatingAtBuildingFrame.npcToInteractWith.bAlreadyGotGiftWithPlayer)
            {
                item.bAvailable = false;
                // Returns before the row is parented or tracked, so no gift row appears in the
                // grid.
                return;
            }
        }
        if(cmd.cmdID == 7)
        {
            if (dsUser.viewUser.myCharacter.bWaitForDatingCompleted 
                && DatingAtBuildingFrame.npcToInteractWith.characterID == dsUser.viewUser.myCharacter.datingCharacterId)
            {
                item.cmdName.text = "赴约";
            }
        }


        item.cmdID = cmd.cmdID;
        // An unavailable row is greyed and its label replaced by the plain command name plus a
        // done-today note, dropping any suffix added above.
        if (item.bAvailable == false)
        {
            item.cmdName.color = Color.gray;
            item.cmdName.text = cmd.cmdName + " （今天已经做过了）";
        }
        cmdGO.transform.parent = cmdListGrid.transform;
        cmdGO.transform.localScale = new Vector3(1, 1, 1);
        cmdTranstList.Add(cmdGO.transform);
    }

    /// <summary>
    /// Goodbye row with ID -1, which DoCmd treats as going back to the role list.
    /// </summary>
    void AddCmdItemBye()
    {
        GameObject cmdGO = GameObject.Instantiate(cmdItemPrefab) as GameObject;
        InteractCmdItem item = cmdGO.GetComponent<InteractCmdItem>();
        item.cmdName.text = "再见";
        item.cmdID = -1;
        cmdGO.transform.parent = cmdListGrid.transform;
        cmdGO.transform.localScale = new Vector3(1, 1, 1);
        cmdTranstList.Add(cmdGO.transform);
    }

    void AddCmdItemEmploy()
    {
        // No hire row for someone the player already employs; ID 20 is routed by DoCmd to the
        // salary prompt.
        if ((App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser).IsPlayerEmployee(DatingAtBuildingFrame.npcToInteractWith.characterID))
        {
            return;
        }

        GameObject cmdGO = GameObject.Instantiate(cmdItemPrefab) as GameObject;
        InteractCmdItem item = cmdGO.GetComponent<InteractCmdItem>();
        item.cmdName.text = "雇佣";
        item.cmdID = 20;
        cmdGO.transform.parent = cmdListGrid.transform;
        cmdGO.transform.localScale = new Vector3(1, 1, 1);
        cmdTranstList.Add(cmdGO.transform);
    }

    void OnConfirmEmployee()
    {
        DataSysUser dsUser = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        dsUser.EmploySomeone(DatingAtBuildingFrame.npcToInteractWith.characterID, wantedSalay);
        DatingAtBuildingFrame.npcToInteractWith.occupation_category = 4;
        DatingAtBuildingFrame.npcToInteractWith.occupation_level = 1;

        CareerConfig conf = App.Game.GDHolder.GetCareerConfig(4, 1);
        DatingAtBuildingFrame.npcToInteractWith.occupation_category_name = conf.c_name;
        DatingAtBuildingFrame.npcToInteractWith.occupation_level_name = conf.l_name;

        ScenarioLineConfig tConfig = App.Game.GDHolder.ScenarioConfMgr.QueryDialogByInteractCmd(120, 1).ScenarioLines[1];
        ShowPlayerInteractiveDialog(tConfig.DialogID, true, 1);
    }

    void OnCancelEmployee()
    {
        ScenarioLineConfig tConfig = App.Game.GDHolder.ScenarioConfMgr.QueryDialogByInteractCmd(120, 0).ScenarioLines[1];
        ShowPlayerInteractiveDialog(tConfig.DialogID, true, 1);
    }

    /// <summary>
    /// Runs the command clicked in the menu. Any parked data command is cleared first so
    /// DoCmdWithData cannot finish a stale one. -1 returns to the role list, 20 opens the hire
    /// prompt, and any other ID is looked up in cmdList; an ID not found there only hides the menu.
    /// </summary>
    void DoCmd(int cmdID)
    {
        DatingAtBuildingFrame.cmdWaitingData = null;
        if (cmdID == -1)
        {//再见，回到人物列表
            roleListGroup.SetActive(true);
            commandGroup.SetActive(false);
            dialogGroup.SetActive(false);
            RefreshNPCList();
        }
        else
        {
            if (cmdID == 1 || cmdID == 2 || cmdID == 3)//聊天
            {//聊天
                if (!DatingAtBuildingFrame.npcToInteractWith.bAlreadyChatWithPlayer)
                {
                    // Marks the chat as done so AddCmdItem greys the chat rows on the next
                    // rebuild.
                    DatingAtBuildingFrame.npcToInteractWith.bAlreadyChatWithPlayer = true;
                }
            }
            if(cmdID == 20)
            {
                // Salary is 1000 per occupation level, so a level 3 NPC asks for 3000.
                wantedSalay = DatingAtBuildingFrame.npcToInteractWith.occupation_level * 1000;
                UIUtil.ShowCommonDialog(DatingAtBuildingFrame.npcToInteractWith.GetFullName() +
                    " 要求的薪水为每月 " + GameConfig.highLightColorCode + wantedSalay + "[-], 确定雇佣么？", OnConfirmEmployee, OnCancelEmployee);
                // The menu is hidden while the prompt is up; its callbacks show a reply and the
                // next click reopens the menu.
                cmdListGrid.gameObject.SetActive(false);
                return;
            }

            {
                Sandbox.World.InteractCmd realCmd = null;

                foreach (Sandbox.World.InteractCmd cmd in cmdList)
                {
                    if (cmd.cmdID == cmdID)
                    {
                        realCmd = cmd;
                        break;
                    }
                }
                if (realCmd != null)
                {

                    DataSysUser dsUser = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
                    Relation rel = App.Game.World.GetRelationOf2Char(dsUser.viewUser.myCharacter, DatingAtBuildingFrame.npcToInteractWith);

                    bool bSpecialCmdForFollowing = false;
                    // A pending date with this NPC runs command 7 directly even when the command
                    // normally needs data.
                    if (realCmd.cmdID == 7 && dsUser.viewUser.myCharacter.bWaitForDatingCompleted &&
                        DatingAtBuildingFrame.npcToInteractWith.characterID == dsUser.viewUser.myCharacter.datingCharacterId)
                    {//特殊约会的情况。。。
                        bSpecialCmdForFollowing = true;
                    }

                    if (realCmd.bNeedData && !bSpecialCmdForFollowing)
                    {
                        // Commands needing data are parked in cmdWaitingData and finished by
                        // DoCmdWithData once the data frame supplies a value.
                        DatingAtBuildingFrame.cmdWaitingData = realCmd;
                        ShowCmdUI(realCmd);
                    }
                    else
                    {
                        if (realCmd.cmdID == 1)
                        {//聊天
                            // Command 1 starts a quiz instead of performing the command; if no
                            // quiz comes back nothing is shown and the menu still hides.
                            chatQuizCfg = App.Game.GDHolder.GetRandomChatQuiz();
                            if (chatQuizCfg != null)
                            {
                                ShowPlayerInteractiveDialog(chatQuizCfg.quizText, true, 1);
                                bChating = true;
                                bChatWithPlayerWaitingAnswer = true;
                            }
                        }
                        else
                        {
                            int result = dsUser.viewUser.myCharacter.PerformInteractCmd(realCmd, DatingAtBuildingFrame.npcToInteractWith, rel,     0);
                            ScenarioLineConfig cfg = App.Game.GDHolder.ScenarioConfMgr.QueryDialogByInteractCmd(100 + cmdID, result).ScenarioLines[1];
                            ShowPlayerInteractiveDialog(cfg.DialogID, true, 1);
                        }
                    }
                }
                cmdListGrid.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The command ID is set on the data frame before it is activated so the frame knows which
    /// command it collects data for.
    /// </summary>
    void ShowCmdUI(Sandbox.World.InteractCmd cmd)
    {//选择记录作为interactCmd的合理数据
        InteractCmdGetDataFrame.instance.cmdId = cmd.cmdID;
        App.Game.GUIFrameMgr.Active(GUIFrameID.InteractCmdGetDataFrame);
    }

    /// <summary>
    /// Completes a parked command with the value picked in the data frame; a missing parked command
    /// or a value of 0 does nothing.
    /// </summary>
    void DoCmdWithData(int data)
    {
        if (DatingAtBuildingFrame.cmdWaitingData == null || data == 0)
            return;
        if (DatingAtBuildingFrame.cmdWaitingData.cmdID == 4 || DatingAtBuildingFrame.cmdWaitingData.cmdID == 5) //送礼
        {
            if (!DatingAtBuildingFrame.npcToInteractWith.bAlreadyGotGiftWithPlayer)
            {
                DatingAtBuildingFrame.npcToInteractWith.bAlreadyGotGiftWithPlayer = true;
            }
        }
        DataSysUser dsUser = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        // The reply scene key is 100 plus the command ID, e.g. 104 for a gift, except 1071 for a
        // pending date with this NPC.
        int dialogIdentify = 100 + DatingAtBuildingFrame.cmdWaitingData.cmdID;
        if (DatingAtBuildingFrame.cmdWaitingData.cmdID == 7 && dsUser.viewUser.myCharacter.bWaitForDatingCompleted &&
                DatingAtBuildingFrame.npcToInteractWith.characterID == dsUser.viewUser.myCharacter.datingCharacterId)
        {
            dialogIdentify = 1071;
        }
        if(DatingAtBuildingFrame.cmdWaitingData.cmdID == 4)
        {//送礼物
            // When RecordGiftFromPlayer refuses the gift, a toast is shown and the command is not
            // performed.
            if(!DatingAtBuildingFrame.npcToInteractWith.RecordGiftFromPlayer(data))
            {
                UIUtil.ShowToast("礼物送的太频繁了，下个月再试试吧");
                return;
            }//Used param 2 for record this gift 
        }

        Relation rel = App.Game.World.GetRelationOf2Char(dsUser.viewUser.myCharacter, DatingAtBuildingFrame.npcToInteractWith);
        // The value picked in the data frame is passed as the command's data argument.
        int result = dsUser.viewUser.myCharacter.PerformInteractCmd(DatingAtBuildingFrame.cmdWaitingData, DatingAtBuildingFrame.npcToInteractWith, rel, data);
        ScenarioLineConfig cfg = App.Game.GDHolder.ScenarioConfMgr.QueryDialogByInteractCmd(dialogIdentify, result).ScenarioLines[1];
        ShowPlayerInteractiveDialog(cfg.DialogID, true, 1);
    }
}
