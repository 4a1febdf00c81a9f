/*
 * Plays the login flow through a GameDriver and checks what a new game creates, what a used save
 * slot restores, what clearing a slot does and which settings persist. A new GameDriver with
 * keepSaves set starts a fresh run over the save files the earlier run wrote, which is how these
 * tests cross from one run to the next. Each slot is entered with StartGameSlotMsg; an empty slot
 * leads to role creation, a used one straight to the build state.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class NewGameTests
{
    static DataSysUser User => (DataSysUser)App.Game.DataMgr.GetDataSys(DataSysID.User);

    [Fact]
    public void ANewGameCreatesTheRoleTheCompanyAndTheSavesAndOpensTheMainScreen()
    {
        GameDriver game = new GameDriver();
        // Starting slot 1 with nothing saved opens role creation and records 1 as the current
        // slot.
        game.Send("StartGameSlotMsg", 1);
        Assert.Equal(1, App.Game.currentSaveSlotId);
        Assert.True(App.Game.GUIFrameMgr.IsActive(GUIFrameID.CreatePlayerAvatarFrame));
        // The role being edited is held by the frame's static instance, and the same object later
        // becomes the player's character.
        Sandbox.Character role = CreatePlayerRoleFrame.instance.roleParam;
        int gender = role.gender;
        game.Send("CreatePlayerChangeGender");
        Assert.NotEqual(gender, role.gender);
        // The bonus point picks the extra money, which adds to the starting cash.
        game.Send("CreatePlayerExtraMoney");
        Assert.Contains("额外资金√", game.Labels());
        // Charm is asserted at half its maximum right after the extra money pick.
        Assert.Equal(Sandbox.Character.max_charm / 2, role.charm);

        game.Send("BtnDecidePlayerRoleMsg");
        game.RunUntil(() => game.State is BuildState, 10f);
        Assert.True(App.Game.GUIFrameMgr.IsActive(GUIFrameID.MainUIFrame));
        Assert.Same(role, User.viewUser.myCharacter);
        // With the extra money picked the company starts with 2000 cash and one shop; the world
        // save and shop save files sit under the World1 folder.
        Assert.Equal(2000, User.viewUser.myCompany.cash);
        Assert.Single(User.viewUser.myCompany.allShops);
        Assert.Contains(role, App.Game.World.characterList);
        Assert.True(File.Exists(SaveLoadMgr.GetLocalDataPath() + "/World1/world.sav"));
        Assert.True(File.Exists(SaveLoadMgr.GetLocalDataPath() + "/World1/myShops.sav"));

        // A second role in the same run holds none of the first one's picks.
        game.Send("PlayerRoleDetailMsg");
        game.Send("ExitGameMsg");
        game.RunUntil(() => game.State is LoginState, 10f);
        game.Send("StartGameSlotMsg", 2);
        game.Send("BtnDecidePlayerRoleMsg");
        game.RunUntil(() => game.State is BuildState, 10f);
        // The second role is created with no picks and starts with 1000 cash.
        Assert.Equal(1000, User.viewUser.myCompany.cash);
    }

    [Fact]
    public void AUsedSlotContinuesWithTheSavedPlayerAndWorld()
    {
        GameDriver game = new GameDriver().NewGame();
        string name = User.viewUser.myCharacter.GetFullName();
        string date = App.Game.World.GetDateTimeString();

        // A second driver keeping the saves rereads slot 1's name, which is the player's full name
        // and the world date joined by two dashes.
        game = new GameDriver(keepSaves: true);
        Assert.Equal(name + "--" + date, SaveLoadMgr.slotName1);
        Assert.Contains(name + "--" + date, game.Labels());
        game.Send("StartGameSlotMsg", 1);
        game.RunUntil(() => game.State is BuildState, 10f);
        Assert.Equal(name, User.viewUser.myCharacter.GetFullName());
        Assert.Equal(1000, User.viewUser.myCompany.cash);
        Assert.Equal(date, App.Game.World.GetDateTimeString());
        // Continuing restores name, cash and date, and App.Game's world is the static world
        // instance.
        Assert.Same(Sandbox.World.instance, App.Game.World);
    }

    [Fact]
    public void AClearedSlotIsEmptyAndExitingReturnsToTheLoginScreen()
    {
        GameDriver game = new GameDriver().NewGame();
        game.Send("PlayerRoleDetailMsg");
        game.Send("ExitGameMsg");
        game.RunUntil(() => game.State is LoginState, 10f);
        Assert.True(App.Game.GUIFrameMgr.IsActive(GUIFrameID.loginFrame));
        // Leaving the game for the login screen clears the player's character.
        Assert.Null(User.viewUser.myCharacter);

        game.Send("ClearSaveSlotMsg", 1);
        // A cleared slot shows the empty-slot label both at once and in a later run, and starting
        // it again opens role creation.
        Assert.Equal(new[] { "空白存档" }, game.Labels("LoginFrame(Clone)/saveSlot1/slotName"));
        game = new GameDriver(keepSaves: true);
        Assert.Equal(new[] { "空白存档" }, game.Labels("LoginFrame(Clone)/saveSlot1/slotName"));
        game.Send("StartGameSlotMsg", 1);
        Assert.True(App.Game.GUIFrameMgr.IsActive(GUIFrameID.CreatePlayerAvatarFrame));
    }

    [Fact]
    public void SettingsSavedInOneRunAreReadOnTheNext()
    {
        GameDriver game = new GameDriver().NewGame();
        game.Send("BtnSettingMsg");
        // Calls the settings frame's confirm for English directly on the frame.
        App.Game.GUIFrameMgr.GetFrame(GUIFrameID.SettingsUIFrame).CallWapperFunction("SetEnglishConfirm");
        Assert.Equal(StringLanguage.lang_English, App.StringResCtrl.currentLanguage);

        // The language is asserted again after a later run continues slot 1.
        game = new GameDriver(keepSaves: true);
        game.Send("StartGameSlotMsg", 1);
        game.RunUntil(() => game.State is BuildState, 10f);
        Assert.Equal(StringLanguage.lang_English, App.StringResCtrl.currentLanguage);
    }
}
