
/// <summary>
/// Title screen with the three save slots. A slot click sends "StartGameSlotMsg" with the slot id:
/// an empty slot starts role creation, a used one loads its world and goes on to the main screen.
/// "ClearSaveSlotMsg" with the slot id empties that slot.
/// </summary>
public class LoginFrame : GUIFrame
{
    public LoginFrame(int id)
        : base(id)
    {
    }

    void HandleStartGameSlotMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;

        int slot = (msg as QuickParamMsg)._int;
        App.Game.currentSaveSlotId = slot;

        App.Game.GUIFrameMgr.DeActive(GUIFrameID.loginFrame);

        // A slot without a user file is empty; role creation builds the data systems and the world.
        if (SaveLoadMgr.GetSaveSloViewUser(slot) == null)
        {
            App.Game.GUIFrameMgr.Active(GUIFrameID.CreatePlayerAvatarFrame);
            return;
        }

        // The user data itself is loaded by BuildState once the main state starts.
        DataSysFact.Build(App.Game.DataMgr);
        // LoadWorld installs the loaded world as World.instance only when none is set, so the one
        // left from a game played before returning to the title is dropped first.
        Sandbox.World.instance = null;
        App.Game.World = SaveLoadMgr.LoadWorld(slot);
        (App.Game.GameStateMgr.ActiveState as LoginState).SwitchToMainFrame();
    }

    void HandleClearSaveSlotMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;

        SaveLoadMgr.ClearSaveSlot((msg as QuickParamMsg)._int);
        CallWapperFunction("RefreshSlots");
    }

    #region Register Handler

    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);
        mgr.RegisterHandler(SysUtil.StringToHash("StartGameSlotMsg"), new GUIMsgMgr.GUIMsgHandler(HandleStartGameSlotMsg));
        mgr.RegisterHandler(SysUtil.StringToHash("ClearSaveSlotMsg"), new GUIMsgMgr.GUIMsgHandler(HandleClearSaveSlotMsg));
    }

    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler(SysUtil.StringToHash("StartGameSlotMsg"), new GUIMsgMgr.GUIMsgHandler(HandleStartGameSlotMsg));
        mgr.UnRegisterHandler(SysUtil.StringToHash("ClearSaveSlotMsg"), new GUIMsgMgr.GUIMsgHandler(HandleClearSaveSlotMsg));
    }

    #endregion
}
