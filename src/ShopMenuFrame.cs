/*
 * Controls the shop menu screen. It shows with an animation, without scene blur or a fade, and is
 * not modal. Each activation asks the wrapper to RefreshUI. During year 1, month 1 of the newbie
 * guide, the close button advances the guide before deactivating the frame, and activation asks
 * the wrapper to PendingDoNextNBStep.
 */
using UnityEngine;

public class ShopMenuFrame: GUIFrame
{
    public ShopMenuFrame(int id): base(id)
    {
        needBlurScene = false;
        haveShowAnimation = true;
        isModal = false;
        bFadeBeforeActive = false;
    }

    public override void Active()
    {
        base.Active();

        CallWapperFunction("RefreshUI");
    }

    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);
        mgr.RegisterHandler((ushort)SysUtil.StringToHash("BtnCloseShopMenuMsg"), HandleBtnCloseShopMenuMsg);
    }

    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler((ushort)SysUtil.StringToHash("BtnCloseShopMenuMsg"), HandleBtnCloseShopMenuMsg);
    }

    void HandleBtnCloseShopMenuMsg(GUIMsg msg)
    {
        if (!IsActive) {
            return;
        }
        // The guide step happens before DeActive, while the frame is still active.
        if (App.Game.NewbieGuideMgr.IsDoingGuide && App.Game.World.Year == 1 && App.Game.World.Month == 1) {
            App.Game.NewbieGuideMgr.NextStep();
        }
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.ShopMenuFrame, false);
    }

    public override void OnActivated()
    {
        base.OnActivated();
        if (App.Game.NewbieGuideMgr.IsDoingGuide && App.Game.World.Year == 1 && App.Game.World.Month == 1) {
            CallWapperFunction("PendingDoNextNBStep");
            return;
        }
    }
}
