/*
 * Covers the shared UI pieces: the toast's lifetime, the callbacks of the yes/no dialog and the
 * message box, the darken transition, and the settings screen's square-only and language switches.
 * It also covers the unlock notice, how the GUI message manager dispatches while handlers change
 * mid-send, and how frames open, close and rebuild with the resource bar under their top area.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GuiTests
{
    /// <summary>
    /// Read through App.Game on each use, because each driver replaces the game.
    /// </summary>
    static GUIFrameMgr Frames => App.Game.GUIFrameMgr;

    [Fact]
    public void AToastShowsItsTextAndGoesAwayAfterItsTween()
    {
        GameDriver game = new GameDriver();
        game.Send("StartGameSlotMsg", 1);
        // The extra skill spends the role screen's point, so the extra-money request that follows
        // has nothing left to spend.
        game.Send("CreatePlayerExtraSkill");
        game.Send("CreatePlayerExtraMoney"); // no point left: the role screen toasts
        // The toast is visible 0.2 s in; after 1.5 s more its tween has removed it.
        game.Run(0.2f);
        Assert.Contains("点数不够了哦", game.Labels());
        game.Run(1.5f);
        Assert.DoesNotContain("点数不够了哦", game.Labels());
    }

    [Fact]
    public void TheYesNoDialogRunsTheChosenCallbackAndCloses()
    {
        GameDriver game = new GameDriver().NewGame();
        List<string> ran = new List<string>();
        UIUtil.ShowCommonDialog("continue?", () => ran.Add("yes"), () => ran.Add("no"));
        game.Run(0.5f);
        // The dialog shows its text inside the [333333]...[-] colour tag.
        Assert.Contains("[333333]continue?[-]", game.Labels());
        // The wrapper's cancel handler is called directly instead of clicking; one frame later the
        // dialog is gone.
        GameDriver.Comp<CommonDialogWrapper>(game.Find("commonDlg(Clone)")).OnCancel();
        game.Run(GameDriver.Step);
        Assert.DoesNotContain("[333333]continue?[-]", game.Labels());

        UIUtil.ShowCommonDialog("sure?", () => ran.Add("yes"), () => ran.Add("no"));
        game.Run(0.5f);
        GameDriver.Comp<CommonDialogWrapper>(game.Find("commonDlg(Clone)")).OnConfirm();
        game.Run(GameDriver.Step);
        // Only the chosen callback runs each time: "no" from the first dialog, then "yes" from the
        // second.
        Assert.Equal(new[] { "no", "yes" }, ran);
        Assert.DoesNotContain("[333333]sure?[-]", game.Labels());
    }

    [Fact]
    public void TheDarkenTransitionOpensAndClosesItsFrame()
    {
        GameDriver game = new GameDriver().NewGame();
        // The 2 s run confirms the circle clip frame is closed before the fade is asked for.
        game.Run(2f);
        Assert.False(Frames.IsActive(GUIFrameID.CirleScreenClipAnim));
        Frames.FadeInDarkScreen();
        // FadeInDarkScreen opens the frame at once, with no frame run in between.
        Assert.True(Frames.IsActive(GUIFrameID.CirleScreenClipAnim));
        game.RunUntil(() => !Frames.IsActive(GUIFrameID.CirleScreenClipAnim), 3f);
        // Find throws once the frame's clone has been destroyed.
        Assert.Throws<System.Exception>(() => game.Find("CircleScreenClipFrame(Clone)"));
    }

    [Fact]
    public void TheMessageBoxShowsItsTextAndRunsItsHandlerOnConfirm()
    {
        GameDriver game = new GameDriver().NewGame();
        int confirmed = 0;
        MsgBoxFrame.ShowMsgBox(new MsgBoxFrame.MsgBoxParam { msg = "saved", handler = () => confirmed++ });
        game.Run(0.5f);
        Assert.Contains("saved", game.Labels("MsgBoxFrame(Clone)"));
        // Confirm is called on the wrapper directly; one frame later the box has closed and its
        // handler has run once.
        GameDriver.Comp<MsgBoxFrameWrapper>(game.Find("MsgBoxFrame(Clone)")).OnConfirmButtonClicked();
        game.Run(GameDriver.Step);
        Assert.False(Frames.IsActive(GUIFrameID.MsgBoxFrame));
        Assert.Equal(1, confirmed);

        // This box is confirmed with no frame run in between, so its handler must be in place as
        // soon as ShowMsgBox returns.
        MsgBoxFrame.ShowMsgBox(new MsgBoxFrame.MsgBoxParam { msg = "again", handler = () => confirmed += 10 });
        GameDriver.Comp<MsgBoxFrameWrapper>(game.Find("MsgBoxFrame(Clone)")).OnConfirmButtonClicked();
        Assert.Equal(11, confirmed); // only the new box's handler
    }

    [Fact]
    public void TheSettingsScreenSwitchesSquareOnlyModeAndSavesTheLanguage()
    {
        GameDriver game = new GameDriver().NewGame();
        game.Send("BtnSettingMsg");
        Assert.True(Frames.IsActive(GUIFrameID.SettingsUIFrame));
        SettingFrameWrapper settings = GameDriver.Comp<SettingFrameWrapper>(game.Find("SettingFrame(Clone)"));
        // bBlockOnly is static and can carry across tests, so it is compared with its earlier
        // value and flipped back by a second call.
        bool blockOnly = BattleUtil.bBlockOnly;
        settings.SetSquareOnlyConfirm();
        Assert.Equal(!blockOnly, BattleUtil.bBlockOnly);
        settings.SetSquareOnlyConfirm();

        // A new game starts in Chinese; each SetEnglishConfirm call toggles between the two
        // languages.
        Assert.Equal(StringLanguage.lang_CnZh, App.StringResCtrl.currentLanguage);
        settings.SetEnglishConfirm();
        Assert.Equal(StringLanguage.lang_English, App.StringResCtrl.currentLanguage);
        // The open settings frame relabels itself in English at once.
        Assert.Contains("Square screen only", game.Labels("SettingFrame(Clone)"));
        DataSysUserSetting saved = (DataSysUserSetting)App.Game.DataMgr.GetDataSys(DataSysID.UserSetting);
        // The chosen language is saved in the user settings, and the toggle back to Chinese is
        // saved too.
        Assert.Equal(StringLanguage.lang_English, saved.LoadUserSetting().languageId);
        settings.SetEnglishConfirm();
        Assert.Equal(StringLanguage.lang_CnZh, saved.LoadUserSetting().languageId);

        game.Send("BtnReturnMsg");
        Assert.False(Frames.IsActive(GUIFrameID.SettingsUIFrame));
    }

    [Fact]
    public void TheUnlockNoticeShowsTheFunctionAndClosesOnItsButton()
    {
        GameDriver game = new GameDriver().NewGame();
        // As the battle result screen does when today unlocks a function.
        UnlockNotificationFrame.Instance.unlockFunction = App.Game.GDHolder.GetUnlock(1, 5)[0];
        // The notice reads the unlock placed on its static Instance when the frame opens.
        Frames.Active(GUIFrameID.UnlockNotification);
        game.Run(GameDriver.Step);
        Assert.Contains("Take-out", game.Labels("UnlockNotificationFrame(Clone)"));
        game.Send("BtnCloseMsg");
        // After the close message the notice is still open at 1.5 s and gone by 2.1 s, so its
        // close takes somewhere between the two.
        game.Run(1.5f);
        Assert.True(Frames.IsActive(GUIFrameID.UnlockNotification));
        game.Run(0.6f);
        Assert.False(Frames.IsActive(GUIFrameID.UnlockNotification));
    }

    [Fact]
    public void MessagesReachEveryHandlerAndSurviveChangesDuringASend()
    {
        new GameDriver();
        GUIMsgMgr mgr = Frames.GUIMsgMgr;
        // Message IDs are the StringToHash of the message names that GUIMsg is built from.
        int id = SysUtil.StringToHash("GuiTestMsg");
        List<string> ran = new List<string>();
        // The second handler unregisters itself and sends another message mid-send; the order of
        // the results shows the inner message runs nested, and that the list change does not skip
        // the later registration of first.
        GUIMsgMgr.GUIMsgHandler first = m => ran.Add("first");
        GUIMsgMgr.GUIMsgHandler second = null;
        second = m =>
        {
            ran.Add("second");
            mgr.UnRegisterHandler(id, second);
            mgr.SendMsg(new GUIMsg("GuiTestInnerMsg"));
        };
        mgr.RegisterHandler(SysUtil.StringToHash("GuiTestInnerMsg"), m => ran.Add("inner"));
        mgr.RegisterHandler(id, first);
        mgr.RegisterHandler(id, second);
        // first is registered twice, so a single send runs it twice.
        mgr.RegisterHandler(id, first);
        mgr.SendMsg(new GUIMsg("GuiTestMsg"));
        Assert.Equal(new[] { "first", "second", "inner", "first" }, ran);

        ran.Clear();
        mgr.UnRegisterHandler(id, new GUIMsgMgr.GUIMsgHandler(first.Invoke)); // not the same delegate: stays
        // Removes one of the two registrations of first, so the next send runs it once.
        mgr.UnRegisterHandler(id, first);
        mgr.SendMsg(new GUIMsg("GuiTestMsg"));
        Assert.Equal(new[] { "first" }, ran);
        // With no handler left for the test message, neither this send nor one with no
        // registrations at all adds to ran.
        mgr.UnRegisterHandler(id, first);
        mgr.SendMsg(new GUIMsg("GuiTestMsg"));
        mgr.SendMsg(new GUIMsg("GuiTestNobodyMsg"));
        Assert.Single(ran);
    }

    [Fact]
    public void FramesOpenOnceCloseFreshAndCarryTheResBarUnderTopArea()
    {
        GameDriver game = new GameDriver().NewGame();
        // The frame object outlives its root: the same GetFrame instance is checked across close
        // and reopen.
        GUIFrame main = Frames.GetFrame(GUIFrameID.MainUIFrame);
        game.Run(GameDriver.Step);
        GameObject bar = game.Find("MainUIFrame(Clone)/TopArea/ResBar(Clone)");
        // A new game's 1000 cash shows through GetCashString inside [i]...[-], and the bar's
        // return button is hidden on the main screen.
        Assert.Equal("[i]" + UIUtil.GetCashString(1000) + "[-]", GameDriver.Comp<ResBar>(bar).playerCashLabel.text);
        Assert.False(GameDriver.Comp<ResBar>(bar).returnBtnGO.activeSelf);
        ((DataSysUser)App.Game.DataMgr.GetDataSys(DataSysID.User)).viewUser.myCompany.cash = 2500;
        game.Run(GameDriver.Step);
        Assert.Equal("[i]" + UIUtil.GetCashString(2500) + "[-]", GameDriver.Comp<ResBar>(bar).playerCashLabel.text);

        GameObject root = main.root;
        Frames.Active(GUIFrameID.MainUIFrame); // again while open: same screen, one bar
        Assert.Same(root, main.root);
        Assert.Single(root.GetComponentsInChildren<ResBar>(true));

        // A second DeActive on a frame that is already closed is harmless, and its root is cleared
        // once a frame runs.
        Frames.DeActive(GUIFrameID.MainUIFrame);
        Frames.DeActive(GUIFrameID.MainUIFrame);
        game.Run(GameDriver.Step);
        Assert.False(main.IsActive);
        Assert.Null(main.root);
        Assert.Throws<System.Exception>(() => game.Find("MainUIFrame(Clone)"));
        // Reopening builds a new root that again holds exactly one resource bar.
        Frames.Active(GUIFrameID.MainUIFrame);
        Assert.NotSame(root, main.root);
        Assert.Single(main.root.GetComponentsInChildren<ResBar>(true));
    }
}
