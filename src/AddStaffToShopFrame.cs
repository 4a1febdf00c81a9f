/*
 * Modal frame for adding staff to a shop; its only logic closes it on its close message while
 * active, and its wrapper builds the list from the static currentShop, which must be set before
 * activation.
 */
using UnityEngine;

public class AddStaffToShopFrame : GUIFrame
{
    public static Shop currentShop;

    public AddStaffToShopFrame(int id)
        : base(id)
    {
        this.isModal = true;
        this.haveShowAnimation = true;
    }

    private void HandleCloseMessage(GUIMsg msg)
    {
        if (!this.IsActive)
        {
            return;
        }

        App.Game.GUIFrameMgr.DeActive(GUIFrameID.AddStaffToShopFrame);
    }

    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);

        mgr.RegisterHandler(SysUtil.StringToHash("AddStaffToShopCloseMsg"), this.HandleCloseMessage);
    }

    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);

        mgr.UnRegisterHandler(SysUtil.StringToHash("AddStaffToShopCloseMsg"), this.HandleCloseMessage);
    }
}
