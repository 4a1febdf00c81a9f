/*
 * Non-modal frame that shows the static dishCfg. On activation it has its wrapper run RefreshUI,
 * and BtnCloseCheckDishDetailMsg closes it while it is active.
 */
using UnityEngine;

public class CheckDishDetailFrame : GUIFrame
{
    /// <summary>
    /// Every field the wrapper's RefreshUI shows comes from dishCfg, so it must be set before
    /// Active runs.
    /// </summary>
    public static DishConfig dishCfg;
    
    public CheckDishDetailFrame(int id) : base(id)
    {
        needBlurScene = false;
        haveShowAnimation = true;
        isModal = false;
        bFadeBeforeActive = false;
    }
    
    public override void Active()
    {
        base.Active();
        CallWapperFunction("RefreshUI", null);
    }

    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnCloseCheckDishDetailMsg"), HandleBtnCloseMsg);
    }
    
    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnCloseCheckDishDetailMsg"), HandleBtnCloseMsg);
    }
    
    private void HandleBtnCloseMsg(GUIMsg msg)
    {
        if(!IsActive)
            return;
        
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.ShopCheckDishDetail, false);
    }
}
