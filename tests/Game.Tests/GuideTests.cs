/*
 * Plays the newbie guide through new games: day one's story and its start-button step, and turning
 * the guide off at role creation and after a continued save. It also covers the guided tour on the
 * review screen, battle guides that pause the battle, a guide queued during another guide's story,
 * the day-5 take-out guide, and the guides of later days and the company review. Most tests build
 * on a game past day one's guide and a battle started from its start screen.
 */
using UnityEngine;
using Xunit;

public class GuideTests
{
    /// <summary>
    /// Looked up on each use, because every driver builds a new game.
    /// </summary>
    static DataSysUser User => (DataSysUser)App.Game.DataMgr.GetDataSys(DataSysID.User);
    static NewbieGuideMgr Guide => App.Game.NewbieGuideMgr;

    // A new game whose day 1 guide is clicked through and ended on the start button.
    static GameDriver PastDayOnesGuide()
    {
        GameDriver game = new GameDriver().NewGame();
        // Each dialogue click is followed by 0.1 s, so the next line or step shows before the next
        // click.
        game.Send("OnNBGDialogueClick");
        game.Run(0.1f);
        game.Send("OnNBGDialogueClick");
        game.Run(0.1f);
        game.Click("MainUIFrame(Clone)/commonBtnGroup/btn_start");
        return game;
    }

    // The day's battle from its start screen, up to its first customers.
    static void StartBattle(GameDriver game)
    {
        game.Send("BtnStartInstanceMsg");
        // Waits up to 10 s for the battle state with its level info set; RunUntil fails the test
        // if that never happens.
        game.RunUntil(() => game.State is BattleState && BattleMgr.Instance.CurLevelInfo != null, 10f);
        game.Run(2f);
        // The ready message, sent after a 2 s settle, lets the first customers come.
        game.Send("ready2Go");
    }

    [Fact]
    public void ANewGameWithTheGuideOnShowsItsStoryOnDayOneAndTheStartButtonEndsIt()
    {
        GameDriver game = new GameDriver().NewGame();
        // Day one's guide, 52005, begins at index 0, its story step, with the click hint hidden.
        Assert.Equal(52005, Guide.CurrentNewbieGuideGid);
        Assert.Equal(0, Guide.ActiveIndex);
        Assert.Contains("[333333]This is your own tea shop![-]", game.Labels("NBGuideFrame(Clone)"));
        Assert.False(GameDriver.Comp<UISprite>(game.Find("NBGuideFrame(Clone)/ClickHint")).enabled);

        game.Send("OnNBGDialogueClick");
        game.Run(0.1f);
        Assert.Contains("[333333]Check the menu, then open for the day.[-]", game.Labels("NBGuideFrame(Clone)"));
        game.Send("OnNBGDialogueClick");
        game.Run(0.1f);
        // The story ran out: the click step on the main screen's start button is shown.
        Assert.Equal(1, Guide.ActiveIndex);
        Assert.True(App.Game.GUIFrameMgr.IsActive(GUIFrameID.NBGuideFrame));
        Assert.True(GameDriver.Comp<UISprite>(game.Find("NBGuideFrame(Clone)/ClickHint")).enabled);

        game.Click("MainUIFrame(Clone)/commonBtnGroup/btn_start");
        // The start button ends the guide list, closes the guide frame and opens the instance
        // detail, while the guide stays enabled in the player and in slot 1's save.
        Assert.Null(Guide.CurrentNewbieGuideList);
        Assert.False(App.Game.GUIFrameMgr.IsActive(GUIFrameID.NBGuideFrame));
        Assert.True(App.Game.GUIFrameMgr.IsActive(GUIFrameID.InstanceDetail));
        Assert.True(User.viewUser.bGuideEnabled);
        Assert.True(SaveLoadMgr.GetSaveSloViewUser(1).bGuideEnabled);
    }

    [Fact]
    public void WithTheGuideTurnedOffAtRoleCreationNoGuideStartsNowOrWhenTheGameIsContinued()
    {
        GameDriver game = new GameDriver().NewGame(guide: false);
        game.Run(1f);
        Assert.Null(Guide.CurrentNewbieGuideList);
        Assert.False(App.Game.GUIFrameMgr.IsActive(GUIFrameID.NBGuideFrame));
        Assert.False(SaveLoadMgr.GetSaveSloViewUser(1).bGuideEnabled);

        // A fresh game starts with the guide on; the saved player turns it off again.
        game = new GameDriver(keepSaves: true);
        // Continuing slot 1 loads the saved player, whose guide flag turns the guide off.
        game.Send("StartGameSlotMsg", 1);
        game.RunUntil(() => game.State is BuildState, 10f);
        game.Run(1f);
        // bEnable is false after loading, so no guide list starts.
        Assert.False(Guide.bEnable);
        Assert.Null(Guide.CurrentNewbieGuideList);
    }

    [Fact]
    public void AClickReportedDuringAStoryStepDoesNotPassIt()
    {
        GameDriver game = new GameDriver().NewGame();
        // A click reported on another object's name does not pass the story step (it has no target).
        Assert.False(NewbieGuideMgr.CheckNewbieGuide("btn_start"));
        // The report is refused and the index stays on the story step.
        Assert.Equal(0, Guide.ActiveIndex);
    }

    [Fact]
    public void TheGuidedTourStartedOnTheReviewScreenHintsEachStepAndEndsAfterTheLastClick()
    {
        GameDriver game = new GameDriver().NewGame();
        // Nothing in the game starts the tour: its public call, as README says.
        game.Send("ReviewCompanyMsg");
        App.Game.GUIFrameMgr.AccwizMgr.StartAccwiz(EAccwizType.eTest);
        // Each step's hint shows once the spotlight has moved onto its target (1 s).
        foreach (string hint in new[] { "仅限方形屏幕", "中文", "仅限方形屏幕" })
        {
            // 1.5 s is longer than the spotlight's 1 s move, so each hint is showing when checked.
            game.Run(1.5f);
            Assert.True(App.Game.GUIFrameMgr.IsActive(GUIFrameID.AccwizFrame));
            Assert.Contains(hint, game.Labels("AccwizFrame(Clone)"));
            // Each button click passes one step; after the third step the tour frame closes.
            game.Send("OnAccwizBtnClick");
        }
        Assert.False(App.Game.GUIFrameMgr.IsActive(GUIFrameID.AccwizFrame));
    }

    [Fact]
    public void TheFirstBusinessDaysBattleTellsGuide52006sStoryWhileThePausedBattleWaits()
    {
        GameDriver game = PastDayOnesGuide();
        StartBattle(game);
        // After 1 s guide 52006 has started and the battle is paused behind its story.
        game.Run(1f);
        Assert.Equal(52006, Guide.CurrentNewbieGuideGid);
        Assert.Contains("[333333]Customers are here![-]", game.Labels("NBGuideFrame(Clone)"));
        Assert.True(BattleState.Instance.IsPause());

        game.Send("OnNBGDialogueClick");
        game.Run(0.1f);
        Assert.Contains("[333333]Tap the tea leaves, add ice or milk, drag the tea into a cup and give it to the customer.[-]", game.Labels("NBGuideFrame(Clone)"));
        game.Send("OnNBGDialogueClick");
        game.Run(0.1f);
        // Ending the story clears the guide list, closes its frame and unpauses the battle, which
        // is then fighting.
        Assert.Null(Guide.CurrentNewbieGuideList);
        Assert.False(App.Game.GUIFrameMgr.IsActive(GUIFrameID.NBGuideFrame));
        Assert.False(BattleState.Instance.IsPause());
        Assert.True(BattleMgr.Instance.IsFighting());
    }

    [Fact]
    public void AGuideQueuedDuringAStoryTellsItsOwnStoryOnceTheFirstEnds()
    {
        GameDriver game = PastDayOnesGuide();
        StartBattle(game);
        game.Run(1f);
        // What a combo asks while guide 52006's story is showing.
        Guide.ActiveGuides(52013);
        game.Send("OnNBGDialogueClick");
        game.Run(0.1f);
        game.Send("OnNBGDialogueClick");
        game.Run(0.1f);
        Assert.Equal(52013, Guide.CurrentNewbieGuideGid);
        Assert.Contains("[333333]A combo! Serve the next drink within two seconds to keep it going: each combo earns reputation.[-]", game.Labels("NBGuideFrame(Clone)"));

        // One click ends 52013's single line and resumes the battle.
        game.Send("OnNBGDialogueClick");
        game.Run(0.1f);
        Assert.Null(Guide.CurrentNewbieGuideList);
        Assert.False(BattleState.Instance.IsPause());
    }

    [Fact]
    public void ATakeOutOrderOnDayFiveTellsGuide52011sStoryOnceAndItsClickEndsIt()
    {
        GameDriver game = PastDayOnesGuide();
        // TimeElipse advances one day per call, until day 5.
        while (App.Game.World.Day < 5)
            App.Game.World.TimeElipse();
        // Day 5's first customer is a take-out order until its guide has been played.
        StartBattle(game);
        // Allows up to 60 s for the take-out customer to come and its guide to start.
        game.RunUntil(() => Guide.CurrentNewbieGuideGid == 52011, 60f);
        game.Run(0.5f);
        Assert.Contains("[333333]A take-out order! Make the drink and drag it onto the take-out screen.[-]", game.Labels("NBGuideFrame(Clone)"));
        Assert.True(BattleState.Instance.IsPause());

        game.Send("OnNBGDialogueClick");
        game.Run(0.1f);
        Assert.Null(Guide.CurrentNewbieGuideList);
        // bNBG_Played_Takeout records that the guide has played.
        Assert.True(User.viewUser.bNBG_Played_Takeout);
        Assert.False(BattleState.Instance.IsPause());
        // The order still waits; its guide does not start again.
        game.Run(2f);
        Assert.Null(Guide.CurrentNewbieGuideList);
    }

    [Fact]
    public void TheGuidesOfLaterDaysAndOfTheCompanyReviewTellTheirStoryAndEndOnTheObjectTheyPointAt()
    {
        GameDriver game = PastDayOnesGuide();
        // The main screen opening on days 2, 3, 5 and 8 starts that day's guide; its button ends it.
        foreach (var (day, gid, line, button, msg) in new[] {
            (2, 52007, "A new day: open the shop when you are ready.", "commonBtnGroup/btn_start", "StartRunShopMsg"),
            (3, 52008, "Lemon is in fashion this week: customers love drinks with lemon.", "commonBtnGroup/btn_start", "StartRunShopMsg"),
            (5, 52010, "From today customers can also order take-out.", "commonBtnGroup/btn_start", "StartRunShopMsg"),
            (8, 52016, "Your phone keeps your friends and chats: tap it to have a look.", "phoneBtnGo", "CheckPhoneMsg") })
        {
            // Days only move forward, so the entries must stay in rising day order.
            while (App.Game.World.Day < day)
                App.Game.World.TimeElipse();
            // Opening the main screen again starts the day's guide.
            App.Game.GUIFrameMgr.Active(GUIFrameID.MainUIFrame);
            game.Run(0.1f);
            Assert.Equal(gid, Guide.CurrentNewbieGuideGid);
            Assert.Contains("[333333]" + line + "[-]", game.Labels("NBGuideFrame(Clone)"));
            game.Send("OnNBGDialogueClick");
            game.Run(0.1f);
            // After the story, the guide's arrow targets the named button, checked by finding the
            // GameObject its target name gives.
            Assert.Same(game.Find("MainUIFrame(Clone)/" + button), GameObject.Find(Guide.ActiveNewbieGuide.mArrow.mNameTarget));
            // The button's message is sent, in place of a click, and it ends the guide.
            game.Send(msg);
            Assert.Null(Guide.CurrentNewbieGuideList);
        }
        // The day-8 phone guide sets bPhonePlayed.
        Assert.True(Guide.bPhonePlayed);

        // The review screen's explain button starts 52003; its instructions button ends it.
        App.Game.GUIFrameMgr.Active(GUIFrameID.ReviewCompanyFrame);
        game.Run(0.1f);
        // The explain message starts guide 52003 on the review screen.
        game.Send("ShowExplainMsg");
        game.Run(0.1f);
        Assert.Contains("[333333]This is your company. The changes you order wait in the instructions: tap Instructions to see them.[-]", game.Labels("NBGuideFrame(Clone)"));
        game.Send("OnNBGDialogueClick");
        game.Run(0.1f);
        // The instructions message ends 52003 and opens the instructions frame.
        game.Send("CheckInstructionsMsg");
        Assert.Null(Guide.CurrentNewbieGuideList);
        Assert.True(App.Game.GUIFrameMgr.IsActive(GUIFrameID.CheckInstructionsFrame));
    }
}
