/*
 * Controls the shop history screen. The screen is not modal and shows without scene blur or a show
 * animation. Each activation asks the wrapper to RefreshUI, so the list is rebuilt for whichever
 * shop is selected at that moment. The close button message deactivates the frame.
 */
using UnityEngine;


public class ShopHistoryFrame: GUIFrame
{
    public ShopHistoryFrame(int id): base(id)
    {
        needBlurScene = false;
        haveShowAnimation = false;
        isModal = false;
    }

    public override void Active()
    {
        base.Active();

        CallWapperFunction("RefreshUI");
    }

    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);
        // Handlers are keyed by a ushort hash of the message name. UnRegisterHandlers must pass
        // the same name and the same delegate for the pair to match.
        mgr.RegisterHandler((ushort)SysUtil.StringToHash("BtnCloseShopHistoryMsg"), HandleBtnCloseShopHistoryMsg);
    }

    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler((ushort)SysUtil.StringToHash("BtnCloseShopHistoryMsg"), HandleBtnCloseShopHistoryMsg);
    }

    void HandleBtnCloseShopHistoryMsg(GUIMsg msg)
    {
        // While the frame is inactive, the close message is ignored.
        if (!IsActive)
        {
            return;
        }
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.ShopHistoryFrame, false);
    }
}
