/*
 * Runs the bag screen. The first instance built is kept in a static field, which the wrapper
 * reads. bagOwner holds the character whose bag is shown, and is null for the player's own bag.
 * The frame reacts to close and item-click messages only while it is active.
 */
using UnityEngine;

public class BagFrame : GUIFrame
{
    public static BagFrame instance;

    public Sandbox.Character bagOwner;

    public BagFrame(int id) : base(id)
    {
        needBlurScene = false;
        haveShowAnimation = false;
        needResBarType = ENeedResBarType.eNeed;
        // Only the first frame built becomes instance, and later constructions leave it unchanged,
        // so the wrapper always reads the first one.
        if (instance == null)
        {
            instance = this;
        }
    }

    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);
        mgr.RegisterHandler(SysUtil.StringToHash("CloseBagMsg"), new GUIMsgMgr.GUIMsgHandler(HandleCloseBagMsg));
        mgr.RegisterHandler(SysUtil.StringToHash("BagClickItemMsg"), new GUIMsgMgr.GUIMsgHandler(HandleBagClickItemMsg));
    }

    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler(SysUtil.StringToHash("CloseBagMsg"), new GUIMsgMgr.GUIMsgHandler(HandleCloseBagMsg));
        mgr.UnRegisterHandler(SysUtil.StringToHash("BagClickItemMsg"), new GUIMsgMgr.GUIMsgHandler(HandleBagClickItemMsg));
    }

    private void HandleCloseBagMsg(GUIMsg msg)
    {
        if (!IsActive)
        {
            return;
        }
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.BagFrame, false);
        // The player's own bag is opened from the main screen, which comes back when it closes.
        if (bagOwner == null)
        {
            App.Game.GUIFrameMgr.Active(GUIFrameID.MainUIFrame);
        }
    }

    private void HandleBagClickItemMsg(GUIMsg msg)
    {
        if (!IsActive)
        {
            return;
        }
        // An item click only writes a log line; nothing else changes.
        Logger.Log("click bag item");
    }

}
