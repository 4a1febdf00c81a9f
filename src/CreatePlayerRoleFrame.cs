/*
 * Runs the new-player creation screen. Active builds the data systems and the world, spawns a
 * player character with mid-range traits and resets the bonus-point state. The UI then sends
 * hashed messages, and the registered handlers answer each one by editing that character and
 * asking the UI wrapper to redraw through CallWapperFunction. Appearance handlers cycle body-part
 * indices within the current gender's part tables, the three extra-option handlers spend or refund
 * the virtue point, and the goal handler stores the goal and picks a dialogue. The decide handler
 * builds the starting company, shop and relationships, saves the slot and hands control to the
 * main frame; every handler returns early unless the frame is active.
 */
using System;
using System.IO;

using UnityEngine;
using UnityEngine.Networking;

public class CreatePlayerRoleFrame : GUIFrame
{
    /// <summary>
    /// Life goals the player can choose (grandGoal); 3 and 7 are answers, not goals.
    /// </summary>
    public enum LifeGoal
    {
        GoalRich = 1,
        GoalFood = 2,
        GoalLoveOne = 4,
        GoalCircleOfFriend = 5,
        GoalLoveMulti = 6,
    }

    /// <summary>
    /// Claimed only by the first frame constructed; frames built later leave it pointing at the
    /// first one.
    /// </summary>
    public static CreatePlayerRoleFrame instance;
    /// <summary>
    /// Once Active runs this is the same object as viewUser.myCharacter, so every handler's edit
    /// lands directly on the user's character.
    /// </summary>
    public Sandbox.Character roleParam;
    /// <summary>
    /// Bonus points left to spend: Active sets it to 1, each extra option takes one and gives it
    /// back when toggled off, and selecting is refused while it is 0 or below.
    /// </summary>
    public int  virtuePoints;

    /// <summary>
    /// Active sets this to 1 and the decide handler acts only while it is 1; nothing in this class
    /// changes it afterwards.
    /// </summary>
    public int  curStep;

    // extra virtue point
    public int  extraVirtueSelected = 0;
    /// <summary>
    /// Charm as Active left it (half of max_charm); the money option restores charm to this value,
    /// and the decide handler overwrites it with the final charm.
    /// </summary>
    public int  originalCharm = 0;
    /// <summary>
    /// 80013 while the extra-skill option is held, 0 otherwise.
    /// </summary>
    public int  extraSkillId = 0;
    /// <summary>
    /// Added to the company's starting cash in InitPlayerDynamicData, so holding the money option
    /// gives 1000 + 1000 = 2000 cash instead of 1000.
    /// </summary>
    public int  extraMoney = 0;
    /// <summary>
    /// One flag per extra option; each handler uses its flag to decide whether a click selects the
    /// option or undoes it.
    /// </summary>
    public bool bExtraSkillSelected = false;
    public bool bExtraMoneySelected = false;
    public bool bExtraCharmSelected = false;

    /// <summary>
    /// Mirrors viewUser.grandGoal as last set by the goal handler, including the non-goal values 3
    /// and 7.
    /// </summary>
    public int selectedGoalId = 0;


    /// <summary>
    /// The blur and show-animation flags of the base frame are switched off for this screen.
    /// </summary>
    public CreatePlayerRoleFrame(int id)
            : base(id)
    {
        if (instance == null)
        {
            instance = this;
        }

        needBlurScene = false;
        haveShowAnimation = false;
    }

    /// <summary>
    /// Has to run before any handler, because it creates the world and the player character that
    /// every handler reads through roleParam.
    /// </summary>
    public override void Active()
    {
        base.Active();
        curStep = 1;


        // Runs before GetDataSys below, which reads the user data system from the same DataMgr.
        DataSysFact.Build(App.Game.DataMgr);

        var viewUserData = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;

        // The world is created before CreateOneCharacter and SetPlayerCharacterInitialBlock, which
        // both act on it.
        App.Game.World.Create();

        viewUserData.viewUser.myCharacter = App.Game.World.CreateOneCharacter(null, false, true);
        App.Game.World.SetPlayerCharacterInitialBlock(1);
        viewUserData.viewUser.myCharacter.bPlayer = true;
        viewUserData.viewUser.level   = 1;
        viewUserData.viewUser.diamond = 100;
        roleParam = viewUserData.viewUser.myCharacter;

        App.Game.NewbieGuideMgr.bEnable  = true;

        
        // The player gets one bonus point. Each extra option costs one point, so with one point
        // only a single option can be held at a time. A role made before in this run leaves no pick.
        virtuePoints = 1;
        extraSkillId = 0;
        extraMoney = 0;
        bExtraSkillSelected = false;
        bExtraMoneySelected = false;
        bExtraCharmSelected = false;

        // Each trait starts at half its maximum; integer division rounds an odd maximum down, e.g.
        // 99 / 2 = 49.
        roleParam.looking       = Sandbox.Character.max_looking     /2;
        roleParam.charm         = Sandbox.Character.max_charm       /2;
        roleParam.disposition   = Sandbox.Character.max_disposition /2;
        roleParam.goodness      = Sandbox.Character.max_goodness    /2;
        // Captured after charm is set, so it holds the starting mid value rather than any earlier
        // character's charm.
        originalCharm           = roleParam.charm;
    }

    public override void OnActivated()
    {
        base.OnActivated();

        // Asks the UI wrapper to begin its opening sequence once the base activation has finished.
        CallWapperFunction("StartShow");
    }

    /// <summary>
    /// Message names are hashed with StringToHash, so each string must match the sender's name
    /// exactly, including the spelling CreatePlayerChangDisposition; DatingDoCmdMsg is routed to
    /// the goal handler.
    /// </summary>
    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);

        mgr.RegisterHandler(SysUtil.StringToHash("BtnDecidePlayerRoleMsg"), HandleBtnDecidePlayerRoleMsg);

        mgr.RegisterHandler(SysUtil.StringToHash("DatingDoCmdMsg"),            HandleChooseGoalCmdMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("CreatePlayerNextDialogMsg"), HandleNextDialogueMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("ClickGuideOptionMsg"),       HandleGuideOptionMsg);

        mgr.RegisterHandler(SysUtil.StringToHash("CreatePlayerChangeName"),    HandleCreatePlayerChangeName);

        mgr.RegisterHandler(SysUtil.StringToHash("CreatePlayerChangeBody"),    HandleCreatePlayerChangeBody);
        mgr.RegisterHandler(SysUtil.StringToHash("CreatePlayerChangeHead"),    HandleCreatePlayerChangeHead);
        mgr.RegisterHandler(SysUtil.StringToHash("CreatePlayerChangeHair"),    HandleCreatePlayerChangeHair);
        mgr.RegisterHandler(SysUtil.StringToHash("CreatePlayerChangeEye"),     HandleCreatePlayerChangeEye);
        mgr.RegisterHandler(SysUtil.StringToHash("CreatePlayerChangeMouth"),   HandleCreatePlayerChangeMouth);
        mgr.RegisterHandler(SysUtil.StringToHash("CreatePlayerChangeEyeBow"),  HandleCreatePlayerChangeEyebow);
        mgr.RegisterHandler(SysUtil.StringToHash("CreatePlayerChangeNose"),    HandleCreatePlayerChangeNose);
        mgr.RegisterHandler(SysUtil.StringToHash("CreatePlayerChangeGlass"),   HandleCreatePlayerChangeGlass);
        mgr.RegisterHandler(SysUtil.StringToHash("CreatePlayerChangeHat"),     HandleCreatePlayerChangeHat);
        mgr.RegisterHandler(SysUtil.StringToHash("CreatePlayerChangeEaring"),  HandleCreatePlayerChangeEaring);

        mgr.RegisterHandler(SysUtil.StringToHash("CreatePlayerChangeGender"),  HandleCreatePlayerChangeGender);
        mgr.RegisterHandler(SysUtil.StringToHash("CreatePlayerChangDisposition"), HandleCreatePlayerChangeDisposition);
        mgr.RegisterHandler(SysUtil.StringToHash("CreatePlayerChangeGoodness"),   HandleCreatePlayerChangeGoodness);

        mgr.RegisterHandler(SysUtil.StringToHash("CreatePlayerExtraSkill"),    HandleCreatePlayerExtraSkill);
        mgr.RegisterHandler(SysUtil.StringToHash("CreatePlayerExtraMoney"),    HandleCreateCreatePlayerExtraMoney);
        mgr.RegisterHandler(SysUtil.StringToHash("CreatePlayerExtraCharm"),    HandleCreateCreatePlayerExtraCharm);

        mgr.RegisterHandler(SysUtil.StringToHash("CreatePlayerConfirmGoal"),    HandleCreateCreatePlayerConfirmGoal);
        mgr.RegisterHandler(SysUtil.StringToHash("CreatePlayerCancelGoal"),     HandleCreateCreatePlayerCancelGoal);
    }

    /// <summary>
    /// Mirrors RegisterHandlers pair for pair, with the same hashes and the same handler delegates.
    /// </summary>
    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);

        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnDecidePlayerRoleMsg"), HandleBtnDecidePlayerRoleMsg);

        mgr.UnRegisterHandler(SysUtil.StringToHash("DatingDoCmdMsg"),            HandleChooseGoalCmdMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("CreatePlayerNextDialogMsg"), HandleNextDialogueMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("ClickGuideOptionMsg"),       HandleGuideOptionMsg);

        mgr.UnRegisterHandler(SysUtil.StringToHash("CreatePlayerChangeName"),    HandleCreatePlayerChangeName);

        mgr.UnRegisterHandler(SysUtil.StringToHash("CreatePlayerChangeBody"),    HandleCreatePlayerChangeBody);
        mgr.UnRegisterHandler(SysUtil.StringToHash("CreatePlayerChangeHead"),    HandleCreatePlayerChangeHead);
        mgr.UnRegisterHandler(SysUtil.StringToHash("CreatePlayerChangeHair"),    HandleCreatePlayerChangeHair);
        mgr.UnRegisterHandler(SysUtil.StringToHash("CreatePlayerChangeEye"),     HandleCreatePlayerChangeEye);
        mgr.UnRegisterHandler(SysUtil.StringToHash("CreatePlayerChangeMouth"),   HandleCreatePlayerChangeMouth);
        mgr.UnRegisterHandler(SysUtil.StringToHash("CreatePlayerChangeEyeBow"),  HandleCreatePlayerChangeEyebow);
        mgr.UnRegisterHandler(SysUtil.StringToHash("CreatePlayerChangeNose"),    HandleCreatePlayerChangeNose);
        mgr.UnRegisterHandler(SysUtil.StringToHash("CreatePlayerChangeGlass"),   HandleCreatePlayerChangeGlass);
        mgr.UnRegisterHandler(SysUtil.StringToHash("CreatePlayerChangeHat"),     HandleCreatePlayerChangeHat);
        mgr.UnRegisterHandler(SysUtil.StringToHash("CreatePlayerChangeEaring"),  HandleCreatePlayerChangeEaring);

        mgr.UnRegisterHandler(SysUtil.StringToHash("CreatePlayerChangeGender"), HandleCreatePlayerChangeGender);
        mgr.UnRegisterHandler(SysUtil.StringToHash("CreatePlayerChangDisposition"), HandleCreatePlayerChangeDisposition);
        mgr.UnRegisterHandler(SysUtil.StringToHash("CreatePlayerChangeGoodness"), HandleCreatePlayerChangeGoodness);

        mgr.UnRegisterHandler(SysUtil.StringToHash("CreatePlayerExtraSkill"),    HandleCreatePlayerExtraSkill);
        mgr.UnRegisterHandler(SysUtil.StringToHash("CreatePlayerExtraMoney"),    HandleCreateCreatePlayerExtraMoney);
        mgr.UnRegisterHandler(SysUtil.StringToHash("CreatePlayerExtraCharm"),    HandleCreateCreatePlayerExtraCharm);


        mgr.UnRegisterHandler(SysUtil.StringToHash("CreatePlayerConfirmGoal"),    HandleCreateCreatePlayerConfirmGoal);
        mgr.UnRegisterHandler(SysUtil.StringToHash("CreatePlayerCancelGoal"),     HandleCreateCreatePlayerCancelGoal);
    }

    /// <summary>
    /// Each click advances the opening dialogue by one step on the UI side.
    /// </summary>
    void HandleNextDialogueMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;

        CallWapperFunction("StartShowNext");
    }

    void HandleChooseGoalCmdMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;

        // The message is cast with as, so a sender must send a QuickParamMsg; any other type
        // yields null and the field read throws.
        var cmd = (msg as QuickParamMsg)._int;

        var viewUserData = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;

        // Stored before the switch, so every value, including 3, 7 and anything outside 1 to 7,
        // lands in grandGoal and selectedGoalId.
        viewUserData.viewUser.grandGoal = cmd;
        selectedGoalId = cmd;

        // Values 1, 2, 4, 5 and 6 match the LifeGoal members and show the decide button; 3 and 7
        // clear the choice and hide it; any other value starts no dialogue and leaves the button
        // as it was.
        switch(cmd)
        {
        case 1:
            CallWapperFunction("StartDialogue", 4029);
            CallWapperFunction("ShowDecideBtn", true);
            break;
        case 2:
            CallWapperFunction("StartDialogue", 4030);
            CallWapperFunction("ShowDecideBtn", true);
            break;
        case 3:
            CallWapperFunction("ClearChoice");
            CallWapperFunction("StartDialogue", 4031);
            CallWapperFunction("ShowDecideBtn", false);
            break;

        case 4:
            CallWapperFunction("StartDialogue", 4032);
            CallWapperFunction("ShowDecideBtn", true);
            break;

        case 5:
            CallWapperFunction("StartDialogue", 4033);
            CallWapperFunction("ShowDecideBtn", true);
            break;

        case 6:
            CallWapperFunction("StartDialogue", 4034);
            CallWapperFunction("ShowDecideBtn", true);
            break;

        case 7:
            CallWapperFunction("ClearChoice");
            CallWapperFunction("StartDialogue", 4028);
            CallWapperFunction("ShowDecideBtn", false);
            break;
        }
    }

    void HandleCreatePlayerChangeGender(GUIMsg msg)
    {
        if (!IsActive)
            return;

        // Toggles between 0 and 1; any other stored value also becomes 0.
        if(roleParam.gender == 0)
            roleParam.gender = 1;
        else
            roleParam.gender = 0;

        // Gender 0 selects the male part tables here and in every appearance handler.
        bool isMale = ((roleParam.gender == 0) ? true : false);

        rolePartsNew.BodyPartParam  bodyPartParam;

        // All part indices are replaced with a random set for the new gender, since the old
        // indices were bounded by the other gender's table sizes.
        App.Game.World.bodyPartsDB.GetRandomBodyParam(out bodyPartParam, isMale);
        roleParam.bodyParam = bodyPartParam;

        //for change gender we should also change the name...
        roleParam.RandomName();
        CallWapperFunction("RefreshRole");
    }

    void HandleCreatePlayerChangeDisposition(GUIMsg msg)
    {
        if (!IsActive)
            return;

        // Steps by 10 and wraps: if max_disposition were 100, a start of 50 gives 60, 70, 80, 90,
        // 100, then 110 exceeds the max and resets to 0; a value equal to the max is kept.
        roleParam.disposition +=10;

        if (roleParam.disposition > Sandbox.Character.max_disposition)
            roleParam.disposition = 0;


        CallWapperFunction("RefreshRole");
    }

    void HandleCreatePlayerChangeCharm(GUIMsg msg)
    {
        if (!IsActive)
            return;

        roleParam.charm +=10;
        virtuePoints -=1;

        if (roleParam.charm > Sandbox.Character.max_charm)
        {
            roleParam.charm = 0;

            virtuePoints += 5;

        }


        CallWapperFunction("RefreshRole");
    }

    void HandleCreatePlayerChangeGoodness(GUIMsg msg)
    {
        if (!IsActive)
            return;

        // Same 10-step cycle as disposition, wrapping to 0 once the value passes max_goodness.
        roleParam.goodness +=10;

        if (roleParam.goodness > Sandbox.Character.max_goodness)
            roleParam.goodness = 0;

        CallWapperFunction("RefreshRole");
    }

    void HandleCreatePlayerChangeBody(GUIMsg msg)
    {
        if (!IsActive)
            return;

        // The message carries a signed step, usually +1 or -1 from the arrow buttons.
        int param = (msg as QuickParamMsg)._int;

        // Indices are 1-based within 1..count of the gender's table. Other appearance handlers
        // repeat this with their own table: 0 body, 1 eye, 2 eyebrow, 3 face, 4 hair, 5 mouth, 6
        // nose, 7 glass, 8 hat, 9 earing.
        roleParam.bodyParam.body += param;

        var maxCount = ((roleParam.gender == 0) ? App.Game.World.bodyPartsDB.partsDBMale[0].data.Count : App.Game.World.bodyPartsDB.partsDBFemale[0].data.Count);

        // With a count of 5: 5 + 1 = 6 > 5 wraps to 1, and 1 - 1 = 0 wraps to 5. A larger step
        // lands on a bound instead of wrapping by the remainder, e.g. 4 + 3 = 7 becomes 1.
        if(roleParam.bodyParam.body > maxCount)
            roleParam.bodyParam.body = 1;

        else if(roleParam.bodyParam.body < 1)
            roleParam.bodyParam.body = maxCount;

        CallWapperFunction("RefreshRole");
    }

     void HandleCreatePlayerChangeEyebow(GUIMsg msg)
    {
        if (!IsActive)
            return;

        int param = (msg as QuickParamMsg)._int;

        roleParam.bodyParam.eyeBow += param;

        // Bounded by table 2 of the current gender, with the same wrap as the body handler.
        var maxCount = ((roleParam.gender == 0) ? App.Game.World.bodyPartsDB.partsDBMale[2].data.Count : App.Game.World.bodyPartsDB.partsDBFemale[2].data.Count);

        if(roleParam.bodyParam.eyeBow > maxCount)
            roleParam.bodyParam.eyeBow = 1;

        else if(roleParam.bodyParam.eyeBow < 1)
            roleParam.bodyParam.eyeBow = maxCount;

        CallWapperFunction("RefreshRole");
    }

    void HandleCreatePlayerChangeNose(GUIMsg msg)
    {
        if (!IsActive)
            return;

        int param = (msg as QuickParamMsg)._int;

        roleParam.bodyParam.nose += param;

        // Table 6 of the current gender bounds the nose index.
        var maxCount = ((roleParam.gender == 0) ? App.Game.World.bodyPartsDB.partsDBMale[6].data.Count : App.Game.World.bodyPartsDB.partsDBFemale[6].data.Count);

        if(roleParam.bodyParam.nose > maxCount)
            roleParam.bodyParam.nose = 1;

        else if(roleParam.bodyParam.nose < 1)
            roleParam.bodyParam.nose = maxCount;

        CallWapperFunction("RefreshRole");
    }

    void HandleCreatePlayerChangeGlass(GUIMsg msg)
    {
        if (!IsActive)
            return;

        int param = (msg as QuickParamMsg)._int;

        roleParam.bodyParam.glass += param;

        // Table 7 bounds the glass index; wraps like the body handler.
        var maxCount = ((roleParam.gender == 0) ? App.Game.World.bodyPartsDB.partsDBMale[7].data.Count : App.Game.World.bodyPartsDB.partsDBFemale[7].data.Count);

        if(roleParam.bodyParam.glass > maxCount)
            roleParam.bodyParam.glass = 1;

        else if(roleParam.bodyParam.glass < 1)
            roleParam.bodyParam.glass = maxCount;

        CallWapperFunction("RefreshRole");
    }

    void HandleCreatePlayerChangeHead(GUIMsg msg)
    {
        if (!IsActive)
            return;

        int param = (msg as QuickParamMsg)._int;

        // The head handler edits the face index, bounded by table 3.
        roleParam.bodyParam.face += param;

        var maxCount = ((roleParam.gender == 0) ? App.Game.World.bodyPartsDB.partsDBMale[3].data.Count : App.Game.World.bodyPartsDB.partsDBFemale[3].data.Count);

        if(roleParam.bodyParam.face > maxCount)
            roleParam.bodyParam.face = 1;

        else if(roleParam.bodyParam.face < 1)
            roleParam.bodyParam.face = maxCount;

        CallWapperFunction("RefreshRole");

    }

    void HandleCreatePlayerChangeHair(GUIMsg msg)
    {
        if (!IsActive)
            return;

        int param = (msg as QuickParamMsg)._int;

        roleParam.bodyParam.hair += param;

        // Table 4 bounds the hair index.
        var maxCount = ((roleParam.gender == 0) ? App.Game.World.bodyPartsDB.partsDBMale[4].data.Count : App.Game.World.bodyPartsDB.partsDBFemale[4].data.Count);

        if(roleParam.bodyParam.hair > maxCount)
            roleParam.bodyParam.hair = 1;

        else if(roleParam.bodyParam.hair < 1)
            roleParam.bodyParam.hair = maxCount;

        CallWapperFunction("RefreshRole");
    }

    void HandleCreatePlayerChangeEye(GUIMsg msg)
    {
        if (!IsActive)
            return;

        int param = (msg as QuickParamMsg)._int;

        roleParam.bodyParam.eye += param;

        // Table 1 bounds the eye index.
        var maxCount = ((roleParam.gender == 0) ? App.Game.World.bodyPartsDB.partsDBMale[1].data.Count : App.Game.World.bodyPartsDB.partsDBFemale[1].data.Count);

        if(roleParam.bodyParam.eye > maxCount)
            roleParam.bodyParam.eye = 1;

        else if(roleParam.bodyParam.eye < 1)
            roleParam.bodyParam.eye = maxCount;

        CallWapperFunction("RefreshRole");
    }

    void HandleCreatePlayerChangeMouth(GUIMsg msg)
    {
        if (!IsActive)
            return;

        int param = (msg as QuickParamMsg)._int;

        roleParam.bodyParam.mouth += param;

        // Table 5 bounds the mouth index.
        var maxCount = ((roleParam.gender == 0) ? App.Game.World.bodyPartsDB.partsDBMale[5].data.Count : App.Game.World.bodyPartsDB.partsDBFemale[5].data.Count);

        if(roleParam.bodyParam.mouth > maxCount)
            roleParam.bodyParam.mouth = 1;

        else if(roleParam.bodyParam.mouth < 1)
            roleParam.bodyParam.mouth = maxCount;

        CallWapperFunction("RefreshRole");
    }

    void HandleCreatePlayerChangeName(GUIMsg msg)
    {
        if (!IsActive)
            return;

        // Only the name changes; gender and body parts are kept.
        roleParam.RandomName();
        CallWapperFunction("RefreshRole");
    }

     void HandleCreatePlayerChangeHat(GUIMsg msg)
    {
        if (!IsActive)
            return;

        int param = (msg as QuickParamMsg)._int;

        roleParam.bodyParam.hat += param;

        // Table 8 bounds the hat index.
        var maxCount = ((roleParam.gender == 0) ? App.Game.World.bodyPartsDB.partsDBMale[8].data.Count : App.Game.World.bodyPartsDB.partsDBFemale[8].data.Count);

        if(roleParam.bodyParam.hat > maxCount)
            roleParam.bodyParam.hat = 1;

        else if(roleParam.bodyParam.hat < 1)
            roleParam.bodyParam.hat = maxCount;

        CallWapperFunction("RefreshRole");

    }

     void HandleCreatePlayerChangeEaring(GUIMsg msg)
    {
        if (!IsActive)
            return;

        int param = (msg as QuickParamMsg)._int;

        roleParam.bodyParam.earing += param;

        // Table 9 bounds the earing index.
        var maxCount = ((roleParam.gender == 0) ? App.Game.World.bodyPartsDB.partsDBMale[9].data.Count : App.Game.World.bodyPartsDB.partsDBFemale[9].data.Count);

        if(roleParam.bodyParam.earing > maxCount)
            roleParam.bodyParam.earing = 1;

        else if(roleParam.bodyParam.earing < 1)
            roleParam.bodyParam.earing = maxCount;

        CallWapperFunction("RefreshRole");
    }


    void HandleCreatePlayerExtraSkill(GUIMsg msg)
    {
        if (!IsActive)
            return;

        // Each click toggles the option; selecting needs a point, and without one a toast is shown
        // and nothing changes.
        if(bExtraSkillSelected == false)
        {
            if (virtuePoints <= 0)
            {
                UIUtil.ShowToast("点数不够了哦");
                return;
            }

            // The same id that InitPlayerDynamicData puts in the starting skill list.
            extraSkillId = 80013; //culinary skill
            virtuePoints -= 1;
            // Records the last option picked (1 skill, 2 money, 3 charm); deselecting leaves it
            // unchanged.
            extraVirtueSelected = 1;

            bExtraSkillSelected = true;
        }
        else
        {
            // Undoing the option clears the id and refunds the point.
            extraSkillId = 0;
            virtuePoints += 1;
            bExtraSkillSelected = false;
        }

        CallWapperFunction("RefreshRole");
    }

    void HandleCreateCreatePlayerExtraMoney(GUIMsg msg)
    {
        if (!IsActive)
            return;

        if(bExtraMoneySelected == false)
        {
            if (virtuePoints <= 0)
            {
                UIUtil.ShowToast("点数不够了哦");
                return;
            }

            // Selecting money puts charm back to the value held in originalCharm before any money
            // is granted.
            roleParam.charm = originalCharm;

            // Assigned rather than added, and deselecting subtracts 1000, so a select/deselect
            // pair returns extraMoney from 1000 to 0.
            extraMoney = 1000;
            virtuePoints -= 1;
            extraVirtueSelected = 2;

            bExtraMoneySelected = true;
        }
        else
        {
            extraMoney -= 1000;
            virtuePoints += 1;
            bExtraMoneySelected = false;
        }

        CallWapperFunction("RefreshRole");
    }

    void HandleCreateCreatePlayerExtraCharm(GUIMsg msg)
    {
        if (!IsActive)
            return;

        if(bExtraCharmSelected == false)
        {
            if (virtuePoints <= 0)
            {
                UIUtil.ShowToast("点数不够了哦");
                return;
            }

            // Adds 10 and clamps at max_charm, e.g. a charm of max_charm - 5 ends at max_charm.
            roleParam.charm += 10;
            virtuePoints -= 1;

            if(roleParam.charm > Sandbox.Character.max_charm)
                roleParam.charm = Sandbox.Character.max_charm;

            extraVirtueSelected = 3;

            bExtraCharmSelected = true;
        }
        else
        {
            // Deselecting takes 10 back off and refunds the point.
            roleParam.charm -= 10;
            virtuePoints += 1;

            bExtraCharmSelected = false;
        }

        CallWapperFunction("RefreshRole");
    }

    void HandleBtnDecidePlayerRoleMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;

        // Runs only on the first step; a click while curStep holds any other value does nothing.
        if(curStep == 1)
        {
            // This snapshots charm as decided, bonuses included. The money option restores the
            // value taken when the screen opened.
            originalCharm = roleParam.charm;


            var viewUserData = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;

            // Has to run before the character is added to the world, before the save, and before
            // allShops[0] is read below, because it creates that shop.
            InitPlayerDynamicData();

            //将设置好的角色加入世界
            App.Game.World.characterList.Add (viewUserData.viewUser.myCharacter);

            // The guide setting is copied at this moment; toggling the option afterwards does not
            // reach the user data.
            viewUserData.viewUser.bGuideEnabled = App.Game.NewbieGuideMgr.bEnable;

            CallWapperFunction("ShowDecideBtn", false);

            // The special-relation lookup may return null, in which case this relationship is
            // skipped.
            Sandbox.Character zerpCharacter = App.Game.World.GetCharacterBySpecialRelation(GameConfig.childhoodFriendPeopleType);

            if(zerpCharacter != null)
            {
                zerpCharacter.CreateRelationshipWith(viewUserData.viewUser.myCharacter);

                Sandbox.Relation zerpRelation = App.Game.World.GetRelationOf2Char(zerpCharacter, viewUserData.viewUser.myCharacter);

                if(zerpRelation != null)
                {
                    zerpRelation.relationType           = Sandbox.RelationType.friend;
                    // Set just above the friend threshold (valueForFriend + 10), and the player
                    // also records the character as a friend through AddFriend.
                    zerpRelation.relationship           = Sandbox.RelationValueForType.valueForFriend + 10;

                    viewUserData.viewUser.myCharacter.AddFriend(zerpCharacter, zerpRelation);
                }
            }

            Sandbox.Character sakiCharacter = App.Game.World.GetCharacterBySpecialRelation(GameConfig.foodAssoPeopleType);

            if(sakiCharacter != null)
            {
                sakiCharacter.CreateRelationshipWith(viewUserData.viewUser.myCharacter);

                Sandbox.Relation sakiRelation = App.Game.World.GetRelationOf2Char(sakiCharacter, viewUserData.viewUser.myCharacter);

                if(sakiRelation != null)
                {
                    sakiRelation.relationType           = Sandbox.RelationType.acquaintance;
                    // Set to valueForAcquaintance + 5; unlike the friend, this character is not
                    // added to the player's friend list.
                    sakiRelation.relationship           = Sandbox.RelationValueForType.valueForAcquaintance + 5;
                }
            }

            // The world is saved, then the slot is recorded in PlayerPrefs as the latest, then the
            // user data is saved, all under the current slot id.
            SaveLoadMgr.SaveWorld(App.Game.currentSaveSlotId);

            PlayerPrefs.SetInt("latestSaveSlot", App.Game.currentSaveSlotId);

            SaveLoadMgr.SaveUserData(App.Game.currentSaveSlotId);

            // Reads the first shop of the company, the one InitPlayerDynamicData added.
            InstanceConfig.CreateDailyInstance(viewUserData.viewUser.myCompany.allShops[0], false);

            // Closes the avatar frame, then switches to the main frame; the active game state has
            // to be a LoginState, since as yields null for any other type.
            App.Game.GUIFrameMgr.DeActive(GUIFrameID.CreatePlayerAvatarFrame, false);

            (App.Game.GameStateMgr.ActiveState as LoginState).SwitchToMainFrame();
        }
    }

    void HandleCreateCreatePlayerConfirmGoal(GUIMsg msg)
    {
        if (!IsActive)
            return;


        // Saves and leaves with the same sequence as the decide handler, but builds no starting
        // data and adds no relationships.
        SaveLoadMgr.SaveWorld(App.Game.currentSaveSlotId);

        PlayerPrefs.SetInt("latestSaveSlot", App.Game.currentSaveSlotId);

        SaveLoadMgr.SaveUserData(App.Game.currentSaveSlotId);

        App.Game.GUIFrameMgr.DeActive(GUIFrameID.CreatePlayerAvatarFrame, false);

        (App.Game.GameStateMgr.ActiveState as LoginState).SwitchToMainFrame();

    }

    void HandleCreateCreatePlayerCancelGoal(GUIMsg msg)
    {
        // Besides the active check the handler does nothing.
        if (!IsActive)
        return;
    }

    void HandleGuideOptionMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;


        // Flips the guide flag; the decide handler copies its final value into the user data.
        App.Game.NewbieGuideMgr.bEnable = !App.Game.NewbieGuideMgr.bEnable;

        CallWapperFunction("RefreshGuideOption");
    }

    /// <summary>
    /// Fills in the new player's starting data: skills, career, age, company, stamina, one shop
    /// with its manager, and the behavior and guide maps.
    /// </summary>
    void InitPlayerDynamicData()
    {
        var viewUserData = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        var myCharacter  = viewUserData.viewUser.myCharacter;
        var myCompany    = viewUserData.viewUser.myCompany;

        // starting skills
        myCharacter.skills.Clear();
        // The list is cleared first, so these four ids make up the whole starting skill set.
        myCharacter.skills.Add(80011);
        myCharacter.skills.Add(80012);
        myCharacter.skills.Add(80013);
        myCharacter.skills.Add(80017);

        // starting career
        myCharacter.occupation_category = 4;
        myCharacter.occupation_level    = 5;

        // The lookup arguments match the category 4 and level 5 set above, so the names shown
        // agree with the stored career.
        CareerConfig careerConfig = App.Game.GDHolder.GetCareerConfig(4, 5);
        myCharacter.occupation_category_name = careerConfig.c_name;
        myCharacter.occupation_level_name    = careerConfig.l_name;

        // Birth age and current age start equal, at 22.
        myCharacter.bornAge    = 22;
        myCharacter.currentAge = 22;

        // starting company
        myCompany.id   = SysUtil.GenFakeServerID();
        myCompany.name = "Lizard Food Inc.";
        // 1000 base cash plus extraMoney, so 1000 or 2000 depending on the money option.
        myCompany.cash = 1000d + extraMoney;

        viewUserData.viewUser.stemina = GameConfig.maxSteminaPerMonth;

        App.Game.DataMgr.GetDataSys(DataSysID.Shop);

        // starting shop
        PBViewShop shop = new PBViewShop();
        // This id is replaced further down by the company's shop count.
        shop.id = SysUtil.GenFakeServerID();

        GeoInfo geoInfo = new GeoInfo();
        geoInfo.latitude  = 1;
        geoInfo.longitude = 1;
        shop.geoInfo = geoInfo;

        shop.cityID     = 0;
        shop.blockID    = 1;
        shop.buildingID = myCharacter.homeLocation.buildingID;
        shop.name       = "奶茶店";
        shop.type       = 40003;
        // Rent and customer flow below both come from the commerialRank of the GeoInfo assigned
        // here.
        shop.rentPerDay = shop.geoInfo.commerialRank * 10;

        shop.serviceStartTime        = 7;
        shop.serviceEndTime          = 20;
        shop.service_capacity        = 3;
        shop.custom_flow_by_location = shop.geoInfo.commerialRank;
        shop.rawMaterialLevel        = 3;

        PBViewShopCustomIngedientSlots kindSlot = new PBViewShopCustomIngedientSlots();
        kindSlot.kind  = 1;
        kindSlot.level = 1;
        shop.kindSlots.Add(kindSlot);

        kindSlot = new PBViewShopCustomIngedientSlots();
        kindSlot.kind  = 2;
        kindSlot.level = 1;
        shop.kindSlots.Add(kindSlot);

        kindSlot = new PBViewShopCustomIngedientSlots();
        kindSlot.kind  = 3;
        kindSlot.level = 1;
        shop.kindSlots.Add(kindSlot);

        PBViewShopEquipment equipment = new PBViewShopEquipment();
        equipment.type  = GameConfig.EquipmentId_Teapot;
        equipment.level = 1;
        shop.equipments.Add(equipment);

        equipment = new PBViewShopEquipment();
        equipment.type  = GameConfig.EquipmentId_IceMaker;
        equipment.level = 4;
        shop.equipments.Add(equipment);

        PBViewShopContainer container = new PBViewShopContainer();
        container.type  = 61001;
        container.level = 1;
        shop.containers.Add(container);

        shop.storageLv = 1;

        // Storage level 1 config: capacity is taken from its basePrice and the grid count from its
        // objectCount.
        ObjectLevelConfig storageConfig = App.Game.GDHolder.GetObjectLevelConfig(GameConfig.storageObjectId, shop.storageLv);
        shop.storageCapacity   = storageConfig.basePrice;
        shop.storageGridsCount = storageConfig.objectCount;

        PBViewShopIngedient ingredient = new PBViewShopIngedient();
        ingredient.type   = 32001;
        ingredient.level  = 1;
        // The first and third ingredients start at full storage capacity in slots 1 and 0; the
        // middle one sets only type and level.
        ingredient.count  = shop.storageCapacity;
        ingredient.slotID = 1;
        shop.ingredients.Add(ingredient);

        ingredient = new PBViewShopIngedient();
        ingredient.type  = 32038;
        ingredient.level = 1;
        shop.ingredients.Add(ingredient);

        ingredient = new PBViewShopIngedient();
        ingredient.type   = 32017;
        ingredient.level  = 1;
        ingredient.count  = shop.storageCapacity;
        ingredient.slotID = 0;
        shop.ingredients.Add(ingredient);

        shop.bSelfOwned         = true;
        shop.rent               = 0;
        shop.reputation         = 0;
        shop.popularity         = 0;
        shop.customerQueueCount = 1;
        // The id becomes the company's shop count before the shop is added, so the first shop gets
        // 0; it is set before the manager copies shop.id below.
        shop.id                 = myCompany.allShops.Count;

        // the player manages the shop
        shop.manager = new PBViewEmployee();
        // The player character is the shop's manager and is also listed among the company's
        // employees.
        shop.manager.characterId = myCharacter.characterID;
        shop.manager.name        = myCharacter.GetFullName();
        shop.manager.shopId      = shop.id;
        myCompany.allEmployees.Add(shop.manager);

        OperationConfig operationConfig = App.Game.GDHolder.GetShopOperationConfig(5);
        // Applies shop operation config 5 to the shop with a value of 10.
        shop.AddEffect(operationConfig, 10);

        // A game played before returning to the title has filled the guide map; BuildState clears
        // it the same way before loading a save.
        App.Game.NewbieGuideMgr.specialBehaviorNBGPlayed.Clear();
        // For each customer behavior config, three maps keyed by its id get a false entry: unlock
        // state, the user's played-guide state and the guide manager's played state.
        foreach (CustomerSpecialBehaviorConfig behaviorConfig in App.Game.GDHolder.GetAllCustomerBehaviorCfg())
        {
            viewUserData.viewUser.customerBehaviorUnlock.Add(behaviorConfig.id, false);
            viewUserData.viewUser.bNBG_Played_Behaviors.Add(behaviorConfig.id, false);
            App.Game.NewbieGuideMgr.specialBehaviorNBGPlayed.Add(behaviorConfig.id, false);
        }

        // The menu is refreshed before the shop joins allShops, with the shop passed in directly.
        viewUserData.RefreshShopMenu(shop);
        myCompany.allShops.Add(shop);
    }
}
