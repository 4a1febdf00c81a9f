/*
 * Runs a three-step role creation screen: appearance, point allocation, then a scripted life-goal
 * dialogue. Every value it shows is read from the shared CreatePlayerRoleFrame.instance. The
 * wrapper only renders that data and switches which of three groups is active. Step three plays
 * scenario configs one line per StartShowNext call. When scenario 4028 or 4031 runs out of lines,
 * a list of choices is built. When any other scenario runs out, relations are set up, the world
 * and user data are saved, and control passes to the main frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 角色创建界面Wrapper
/// </summary>
public class CreatePlayerRoleWrapper : MonoBehaviour
{
    /// <summary>
    /// Title for the current step, set by ShowStep1, ShowStep2 and ShowStep3 with NGUI markup
    /// around the text.
    /// </summary>
    public UILabel stepLabel;
    /// <summary>
    /// RefreshRole gives this and roleInStep2 the same body parameters and gender, so both views
    /// show the same avatar.
    /// </summary>
    public roleImageNGUINew role;
    public roleImageNGUINew roleInStep2;
    public UILabel surNameLabelInStep2;
    public UILabel givenNameLabelInStep2;
    /// <summary>
    /// Summary of the chosen extras, built by appending in RefreshRole.
    /// </summary>
    public UILabel pointEffectLabel;

    public UILabel pointLabel;
    public UILabel bodyPartBodyLabel;
    public UILabel bodyPartFaceLabel;
    public UILabel bodyPartHairLabel;
    public UILabel bodyPartEyeLabel;
    public UILabel bodyPartEyebowLabel;
    public UILabel bodyPartMouthLabel;
    public UILabel bodyPartNoseLabel;
    public UILabel bodyPartGlassLabel;
    public UILabel bodyPartHatLabel;
    public UILabel bodyPartEaringLabel;

    public UILabel genderLabel;
    public UILabel surNameLabel;
    public UILabel givenNameLabel;
    public UILabel lookingLabel;
    public UILabel charmLabel;
    public UILabel goodnessLabel;

    public UILabel skillLabel;
    public UILabel extraSkillLabel;
    /// <summary>
    /// These labels gain a check mark when their extra is selected in
    /// CreatePlayerRoleFrame.instance.
    /// </summary>
    public UILabel extraMoneyLabe;
    public UILabel extraCharmLabe;

    /// <summary>
    /// ShowStep1, ShowStep2 and ShowStep3 each make exactly one of these three groups active and
    /// hide the other two.
    /// </summary>
    public GameObject playerRoleGroup;
    public GameObject dialogueGroup;
    public GameObject virtueGroup;
    public GameObject decideBtn;

    public UILabel emptyRoleListLabel;

    public UIGrid cmdListGrid;
    public GameObject cmdItemPrefab;
    /// <summary>
    /// Shows the current scenario line's DialogID as its text.
    /// </summary>
    public UILabel dialogLabelOfRoleForPlayer2InteractWith;
    public UIPanel cmdScrollView;
    public UISprite cmdBg;
    public UILabel goalDetailLabel;
    public UILabel guideOptionLabel;
    public UILabel chooseLookingLabel;

    /// <summary>
    /// Scenario now playing; while it is null, StartShowNext does nothing.
    /// </summary>
    private ScenarioConfig scCfg;
    private int scenarioId;
    /// <summary>
    /// Starts at 1 and grows by one per shown line; with three ScenarioLines, calls at 1, 2 and 3
    /// show lines, and the call at 4 takes the finishing branch.
    /// </summary>
    private int stepId;
    /// <summary>
    /// Set to true once the current scenario has run past its last line.
    /// </summary>
    private bool bCompletedDialog = false;

    /// <summary>
    /// Tracks the instantiated choice items so they can be destroyed; detaching them from the grid
    /// alone would leave the objects alive.
    /// </summary>
    private List<Transform> cmdTranstList = new List<Transform>();

    /// <summary>
    /// Resets the screen to the appearance step and fills every label from the shared role data.
    /// </summary>
    void StartShow()
    {   
        ShowStep1();
        RefreshRole();
    }

    /// <summary>
    /// Shows "X" on the guide option while the newbie guide is enabled, and leaves it blank
    /// otherwise.
    /// </summary>
    void RefreshGuideOption()
    {
        if (App.Game.NewbieGuideMgr.bEnable)
        {
            guideOptionLabel.text = "X";
        }
        else
        {
            guideOptionLabel.text = "";
        }
    }

    /// <summary>
    /// 刷新角色数据
    /// </summary>
    void RefreshRole()
    {
        role.SetBodyParts(CreatePlayerRoleFrame.instance.roleParam.bodyParam,
            CreatePlayerRoleFrame.instance.roleParam.gender,"");
        roleInStep2.SetBodyParts(CreatePlayerRoleFrame.instance.roleParam.bodyParam,
            CreatePlayerRoleFrame.instance.roleParam.gender, "");

        // Each label is a fixed caption joined to the part's value, so a hair value of 3 shows as
        // 头发3.
        bodyPartBodyLabel.text = "衣服"+CreatePlayerRoleFrame.instance.roleParam.bodyParam.body;
        bodyPartFaceLabel.text = "脸型"+CreatePlayerRoleFrame.instance.roleParam.bodyParam.face;
        bodyPartHairLabel.text = "头发"+CreatePlayerRoleFrame.instance.roleParam.bodyParam.hair;
        bodyPartEyeLabel.text = "眼睛"+CreatePlayerRoleFrame.instance.roleParam.bodyParam.eye;
        bodyPartEyebowLabel.text = "眉毛"+CreatePlayerRoleFrame.instance.roleParam.bodyParam.eyeBow;

        bodyPartMouthLabel.text =  "嘴" + CreatePlayerRoleFrame.instance.roleParam.bodyParam.mouth;
        bodyPartNoseLabel.text =  "鼻子" + CreatePlayerRoleFrame.instance.roleParam.bodyParam.nose;
        bodyPartGlassLabel.text = "配饰"+CreatePlayerRoleFrame.instance.roleParam.bodyParam.glass;
        bodyPartHatLabel.text =  "帽子" + CreatePlayerRoleFrame.instance.roleParam.bodyParam.hat;
        bodyPartEaringLabel.text =  "耳环" + CreatePlayerRoleFrame.instance.roleParam.bodyParam.earing;

        genderLabel.text = "性别：" + CreatePlayerRoleFrame.instance.roleParam.GetGenderString();
        // Null names fall back to an empty label.
        surNameLabel.text = CreatePlayerRoleFrame.instance.roleParam.surName ?? "";
        givenNameLabel.text = CreatePlayerRoleFrame.instance.roleParam.name ?? "";
        lookingLabel.text = "性格：" + CreatePlayerRoleFrame.instance.roleParam.GetDispositionString();
        charmLabel.text = "魅力：" + CreatePlayerRoleFrame.instance.roleParam.GetCharmString();
        goodnessLabel.text = "立场：" + CreatePlayerRoleFrame.instance.roleParam.GetGoodnessString();

        pointLabel.text = "可用点数:" + CreatePlayerRoleFrame.instance.virtuePoints;
        surNameLabelInStep2.text = CreatePlayerRoleFrame.instance.roleParam.surName ?? "";
        givenNameLabelInStep2.text = CreatePlayerRoleFrame.instance.roleParam.name ?? "";

        // Starts from the caption and appends one phrase per selected extra. With money and charm
        // selected the text is "额外获得 资金：1000  魅力：10 ", and with nothing selected it is "额外获得 无 ".
        pointEffectLabel.text = "额外获得";
        if (CreatePlayerRoleFrame.instance.bExtraSkillSelected)
        {
            pointEffectLabel.text += " 一个烹饪技能 ";
        }
        if (CreatePlayerRoleFrame.instance.bExtraMoneySelected)
        {
            pointEffectLabel.text += " 资金：1000 ";
        }
        if (CreatePlayerRoleFrame.instance.bExtraCharmSelected)
        {
            pointEffectLabel.text += " 魅力：10 ";
        }
        if (!CreatePlayerRoleFrame.instance.bExtraSkillSelected
            && !CreatePlayerRoleFrame.instance.bExtraMoneySelected
            && !CreatePlayerRoleFrame.instance.bExtraCharmSelected)
        {
            pointEffectLabel.text += " 无 ";
        }
        extraCharmLabe.text = CreatePlayerRoleFrame.instance.bExtraCharmSelected ? "额外魅力√" : "额外魅力";
        extraMoneyLabe.text = CreatePlayerRoleFrame.instance.bExtraMoneySelected ? "额外资金√" : "额外资金";
        extraSkillLabel.text = CreatePlayerRoleFrame.instance.bExtraSkillSelected ? "额外技能√" : "额外技能";

        // Sandbox.World.Dice(50) chooses between two captions, so this line may change from one
        // refresh to the next.
        if (Sandbox.World.Dice(50))
        {
            chooseLookingLabel.text = "我看起来还不错？";
        }
        else
        {
            chooseLookingLabel.text = "这个造型我喜欢";
        }
    }

    /// <summary>
    /// 显示第一步（选择外观）
    /// </summary>
    void ShowStep1()
    {
        stepLabel.text = "[i]选择形象[-]";

        virtueGroup.SetActive(false);
        playerRoleGroup.SetActive(true);
        dialogueGroup.SetActive(false);
    }

    /// <summary>
    /// 显示第二步（点数分配）
    /// </summary>
    void ShowStep2()
    {
        stepLabel.text = "[i]性格和能力[-]";

        virtueGroup.SetActive(true);
        playerRoleGroup.SetActive(false);
        dialogueGroup.SetActive(false);
    }

    /// <summary>
    /// 显示第三步（人生目标）
    /// </summary>
    void ShowStep3()
    {
        // The decide button stays hidden until ShowDecideBtn(true) shows it for a chosen goal.
        decideBtn.SetActive(false);
        stepLabel.text = "[i]人生目标[-]";

        virtueGroup.SetActive(false);
        playerRoleGroup.SetActive(false);
        dialogueGroup.SetActive(true);
        goalDetailLabel.text = "";

        // Unity's Destroy takes effect later, so the children are detached first; otherwise the
        // grid would still count them when it repositions the new items.
        cmdListGrid.transform.DetachChildren();

        foreach (Transform trans in cmdTranstList)
        {
            Destroy(trans.gameObject);
        }
        cmdTranstList.Clear();

        // Scenario 4028 opens the chain; its end shows the first choice list.
        StartDialogue(4028);
    }

    #region 第三步（人生目标）

    /// <summary>
    /// Advances the dialogue by one line, or finishes the scenario once stepId has passed
    /// ScenarioLines.Count.
    /// </summary>
    void StartShowNext()
    {
        if (scCfg == null)
        {
            return;
        }
        if (this.stepId > scCfg.ScenarioLines.Count)
        {
            bCompletedDialog = true;

            // Scenarios 4028 and 4031 return here and only show a choice list. 4042 logs and then
            // falls through, like any other id, to finish creating the character.
            if (scCfg.ScenarioID == 4028)
            {
                ShowFirstChoice();
                return;
            }
            else if (scCfg.ScenarioID == 4031)
            {
                ShowSecondChoice();
                return;
            }
            else if (scCfg.ScenarioID == 4042)
            {
                Logger.Log("start game");
            }

            // The childhood-friend character becomes a friend at valueForFriend + 10 and is added
            // to the player's friend list. The food-association character only becomes an
            // acquaintance at valueForAcquaintance + 5.
            var sysUser = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
            var char4SpecialRelation = App.Game.World.GetCharacterBySpecialRelation(GameConfig.childhoodFriendPeopleType);
            if (char4SpecialRelation != null)
            {
                char4SpecialRelation.CreateRelationshipWith(sysUser.viewUser.myCharacter);
                var relationPlayer2ThatCharacter = App.Game.World.GetRelationOf2Char(char4SpecialRelation, sysUser.viewUser.myCharacter);
                if (relationPlayer2ThatCharacter != null)
                {
                    relationPlayer2ThatCharacter.relationType = Sandbox.RelationType.friend;
                    relationPlayer2ThatCharacter.relationship = Sandbox.RelationValueForType.valueForFriend + 10;
                    sysUser.viewUser.myCharacter.AddFriend(char4SpecialRelation, relationPlayer2ThatCharacter);
                }
            }
            char4SpecialRelation = App.Game.World.GetCharacterBySpecialRelation(GameConfig.foodAssoPeopleType);
            if (char4SpecialRelation != null)
            {
                char4SpecialRelation.CreateRelationshipWith(sysUser.viewUser.myCharacter);
                var relationPlayer2ThatCharacter = App.Game.World.GetRelationOf2Char(char4SpecialRelation, sysUser.viewUser.myCharacter);
                if (relationPlayer2ThatCharacter != null)
                {
                    relationPlayer2ThatCharacter.relationType = Sandbox.RelationType.acquaintance;
                    relationPlayer2ThatCharacter.relationship = Sandbox.RelationValueForType.valueForAcquaintance + 5;
                }
            }

            // The world is saved first, then the slot is recorded in PlayerPrefs under
            // "latestSaveSlot", then the user data is saved, all to the same slot id.
            SaveLoadMgr.SaveWorld(App.Game.currentSaveSlotId);

            PlayerPrefs.SetInt("latestSaveSlot", App.Game.currentSaveSlotId);
            SaveLoadMgr.SaveUserData(App.Game.currentSaveSlotId);

            // Uses the first shop of the player's company, so the company must already own at
            // least one shop here.
            InstanceConfig.CreateDailyInstance(sysUser.viewUser.myCompany.allShops[0], false);

            // Closes this creation frame, then asks the active state, expected to be a LoginState,
            // to switch to the main frame.
            App.Game.GUIFrameMgr.DeActive(GUIFrameID.CreatePlayerAvatarFrame,false);

            (App.Game.GameStateMgr.ActiveState as LoginState).SwitchToMainFrame();

            return;
        }
        // Not finished yet: show the line at stepId, then move to the next one.
        var sl = scCfg.ScenarioLines[stepId];
        dialogLabelOfRoleForPlayer2InteractWith.text = sl.DialogID;
        stepId = stepId + 1;
    }

    void StartDialogue(int id)
    {
        scCfg = App.Game.GDHolder.ScenarioConfMgr.QueryConfig(id);
        stepId = 1;
        StartShowNext();
    }

    /// <summary>
    /// Shows or hides the decide button and goal text together. When showing, the text follows
    /// selectedGoalId, and an unmatched id keeps whatever text was there before.
    /// </summary>
    void ShowDecideBtn(bool bShow)
    {
        decideBtn.SetActive(bShow);
        goalDetailLabel.enabled = bShow;
        if (bShow)
        {
            if (CreatePlayerRoleFrame.instance.selectedGoalId == (int)CreatePlayerRoleFrame.LifeGoal.GoalRich)
            {
                goalDetailLabel.text = "人生目标: 赚取[ff0000]1千万[-]资金";
            }
            else if (CreatePlayerRoleFrame.instance.selectedGoalId == (int)CreatePlayerRoleFrame.LifeGoal.GoalFood)
            {
                goalDetailLabel.text = "人生目标: 习得[ff0000]200种[-]菜品";
            }
            else if (CreatePlayerRoleFrame.instance.selectedGoalId == (int)CreatePlayerRoleFrame.LifeGoal.GoalLoveOne)
            {
                goalDetailLabel.text = "人生目标: [ff0000]求婚成功[-]";
            }
            else if (CreatePlayerRoleFrame.instance.selectedGoalId == (int)CreatePlayerRoleFrame.LifeGoal.GoalCircleOfFriend)
            {
                goalDetailLabel.text = "人生目标: 获得[ff0000]20位[-]好友";
            }
            else if (CreatePlayerRoleFrame.instance.selectedGoalId == (int)CreatePlayerRoleFrame.LifeGoal.GoalLoveMulti)
            {
                goalDetailLabel.text = "人生目标: 获得[ff0000]10位[-]红颜知己";
            }
        }
    }

    /// <summary>
    /// Does the same teardown as ShowStep3: detach, destroy, then forget the tracked items.
    /// </summary>
    void ClearChoice()
    {
        cmdListGrid.transform.DetachChildren();

        foreach (var trans in cmdTranstList)
        {
            GameObject.Destroy(trans.gameObject);
        }
        cmdTranstList.Clear();
    }

    /// <summary>
    /// Builds choices with ids 1 to 3; each id is stored on its InteractCmdItem as cmdID.
    /// </summary>
    void ShowFirstChoice()
    {
        ClearChoice();

        AddCmdItem("事业", 1);
        AddCmdItem("美食", 2);
        AddCmdItem("都不感兴趣...", 3);

        // Moves the scroll view to cmdBg's y plus three cell heights. For example, a background at
        // -200 with cellHeight 60 gives -20.
        var newPosY = cmdBg.gameObject.transform.localPosition.y + 3 * cmdListGrid.cellHeight;
        var curPos = cmdScrollView.transform.localPosition;
        cmdScrollView.transform.localPosition = new Vector3(curPos.x, newPosY,curPos.z);

        Vector2 viewSize = NGUITools.FindInParents<UIPanel>(cmdListGrid.gameObject).GetViewSize();
        // Only for a vertical grid pivoted at the top: the grid is placed half a cell below the
        // view's top edge. A view 400 high with cellHeight 60 gives y = 200 - 30 = 170.
        if (cmdListGrid.arrangement == UIGrid.Arrangement.Vertical && cmdListGrid.pivot == UIWidget.Pivot.Top)
        {
            Vector3 v = cmdListGrid.transform.localPosition;
            float ypos = viewSize.y * 0.5f - (float)cmdListGrid.cellHeight * 0.5f;
            cmdListGrid.transform.localPosition = new Vector3(v.x, ypos, v.z);
        }
        cmdListGrid.Reposition();

    }

    /// <summary>
    /// Builds choices with ids 4 to 7. It uses the same three-cell offset as the first list even
    /// though this list has four items, then refreshes the guide mark.
    /// </summary>
    void ShowSecondChoice()
    {
        ClearChoice();

        AddCmdItem("家庭", 4);
        AddCmdItem("友谊", 5);
        AddCmdItem("浪漫", 6);

        AddCmdItem("再想想...", 7);

        var newPosY = cmdBg.gameObject.transform.localPosition.y + 3 * cmdListGrid.cellHeight;
        var curPos = cmdScrollView.transform.localPosition;
        cmdScrollView.transform.localPosition = new Vector3(curPos.x, newPosY, curPos.z);

        Vector2 viewSize = NGUITools.FindInParents<UIPanel>(cmdListGrid.gameObject).GetViewSize();
        if (cmdListGrid.arrangement == UIGrid.Arrangement.Vertical && cmdListGrid.pivot == UIWidget.Pivot.Top)
        {
            Vector3 v = cmdListGrid.transform.localPosition;
            float ypos = viewSize.y * 0.5f - (float)cmdListGrid.cellHeight * 0.5f;
            cmdListGrid.transform.localPosition = new Vector3(v.x, ypos, v.z);
        }
        cmdListGrid.Reposition();

        RefreshGuideOption();
    }

    /// <summary>
    /// Instantiates one choice item under the grid, sets its caption and id, and records it in
    /// cmdTranstList for later teardown.
    /// </summary>
    void AddCmdItem(string name, int id)
    {
        var createdItem = GameObject.Instantiate(cmdItemPrefab);
        InteractCmdItem createdItemScript = createdItem.GetComponent<InteractCmdItem>();
        createdItemScript.cmdName.text = name;
        createdItemScript.cmdID = id;
        createdItem.transform.parent = cmdListGrid.transform;
        // Setting transform.parent keeps the world scale, so the local scale is reset to 1 to
        // match the grid.
        createdItem.transform.localScale = new Vector3(1, 1, 1);
        cmdTranstList.Add(createdItem.transform);
    }

    #endregion
}
