/*
 * Drives the debug tool frame by typing into its inputs and sending the matching messages, then
 * checks the cash, skill, config and world-effect values those messages change. It also checks the
 * toasts that refuse bad skill IDs, the test list frame's tabs, and the board token's move after a
 * seeded roll.
 */
using UnityEngine;
using Xunit;

public class DebugTests
{
    /// <summary>
    /// Looked up on each use, because every driver builds a new App.Game.
    /// </summary>
    static DataSysUser User => App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;

    /// <summary>
    /// Reads the toast's message label directly, so it sees the text as of the last frame run.
    /// </summary>
    static string Toast(GameDriver game) => GameDriver.Comp<UILabel>(game.Find("ToastUI(Clone)/MessageLabel")).text;

    [Fact]
    public void TheDebugToolSetsCashSkillConfigAndWorldEffectFromItsInputs()
    {
        GameDriver game = new GameDriver().NewGame();
        game.Send("OpenDebugToolMsg");
        Assert.True(App.Game.GUIFrameMgr.IsActive(GUIFrameID.DebugTool));
        // The money input opens holding 100, before any value is typed.
        Assert.Equal("100", GameDriver.Comp<UIInput>(game.Find("DebugToolFrame(Clone)/input_money")).value);

        // Type sets the input and runs a frame, so each message that follows reads the value just
        // typed.
        game.Type("DebugToolFrame(Clone)/input_money", "5000");
        game.Send("DebugChangeMoneyMsg");
        game.Type("DebugToolFrame(Clone)/input_addSkill", "80014");
        game.Send("DebugAddSkillMsg");
        game.Type("DebugToolFrame(Clone)/input_customerBasicWaitDuration", "33");
        game.Send("DebugChangeCustomerBasicWaitDurationMsg");
        game.Type("DebugToolFrame(Clone)/input_totalTimeForDailyMode", "77");
        game.Send("DebugChangeTotalTimeForDailyModeMsg");
        game.Type("DebugToolFrame(Clone)/input_customerBasicWaitDurationInQueue", "12");
        game.Send("DebugChangeCustomerBasicWaitDurationInQueueMsg");
        game.Type("DebugToolFrame(Clone)/input_WEAdditionalCustomerFlow", "0.5");
        game.Send("DebugChangeWEAdditionalFlowMsg");
        game.Type("DebugToolFrame(Clone)/input_WECustomerBehavior", "40");
        game.Send("DebugChangeWECustomeSpecialBehaviorMsg");

        // All the values are checked only after every message has been sent.
        Assert.Equal(5000, User.viewUser.myCompany.cash);
        Assert.Contains(80014, User.viewUser.myCharacter.skills);
        Assert.Equal(33, GameConfig.customerBasicWaitDuration);
        Assert.Equal(77, GameConfig.totalTimeForDailyMode);
        Assert.Equal(12, GameConfig.customerBasicWaitDurationInQueue);
        Assert.Equal(0.5f, App.Game.World.currentWorldEffect.additionalCustomerFlow);
        Assert.Equal(40, App.Game.World.currentWorldEffect.customerSpecialBehaviorPossibilityThreshold);
        // The changed cash also shows on screen, wrapped in the [i]...[-] tag.
        Assert.Contains("[i]5000[-]", game.Labels());

        game.Send("CloseDebugToolMsg");
        Assert.False(App.Game.GUIFrameMgr.IsActive(GUIFrameID.DebugTool));
    }

    [Fact]
    public void TheDebugToolRefusesAnUnknownSkillAndOneThePlayerHas()
    {
        GameDriver game = new GameDriver().NewGame();
        game.Send("OpenDebugToolMsg");
        // The count is taken before both refusals, so each one can be shown to leave the skill
        // list as it was.
        int skills = User.viewUser.myCharacter.skills.Count;

        game.Type("DebugToolFrame(Clone)/input_addSkill", "99999");
        game.Send("DebugAddSkillMsg");
        Assert.Equal("无效的技能ID", Toast(game));
        Assert.Equal(skills, User.viewUser.myCharacter.skills.Count);

        // The first skill the player already owns triggers the already-owned toast.
        int owned = User.viewUser.myCharacter.skills[0];
        game.Type("DebugToolFrame(Clone)/input_addSkill", owned.ToString());
        game.Send("DebugAddSkillMsg");
        Assert.Equal("已经拥有该技能", Toast(game));
        Assert.Equal(skills, User.viewUser.myCharacter.skills.Count);
    }

    [Fact]
    public void TheTestListFillsItsRowsSwitchesTabsAndCloses()
    {
        GameDriver game = new GameDriver().NewGame();
        // Nothing in the game opens the test list; its public call does.
        App.Game.GUIFrameMgr.Active(GUIFrameID.TestListFrame);
        // A 0.2 s run lets the frame fill its rows before the labels are read.
        game.Run(0.2f);
        Assert.Equal("1", game.Labels("TestListFrame(Clone)/page0/table")[0]);
        Assert.Equal(20, game.Labels("TestListFrame(Clone)/page0/table").Count);

        game.Click("TestListFrame(Clone)/tab1");
        // currentTab is static, so the switch is read from the class rather than from an instance.
        Assert.Equal(1, TestListFrame.currentTab);
        Assert.False(game.Find("TestListFrame(Clone)/page0").activeSelf);
        Assert.Equal("20", game.Labels("TestListFrame(Clone)/page1/table")[0]);

        game.Send("ClostTestMsg");
        Assert.False(App.Game.GUIFrameMgr.IsActive(GUIFrameID.TestListFrame));
        // GameDriver clears only static fields of GUIFrame type, so this int tab is set back to 0
        // by hand for later tests.
        TestListFrame.currentTab = 0;
    }

    [Fact]
    public void TheBoardTokenWalksTheRolledCellsClockwiseAndWraps()
    {
        GameDriver game = new GameDriver();
        // The board runs on its own GameObject, with no new game started; the driver only resets
        // the app and boots it.
        DFWMgr board = new GameObject("DFW").AddComponent<DFWMgr>();
        // Drawing once under seed 7 and then seeding again gives the test the value the board's
        // first draw should produce.
        Random.InitState(7);
        int roll = Random.Range(1, 7);
        Random.InitState(7);
        GUIEvents.Press("Go!");
        // Four seconds of frames give the token time to finish its walk.
        game.Run(4f);
        // The cell index counts down from 0 and wraps: a roll of 3 ends on 77, and the token moves
        // 3 along z from -10 to -7.
        Assert.Equal(80 - roll, board.playerGridIdx);
        Assert.Equal(new Vector3(-10, 0.5f, -10 + roll), game.Find("player(Clone)").transform.position);
    }
}
